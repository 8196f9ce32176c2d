/*
 * Code-behind for a connection settings panel where the user picks RS485, USB or Ethernet, fills
 * the COM-port lists, sets the serial parameters and IP address, and starts or stops monitoring.
 * Every handler reads and writes shared state through the DataContext cast to Presenter, so that
 * DataContext must be a Presenter before any handler or port scan runs. One ScanModbusProgress
 * window is created in the constructor and shown modally both after an Ethernet scan and after an
 * RS485 connect. AddConverter_ProtocolSetting packs three bound values into a list for a
 * multi-binding.
 */
namespace FENVELIX.Views
{
    using FENVELIX.ViewModels;
    using DtmGenApiDotNet;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO.Ports;
    using System.Linq;
    using System.Net;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;

    public partial class ProtocolSetting : UserControl
    {
        /// <summary>
        /// DataContext is assigned before ScanCOMPort runs because the port scan reads and writes
        /// Presenter properties. Tab 0 is only highlighted here, and _ConnectMode is not changed
        /// until a tab button is clicked.
        /// </summary>
        public ProtocolSetting(Object viewmodel , MonitorCurve win)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
            this.MonitorCurveWindow = win;
            // The progress window shares this panel's view model, so its cancel button and
            // progress bar act on the same Presenter.
            this.ScanProgress = new ScanModbusProgress(viewmodel);
            ScanCOMPort();
            BrushConverter brush = new BrushConverter();
            TabItem0.Background = brush.ConvertFromString("#FFCD7272") as System.Windows.Media.Brush;
            TabItem1.Background = System.Windows.Media.Brushes.Transparent;
            TabItem2.Background = System.Windows.Media.Brushes.Transparent;
        }

        /// <summary>
        /// Closed when the user stops monitoring with a monitor toggle button.
        /// </summary>
        public MonitorCurve MonitorCurveWindow;
        public ScanModbusProgress ScanProgress;
        
        private void TabItem_Click(object sender, RoutedEventArgs e)
        {
            // The button Tag must hold "0", "1" or "2". Any other integer matches no case and
            // changes nothing, and a non-numeric Tag makes Int32.Parse throw.
            int index = Int32.Parse(((Button)sender).Tag.ToString());
            BrushConverter brush = new BrushConverter();
            // Each case highlights one tab button, selects the matching page and stores the chosen
            // mode in the Presenter as the enum's int value.
            switch (index)
            {
                case 0:
                    TabItem0.Background = brush.ConvertFromString("#FFCD7272") as System.Windows.Media.Brush;
                    TabItem1.Background = System.Windows.Media.Brushes.Transparent;
                    TabItem2.Background = System.Windows.Media.Brushes.Transparent;
                    tabControl.SelectedIndex = 0;
                    (DataContext as Presenter)._ConnectMode = (int)ConnectMode.rs485;
                    break;

                case 1:
                    TabItem0.Background = System.Windows.Media.Brushes.Transparent;
                    TabItem1.Background = brush.ConvertFromString("#FFCD7272") as System.Windows.Media.Brush;
                    TabItem2.Background = System.Windows.Media.Brushes.Transparent;
                    tabControl.SelectedIndex = 1;
                    (DataContext as Presenter)._ConnectMode = (int)ConnectMode.usb;
                    break;

                case 2:
                    TabItem0.Background = System.Windows.Media.Brushes.Transparent;
                    TabItem1.Background = System.Windows.Media.Brushes.Transparent;
                    TabItem2.Background = brush.ConvertFromString("#FFCD7272") as System.Windows.Media.Brush;
                    tabControl.SelectedIndex = 2;
                    (DataContext as Presenter)._ConnectMode = (int)ConnectMode.ethernet;
                    break;
            }
        }

