/*
 * Code-behind for a control parameters panel that writes each edit through the Presenter in
 * DataContext and then shows ReadProcess's value for the same item and Tag index. Execute_Preset
 * is the exception. It uses a fixed index of 1 instead of the Tag and stores 0 or -1. When the
 * Presenter's port reports an Online connection, it first sends a built command string through
 * that port.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FENVELIX.Views
{
    public partial class ParameterPrototypeControl : UserControl
    {
        public ParameterPrototypeControl(object viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
        }
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter moves focus to myListBox so that the LostFocus handler can commit the
                // text.
                myListBox.Focus();
            }
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox s = (ComboBox)sender;
            string sItemTitle = ((ViewModels.GeneralParameterItemBase)s.DataContext).Name;

            if (sItemTitle == "Execute_Preset")
            {
                // ConnectMode is compared by its string form, so it must convert to exactly
                // "Online". When offline, no command is sent, but the value is still written
                // below.
                if (Convert.ToString((this.DataContext as ViewModels.Presenter).myPort.ConnectMode) == "Online")
                {
                    // The command string is ModbusAddress as two uppercase hex digits, then "06",
                    // then SelectedStation2 as text, then a fixed suffix. For example, address 10
                    // gives the prefix "0A".
                    string sCommandSend = string.Format("{0:X2}", (this.DataContext as ViewModels.Presenter).myPort.ModbusAddress) + "06" + Convert.ToString((this.DataContext as ViewModels.Presenter).SelectedStation2) + "25C746C";
                    (this.DataContext as ViewModels.Presenter).myPort.SingleCommand(sCommandSend);
                }
                (this.DataContext as ViewModels.Presenter).WriteProcess(sItemTitle, 1, s.SelectedIndex == 0 ? "0" : "-1");
                // Any nonzero read-back selects index 1, and zero selects index 0.
                s.SelectedIndex = int.Parse((this.DataContext as ViewModels.Presenter).ReadProcess(sItemTitle, 1)) == 0 ? 0 : 1;
            }
            else
            {
                (this.DataContext as ViewModels.Presenter).WriteProcess(sItemTitle, short.Parse(s.Tag.ToString()), s.SelectedIndex.ToString());
                // The read-back must parse as an int that is a valid index for this combo box.
                s.SelectedIndex = int.Parse((this.DataContext as ViewModels.Presenter).ReadProcess(sItemTitle, short.Parse(s.Tag.ToString())));
            }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox s = (TextBox)sender;
            string sItemTitle = ((ViewModels.GeneralParameterItemBase)s.DataContext).Name;
            // Text containing a space skips the write, but the reload below still replaces it with
            // the stored value.
            if (s.Text.Contains(" ") == false)
            {
                (this.DataContext as ViewModels.Presenter).WriteProcess(sItemTitle, short.Parse(s.Tag.ToString()), s.Text.ToString());
            }
            s.Text = ((ViewModels.Presenter)DataContext).ReadProcess(sItemTitle, short.Parse(s.Tag.ToString()));
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollviewer = (ScrollViewer)sender;
            // The offset moves opposite to Delta, and setting Handled stops nested controls from
            // scrolling too.
            scrollviewer.ScrollToVerticalOffset(scrollviewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox s = (TextBox)sender;
            // Selecting all means the next keystroke overwrites the value.
            s.SelectAll();
        }
    }
}
