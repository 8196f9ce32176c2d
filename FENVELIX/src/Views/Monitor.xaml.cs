/*
 * Code-behind for the monitoring view. Three buttons switch among three tabs and highlight the
 * chosen one, and a shared one-second timer blinks the auto-tune marks of eight parameter rows.
 * Edits in text boxes, toggle buttons and combo boxes become parameter writes. Each write fills
 * the Presenter's WriteParameter_name, _channel and _valuestring and then sets
 * WriteParameter_Commandflag. The channel is the row's Address with its first two characters
 * dropped.
 */
using FENVELIX.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace FENVELIX.Views
{
    /// <summary>
    /// Monitor.xaml 的互動邏輯
    /// </summary>

    public partial class Monitor : UserControl
    {
        /// <summary>
        /// Static, so all Monitor instances share it, and each constructor adds one more Tick
        /// handler. It is not started here.
        /// </summary>
        public static DispatcherTimer timer = new DispatcherTimer();

        /// <summary>
        /// Shared blink phase for OnTimerTick, cycling 1, 2, then back to 0.
        /// </summary>
        public static int Counter = 0;

        public Monitor(Object viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;

            timer.Tick += new EventHandler(OnTimerTick);
            timer.Interval = new TimeSpan(0, 0, 1);
        }

        private void MonitorTabControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Restores tab 0's highlight only when tab 0 is selected as visibility changes. Other
            // selections keep their current colors.
            if (MonitorTabControl.SelectedIndex == 0)
            {
                BrushConverter bc = new BrushConverter();
                TabItem0.Background = (Brush)bc.ConvertFrom("#FF39A3E0");
                TabItem1.Background = Brushes.Transparent;
                TabItem2.Background = Brushes.Transparent;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The Tag must hold an integer. It is stored in SelectedMonitorPage before the switch,
            // so a value outside 0 to 2 is still stored while the tabs stay unchanged.
            int selection = int.Parse((sender as Button).Tag.ToString());
            (this.DataContext as Presenter).SelectedMonitorPage = selection;

            BrushConverter bc = new BrushConverter();
            switch (selection)
            {
                case 0:
                    TabItem0.Background = (Brush)bc.ConvertFrom("#FF39A3E0");
                    TabItem1.Background = Brushes.Transparent;
                    TabItem2.Background = Brushes.Transparent;
                    MonitorTabControl.SelectedIndex = 0;
                    break;

                case 1:
                    TabItem0.Background = Brushes.Transparent;
                    TabItem1.Background = (Brush)bc.ConvertFrom("#FF39A3E0");
                    TabItem2.Background = Brushes.Transparent;
                    MonitorTabControl.SelectedIndex = 1;
                    break;

                case 2:
                    TabItem0.Background = Brushes.Transparent;
                    TabItem1.Background = Brushes.Transparent;
                    TabItem2.Background = (Brush)bc.ConvertFrom("#FF39A3E0");
                    MonitorTabControl.SelectedIndex = 2;
                    break;

                default:
                    break;
            }
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            // Rows are updated only when the buffer holds exactly eight entries, and
            // MonitorParameterItems must then have at least eight.
            if ((this.DataContext as Presenter).AutoTune_buffer.Length == 8)
            {
                Counter = Counter + 1;
                for (int rw = 0; rw < 8; rw++)
                {
                    // Trace: the first tick sets Counter to 1 and paints every row gray. The next
                    // sets it to 2 and paints rows with AutoTune green and the rest gray. Counter
                    // then returns to 0, so auto-tune rows blink with a two-second period.
                    if ((this.DataContext as Presenter).MonitorParameterItems[rw].AutoTune == true && Counter == 2)
                    {
                        (this.DataContext as Presenter).MonitorParameterItems[rw].AutoTuneColor = Brushes.LightGreen;
                    }
                    else
                    {
                        (this.DataContext as Presenter).MonitorParameterItems[rw].AutoTuneColor = Brushes.LightGray;
                    }
                }

                if (Counter == 2)
                {
                    Counter = 0;
                }
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Moving focus away makes the text box lose focus, which runs TextBox_LostFocus
                // and sends the write.
                MonitorTabControl.Focus();
            }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            // Read-only boxes and text containing a space are not written. Otherwise the Tag names
            // the parameter, and an Address such as "XY12" gives channel 12. Int16.Parse throws if
            // the rest is not a number.
            if (tb.IsReadOnly == false && !tb.Text.Contains(" "))
            {
                (this.DataContext as Presenter).WriteParameter_name = tb.Tag.ToString();
                (this.DataContext as Presenter).WriteParameter_channel = Int16.Parse(((MonitorParameterItemBase)(tb.DataContext)).Address.Substring(2));
                (this.DataContext as Presenter).WriteParameter_valuestring = tb.Text;
                (this.DataContext as Presenter).WriteParameter_Commandflag = true;
            }
        }

        private void WriteRequest_ToggleButton(object sender, RoutedEventArgs e)
        {
            // An IsChecked of null, as from a three-state button, writes "0" just like unchecked.
            System.Windows.Controls.Primitives.ToggleButton _tb = (System.Windows.Controls.Primitives.ToggleButton)sender;
            (this.DataContext as Presenter).WriteParameter_name = _tb.Tag.ToString();
            (this.DataContext as Presenter).WriteParameter_channel = Int16.Parse(((MonitorParameterItemBase)(_tb.DataContext)).Address.Substring(2));
            (this.DataContext as Presenter).WriteParameter_valuestring = _tb.IsChecked == true ? "1" : "0";
            (this.DataContext as Presenter).WriteParameter_Commandflag = true;
            MonitorTabControl.Focus();
        }

        /// <summary>
        /// Also fires when the selection changes through binding; only a change the user makes,
        /// with the box focused, sends a write.
        /// </summary>
        private void WriteRequest_ComboBox(object sender, SelectionChangedEventArgs e)
        {
            // The value written is the selected index as text, so item order is what gets sent,
            // and no selection sends "-1".
            ComboBox _tb = (ComboBox)sender;
            if (!_tb.IsKeyboardFocusWithin)
            {
                return;
            }
            (this.DataContext as Presenter).WriteParameter_name = _tb.Tag.ToString();
            (this.DataContext as Presenter).WriteParameter_channel = Int16.Parse(((MonitorParameterItemBase)(_tb.DataContext)).Address.Substring(2));
            (this.DataContext as Presenter).WriteParameter_valuestring = _tb.SelectedIndex.ToString();
            (this.DataContext as Presenter).WriteParameter_Commandflag = true;
            // Once focus leaves, a later change arriving through binding finds the box unfocused
            // and sends no write.
            MonitorTabControl.Focus();
        }
    }
}
