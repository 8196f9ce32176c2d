/*
 * Shows and changes the average-temperature control settings of the DT stations through the
 * Presenter's port: a channel count and two on/off operations, run and tuning. Each action builds
 * a command from the station ID as two hex digits plus a fixed suffix and sends it with
 * myPort.SingleCommand. The UI then changes only when a read-back reply confirms the new value.
 * Run_flag and Tuning_flag mirror the device state, and two shared one-second timers flash the
 * matching buttons while a flag is set; the tuning timer also polls the device and stops itself
 * when tuning reads back as 0. Showing the window or picking another station reloads all three
 * values, and closing only hides the window and stops both timers.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using FENVELIX.ViewModels;
using FENVELIX.Models;

namespace FENVELIX.Views
{
    /// <summary>
    /// ParameterSpecialFunction2.xaml 的互動邏輯
    /// </summary>
    public partial class ParameterSpecialFunction2 : Window
    {
        /// <summary>
        /// Static, so every instance of this window shares it; while running, each one-second tick
        /// flashes the tuning button and polls the tuning status in OnTimerTick.
        /// </summary>
        public static DispatcherTimer timer = new DispatcherTimer();
        /// <summary>
        /// Tick count for timer, cycling 1, 2, 0; the tick that reaches 2 paints green and resets
        /// it, so the button is green one second out of every two.
        /// </summary>
        public static int Counter = 0;

        /// <summary>
        /// Static timer for the run button, used the same way but without any device polling.
        /// </summary>
        public static DispatcherTimer timer2 = new DispatcherTimer();
        /// <summary>
        /// Same 1, 2, 0 cycle as Counter, driving OnTimerTick2.
        /// </summary>
        public static int Counter2 = 0;

        /// <summary>
        /// Set only after the device confirms run is on, or when a settings read reports it as 1;
        /// OnTimerTick2 paints green only while it is true.
        /// </summary>
        private bool Run_flag = false;
        /// <summary>
        /// Set and cleared from device replies; OnTimerTick clears it by itself once the polled
        /// status reads 0.
        /// </summary>
        private bool Tuning_flag = false;
        /// <summary>
        /// The viewmodel must be a Presenter, because every handler casts DataContext to Presenter
        /// to reach myPort and LRC_mode. The timers are static, so each new window adds another
        /// pair of handlers to the same two timers.
        /// </summary>
        public ParameterSpecialFunction2(Object viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;

            timer.Tick += new EventHandler(OnTimerTick);
            // Only the interval is set here; the timers start once a flag is set from a device
            // reply.
            timer.Interval = new TimeSpan(0, 0, 1);

            timer2.Tick += new EventHandler(OnTimerTick2);
            timer2.Interval = new TimeSpan(0,0,1);
        }

        /// <summary>
        /// Acts only when the window becomes visible: it rebuilds the station list, selects the
        /// first entry and reads the channel count and both flags from that station. Becoming
        /// hidden does nothing here.
        /// </summary>
        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible == true) {

                Tip.Text = "※內部站號須依序遞增排列(主機 -> 1 -> 2 -> ... -> 7)才能正常執行均溫控制";

                // Clearing first stops repeated showings of the same window from listing each
                // station twice.
                this.SelectedStation.Items.Clear();// 清除項目來源

                //數值初始化
                for (int i = 0; i < (this.DataContext as Presenter)._device.dt_model.Count; i++)
                {
                    if (((this.DataContext as Presenter)._device.dt_model[i]) is DTM)//找是DT機器
                    {
                        // SelectedItem is later unboxed with (int), so the values added here must
                        // box as int, or the casts in the other handlers throw.
                        this.SelectedStation.Items.Add(((Presenter)this.DataContext)._device.dt_model[i].ModBusID);//將內部站號由小到大加進Station combobox
                    }
                }

                // With no DTM entries the selection stays null, so the check below returns and the
                // fields keep their old values.
                if(SelectedStation.Items.Count != 0)
                {
                    SelectedStation.SelectedIndex = 0;
                }

                if (SelectedStation.SelectedItem == null)
                {
                    return;
                }

                // The ID is formatted as two uppercase hex digits, so station 10 gives
                // "0A0303600003"; the reply is searched for a marker rather than read at fixed
                // offsets.
                string ReadBack = (this.DataContext as Presenter).myPort.SingleCommand((String.Format("{0:X2}", (int)SelectedStation.SelectedItem)) + "0303600003");//DT均溫運轉設定
                // After the marker come three 4-character fields at offsets 4, 8 and 12; with
                // ReadIndex 3 they are characters 7–10, 11–14 and 15–18, so the reply needs at
                // least 19 characters.
                int ReadIndex = ReadBack.IndexOf("0306");//找到其在字串的位置

                // A reply without the marker or too short for the three fields (e.g. "timeout")
                // leaves the window as it is.
                if (ReadIndex < 0 || ReadBack.Length < ReadIndex + 16)
                {
                    return;
                }

                // The channel field is read as hex, so "0010" shows as 16.
                ChannelNumber.Text = Convert.ToString(int.Parse(ReadBack.Substring(ReadIndex + 4, 4), System.Globalization.NumberStyles.HexNumber));


                // The flags are parsed as decimal, so "0001" gives "1". Only exactly "1" switches
                // flashing on here. Other values clear the flag and stop the flashing.
                string Run_flag = Convert.ToString(int.Parse(ReadBack.Substring(ReadIndex + 8, 4)));
                string Tuning_flag = Convert.ToString(int.Parse(ReadBack.Substring(ReadIndex + 12, 4)));

                // The local strings shadow the bool fields of the same names, which is why the
                // fields are written through this.
                if (Run_flag == "1")
                {
                    this.Run_flag = true;
                    timer2.Start();
                }
                else
                {
                    this.Run_flag = false;
                    timer2.Stop();
                    Run_Button.Background = Brushes.LightGray;
                }

                if(Tuning_flag == "1")
                {
                    this.Tuning_flag = true;
                    timer.Start();
                }
                else
                {
                    this.Tuning_flag = false;
                    timer.Stop();
                    Tuning.Background = Brushes.LightGray;
                }
            }
        }

        /// <summary>
        /// Scrolls by the raw wheel delta in device-independent units; a delta of 120 at offset 300
        /// moves to 180. Subtracting makes a wheel-up move the content up. Marking it handled stops
        /// the ScrollViewer from scrolling a second time.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollviewer = (ScrollViewer)sender;

            scrollviewer.ScrollToVerticalOffset(scrollviewer.VerticalOffset - (e.Delta));
            e.Handled = true;
        }

        /// <summary>
        /// Turns closing into hiding, so the same instance, with its handlers on the static timers,
        /// can be shown again and is reloaded by Window_IsVisibleChanged.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();

            // Stopping both timers keeps the flashing and the tuning poll from running while the
            // window is hidden.
            timer.Stop();
            timer2.Stop();

            e.Cancel = true;
            this.Hide();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // Close raises the window's Closing event instead of hiding the window directly.
            this.Close();
        }

        /// <summary>
        /// Flashes the tuning button and, on every tick, polls the tuning status so the flashing
        /// ends once the device reports 0. While Tuning_flag is false the button stays gray.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            Counter++;

            if (Tuning_flag == true && Counter == 2)//時間一到改變顏色
            {
                Tuning.Background = Brushes.LightGreen;
            }
            else
            {
                Tuning.Background = Brushes.LightGray;
            }

            if(Counter == 2)
            {
                Counter = 0;
            }

            {
                // Reads one status register each second; SelectedItem is unboxed on each tick, so
                // it must still hold a station while the timer runs.
                string ReadBack = (this.DataContext as Presenter).myPort.SingleCommand((String.Format("{0:X2}", (int)SelectedStation.SelectedItem)) + "0303620001");

                // The position of the status digit depends on reply length and LRC_mode: length 10
                // with mode 2 uses index 9, and length above 11 uses index 10 for mode 0 or 9 for
                // mode 1. Any other combination leaves tuning running.
                if (ReadBack.Length == 10)
                {
                    if ((this.DataContext as Presenter).LRC_mode == 2 && ReadBack.Substring(9, 1) == "0")
                    {
                        timer.Stop();
                        Tuning_flag = false;
                        Tuning.Background = Brushes.LightGray;
                    }
                }
                else if (ReadBack.Length > 11)
                {
                    if (((this.DataContext as Presenter).LRC_mode == 0 && ReadBack.Substring(10, 1) == "0") || ((this.DataContext as Presenter).LRC_mode == 1 && ReadBack.Substring(9, 1) == "0"))
                    {
                        timer.Stop();
                        Tuning_flag = false;
                        Tuning.Background = Brushes.LightGray;
                    }
                }
            }
        }

        /// <summary>
        /// Only flashes the run button; run state is never polled, so only RunButton_Click or a
        /// settings read turns Run_flag off.
        /// </summary>
        private void OnTimerTick2(object sender, EventArgs e)
        {
            Counter2++;

            if (Run_flag == true && Counter2 == 2)//時間一到改變顏色
            {
                Run_Button.Background = Brushes.LightGreen;
            }
            else
            {
                Run_Button.Background = Brushes.LightGray;
            }

            if (Counter2 == 2)
            {
                Counter2 = 0;
            }
        }

        /// <summary>
        /// Toggles the run operation and changes Run_flag and the flashing only when the read-back
        /// digit matches the value written: 1 when starting, 2 when stopping.
        /// </summary>
        private void RunButton_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedStation.SelectedItem == null)
            {
                return;
            }

            if(Run_flag == false)
            {
                // The start command's value ends in 1, and the reply to the write itself is
                // ignored; only the read that follows decides.
                String rt = (this.DataContext as Presenter).myPort.SingleCommand((String.Format("{0:X2}", (int)SelectedStation.SelectedItem)) + "0603610001");

                string ReadBack = (this.DataContext as Presenter).myPort.SingleCommand((String.Format("{0:X2}", (int)SelectedStation.SelectedItem)) + "0303610001");//DT均溫運轉狀態
                // The same length and LRC_mode rules as in OnTimerTick pick the status digit; a
                // reply of length 11 or under 10 leaves the state as it was.
                if (ReadBack.Length == 10)//狀態讀回正確
                {
                    if ((this.DataContext as Presenter).LRC_mode == 2 && ReadBack.Substring(9, 1) == "1")
                    {
                        timer2.Start();
                        Run_flag = true;
                    }
                }
                else if (ReadBack.Length > 11)//狀態讀回正確
                {
                    if (((this.DataContext as Presenter).LRC_mode == 0 && ReadBack.Substring(10, 1) == "1") || ((this.DataContext as Presenter).LRC_mode == 1 && ReadBack.Substring(9, 1) == "1"))
                    {
                        timer2.Start();
                        Run_flag = true;
                    }
                }
            }
            else
            {
                // Stopping writes the value ending in 2, not 0, and the check below expects the
                // digit 2 back.
                string rt = (this.DataContext as Presenter).myPort.SingleCommand((String.Format("{0:X2}", (int)SelectedStation.SelectedItem)) + "0603610002");

                string ReadBack = (this.DataContext as Presenter).myPort.SingleCommand((String.Format("{0:X2}", (int)SelectedStation.SelectedItem)) + "0303610001");//DT均溫運轉狀態
                if (ReadBack.Length == 10)//狀態讀回正確
                {
                    if ((this.DataContext as Presenter).LRC_mode == 2 && ReadBack.Substring(9, 1) == "2")
                    {
                        timer2.Stop();
                        Run_flag = false;
                        Run_Button.Background = Brushes.LightGray;
                    }
                }
                else if (ReadBack.Length > 11)//狀態讀回正確
                {
                    if (((this.DataContext as Presenter).LRC_mode == 0 && ReadBack.Substring(10, 1) == "2") || ((this.DataContext as Presenter).LRC_mode == 1 && ReadBack.Substring(9, 1) == "2"))
                    {
                        timer2.Stop();
                        Run_flag = false;
                        Run_Button.Background = Brushes.LightGray;
                    }
                }
            }
        }

        /// <summary>
        /// Toggles tuning the same way as RunButton_Click, but start writes the value ending in 1
        /// and stop writes the value ending in 0, and the read-back must match.
        /// </summary>
        private void Tuning_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedStation.SelectedItem == null)
            {
                return;
            }

            if (Tuning_flag == false)
            {
                String rt = (this.DataContext as Presenter).myPort.SingleCommand((String.Format("{0:X2}", (int)SelectedStation.SelectedItem)) + "0603620001");

                string ReadBack = (this.DataContext as Presenter).myPort.SingleCommand((String.Format("{0:X2}", (int)SelectedStation.SelectedItem)) + "0303620001"); //DT均溫運轉狀態

                if (ReadBack.Length == 10)
                {
                    if ((this.DataContext as Presenter).LRC_mode == 2 && ReadBack.Substring(9, 1) == "1")
                    {
                        timer.Start();
                        Tuning_flag = true;
                    }
                }
                else if (ReadBack.Length > 11)
                {
                    if (((this.DataContext as Presenter).LRC_mode == 0 && ReadBack.Substring(10, 1) == "1") || ((this.DataContext as Presenter).LRC_mode == 1 && ReadBack.Substring(9, 1) == "1"))
                    {
                        timer.Start();
                        Tuning_flag = true;
                    }
                }
            }
            else
            {
                // After the stop command, the status must read 0 before the flag is cleared;
                // otherwise the button keeps flashing and the timer's polling can still clear it
                // later.
                string t = (this.DataContext as Presenter).myPort.SingleCommand((String.Format("{0:X2}", (int)SelectedStation.SelectedItem)) + "0603620000");

                string dt = (this.DataContext as Presenter).myPort.SingleCommand((String.Format("{0:X2}", (int)SelectedStation.SelectedItem)) + "0303620001");

                if (dt.Length == 10)
                {
                    if ((this.DataContext as Presenter).LRC_mode == 2 && dt.Substring(9, 1) == "0")
                    {
                        timer.Stop();
                        Tuning_flag = false;
                        Tuning.Background = Brushes.LightGray;
                    }
                }
                else if (dt.Length > 11)
                {
                    if (((this.DataContext as Presenter).LRC_mode == 0 && dt.Substring(10, 1) == "0") || ((this.DataContext as Presenter).LRC_mode == 1 && dt.Substring(9, 1) == "0"))
                    {
                        timer.Stop();
                        Tuning_flag = false;
                        Tuning.Background = Brushes.LightGray;
                    }
                }
            }
        }

        /// <summary>
        /// Lets through only digits, editing and navigation keys, and blocks any other key. Return
        /// is let through so TextBox_KeyDown can act on Enter.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || e.Key == Key.Delete || e.Key == Key.Back || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Tab || e.Key == Key.Return)
            {
                // Any modifier blocks even an allowed key, so Shift plus a digit cannot type a
                // symbol.
                if (e.KeyboardDevice.Modifiers != ModifierKeys.None)
                {
                    e.Handled = true;
                }
                return;
            }
            //鍵盤過濾(禁止輸入)
            e.Handled = true;
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var tb = sender as TextBox;
            // Selecting all on focus makes the typed digits replace the old value.
            tb.SelectAll();
        }

        /// <summary>
        /// On Enter, writes the channel count if it is within 2–64 and shows what the device then
        /// reports. Otherwise it restores the device's value and warns.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            string hexValue = "";
            if (e.Key == Key.Enter && SelectedStation.SelectedItem != null)
            {
                int readingnum;
                // A failed parse leaves 0, so an empty box becomes "0" and falls into the
                // out-of-range branch; leading zeros are dropped, so "007" becomes "7".
                Int32.TryParse(ChannelNumber.Text, out readingnum);
                ChannelNumber.Text = readingnum.ToString();

                if (readingnum >= 2 && readingnum <= 64)
                {

                    // The value becomes four uppercase hex digits, so 20 gives "0014" and the
                    // command ends "0603600014".
                    hexValue = Convert.ToString(Convert.ToUInt16(ChannelNumber.Text), 16).PadLeft(4, '0').ToUpper();

                    (this.DataContext as Presenter).myPort.SingleCommand((String.Format("{0:X2}", (int)SelectedStation.SelectedItem)) + "060360" + hexValue);

                    string ReadBack = (this.DataContext as Presenter).myPort.SingleCommand((String.Format("{0:X2}", (int)SelectedStation.SelectedItem)) + "0303600001");//DT均溫運轉設定

                    // This reads a single register, so there is no marker to search for: length 10
                    // reads characters 6–9 in any mode, and length above 11 reads 7–10 for mode 0
                    // or 6–9 for mode 1.
                    if (ReadBack.Length == 10)
                    {
                        ChannelNumber.Text = Convert.ToString(int.Parse(ReadBack.Substring(6, 4), System.Globalization.NumberStyles.HexNumber));
                    }
                    else if (ReadBack.Length > 11)
                    {
                        if ((this.DataContext as Presenter).LRC_mode == 0)
                        {
                            ChannelNumber.Text = Convert.ToString(int.Parse(ReadBack.Substring(7, 4), System.Globalization.NumberStyles.HexNumber));
                        }
                        else if ((this.DataContext as Presenter).LRC_mode == 1)
                        {
                            ChannelNumber.Text = Convert.ToString(int.Parse(ReadBack.Substring(6, 4), System.Globalization.NumberStyles.HexNumber));
                        }
                    }
                }
                else
                {
                    // Out-of-range input is not sent; the box is refilled from the device so it
                    // shows the value the device holds.
                    string ReadBack = (this.DataContext as Presenter).myPort.SingleCommand((String.Format("{0:X2}", (int)SelectedStation.SelectedItem)) + "0303600001");//DT均溫運轉設定

                    if (ReadBack.Length == 10)
                    {
                        ChannelNumber.Text = Convert.ToString(int.Parse(ReadBack.Substring(6, 4), System.Globalization.NumberStyles.HexNumber));
                    }
                    else if (ReadBack.Length > 11)
                    {
                        if ((this.DataContext as Presenter).LRC_mode == 0)
                        {
                            ChannelNumber.Text = Convert.ToString(int.Parse(ReadBack.Substring(7, 4), System.Globalization.NumberStyles.HexNumber));
                        }
                        else if ((this.DataContext as Presenter).LRC_mode == 1)
                        {
                            ChannelNumber.Text = Convert.ToString(int.Parse(ReadBack.Substring(6, 4), System.Globalization.NumberStyles.HexNumber));
                        }
                    }


                    // The warning names the allowed range, with a caption from the Presenter's
                    // resources.
                    System.Windows.MessageBox.Show("2~64", (this.DataContext as Presenter).Rm.GetString("Caveat"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
        }

        /// <summary>
        /// Same write and read-back as TextBox_KeyDown, run whenever the box loses focus, so
        /// pressing Enter and then leaving the box sends the command twice.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (SelectedStation.SelectedItem == null)
            {
                return;
            }

            string hexValue = "";

            int readingnum;
            Int32.TryParse(ChannelNumber.Text, out readingnum);
            ChannelNumber.Text = readingnum.ToString();

            if (readingnum >= 2 && readingnum <= 64)
            {
                hexValue = Convert.ToString(Convert.ToUInt16(ChannelNumber.Text), 16).PadLeft(4, '0').ToUpper();

                (this.DataContext as Presenter).myPort.SingleCommand((String.Format("{0:X2}", (int)SelectedStation.SelectedItem)) + "060360" + hexValue);

                string ReadBack = (this.DataContext as Presenter).myPort.SingleCommand((String.Format("{0:X2}", (int)SelectedStation.SelectedItem)) + "0303600001");//DT均溫運轉設定

                if (ReadBack.Length == 10)
                {
                    ChannelNumber.Text = Convert.ToString(int.Parse(ReadBack.Substring(6, 4), System.Globalization.NumberStyles.HexNumber));
                }
                else if (ReadBack.Length > 11)
                {
                    if ((this.DataContext as Presenter).LRC_mode == 0)
                    {
                        ChannelNumber.Text = Convert.ToString(int.Parse(ReadBack.Substring(7, 4), System.Globalization.NumberStyles.HexNumber));
                    }
                    else if ((this.DataContext as Presenter).LRC_mode == 1)
                    {
                        ChannelNumber.Text = Convert.ToString(int.Parse(ReadBack.Substring(6, 4), System.Globalization.NumberStyles.HexNumber));
                    }
                }
            }
            else
            {
                string ReadBack = (this.DataContext as Presenter).myPort.SingleCommand((String.Format("{0:X2}", (int)SelectedStation.SelectedItem)) + "0303600001");//DT均溫運轉設定

                if (ReadBack.Length == 10)
                {
                    ChannelNumber.Text = Convert.ToString(int.Parse(ReadBack.Substring(6, 4), System.Globalization.NumberStyles.HexNumber));
                }
                else if (ReadBack.Length > 11)
                {
                    if ((this.DataContext as Presenter).LRC_mode == 0)
                    {
                        ChannelNumber.Text = Convert.ToString(int.Parse(ReadBack.Substring(7, 4), System.Globalization.NumberStyles.HexNumber));
                    }
                    else if ((this.DataContext as Presenter).LRC_mode == 1)
                    {
                        ChannelNumber.Text = Convert.ToString(int.Parse(ReadBack.Substring(6, 4), System.Globalization.NumberStyles.HexNumber));
                    }
                }

                System.Windows.MessageBox.Show("2~64", (this.DataContext as Presenter).Rm.GetString("Caveat"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Reloads the channel count and both flags for the newly chosen station, with the same
        /// marker search and field offsets as Window_IsVisibleChanged; a null selection, as after
        /// the list is cleared, does nothing.
        /// </summary>
        private void SelectedStation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectedStation.SelectedItem != null)
            {
                string ReadBack = (this.DataContext as Presenter).myPort.SingleCommand((String.Format("{0:X2}", (int)SelectedStation.SelectedItem)) + "0303600003");//DT均溫運轉設定
                int ReadIndex = ReadBack.IndexOf("0306");//找到其在字串的位置

                if (ReadIndex < 0 || ReadBack.Length < ReadIndex + 16)
                {
                    return;
                }

                ChannelNumber.Text = Convert.ToString(int.Parse(ReadBack.Substring(ReadIndex + 4, 4), System.Globalization.NumberStyles.HexNumber));

                string Run_flag = Convert.ToString(int.Parse(ReadBack.Substring(ReadIndex + 8, 4)));
                string Tuning_flag = Convert.ToString(int.Parse(ReadBack.Substring(ReadIndex + 12, 4)));

                // A station whose flags do not read 1 clears any flashing left over from the
                // previously selected station.
                if (Run_flag == "1")
                {
                    this.Run_flag = true;
                    timer2.Start();
                }
                else
                {
                    this.Run_flag = false;
                    timer2.Stop();
                    Run_Button.Background = Brushes.LightGray;
                }

                if (Tuning_flag == "1")
                {
                    this.Tuning_flag = true;
                    timer.Start();
                }
                else
                {
                    this.Tuning_flag = false;
                    timer.Stop();
                    Tuning.Background = Brushes.LightGray;
                }
            }
        }
    }
}
