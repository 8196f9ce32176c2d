/*
 * Edits parameters shown in a user control through the shared Presenter: each ComboBox or TextBox
 * carries its parameter item as DataContext and a number in Tag, and both are passed to
 * WriteProcess and ReadProcess. Edits are written, then read back and shown, so a control shows
 * what the Presenter holds rather than what was typed. Enter and focus handlers make typing
 * commit, and the wheel handler scrolls the page itself.
 */
using FENVELIX.ViewModels;
using System.Windows.Controls;
using System.Windows.Input;

namespace FENVELIX.Views
{
    /// <summary>
    /// ParameterPrototypeInput.xaml 的交互逻辑
    /// </summary>
    public partial class ParameterPrototypeInput : UserControl
    {       
        public ParameterPrototypeInput(object viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Moving focus away raises TextBox_LostFocus, which is where the typed value is
                // written.
                myListBox.Focus();
            }
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            string p = ((GeneralParameterItemBase)comboBox.DataContext).Name;

            if (p == "Channel_enable")
            {               
                // Channel_enable is one bitmask read with index 1; the Tag picks the bit, so each
                // ComboBox toggles one channel.
                int orginal = short.Parse((this.DataContext as Presenter).ReadProcess(p, 1));//读原始数据     
                int w = 0;
                if (comboBox.SelectedIndex == 0)
                {                  
                    // Subtraction binds tighter than shift, so the mask is 1 << (Tag - 1); with
                    // Tag 3 the mask is 4, and an original of 5 becomes 1 when cleared, while an
                    // original of 1 becomes 5 when set.
                    w = orginal & ~(1 << short.Parse(comboBox.Tag.ToString()) - 1);
                }
                else
                {                  
                    w = orginal | (1 << short.Parse(comboBox.Tag.ToString()) - 1);
                }
                (this.DataContext as Presenter).WriteProcess(p, short.Parse(comboBox.Tag.ToString()), w.ToString());//写入数据
                int value = int.Parse((this.DataContext as Presenter).ReadProcess(p, 1)) & (1 << short.Parse(comboBox.Tag.ToString()) - 1);//读出数据                
                // The bit is read back to set the selection; if it differs from the chosen index,
                // the selection changes and this handler runs again.
                comboBox.SelectedIndex = (int.Parse((this.DataContext as Presenter).ReadProcess(p, 1)) & (1 << short.Parse(comboBox.Tag.ToString()) - 1)) == 0 ? 0 : 1;
            }
            else if (p == "Temperature_unit")
            {               
                (this.DataContext as Presenter).WriteProcess(p, 1, comboBox.SelectedIndex.ToString());
                // Temperature_unit always uses index 1 instead of the Tag.
                comboBox.SelectedIndex = int.Parse((this.DataContext as Presenter).ReadProcess(p, 1));
            }
            else
            {                
                (this.DataContext as Presenter).WriteProcess(p, short.Parse(comboBox.Tag.ToString()), comboBox.SelectedIndex.ToString());
                comboBox.SelectedIndex = int.Parse((this.DataContext as Presenter).ReadProcess(p, short.Parse(comboBox.Tag.ToString())));
            }
        }

        private void TextBox_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            TextBox textbox = (TextBox)sender;
            string p = ((GeneralParameterItemBase)textbox.DataContext).Name;

            // Text containing a space is not written; the read below then puts back the stored
            // value, discarding the edit.
            if (!textbox.Text.Contains(" "))
            {              
                (this.DataContext as Presenter).WriteProcess(p, short.Parse(textbox.Tag.ToString()), textbox.Text.ToString());
            }
            textbox.Text = (this.DataContext as Presenter).ReadProcess(p, short.Parse(textbox.Tag.ToString()));
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            ScrollViewer scrollviewer = (ScrollViewer)sender;
            // Subtracting Delta scrolls up when the wheel turns away from the user, and marking
            // the event handled stops inner controls from taking the wheel.
            scrollviewer.ScrollToVerticalOffset(scrollviewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        private void TextBox_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            TextBox textbox = (TextBox)sender;
            // Selecting all on focus lets typing replace the whole value.
            textbox.SelectAll();
        }
    } 
}
