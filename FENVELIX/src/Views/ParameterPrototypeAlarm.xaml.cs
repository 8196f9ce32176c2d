/*
 * Code-behind for an alarm settings panel that writes each edit straight through the Presenter
 * held as DataContext, then reloads the control from what the Presenter reads back. Each edited
 * control's own DataContext supplies the item Name, and its Tag supplies a short index. Both
 * values go to WriteProcess and then to ReadProcess, so the control shows the stored value rather
 * than what was typed or picked. Combo boxes for the twelve listed ALM flag items store 0 or -1,
 * while other combo boxes and text boxes pass their index or text as a string.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FENVELIX.Views
{
    /// <summary>
    /// 警报设置
    /// </summary>
    public partial class ParameterPrototypeAlarm : UserControl
    {
        /// <summary>
        /// The handlers cast DataContext to Presenter, so the viewmodel passed here must be one.
        /// </summary>
        public ParameterPrototypeAlarm(object viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
        }
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter moves focus to myListBox so that the LostFocus handler can commit the entry.
            if (e.Key == Key.Return)
            {
                myListBox.Focus();
            }
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox s = (ComboBox)sender;
            string sItemTitle = ((ViewModels.GeneralParameterItemBase)s.DataContext).Name;
            bool selectTrans = false;
            // Items named here are stored as flags, with index 0 written as "0" and any other
            // index as "-1", rather than as the combo index itself.
            string[] flagString = { "ALM1_peak_record", "ALM1_hold", "ALM1_standby", "ALM1_inverter", "ALM2_peak_record", "ALM2_hold", "ALM2_standby", "ALM2_inverter", "ALM3_peak_record", "ALM3_hold", "ALM3_standby", "ALM3_inverter" };
            foreach (string check in flagString)
            {
                if (sItemTitle == check)
                {
                    selectTrans = true;
                    break;
                }
            }
            if (selectTrans == true)
            {
                (this.DataContext as ViewModels.Presenter).WriteProcess(sItemTitle, short.Parse(s.Tag.ToString()), s.SelectedIndex == 0 ? "0" : "-1");
                // Any nonzero read-back maps to index 1. For example, "-1" gives 1 and "0" gives
                // 0.
                s.SelectedIndex = int.Parse((this.DataContext as ViewModels.Presenter).ReadProcess(sItemTitle, short.Parse(s.Tag.ToString()))) == 0 ? 0 : 1;
            }
            else
            {
                (this.DataContext as ViewModels.Presenter).WriteProcess(sItemTitle, short.Parse(s.Tag.ToString()), s.SelectedIndex.ToString());
                // For other items the read-back must parse as an int and be a valid index for this
                // combo box.
                s.SelectedIndex = int.Parse((this.DataContext as ViewModels.Presenter).ReadProcess(sItemTitle, short.Parse(s.Tag.ToString())));
            }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox s = (TextBox)sender;
            string sItemTitle = ((ViewModels.GeneralParameterItemBase)s.DataContext).Name;
            // Text containing a space is not written, but the box is still reloaded below, so the
            // edit is discarded.
            if (s.Text.Contains(" ") == false)
            {
                (this.DataContext as ViewModels.Presenter).WriteProcess(sItemTitle, short.Parse(s.Tag.ToString()), s.Text.ToString());
            }
            s.Text = ((ViewModels.Presenter)DataContext).ReadProcess(sItemTitle, short.Parse(s.Tag.ToString()));
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollviewer = (ScrollViewer)sender;
            // A positive Delta moves the view up. For example, an offset of 300 with a Delta of
            // 120 becomes 180.
            scrollviewer.ScrollToVerticalOffset(scrollviewer.VerticalOffset - e.Delta);
            // Marking the event handled stops inner controls from scrolling it as well.
            e.Handled = true;
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox s = (TextBox)sender;
            // Selecting all lets typing replace the old value.
            s.SelectAll();
        }
    }
}
