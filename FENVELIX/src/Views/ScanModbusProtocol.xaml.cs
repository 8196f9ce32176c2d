/*
 * Lets the user pick a serial port, serial settings, frame formats and a Modbus ID range, then
 * starts a device scan through the shared Presenter view model. InitialSetting turns each combo
 * box into a list of candidate values; index 0 in a box stands for all of that box's values.
 * StartScan_Click works out the ID range and passes the lists to Presenter.StartScan, then shows a
 * ReadProgress dialog built once in the constructor. Closing only hides the window, so the same
 * instance and its filled port list are reused.
 */
using FENVELIX.Models;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace FENVELIX.Views
{
    /// <summary>
    /// ScanModbusProtocol.xaml 的互動邏輯
    /// </summary>
    public partial class ScanModbusProtocol : Window
    {
        /// <summary>
        /// The candidate lists are public, refilled on every scan by InitialSetting and handed by
        /// reference to Presenter.StartScan.
        /// </summary>
        public List<int> Baudrate_item = new List<int>();
        public List<int> DataBits_item = new List<int>();
        public List<string> ParityBits_item = new List<string>();
        public List<string> StopBits_item = new List<string>();
        public List<string> BitFormat_item = new List<string>();
        /// <summary>
        /// Built once and reused for every scan, on the same view model as this window.
        /// </summary>
        public ReadProgress ScanProgress;
        public string COM_item;
        /// <summary>
        /// Inclusive Modbus ID bounds: 1 to 247 for the first range entry, otherwise parsed as hex
        /// from the selected entry's text.
        /// </summary>
        public int scan_start, scan_end;
        public ScanModbusProtocol(object viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
            ScanProgress = new ReadProgress(viewmodel);
            ScanCOMPort();
        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Cancelling the close and hiding keeps this instance alive for the next time it is shown;
        /// a garbage collection is forced before hiding.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            e.Cancel = true;
            this.Hide();
        }
        /// <summary>
        /// Called only from the constructor, so the port list reflects the ports present when the
        /// window was created.
        /// </summary>
        private void ScanCOMPort()
        {
            string[] Ports = SerialPort.GetPortNames();
            if (Ports.Length > 0)
            {
                for (int i = 0; i < Ports.Length; i++)
                {
                    ComPort.Items.Add(Ports[i]);
                }
                // Preselects the first port, so ComPort.SelectedItem is not null when
                // InitialSetting reads it.
                ComPort.SelectedIndex = 0;
            }
            else
            {
                // With no ports the scan button is disabled, which keeps InitialSetting from
                // reading a null SelectedItem.
                StartScan.IsEnabled = false;
                ComPort.Items.Clear();
            }
        }

        private void StartScan_Click(object sender, RoutedEventArgs e)
        {
            // Fills COM_item and the candidate lists before they are passed to StartScan.
            InitialSetting();
            if(ModbusRange.SelectedIndex == 0)
            {
                scan_start = 1;
                scan_end = 247;
            }
            else
            {
                // Takes the two characters that start three places before "~" and reads them as
                // hex; for an entry text such as "20 ~3F" the start is 0x20 = 32 and the end,
                // taken from the two characters after "~", is 0x3F = 63.
                scan_start = Convert.ToInt32(ModbusRange.SelectedItem.ToString().Substring(ModbusRange.SelectedItem.ToString().IndexOf("~") - 3, 2),16);
                scan_end = Convert.ToInt32(ModbusRange.SelectedItem.ToString().Substring(ModbusRange.SelectedItem.ToString().IndexOf("~") + 1,2), 16);
            }
            (this.DataContext as ViewModels.Presenter).StartScan(
               COM_item, Baudrate_item, DataBits_item, ParityBits_item, StopBits_item, BitFormat_item, scan_start, scan_end
                );
            // ShowDialog blocks this handler until the progress dialog is closed.
            ScanProgress.ShowDialog();
        }
        /// <summary>
        /// Each list is cleared first so that repeated scans do not add to the previous values.
        /// </summary>
        public void InitialSetting()
        {
            Baudrate_item.Clear();
            DataBits_item.Clear();
            ParityBits_item.Clear();
            StopBits_item.Clear();
            BitFormat_item.Clear();
            COM_item = ComPort.SelectedItem.ToString();
            // Index 0 queues all six rates from 4800 to 115200; any other index parses the
            // selected item's text as one rate.
            if (Baudrate.SelectedIndex == 0)
            {
                Baudrate_item.Add(4800);
                Baudrate_item.Add(9600);
                Baudrate_item.Add(19200);
                Baudrate_item.Add(38400);
                Baudrate_item.Add(57600);
                Baudrate_item.Add(115200);
            }
            else
            {
                Baudrate_item.Add(int.Parse(((ComboBoxItem)Baudrate.SelectedItem).Content.ToString()));
            }

            // For this box and the ones below, an index outside the listed cases leaves the list
            // empty.
            if (DataBits.SelectedIndex == 0)
            {
                DataBits_item.Add(7);
                DataBits_item.Add(8);
            }
            else if(DataBits.SelectedIndex == 1)
            {
                DataBits_item.Add(7);
            }
            else if(DataBits.SelectedIndex == 2)
            {
                DataBits_item.Add(8);
            }

            if (ParityBits.SelectedIndex == 0)
            {
                ParityBits_item.Add("None");
                ParityBits_item.Add("Even");
                ParityBits_item.Add("Odd");
            }
            else if (ParityBits.SelectedIndex == 1)
            {
                ParityBits_item.Add("None");
            }
            else if (ParityBits.SelectedIndex == 2)
            {
                ParityBits_item.Add("Even");
            }
            else if (ParityBits.SelectedIndex == 3)
            {
                ParityBits_item.Add("Odd");
            }

            if (StopBits.SelectedIndex == 0)
            {
                StopBits_item.Add("1");
                StopBits_item.Add("2");
            }
            else if(StopBits.SelectedIndex == 1)
            {
                StopBits_item.Add("1");
            }
            else if(StopBits.SelectedIndex == 2)
            {
                StopBits_item.Add("2");
            }

            // "ASCII" and "RTU" are the frame formats to try; index 0 queues both.
            if (BitFormat.SelectedIndex == 0)
            {
                BitFormat_item.Add("ASCII");
                BitFormat_item.Add("RTU");
            }
            else if (BitFormat.SelectedIndex == 1)
            {
                BitFormat_item.Add("ASCII");
            }
            else if (BitFormat.SelectedIndex == 2)
            {
                BitFormat_item.Add("RTU");
            }

        }
    }
}
