/*
 * Code-behind for a WPF control that shows four PID parameter groups as pages of a tab control,
 * switched by buttons that paint the chosen tab light green. Combo box and text box edits are sent
 * to the Presenter in DataContext under the item's Name and a short parsed from the control's Tag.
 * The value is then read back, so each control shows what the Presenter holds. The static page
 * field records the last page picked by button and is shared across instances.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using FENVELIX.ViewModels;




namespace FENVELIX.Views
{
    public partial class ParameterPrototypePIDGroup : UserControl
    {

        /// <summary>
        /// Static, so all instances share it; only Button_Click sets it (0 to 3), and the
        /// constructor leaves it unchanged.
        /// </summary>
        public static int PIDtabControlSelectedPage;


        /// <summary>
        /// The handlers cast DataContext to Presenter, so if viewmodel is another type those casts
        /// give null and the calls throw NullReferenceException.
        /// </summary>
        public ParameterPrototypePIDGroup(object viewmodel)
        {
            // Must run first, because it creates the named TabItem and PIDtabControl fields used
            // below.
            InitializeComponent();

            this.DataContext = viewmodel;
            // Shows page 0 as selected, like Button_Click case 0, but without calling
            // UpdatePIDGroup0PageControllerContent or resetting PIDtabControlSelectedPage.
            TabItem0.Background = Brushes.LightGreen;
            TabItem1.Background = Brushes.Transparent;
            TabItem2.Background = Brushes.Transparent;
            TabItem3.Background = Brushes.Transparent;
            
          
            
            PIDtabControl.SelectedIndex = 0;
            
        }

        #region current tab control tab enter to listBox
        /// <summary>
        /// Return only moves keyboard focus to this group's list box; any other key is left to the
        /// text box.
        /// </summary>
        private void Group0TextBox_KeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Return)
            {
                myListBox0.Focus();
            }
            
        }

        private void Group1TextBox_KeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Return)
            {
                myListBox1.Focus();
            }
        }

        private void Group2TextBox_KeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Return)
            {
                myListBox2.Focus();
            }
        }

        private void Group3TextBox_KeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Return)
            {
                myListBox3.Focus();
            }
        }
        #endregion

        #region value change by comboBox selected changed
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox c = sender as ComboBox;
            // Tag is the channel, 1 to 8, passed as a short; it must parse as a number or
            // short.Parse throws.
            string p = (c.DataContext as GeneralParameterItemBase).Name;
            (this.DataContext as Presenter).WriteProcess(p, short.Parse(c.Tag.ToString()), c.SelectedIndex.ToString());

            // ReadProcess must return integer text or int.Parse throws; a value different from the
            // current index raises SelectionChanged again, repeating the write and read until they
            // match.
            c.SelectedIndex = int.Parse((this.DataContext as Presenter).ReadProcess(p, short.Parse(c.Tag.ToString())));
        }
        #endregion

        #region value change by textBox lost focus
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox c = sender as TextBox;
            string p = (c.DataContext as GeneralParameterItemBase).Name;
            // Text containing a space is not written, e.g. "12 5" is dropped.
            if (!c.Text.Contains(" "))
            {
                (this.DataContext as Presenter).WriteProcess(p, short.Parse(c.Tag.ToString()), c.Text.ToString());

            }
            // The read-back always runs, so a rejected edit is replaced by the stored value and an
            // accepted one shows as the Presenter stored it.
            c.Text = (this.DataContext as Presenter).ReadProcess(p, short.Parse(c.Tag.ToString()));
        }
        #endregion

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer c = sender as ScrollViewer;

            // Delta is negative when rolling down, so offset 300 with Delta -120 becomes 420.
            c.ScrollToVerticalOffset(c.VerticalOffset - e.Delta);
            // Marking it handled stops inner controls from also scrolling on the same wheel turn.
            e.Handled = true;
        }

        

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox s = sender as TextBox;

            // Selecting everything lets typing replace the old value outright.
            s.SelectAll();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            int i = 0;
            // Tag must parse as an int; values other than 0 to 3 match no case, so nothing
            // changes.
            i = int.Parse((sender as Button).Tag.ToString());
            switch (i)
            {
                case 0:
                    
                    TabItem0.Background = Brushes.LightGreen;
                    TabItem1.Background = Brushes.Transparent;
                    TabItem2.Background = Brushes.Transparent;
                    TabItem3.Background = Brushes.Transparent;
                    (DataContext as Presenter).UpdatePIDGroup0PageControllerContent();
                    PIDtabControl.SelectedIndex = 0;
                    PIDtabControlSelectedPage = 0;

                    break;
                case 1:
                    

                    TabItem0.Background = Brushes.Transparent;
                    TabItem1.Background = Brushes.LightGreen;
                    TabItem2.Background = Brushes.Transparent;
                    TabItem3.Background = Brushes.Transparent;
                    (DataContext as Presenter).UpdatePIDGroup1PageControllerContent();
                    PIDtabControl.SelectedIndex = 1;
                    PIDtabControlSelectedPage = 1;
                    break;
                case 2:
                    

                    TabItem0.Background = Brushes.Transparent;
                    TabItem1.Background = Brushes.Transparent;
                    TabItem2.Background = Brushes.LightGreen;
                    TabItem3.Background = Brushes.Transparent;
                    (DataContext as Presenter).UpdatePIDGroup2PageControllerContent();
                    PIDtabControl.SelectedIndex = 2;
                    PIDtabControlSelectedPage = 2;
                    break;
                case 3:
                    

                    TabItem0.Background = Brushes.Transparent;
                    TabItem1.Background = Brushes.Transparent;
                    TabItem2.Background = Brushes.Transparent;
                    TabItem3.Background = Brushes.LightGreen;
                    (DataContext as Presenter).UpdatePIDGroup3PageControllerContent();
                    PIDtabControl.SelectedIndex = 3;
                    PIDtabControlSelectedPage = 3;
                    break;

            }
        }
    }
}