        /// <summary>
        /// 掃描COM port
        /// </summary>
        private void ScanCOMPort_Click(object sender, RoutedEventArgs e)
        {
            this.ScanCOMPort();
        }
        /// <summary>
        /// Builds display names by appending, in parentheses, each registry value name from the
        /// SerialComm key with its first 8 characters removed to the port at the same index. This
        /// pairs the entries by position, so it relies on both lists being in the same order.
        /// </summary>
        private void ScanCOMPort()
        {
            string[] ports = SerialPort.GetPortNames();

            if (ports.Length != 0)//有COM
            {
                string[] ReadSerialCOM = new string[ports.Length];
                // The array allocated on the line above is replaced by the registry value names,
                // so its size has no effect.
                ReadSerialCOM = Registry.LocalMachine.OpenSubKey("Hardware\\DeviceMap\\SerialComm").GetValueNames();
                for (int i = 0; i < ReadSerialCOM.Length; ++i)
                {
                    ports[i] = ports[i] + '(' + ReadSerialCOM[i].Substring(8) + ')';
                }
                if (ports != null)
                {
                    rs485_COMportComboBox.ItemsSource = ports;
                    if ((DataContext as Presenter).RS485_ComPort != null)
                    {
                        // The stored RS485 port is a decorated display string. It is kept if it
                        // contains any of the new entries and is otherwise reset to the first
                        // entry.
                        if (ports.Any(s => ((DataContext as Presenter).RS485_ComPort).Contains(s)) == false)
                        {
                            rs485_COMportComboBox.SelectedIndex = 0;
                            (DataContext as Presenter).RS485_ComPort = (string)rs485_COMportComboBox.SelectedItem;
                        }
                    }
                    else
                    {
                        rs485_COMportComboBox.SelectedIndex = 0;
                        (DataContext as Presenter).RS485_ComPort = (string)rs485_COMportComboBox.SelectedItem;
                    }

                    // Unlike the RS485 choice, the USB selection is always reset to the first port
                    // on every scan.
                    usb_COMportComboBox.ItemsSource = ports;
                    usb_COMportComboBox.SelectedIndex = 0;
                    (DataContext as Presenter).USB_ComPort = (string)usb_COMportComboBox.SelectedItem;

                    // Only this branch refreshes the IP text and enables the Ethernet toggle.
                    Ethernet_IPText.Text = (DataContext as Presenter).Ethernet;
                    
                    MonitorToggleButton_RS485.IsEnabled = true;
                    MonitorToggleButton_USB.IsEnabled = true;
                    MonitorToggleButton_Ethernet.IsEnabled = true;
                }
                else
                {
                    System.Windows.MessageBox.Show((DataContext as Presenter).Rm.GetString("Msg_NoCommunication1"), (DataContext as Presenter).Rm.GetString("Caveat"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    MonitorToggleButton_RS485.IsEnabled = false;
                    MonitorToggleButton_USB.IsEnabled = false;
                }
            }
            else//沒有COM
            {
                // With no COM ports, only the RS485 and USB toggles are disabled, and the Ethernet
                // toggle keeps its current state.
                System.Windows.MessageBox.Show((DataContext as Presenter).Rm.GetString("Msg_NoCommunication2"), (DataContext as Presenter).Rm.GetString("Caveat"), MessageBoxButton.OK, MessageBoxImage.Warning);
                MonitorToggleButton_RS485.IsEnabled = false;
                MonitorToggleButton_USB.IsEnabled = false;
            }
        }

        /// <summary>
        /// The scan dialog is shown only when EthernetFlag is true after ScanEthernet returns.
        /// ShowDialog blocks until the window hides itself, and only then is the flag cleared.
        /// </summary>
        private void ScanEthernet_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as Presenter).ScanEthernet();

            if ((DataContext as Presenter).EthernetFlag == true)
            {
                ScanProgress.ShowDialog();
                (DataContext as Presenter).EthernetFlag = false;
            }

        }

        /// <summary>
        /// Sets the radio buttons to 38400 baud, 7 data bits, even parity, 1 stop bit and ASCII
        /// mode. The Presenter is not written directly here.
        /// </summary>
        private void ApplyDefaultValue_Click(object sender, RoutedEventArgs e)
        {
            rs485_baudrate_38400.IsChecked = true;
            rs485_length_7.IsChecked = true;
            rs485_parity_even.IsChecked = true;
            rs485_stopbit_1.IsChecked = true;
            rs485_mode_ascii.IsChecked = true;
        }

