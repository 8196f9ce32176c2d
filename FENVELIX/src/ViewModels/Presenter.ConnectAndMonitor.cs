/*
 * Builds the project and monitor tree nodes, opens a Modbus link to the device over RS485 serial,
 * USB serial or Ethernet, and then runs a polling loop that fills eight per-channel monitor items.
 * ConnectToDevice clears old tree state, works out the link settings and the station address
 * range, connects through myPort, and hands the range to StartScanning on a pool thread.
 * GetMonitorParameter then adds eight channel items, picks the station and CAN node, and starts
 * MonitorTaskContent. That loop applies any pending write and refreshes the selected monitor page
 * every 200 ms. DisConnectToDevice cancels the loop's token, stops the timers and clears the
 * items, so the next GetMonitorParameter can add its eight items again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using FENVELIX.Models;
using FENVELIX.Views;

namespace FENVELIX.ViewModels
{
    //頁面事件
    public partial class Presenter : ObservableObject
    {
        /// <summary>
        /// Adds a station under "PROJECT_ROOT_NODE", with "DEVICE#n" and "Parameter#n" beneath it
        /// and channel n-0 under the parameter node. For Modbus 5 the ids are "5", "DEVICE#5",
        /// "Parameter#5" and "SettingParameter#5-0". Insert drops any node whose parent id is not
        /// found, so the root node must already exist.
        /// </summary>
        public void ConfigureDeviceNodes(int Modbus,  string stationDescription)
        {
            ContextMenu stationContextMenu = new ContextMenu();
            MenuItem DeleteMenuItem = new MenuItem
            {
                Header = Rm.GetString("Delete")
            };
            // Of the nodes built here, only the station node gets a Delete menu item and the
            // description tooltip.
            DeleteMenuItem.Command = DeleteDeviceCommand;
            stationContextMenu.Items.Add(DeleteMenuItem);
            ToolTip stationToolTip = new ToolTip()
            {
                Content = stationDescription
            };

            MyNodeViewModel station = new MyNodeViewModel
            {
                ContentId = Modbus.ToString(),
                Type = "STATION",
                Name = "Station #" + Modbus,
                ContextMenu = stationContextMenu,
                ToolTip = stationToolTip
            };
            // The station's ContentId is the bare station number. The child inserts below look it
            // up by that number.
            Insert("PROJECT_ROOT_NODE",station);

            MyNodeViewModel configuration = new MyNodeViewModel
            {
                ContentId = "DEVICE#" + Modbus,
                Type = "CONFIGURE",
                Name = Rm.GetString("UnitSetting")
            };
            // Hides the menu and tooltip on this child, so right-clicking it offers no Delete.
            configuration.ContextMenu.Visibility = Visibility.Collapsed;
            configuration.ToolTip.Visibility = Visibility.Collapsed;
            Insert(station.ContentId, configuration);

            MyNodeViewModel parameter = new MyNodeViewModel
            {
                ContentId = "Parameter#" + Modbus,
                Name = Rm.GetString("ParameterSetting")
            };
            parameter.ContextMenu.Visibility = Visibility.Collapsed;
            parameter.ToolTip.Visibility = Visibility.Collapsed;
            Insert(station.ContentId, parameter);
            // Channel 0 is always created with the station. ConfigureDTMNNodes adds the other CAN
            // channels.
            MyNodeViewModel channel1 = new MyNodeViewModel
            {
                ContentId = "SettingParameter#" + Modbus + "-0" ,
                Name = Rm.GetString("DTM") + " "+ Modbus + "-0"

            };
            channel1.ContextMenu.Visibility = Visibility.Collapsed;
            channel1.ToolTip.Visibility = Visibility.Collapsed;
            Insert(parameter.ContentId, channel1);
        }
        /// <summary>
        /// Adds one more channel under "Parameter#" plus Modbus. It must run after
        /// ConfigureDeviceNodes for the same Modbus, or Insert finds no parent and the node is
        /// lost. Modbus 3, Canbus 2 gives id "SettingParameter#3-2" with the name ending " 3-2".
        /// </summary>
        public void ConfigureDTMNNodes(int Modbus, int Canbus)
        {
            MyNodeViewModel channel = new MyNodeViewModel
            {
                ContentId = "SettingParameter#" + Modbus + "-" +Canbus,
                Name = Rm.GetString("DTM") + " " + Modbus + "-" + Canbus

            };
            channel.ContextMenu.Visibility = Visibility.Collapsed;
            channel.ToolTip.Visibility = Visibility.Collapsed;
            Insert("Parameter#" + Modbus, channel);
        }
        /// <summary>
        /// Uses the same naming as the setting channels, but with the "MonitorParameter#" prefix
        /// and under "MONITOR_ROOT_NODE" instead of under a station.
        /// </summary>
        void ConfigureMonitorDeviceNodes(int Modbus, int Canbus)
        {
            MyNodeViewModel channel = new MyNodeViewModel
            {
                ContentId = "MonitorParameter#" + Modbus + "-" + Canbus,
                Name = Rm.GetString("DTM") + " " + Modbus + "-" + Canbus

            };
            channel.ContextMenu.Visibility = Visibility.Collapsed;
            channel.ToolTip.Visibility = Visibility.Collapsed;
            Insert("MONITOR_ROOT_NODE", channel);
        }
        /// <summary>
        /// Depth-first search that checks an item's descendants before the item itself. A matching
        /// descendant is returned ahead of its ancestor, and the first match in collection order
        /// wins. Returns null when nothing matches.
        /// </summary>
        private MyNodeViewModel GetItemRecursive(ObservableCollection<MyNodeViewModel> items, string contentId)
        {
            foreach (MyNodeViewModel item in items)
            {
                var result = GetItemRecursive(item.Nodes, contentId);
                if (result == null)
                {
                    if (item.ContentId == contentId)
                    {
                        return item;
                    }
                }
                else
                {
                    return result;
                }
            }
            return null;
        }
        /// <summary>
        /// Appends to the parent's Nodes when the parent is found. With an unknown parent it does
        /// nothing and raises no error.
        /// </summary>
        public void Insert(string contentId, MyNodeViewModel node)
        {
            var item = GetItem(contentId);
            if (item != null)
            {
                item.Nodes.Add(node);
            }
        }
        /// <summary>
        /// Removes the second node only from the first node's direct children. If it is not a
        /// direct child, or is not found (null), the collection is left unchanged.
        /// </summary>
        public void Remove(string contentId, string contentId2)
        {
            var item = GetItem(contentId);
            var item2 = GetItem(contentId2);
            if (item != null)
            {
                item.Nodes.Remove(item2);
            }
        }
        /// <summary>
        /// Searches the whole tree from MyNodeList, so each ContentId lookup walks every node until
        /// a match is found.
        /// </summary>
        public MyNodeViewModel GetItem(string contentId)
        {
            return GetItemRecursive(MyNodeList, contentId);
        }

        /// <summary>
        /// Notifies bindings only when a different collection instance is assigned. Adding or
        /// clearing items goes through the collection's own change events instead.
        /// </summary>
        public ObservableCollection<MonitorParameterItemBase> MonitorParameterItems
        {
            get
            {
                return _monitorparameterItems;
            }
            set
            {
                if (_monitorparameterItems != value)
                {
                    _monitorparameterItems = value;
                    RaisePropertyChangedEvent("MonitorParameterItems");
                }
            }
        }
        // Functions
        
        public void ConnectToDevice()
        {
            // The progress text and button caption are set before any checks, so they change even
            // when the connection is refused below.
            ProgressMsg = Rm.GetString("Scanning");
            ProgressBtnContent = Rm.GetString("Discontinue");
            var myCom = "";
            var Baudrate_scan = 0;
            var BitLength_scan = 0;
            var Parity_scan = "";
            var Stopbit_scan = "";
            int scan_start=0, scan_end=0;
            // && binds tighter than ||, so this reads (both COM ports chosen) or Ethernet mode.
            // Modes 0 and 1 therefore need both port names set.
            if (RS485_ComPort != null && USB_ComPort !=null ||_ConnectMode == 2)
            {
                _device.dt_model.Clear();
                // Clears the nodes listed under the first child of the first tree root, and the
                // device model table, so a new scan starts empty.
                if(MyNodeList[0].Nodes[0].Nodes.Count > 0)
                {
                    MyNodeList[0].Nodes[0].Nodes.Clear();
                }
                
                // Keeps the first two children of the root and removes the rest. The count is
                // captured once and index 2 is removed repeatedly: with 5 children, j runs 2, 3,
                // 4, giving three removals and leaving 2.
                if (MyNodeList[0].Nodes.Count > 2)
                {
                    for (int i = MyNodeList[0].Nodes.Count, j = 2; j < i; j++)
                    {
                        MyNodeList[0].Nodes.RemoveAt(2);
                    }
                }
               if (_ConnectMode == 0)
               {
                    // Cuts the displayed port text at the first "(", so "COM3 (USB)" becomes "COM3
                    // " and "COM3" stays as it is.
                    if (RS485_ComPort.Contains("("))
                    {
                        myCom = RS485_ComPort.Substring(0, RS485_ComPort.IndexOf("("));
                    }
                    else
                    {
                        myCom = RS485_ComPort;
                    }
                    // Each option list is a set of flags where the first true flag wins. If none
                    // is set, the scan value stays 0 or an empty string.
                    if (Baudrate[0]) Baudrate_scan = 4800;
                    else if (Baudrate[1]) Baudrate_scan = 9600;
                    else if (Baudrate[2]) Baudrate_scan = 19200;
                    else if (Baudrate[3]) Baudrate_scan = 38400;
                    else if (Baudrate[4]) Baudrate_scan = 57600;
                    else if (Baudrate[5]) Baudrate_scan = 115200;

                    if (BitLength[0]) BitLength_scan = 7;
                    else if (BitLength[1]) BitLength_scan = 8;

                    if (Parity[0]) Parity_scan = "None";
                    else if (Parity[1]) Parity_scan = "Even";
                    else if (Parity[2]) Parity_scan = "Odd";

                    if (Stopbit[0]) Stopbit_scan = "1";
                    else if (Stopbit[1]) Stopbit_scan = "2";
                    if (DataMode[0]) LRC_mode = 0;
                    else if (DataMode[1]) LRC_mode = 1;
                    // Without "search all", the range is read as hex: two characters starting
                    // three before "~" and two right after it. With "01 ~0A", "~" is at index 3,
                    // which yields 1 and 10, and the search-all choice gives 1 to 247.
                    if (RS485_ModbusRange.Contains(Rm.GetString("SearchAll")))
                    {
                        scan_start = 1;
                        scan_end = 247;
                    }
                    else
                    {
                        scan_start = Convert.ToInt32(RS485_ModbusRange.Substring(RS485_ModbusRange.IndexOf("~") - 3, 2), 16);
                        scan_end = Convert.ToInt32(RS485_ModbusRange.Substring(RS485_ModbusRange.IndexOf("~") + 1, 2), 16);
                    }

                    // Copies the current RS485 selections into _device before it is serialized, so
                    // the saved file reflects this connection attempt.
                    _device.Baudrate_List = Baudrate;
                    _device.BitLength_List = BitLength;
                    _device.Parity_List = Parity;
                    _device.Stopbit_List = Stopbit;
                    _device.DataMode_List = DataMode;
                    _device.RS485Port[0] = RS485_ComPort;
                    _device.Auto_IsCheck = Auto_IsCheck;
                    _device.US_IsCheck = US_IsCheck;
                    _device.TW_IsCheck = TW_IsCheck;
                    _device.CN_IsCheck = CN_IsCheck;
    
                    // Overwrites DefaultValue.bin in the current working directory with the
                    // serialized device, including myPort.Map. This happens before Connect, so the
                    // file is written even if the connection then fails.
                    string path = System.Environment.CurrentDirectory + "\\DefaultValue.bin";
                    using (FileStream fs = new FileStream(path, FileMode.Create))
                    {
                        BinaryWriter w = new BinaryWriter(fs);
                        _device.map = myPort.Map;
                        w.Write(SerializeToBytes(_device));
                        w.Close();
                        fs.Close();
                    }

                    // LRC_mode is a field, so the frame mode chosen here stays in effect for later
                    // calls that read it.
                    myPort.Connect(myCom, Baudrate_scan, BitLength_scan, Parity_scan, Stopbit_scan, LRC_mode);
                    myPort.ConnectMode = DtmGenApiDotNet.ConnectMode.Online;
                }
                else if (_ConnectMode == 1)
                {
                    if (USB_ComPort.Contains("("))
                    {
                        myCom = USB_ComPort.Substring(0, USB_ComPort.IndexOf("("));
                    }
                    else
                    {
                        myCom = USB_ComPort;
                    }
                    // USB mode ignores the user's serial options and always uses 115200 baud, 8
                    // data bits, no parity, 1 stop bit and LRC_mode 1.
                    Baudrate_scan = 115200;
                    BitLength_scan = 8;
                    Parity_scan = "None";
                    Stopbit_scan = "1";
                    LRC_mode = 1;
                    if (USB_ModbusRange.Contains(Rm.GetString("SearchAll")))
                    {
                        scan_start = 1;
                        scan_end = 247;
                    }
                    else
                    {
                        scan_start = Convert.ToInt32(USB_ModbusRange.Substring(USB_ModbusRange.IndexOf("~") - 3, 2), 16);
                        scan_end = Convert.ToInt32(USB_ModbusRange.Substring(USB_ModbusRange.IndexOf("~") + 1, 2), 16);
                    }
                    // Connect exceptions are swallowed here. A failure then shows up in the
                    // ModbusStatus and ConnectMode checks after the mode branches.
                    try
                    {
                        myPort.Connect(myCom, Baudrate_scan, BitLength_scan, Parity_scan, Stopbit_scan, LRC_mode);
                        myPort.ConnectMode = DtmGenApiDotNet.ConnectMode.Online;
                    }
                    catch { }


                }
                else if (_ConnectMode == 2)
                {
                    // IPAddress.Parse throws on text that is not an address. BitConverter packs
                    // the address bytes into an int in the machine's byte order.
                    IPAddress NetworkIP = IPAddress.Parse(_Ethernet);
                    scan_start = 1;
                    scan_end = 1;
                    myPort.Connect(0, BitConverter.ToInt32(NetworkIP.GetAddressBytes(), 0));
                    if (myPort.ModbusStatus == DtmGenApiDotNet.ModbusStatus.OK)
                    {
                        // Derives the station from registers 4090 and 4089. (0,0) gives 16,
                        // (128,0) gives 80, and 128 with any other station adds 64, so 128 with
                        // station 5 gives 69. Any other pair keeps the station read.
                        var IPconfig = Convert.ToString(myPort.SingleRead(4090));
                        _Ethernet_Station = Convert.ToString(myPort.SingleRead(4089));
                        if (IPconfig == "0" && _Ethernet_Station =="0")
                        {
                            _Ethernet_Station = "16";
                        }
                        else if (IPconfig == "128" && _Ethernet_Station == "0")
                        {
                            _Ethernet_Station = "80";
                        }
                        else if(IPconfig == "128")
                        {
                            _Ethernet_Station = Convert.ToString((Convert.ToInt16(_Ethernet_Station) + 64));
                        }
                        // Reconnects with LRC_mode 2 and scans only the derived station, so the
                        // range is a single address.
                        myPort.DisConnect();
                        LRC_mode = 2;
                        scan_start = Convert.ToInt16(_Ethernet_Station);
                        scan_end = Convert.ToInt16(_Ethernet_Station);
                        myPort.Connect(0, BitConverter.ToInt32(NetworkIP.GetAddressBytes(), 0));
                        myPort.ConnectMode = DtmGenApiDotNet.ConnectMode.Online;
                    }
                    Console.WriteLine(Convert.ToString(myPort.ModbusStatus));
                }
                // A failed Modbus status stops here with an error, before scanning starts or the
                // progress range is set.
                if(myPort.ModbusStatus == DtmGenApiDotNet.ModbusStatus.Fail)
                {
                    MonitorStatus = false;
                    MessageBox.Show(Rm.GetString("Msg_ConnectionFailed1"), Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);

                    return;
                }
                // Catches the cases where Connect did not reach Online, such as a swallowed USB
                // exception or an Ethernet first read that was not OK.
                if (myPort.ConnectMode != DtmGenApiDotNet.ConnectMode.Online)
                {
                    MonitorStatus = false;
                    MessageBox.Show(Rm.GetString("Msg_ConnectionFailed5"), Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                SpecialCount.Clear();

                // One progress step per address, so searching all stations gives 247 and Ethernet
                // gives 1.
                ProgressMax = scan_end - scan_start + 1;

                myPort.RetryFlag = false;
                // Progress is reset on the UI thread through the dispatcher before the background
                // scan can start reporting.
                Application.Current.Dispatcher.Invoke(delegate
                {
                    ProgressValue = 0;
                });

                // StartScanning reads these fields, so they must be set, and shutdown cleared,
                // before the task starts.
                this.scan_start = scan_start;
                this.scan_end = scan_end;
                shutdown = false;
                // The scan runs on a pool thread, so ConnectToDevice returns at once while
                // scanning continues.
                Task.Run(() =>
                {
                    StartScanning();
                });
            }
            else
            {
                // Reached when a serial mode lacks one of its COM port names. No connection is
                // attempted.
                MonitorStatus = false;
                MessageBox.Show(Rm.GetString("Msg_ConnectionFailed3"), Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);

            }
        }
        /// <summary>
        /// Each read of this property creates a new DelegateCommand bound to DisConnectToDevice.
        /// </summary>
        public ICommand MonitorClose
        {
            get {return new DelegateCommand(DisConnectToDevice);}
        }
        public void DisConnectToDevice()
        {
            // MonitorStatus and ConnectMode are reset first, so UI and device state show offline
            // even if a later step throws.
            MonitorStatus = false;
            myPort.ConnectMode = DtmGenApiDotNet.ConnectMode.Offline;
            TipMsg = Rm.GetString("CurrentStatus2");
            if (MyNodeList[0].Nodes[0].Nodes.Count > 0)
            {
                MyNodeList[0].Nodes[0].Nodes.Clear();
            }
            // tokenSource exists only after MonitorTaskContent has run. Cancelling it lets the
            // polling loop finish its current pass and then exit at the loop check.
            if (tokenSource != null)
            {
                FENVELIX.Views.Monitor.timer.Stop();
                MainWindow.readErrorStatus_timer.Stop();
                tokenSource.Cancel();
            }
 
            try
            {
                // Clearing the items lets the next GetMonitorParameter add its eight channel items
                // from index 0 again.
                MonitorParameterItems.Clear();
                MyNodeList[0].Nodes[1].IsVisibility = true;
                ModelSettingPage_IsEnabled = true;
                int i = MyNodeList[0].Nodes.Count;
                // Re-shows the context menus of the root's children from index 2 onward, the same
                // range ConnectToDevice removes when it starts.
                for(int j =2; j<i; j++)
                {
                    MyNodeList[0].Nodes[j].ContextMenu.Visibility = Visibility.Visible;
                }
                myPort.DisConnect();
                // Any exception from the clean-up steps is caught and written to the console, so
                // disconnect never throws to the caller.
                GC.Collect();
            }
            catch
            {
                Console.WriteLine("異常產生");
            }

        }

        public void GetMonitorParameter(List<short> modbus, List<short> canbus)
        {

            // Appends Ch1 to Ch8. The Update methods index items 0 to 7, so this relies on the
            // collection being empty beforehand.
            for (int i = 1; i < 9; i++)
            {
                MonitorParameterItems.Add(new MonitorParameterItemBase("Ch"+i.ToString()));
            }
            // Uses only the first station. Its number is sent as two hex digits, so station 17
            // becomes "11".
            SelectedStation = modbus[0];
            myPort.ModbusAddress = string.Format("{0:X2}", SelectedStation);
            // Picks the lowest set bit of the first CAN mask as the node index: a mask of 0b0100
            // gives 2. A zero mask leaves SelectedStation2 at its previous value.
            for (int i = 0; i < 16; i++)
            {

                if ((canbus[0] & 1 << i) != 0)
                {
                    SelectedStation2 = i;
                    break;
                }
            }

            // The polling loop starts before the two timers.
            MonitorTaskContent();
            FENVELIX.Views.Monitor.timer.Start();
            MainWindow.readErrorStatus_timer.Start();
        }
        /// <summary>
        /// Pending-write fields for the polling loop: a caller sets the name, channel and value,
        /// then raises the flag. The loop writes, clears the flag and stores the read-back value in
        /// ReadParameter_valuestring.
        /// </summary>
        public bool WriteParameter_Commandflag { get; set; }
        public string WriteParameter_name { get; set; }
        public short WriteParameter_channel { get; set; }
        public string WriteParameter_valuestring { get; set; }
        public string ReadParameter_valuestring { get; set; }
        public void MonitorTaskContent()
        {
            // A fresh token source is made on each call, and DisConnectToDevice cancels the latest
            // one.
            tokenSource = new CancellationTokenSource();
            token = tokenSource.Token;
           
            MonitorTask = Task.Run(() =>
            {
                while (!token.IsCancellationRequested) {
                // Each pass runs on the UI thread through Dispatcher.Invoke. Device I/O and item
                // updates therefore never overlap UI work, but they block the UI while they run.
                Application.Current.Dispatcher.Invoke(delegate {

                    // The write runs before the page refresh. The flag is cleared only after
                    // WriteProcess returns, and the value is read back after that.
                    if (WriteParameter_Commandflag)
                            {
                                WriteProcess(WriteParameter_name, WriteParameter_channel, WriteParameter_valuestring);
                                WriteParameter_Commandflag = false;
                                ReadParameter_valuestring = ReadProcess(WriteParameter_name, WriteParameter_channel);

                            }

                            // Only the page that is currently selected is polled. Any other
                            // SelectedMonitorPage value skips the refresh but keeps looping.
                            if (SelectedMonitorPage == 0)
                            {
                                UpdateMonitorPage1();
                            } 
                            else if (SelectedMonitorPage == 1)
                            {

                                UpdateMonitorPage2();
                            }
                            else if (SelectedMonitorPage == 2)
                            {
                             
                                UpdateMonitorPage3();
                            }

                        });
                        // The 200 ms sleep runs on the pool thread outside the dispatcher call, so
                        // the UI is free between passes.
                        System.Threading.Thread.Sleep(200);
                    }
            },token);

        }
        public void UpdateMonitorPage1()
        {
            short[] PV1234 = new short[] { };
            short[] SV1234 = new short[] { };
            short[] CO1_1234 = new short[] { };
            short[] CO2_1234 = new short[] { };
            short[] RUN_STOP_1234 = new short[] { };
            short[] status_1234 = new short[] { };
            short[] PID_Ch1 = new short[] { };
            short[] PID_Ch2 = new short[] { };
            short[] PID_Ch3 = new short[] { };
            short[] PID_Ch4 = new short[] { };
            short[] PID_Ch5 = new short[] { };
            short[] PID_Ch6 = new short[] { };
            short[] PID_Ch7 = new short[] { };
            short[] PID_Ch8 = new short[] { };
            short[] CO_enable = new short[] { };
            try
            {
                // Every address adds SelectedStation2 × 4096, a separate 4096-register block per
                // CAN node: node 2 reads offset 616 at 8808. Each read returns 8 registers, one
                // per channel, in channel order.
                PV1234 = myPort.MultiRead(SelectedStation2 * 4096 + 616, 8);
                SV1234 = myPort.MultiRead(SelectedStation2 * 4096 + 0, 8);
                CO_enable = myPort.MultiRead(SelectedStation2 * 4096 + 192, 8);
                CO1_1234 = myPort.MultiRead(SelectedStation2 * 4096 + 632, 8);
                CO2_1234 = myPort.MultiRead(SelectedStation2 * 4096 + 640, 8);
                RUN_STOP_1234 = myPort.MultiRead(SelectedStation2 * 4096 + 584, 8);
                AutoTune_buffer = myPort.MultiRead(SelectedStation2 * 4096 + 592, 8);
                status_1234 = myPort.MultiRead(SelectedStation2 * 4096 + 648, 8);

                PID_Ch1 = myPort.MultiRead(SelectedStation2 * 4096 + 737, 8);
                PID_Ch2 = myPort.MultiRead(SelectedStation2 * 4096 + 745, 8);
                PID_Ch3 = myPort.MultiRead(SelectedStation2 * 4096 + 753, 8);
                PID_Ch4 = myPort.MultiRead(SelectedStation2 * 4096 + 761, 8);
                PID_Ch5 = myPort.MultiRead(SelectedStation2 * 4096 + 769, 8);
                PID_Ch6 = myPort.MultiRead(SelectedStation2 * 4096 + 777, 8);
                PID_Ch7 = myPort.MultiRead(SelectedStation2 * 4096 + 785, 8);
                PID_Ch8 = myPort.MultiRead(SelectedStation2 * 4096 + 793, 8);
                TempUnit_buffer = myPort.MultiRead(SelectedStation2 * 4096 + 601,1);
                // A unit register of 1 shows ℃ and any other value shows ℉. Temp_Unit is shared
                // with page 3.
                if (TempUnit_buffer[0] != 1)
                {
                    Temp_Unit = " ℉";
                }
                else
                {
                    Temp_Unit = " ℃";
                }
                for (int j = 0; j<8; j++)
                {
                    // Register values are tenths: SV 253 shows "25.3". Channel output stays
                    // read-only where its enable register is 0.
                    MonitorParameterItems[j].PV_Content = PV_result(PV1234[j], Temp_Unit);
                    MonitorParameterItems[j].SV_Content = (SV1234[j] * 0.1F).ToString("0.0");
                    MonitorParameterItems[j].ControlOutput_IsReadOnly = CO_enable[j] == 0;
                    MonitorParameterItems[j].ControlOutput1_Content = (CO1_1234[j] * 0.1F).ToString("0.0");
                    MonitorParameterItems[j].ControlOutput2_Content = (CO2_1234[j] * 0.1F).ToString("0.0");
                    MonitorParameterItems[j].RunStop = RUN_STOP_1234[j];
                    MonitorParameterItems[j].AutoTune = AutoTune_buffer[j] != 0;
                    // Status bit 0x10 drives Alarm1 and 0x02 drives Alarm2, so 0x12 sets both.
                    MonitorParameterItems[j].Alarm1 = (status_1234[j] & 0x10) != 0;
                    MonitorParameterItems[j].Alarm2 = (status_1234[j] & 0x02) != 0;
                }
                // Each eight-register read starting at 737 + 8*k supplies channel k. Its first
                // word is Pb in tenths, and the next two are Ti and Td.
                MonitorParameterItems[0].Pb1_Content = (PID_Ch1[0] * 0.1F).ToString("0.0");
                // Ti and Td are shown as raw integers, with no scaling.
                MonitorParameterItems[0].Ti1_Content = PID_Ch1[1].ToString();
                MonitorParameterItems[0].Td1_Content = PID_Ch1[2].ToString();

                MonitorParameterItems[1].Pb1_Content = (PID_Ch2[0] * 0.1F).ToString("0.0");
                MonitorParameterItems[1].Ti1_Content = PID_Ch2[1].ToString();
                MonitorParameterItems[1].Td1_Content = PID_Ch2[2].ToString();

                MonitorParameterItems[2].Pb1_Content = (PID_Ch3[0] * 0.1F).ToString("0.0");
                MonitorParameterItems[2].Ti1_Content = PID_Ch3[1].ToString();
                MonitorParameterItems[2].Td1_Content = PID_Ch3[2].ToString();

                MonitorParameterItems[3].Pb1_Content = (PID_Ch4[0] * 0.1F).ToString("0.0");
                MonitorParameterItems[3].Ti1_Content = PID_Ch4[1].ToString();
                MonitorParameterItems[3].Td1_Content = PID_Ch4[2].ToString();

                MonitorParameterItems[4].Pb1_Content = (PID_Ch5[0] * 0.1F).ToString("0.0");
                MonitorParameterItems[4].Ti1_Content = PID_Ch5[1].ToString();
                MonitorParameterItems[4].Td1_Content = PID_Ch5[2].ToString();

                MonitorParameterItems[5].Pb1_Content = (PID_Ch6[0] * 0.1F).ToString("0.0");
                MonitorParameterItems[5].Ti1_Content = PID_Ch6[1].ToString();
                MonitorParameterItems[5].Td1_Content = PID_Ch6[2].ToString();


                MonitorParameterItems[6].Pb1_Content = (PID_Ch7[0] * 0.1F).ToString("0.0");
                MonitorParameterItems[6].Ti1_Content = PID_Ch7[1].ToString();
                MonitorParameterItems[6].Td1_Content = PID_Ch7[2].ToString();

                MonitorParameterItems[7].Pb1_Content = (PID_Ch8[0] * 0.1F).ToString("0.0");
                MonitorParameterItems[7].Ti1_Content = PID_Ch8[1].ToString();
                MonitorParameterItems[7].Td1_Content = PID_Ch8[2].ToString();

            }
            catch { }

        }
        /// <summary>
        /// Refreshes current, alarm and run/stop data for all eight channels. As on page 1, any
        /// exception ends the refresh silently, leaving later items unchanged.
        /// </summary>
        public void UpdateMonitorPage2()
        {
            short[] CT1_1234 = new short[] { };
            short[] CT2_1234 = new short[] { };
            short[] status_1234 = new short[] { };
            short[] RUN_STOP_1234 = new short[] { };
            try
            {
                CT1_1234 = myPort.MultiRead(SelectedStation2 * 4096 + 712, 8);
                CT2_1234 = myPort.MultiRead(SelectedStation2 * 4096 + 720, 8);
                status_1234 = myPort.MultiRead(SelectedStation2 * 4096 + 648, 8);
                RUN_STOP_1234 = myPort.MultiRead(SelectedStation2 * 4096 + 584, 8);

                for (int j = 0; j < 8; j++)
                {

                    // CT values are tenths, so 125 shows "12.5".
                    MonitorParameterItems[j].CT1_Content = (CT1_1234[j] * 0.1F).ToString("0.0");
                    MonitorParameterItems[j].CT2_Content = (CT2_1234[j] * 0.1F).ToString("0.0");

                    MonitorParameterItems[j].Alarm1 = (status_1234[j] & 0x10) != 0;
                    MonitorParameterItems[j].Alarm2 = (status_1234[j] & 0x02) != 0;
                    // This page also shows Alarm3, from status bit 0x01. A status of 0x13 sets all
                    // three alarms.
                    MonitorParameterItems[j].Alarm3 = (status_1234[j] & 0x01) != 0;

                    MonitorParameterItems[j].RunStop = RUN_STOP_1234[j];
                }
            }
            catch { }
        }
        /// <summary>
        /// Refreshes program status for all eight channels. SV comes from the current step's
        /// target, read through Update_dynamic_SV, rather than from the fixed SV registers.
        /// </summary>
        public void UpdateMonitorPage3()
        {
            short[] PV1234 = new short[] { };
            short[] program = new short[] { };
            short[] step = new short[] { };
            short[] step_time2 = new short[] { };
            short[] RUN_STOP_1234 = new short[] { };

            try
            {
                PV1234 = myPort.MultiRead(SelectedStation2 * 4096 + 616, 8);
                program = myPort.MultiRead(SelectedStation2 * 4096 + 656, 8);
                step = myPort.MultiRead(SelectedStation2 * 4096 + 664, 8);
                var stepdynamicSV = Update_dynamic_SV(step);
                step_time2 = myPort.MultiRead(SelectedStation2 * 4096 + 688, 8);
                RUN_STOP_1234 = myPort.MultiRead(SelectedStation2 * 4096 + 584, 8);
                TempUnit_buffer = myPort.MultiRead(SelectedStation2 * 4096 + 601,1);
                if (TempUnit_buffer[0] != 1)
                {
                    Temp_Unit = " ℉";
                }
                else
                {
                    Temp_Unit = " ℃";
                }

                for (int j = 0; j < 8; j++)
                {


                    MonitorParameterItems[j].PV_Content = PV_result(PV1234[j],Temp_Unit);
                    MonitorParameterItems[j].SV_Content = (stepdynamicSV[j] * 0.1F).ToString("0.0");
                    MonitorParameterItems[j].Pattern_Content = program[j].ToString();
                    MonitorParameterItems[j].Step_Content = step[j].ToString();
                    // The step time is split as unsigned seconds. 3725 gives 1 h 2 min 5 s, and a
                    // register of -1 (65535) gives 18 h 12 min 15 s.
                    var hour = (Int16)((UInt16)step_time2[j] / 3600);
                    var minute = (Int16)((UInt16)(step_time2[j] - hour * 3600) / 60);
                    var second = (Int16)((UInt16)step_time2[j] - hour * 3600 - minute * 60);
                    MonitorParameterItems[j].HourRemaining_content = hour.ToString();
                    MonitorParameterItems[j].MinuteRemaining_content = minute.ToString();
                    MonitorParameterItems[j].SecondRemaining_content = second.ToString();
                    MonitorParameterItems[j].RunStop = RUN_STOP_1234[j];
                }

            }
            catch { }
        }
        /// <summary>
        /// Reads the target of each channel's current step. Channel blocks start 16 registers
        /// apart, and each step adds 2: channel 0 at step 3 reads 1088 + 6 = 1094 plus the node
        /// offset. It makes eight single reads and needs Step to hold at least eight entries.
        /// </summary>
        public short[] Update_dynamic_SV(short[] Step)
        {
            short[] SV = new short[8];
            short[] address = { 1088, 1104, 1120, 1136, 1152, 1168, 1184, 1200 };
            for (int i = 0; i < 8; i++)
            {

                SV[i] = myPort.SingleRead(SelectedStation2 * 4096 + address[i] + Step[i] * 2);
            }
            return SV;
        }
        public void WriteProcess(string name, short channel, string valuestring)
        {
            // The channel argument is 1-based, while the selector is 0-based. It is set first so
            // the named parameter addresses that channel.
            myPort.Enum["Channel_Selector"].ValueInt16 = (short)(channel -1);

            // The parameter's type, taken from the port's parameter table, chooses how the text is
            // parsed. Input that fails parsing or the range checks writes nothing.
            switch (myPort[name].Type)

            {
                case BelneNex.GenICam.DtGenType.Integer:
                    
                    // Hex-represented integers are parsed as hex, so "1A" gives 26. The value must
                    // be within Min and Max, and then either be 0xFF or pass ComparePosition,
                    // which receives the name with underscores turned into spaces.
                    if (((BelneNex.GenICam.DtGenInteger)(myPort[name])).Representation == BelneNex.GenICam.DtGenRepresentation.HexNumber)
                    {
                        Int16 result;
                        if (Int16.TryParse(valuestring, System.Globalization.NumberStyles.HexNumber, null, out result)
                        && myPort.Integer[name].Max >= (result)
                        && myPort.Integer[name].Min <= (result)
                        && (result == 0xFF || ComparePosition(result, name.Replace("_", " "), channel)))
                        {
                            myPort.Integer[name].ValueInt16 = result;

                        }
                    }
                    else
                    {
                        // After TryParse succeeds, the short range check always holds. Only Min
                        // and Max can reject the value.
                        if (Int16.TryParse(valuestring, out short z)
                            && (z >= short.MinValue && z <= short.MaxValue)
                            && myPort.Integer[name].Max >= (z)
                            && myPort.Integer[name].Min <= (z))
                        {
                            // For CT_Mode1, the CT selector is set from the SelectedCTStation
                            // entry for the current channel, followed by a 50 ms pause before the
                            // value is written.
                            if (name == "CT_Mode1")
                            {
                                string[] Canbus_string = new string[8];
                                Canbus_string[0] = Convert.ToString(SelectedCTStation[0]);
                                Canbus_string[1] = Convert.ToString(SelectedCTStation[1]);
                                Canbus_string[2] = Convert.ToString(SelectedCTStation[2]);
                                Canbus_string[3] = Convert.ToString(SelectedCTStation[3]);
                                Canbus_string[4] = Convert.ToString(SelectedCTStation[4]);
                                Canbus_string[5] = Convert.ToString(SelectedCTStation[5]);
                                Canbus_string[6] = Convert.ToString(SelectedCTStation[6]);
                                Canbus_string[7] = Convert.ToString(SelectedCTStation[7]);
                                // The channel is read back from the selector set at the top.
                                // Values outside 0 to 7 leave CT_Selector as it was.
                                if (myPort.Enum["Channel_Selector"].ValueInt16 == 0)
                                {
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(Canbus_string[0]);
                                }
                                else if (myPort.Enum["Channel_Selector"].ValueInt16 == 1)
                                {
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(Canbus_string[1]);
                                }
                                else if (myPort.Enum["Channel_Selector"].ValueInt16 == 2)
                                {
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(Canbus_string[2]);
                                }
                                else if (myPort.Enum["Channel_Selector"].ValueInt16 == 3)
                                {
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(Canbus_string[3]);
                                }
                                else if (myPort.Enum["Channel_Selector"].ValueInt16 == 4)
                                {
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(Canbus_string[4]);
                                }
                                else if (myPort.Enum["Channel_Selector"].ValueInt16 == 5)
                                {
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(Canbus_string[5]);
                                }
                                else if (myPort.Enum["Channel_Selector"].ValueInt16 == 6)
                                {
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(Canbus_string[6]);
                                }
                                else if (myPort.Enum["Channel_Selector"].ValueInt16 == 7)
                                {
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(Canbus_string[7]);
                                }
                                System.Threading.Thread.Sleep(50);
                                myPort.Integer[name].ValueInt16 = z;
                                // Each break exits the switch, skipping the final break after the
                                // integer case.
                                break;
                            }
                            else if (name == "CT_Mode2")
                            {
                                // CT_Mode2 follows the same steps, but takes the CT selector from
                                // SelectedCT2Station.
                                string[] Canbus_string = new string[8];
                                Canbus_string[0] = Convert.ToString(SelectedCT2Station[0]);
                                Canbus_string[1] = Convert.ToString(SelectedCT2Station[1]);
                                Canbus_string[2] = Convert.ToString(SelectedCT2Station[2]);
                                Canbus_string[3] = Convert.ToString(SelectedCT2Station[3]);
                                Canbus_string[4] = Convert.ToString(SelectedCT2Station[4]);
                                Canbus_string[5] = Convert.ToString(SelectedCT2Station[5]);
                                Canbus_string[6] = Convert.ToString(SelectedCT2Station[6]);
                                Canbus_string[7] = Convert.ToString(SelectedCT2Station[7]);
                                if (myPort.Enum["Channel_Selector"].ValueInt16 == 0)
                                {
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(Canbus_string[0]);
                                }
                                else if (myPort.Enum["Channel_Selector"].ValueInt16 == 1)
                                {
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(Canbus_string[1]);
                                }
                                else if (myPort.Enum["Channel_Selector"].ValueInt16 == 2)
                                {
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(Canbus_string[2]);
                                }
                                else if (myPort.Enum["Channel_Selector"].ValueInt16 == 3)
                                {
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(Canbus_string[3]);
                                }
                                else if (myPort.Enum["Channel_Selector"].ValueInt16 == 4)
                                {
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(Canbus_string[4]);
                                }
                                else if (myPort.Enum["Channel_Selector"].ValueInt16 == 5)
                                {
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(Canbus_string[5]);
                                }
                                else if (myPort.Enum["Channel_Selector"].ValueInt16 == 6)
                                {
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(Canbus_string[6]);
                                }
                                else if (myPort.Enum["Channel_Selector"].ValueInt16 == 7)
                                {
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(Canbus_string[7]);
                                }
                                System.Threading.Thread.Sleep(50);
                                myPort.Integer[name].ValueInt16 = z;
                                break;
                            }
                            else
                            {
                                myPort.Integer[name].ValueInt16 = z;
                                break;

                            }


                        }

                    }



                    break;
                case BelneNex.GenICam.DtGenType.Float:
                    // The bounds -3276.8 to 3276.7 are a signed 16-bit range in tenths. The value
                    // must also lie within the parameter's own Min and Max.
                    if (Single.TryParse(valuestring, out float y)
                        && y >= -3276.8
                        && y <= 3276.7
                        && myPort.Float[name].Max >= (y)
                        && myPort.Float[name].Min <= (y))
                    {
                        myPort.Float[name].ValueSingle = y;
                    }
                    break;
                case BelneNex.GenICam.DtGenType.Enum:
                    // The old value is captured before writing, so a change of Input_type can be
                    // detected below.
                    short inputvalue_buffer = myPort.Enum[name].ValueInt16;
                    // Enum writes have no range check here. Text that is not a number writes
                    // nothing.
                    if (!Int16.TryParse(valuestring, out short x))
                        break;
                    myPort.Enum[name].ValueInt16 = x;


                    // Both branches reset the PV upper and lower limits to their full Max and Min
                    // whenever Input_type changes. Int16.Parse cannot throw here, because TryParse
                    // already succeeded on the same text.
                    if (name == "Input_type" && ProjectName == "DefaultValue" && inputvalue_buffer != Int16.Parse(valuestring))
                    {
                        myPort.Float["PV_upper_limit"].ValueDouble = myPort.Float["PV_upper_limit"].Max;
                        myPort.Float["PV_lower_limit"].ValueDouble = myPort.Float["PV_lower_limit"].Min;
                    }
                    else
                    {
                        if (name == "Input_type" && inputvalue_buffer != Int16.Parse(valuestring))
                        {
                            myPort.Float["PV_upper_limit"].ValueDouble = myPort.Float["PV_upper_limit"].Max;
                            myPort.Float["PV_lower_limit"].ValueDouble = myPort.Float["PV_lower_limit"].Min;
                        }

                    }
                    break;
                // Parameter types other than Integer, Float and Enum are ignored. Only the channel
                // selector write above takes effect.
                default:
                    break;
            }


        }
    }
}
