/*
 * Code-behind for a CT mode selection panel that commits edits through the Presenter in
 * DataContext and redisplays the value that ReadProcess returns. Each control's DataContext Name
 * and its Tag together identify the stored item. CT_Mode1 and CT_Mode2 are packed values in which
 * each combo box owns one bit, and the bit position is taken from its Tag. Other combo boxes write
 * their index, and text boxes write their text. Every path ends by reloading the control from
 * ReadProcess.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FENVELIX.Views
{
    /// <summary>
    /// CT模式选择
    /// </summary>
    public partial class ParameterPrototypeCTMode : UserControl
    {
        public ParameterPrototypeCTMode(object viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
        }
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                myListBox.Focus();
            }
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox s = (ComboBox)sender;
            string sItemTitle = ((ViewModels.GeneralParameterItemBase)s.DataContext).Name;

            // For these items the Tag is a 1-based bit number inside one shared value, so the
            // current value is read first to keep the other bits intact.
            if (sItemTitle == "CT_Mode1" || sItemTitle == "CT_Mode2")
            {
                int uiData;

                // The read-back is parsed as a short, so the stored value must fit that range
                // before it is widened to int.
                uiData = short.Parse((this.DataContext as ViewModels.Presenter).ReadProcess(sItemTitle, short.Parse(s.Tag.ToString())));

                if (s.SelectedIndex == 0)
                {
                    // Index 0 clears the bit. For example, Tag 3 gives mask 4, and 13 (binary
                    // 1101) becomes 9 (binary 1001).
                    uiData = uiData & ~(1 << (short.Parse(s.Tag.ToString()) - 1));
                }
                else
                {
                    // Any other index sets the bit. For example, with Tag 3, 9 becomes 13.
                    uiData = uiData | (1 << (short.Parse(s.Tag.ToString()) - 1));
                }

                (this.DataContext as ViewModels.Presenter).WriteProcess(sItemTitle, short.Parse(s.Tag.ToString()), uiData.ToString());

                // The combo box shows the bit as read back after the write, not the index the user
                // picked.
                if ((int.Parse((this.DataContext as ViewModels.Presenter).ReadProcess(sItemTitle, short.Parse(s.Tag.ToString()))) & (1 << (short.Parse(s.Tag.ToString()) - 1))) == 0)
                {
                    s.SelectedIndex = 0;
                }
                else
                {
                    s.SelectedIndex = 1;
                }
            }
            else
            {
                (this.DataContext as ViewModels.Presenter).WriteProcess(sItemTitle, short.Parse(s.Tag.ToString()), s.SelectedIndex.ToString());
                // The read-back must parse to a valid index for this combo box.
                s.SelectedIndex = int.Parse((this.DataContext as ViewModels.Presenter).ReadProcess(sItemTitle, short.Parse(s.Tag.ToString())));
            }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox s = (TextBox)sender;
            string sItemTitle = ((ViewModels.GeneralParameterItemBase)s.DataContext).Name;
            // Text containing a space is not written, but the box is still reloaded below, which
            // undoes the edit.
            if (s.Text.Contains(" ") == false)
            {
                (this.DataContext as ViewModels.Presenter).WriteProcess(sItemTitle, short.Parse(s.Tag.ToString()), s.Text.ToString());
            }
            s.Text = ((ViewModels.Presenter)DataContext).ReadProcess(sItemTitle, short.Parse(s.Tag.ToString()));
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollviewer = (ScrollViewer)sender;
            // Subtracting Delta scrolls up for a positive Delta, and marking the event handled
            // keeps inner controls from also scrolling.
            scrollviewer.ScrollToVerticalOffset(scrollviewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox s = (TextBox)sender;
            // Selecting all lets new input replace the whole value.
            s.SelectAll();
        }
    }
}