        private void MonitorToggleButton_Click(object sender, RoutedEventArgs e)
        {
            // Checked means the user is starting to monitor; unchecked means stopping, which
            // closes the curve window and runs MonitorClose.
            if ((bool)(((System.Windows.Controls.Primitives.ToggleButton)sender).IsChecked) == true)
            {
                // On Yes the device is connected. On No, MonitorStatus is reset to false and
                // nothing is connected.
                if (System.Windows.Forms.MessageBox.Show((DataContext as Presenter).Rm.GetString("Msg_ContinueExecution1"), (DataContext as Presenter).Rm.GetString("Caveat"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
                {
                    (DataContext as Presenter).ConnectToDevice();

                    // This check uses the connect mode held by myPort, not the int _ConnectMode
                    // that the tab buttons set. The scan dialog opens only for RS485 when the
                    // port's status is not yet scanned.
                    if ((DataContext as Presenter).myPort.ModbusStatus != ModbusStatus.scanned && (DataContext as Presenter).myPort.ConnectMode == DtmGenApiDotNet.ConnectMode.rs485)
                    {
                        ScanProgress.ShowDialog();
                    }
                }
                else
                    (DataContext as Presenter).MonitorStatus = false;
            }
            else
            {
                // The curve window is closed before the MonitorClose command runs with a null
                // parameter.
                MonitorCurveWindow.Close();
                (DataContext as Presenter).MonitorClose.Execute(null);
            }
        }

        /// <summary>
        /// Any sender other than rs485_mode_ascii is treated as RTU. RTU forces 8 data bits and
        /// disables the 7-bit option, while ASCII re-enables 7 bits but keeps the current choice.
        /// </summary>
        private void rs485_mode_Checked(object sender, RoutedEventArgs e)
        {
            if (((RadioButton)sender).Name == "rs485_mode_ascii") //ASCII
                rs485_length_7.IsEnabled = true;
            else //RTU
            {
                rs485_length_7.IsEnabled = false;
                rs485_length_8.IsChecked = true;
            }
        }

        /// <summary>
        /// Selecting all the text on focus lets typing replace the whole address.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }
        /// <summary>
        /// On Enter, a valid IP is written to the Presenter; an invalid one replaces the text with
        /// 192.168.1.5. Other keys are left to TextChanged, as the text is not yet updated here.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox box = (TextBox)sender;
            IPAddress ip;
            if (e.Key != Key.Return)
            {
                return;
            }
            if (IPAddress.TryParse(box.Text, out ip))
            {
                (DataContext as Presenter).Ethernet = box.Text;
                Console.WriteLine("This is a valide ip address");
            }
            else
            {
                Console.WriteLine("This is not a valide ip address");
                box.Text = "192.168.1.5";
            }
        }

        /// <summary>
        /// Uses the same validation as pressing Enter. On invalid text, the fallback is written
        /// only to the box, so Presenter.Ethernet keeps its last valid value unless another handler
        /// picks up the new text.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox box = (TextBox)sender;
            IPAddress ip;
            if (IPAddress.TryParse(box.Text, out ip))
            {
                (DataContext as Presenter).Ethernet = box.Text;
                Console.WriteLine("This is a valide ip address");
            }
            else
            {
                Console.WriteLine("This is not a valide ip address");
                box.Text = "192.168.1.5";
            }
        }

        /// <summary>
        /// Every parseable intermediate text is stored, and invalid text is left in place so typing
        /// is not interrupted. IPAddress.TryParse accepts short forms, so typing "192.168.1"
        /// already parses and is stored before the last part is entered.
        /// </summary>
        private void TextBox_TextChanged(object sender, RoutedEventArgs e)
        {
            TextBox box = (TextBox)sender;
            IPAddress ip;
            if (IPAddress.TryParse(box.Text, out ip))
            {
                (DataContext as Presenter).Ethernet = box.Text;
                Console.WriteLine("This is a valide ip address");
            }
            else
            {
                Console.WriteLine("This is not a valide ip address");
            }
        }
    }
    /// <summary>
    /// Expects at least three values, with values[1] either null or a ComboBoxItem. For example,
    /// (a, item with content 9600, c) becomes the list [a, "9600", c]. A null values[1] returns the
    /// int 0 instead of a list.
    /// </summary>
    public class AddConverter_ProtocolSetting : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            List<object> returnValue = new List<object>();
            if (values[1] != null)
            {
                returnValue.Add(values[0]);
                returnValue.Add(((ComboBoxItem)values[1]).Content.ToString());
                returnValue.Add(values[2]);
                return returnValue;
            }
            else
                return 0;
        }
        /// <summary>
        /// The binding is one-way, and any write back throws NotSupportedException.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }
    }
}
