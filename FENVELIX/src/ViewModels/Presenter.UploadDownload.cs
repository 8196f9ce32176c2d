/*
 * Runs the upload, download and Ethernet scan sessions between the Presenter and myPort, and holds
 * the bindable parameter collections and a per-channel register sweep. UpLoad and DownLoad each
 * pick connection settings from the option arrays according to _ConnectMode, connect, and, unless
 * ModbusStatus is Fail, start a Task that walks a list of "modbus-canbus" entries. That task
 * raises ProgressValue through the dispatcher and checks the shared shutdown flag after each
 * entry. A run that ends normally disconnects, returns myPort to Online, copies filtered
 * FailureList entries into _failurelist and shows the custom message box; a stopped run clears
 * state and calls DisConnectToDevice instead. ScanEthernet probes hosts 1 to 255 on the local
 * 192.168 subnet, and UpdateMap2 reads every Setting parameter for each of eight channels while
 * RecordMap2Flag is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using FENVELIX.Models;
using FENVELIX.Views;
using BelneNex.GenICam;
using DtmGenApiDotNet;

namespace FENVELIX.ViewModels
{
    public partial class Presenter : ObservableObject
    {
        /// <summary>
        /// Connection setup runs on the calling thread, and the per-device reads run inside
        /// Task.Run, so this method returns before the upload finishes; the later UI updates come
        /// back through the dispatcher.
        /// </summary>
        public void UpLoad()
        {
            // The button text offers a stop, and the worker loop below honours a stop through the
            // shutdown field, which it checks after each device.
            ProgressMsg = Rm.GetString("Uploading");
            ProgressBtnContent = Rm.GetString("Discontinue");
            // These defaults are passed to Connect unchanged when no option in the matching array
            // is true, for example a baud rate of 0.
            string ConnectPort = "";
            int Baudrate_Value = 0;
            int Bitlength_Value = 0;
            string Parity_Value = "";
            string Stopbit_Value = "";

            //UpLoad結果呈現
            _device.dt_model.Clear();
            // Keeps the first two child nodes of the root and removes every node after them.
            // Because it always removes index 2, the loop runs num-2 times without skipping any
            // node; with 5 nodes, 3 removals leave nodes 0 and 1.
            if (MyNodeList[0].Nodes.Count > 2)
            {
                int num = MyNodeList[0].Nodes.Count;
                for (int i = 2; i < num; i++)
                {
                    MyNodeList[0].Nodes.RemoveAt(2);
                }
            }
            //連線
            if (this._ConnectMode == 0)
            {
                // A port name may carry a description in parentheses, and only the text before the
                // first '(' is passed on. For example "COM3 (USB Serial)" becomes "COM3 ", and the
                // space before the bracket is kept.
                if (RS485_ComPort.Contains("("))
                {
                    ConnectPort = RS485_ComPort.Substring(0, RS485_ComPort.IndexOf("("));
                }
                else
                {
                    ConnectPort = RS485_ComPort;
                }

                // Baudrate works as a radio group where the first true index wins: index 0 to 5
                // give 4800, 9600, 19200, 38400, 57600 and 115200.
                if (Baudrate[0])
                {
                    Baudrate_Value = 4800;
                }
                else if (Baudrate[1])
                {
                    Baudrate_Value = 9600;
                }
                else if (Baudrate[2])
                {
                    Baudrate_Value = 19200;
                }
                else if (Baudrate[3])
                {
                    Baudrate_Value = 38400;
                }
                else if (Baudrate[4])
                {
                    Baudrate_Value = 57600;
                }
                else if (Baudrate[5])
                {
                    Baudrate_Value = 115200;
                }

                // BitLength index 0 gives 7 data bits and index 1 gives 8.
                if (BitLength[0])
                {
                    Bitlength_Value = 7;
                }
                else if (BitLength[1])
                {
                    Bitlength_Value = 8;
                }

                // Parity and stop bits are passed to Connect as text, not as numbers.
                if (Parity[0])
                {
                    Parity_Value = "None";
                }
                else if (Parity[1])
                {
                    Parity_Value = "Even";
                }
                else if (Parity[2])
                {
                    Parity_Value = "Odd";
                }

                if (Stopbit[0])
                {
                    Stopbit_Value = "1";
                }
                else if (Stopbit[1])
                {
                    Stopbit_Value = "2";
                }

                // DataMode writes the shared LRC_mode field as 0 or 1. If neither option is set,
                // the value left from an earlier connection is used.
                if (DataMode[0])
                {
                    LRC_mode = 0;
                }
                else if (DataMode[1])
                {
                    LRC_mode = 1;
                }

                // The result of Connect is not checked here; the ModbusStatus test after all three
                // branches decides whether the upload starts.
                myPort.Connect(ConnectPort, Baudrate_Value, Bitlength_Value, Parity_Value, Stopbit_Value, LRC_mode);
                myPort.ConnectMode = ConnectMode.ModbusACK;
            }

            else if (this._ConnectMode == 1)
            {
                // The USB port name is trimmed at the first '(' the same way as the RS485 name.
                if (USB_ComPort.Contains("("))
                {
                    ConnectPort = USB_ComPort.Substring(0, USB_ComPort.IndexOf("("));
                }
                else
                {
                    ConnectPort = USB_ComPort;
                }

                // A USB connection ignores the option arrays and always uses 115200 baud, 8 data
                // bits, no parity, 1 stop bit and LRC_mode 1.
                Baudrate_Value = 115200;
                Bitlength_Value = 8;
                Parity_Value = "None";
                Stopbit_Value = "1";
                LRC_mode = 1;


                myPort.Connect(ConnectPort, Baudrate_Value, Bitlength_Value, Parity_Value, Stopbit_Value, LRC_mode);
                myPort.ConnectMode = ConnectMode.ModbusACK;
            }

            else if (this._ConnectMode == 2)
            {
                // IPAddress.Parse throws if _Ethernet is not a valid address string.
                IPAddress ip = IPAddress.Parse(_Ethernet);

                myPort.Connect(0, BitConverter.ToInt32(ip.GetAddressBytes(), 0));

                // On success, the first connection reads the value at 0x0FF9 into
                // _Ethernet_Station. It then disconnects and reconnects with LRC_mode 2 before
                // switching to ModbusACK.
                if (myPort.ModbusStatus == ModbusStatus.OK)
                {
                    _Ethernet_Station = Convert.ToString(myPort.SingleRead(0x0FF9));
                    myPort.DisConnect();

                    LRC_mode = 2;
                    Baudrate_Value = Convert.ToInt16(_Ethernet_Station);
                    Bitlength_Value = Convert.ToInt16(_Ethernet_Station);
                    myPort.Connect(0, BitConverter.ToInt32(ip.GetAddressBytes(), 0));
                    myPort.ConnectMode = ConnectMode.ModbusACK;
                }

            }
            //Device Connect Fail
            if (myPort.ModbusStatus == ModbusStatus.Fail)
            {
                // Only a Fail status stops here; any other status lets the upload loop start.
                MessageBox.Show(Rm.GetString("Msg_ConnectionFailed1"), Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                //Scan all exist device

                bool exist_device_flag = true;
                // Each selected entry counts as one progress step.
                ProgressMax = Selected_UpLoad_List.Count;

                // Upload sets RetryFlag to true, while ScanEthernet sets it to false before it
                // probes.
                myPort.RetryFlag = true;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // The reset goes through the dispatcher like every later progress update made
                    // from the worker thread.
                    ProgressValue = 0;
                });
                // shutdown is cleared before the task starts, so a stop left over from an earlier
                // run cannot end this one after its first entry.
                shutdown = false;
                Task.Run(() => {
                    // The progress timer runs for the life of the loop and is stopped after the
                    // result has been reported.
                    ScanModbusProgress.timer.Start();
                    for (int i = 0; i < Selected_UpLoad_List.Count; i++)
                    {
                        // Each entry is "modbus-canbus" in decimal: "3-0" gives Modbus_id 3 and
                        // Canbus_id 0, and "3-2" gives 3 and 2. An entry without '-' makes z -1,
                        // and Substring(0, -1) throws.
                        int z = Selected_UpLoad_List[i].IndexOf("-");
                        int Modbus_id = Int32.Parse(Selected_UpLoad_List[i].Substring(0, z));
                        int Canbus_id = Int32.Parse(Selected_UpLoad_List[i].Substring(z + 1, Selected_UpLoad_List[i].Length - z - 1));
                        int index_num = 0;

                        // myPort is addressed with two uppercase hex digits, so Modbus id 10
                        // becomes "0A".
                        myPort.ModbusAddress = string.Format("{0:X2}", Modbus_id);
                        // Canbus_id 0 stands for the main unit at that Modbus address. It gets a
                        // DTM entry of its own, and its modules are listed from bit masks. Any
                        // other id is a sub-unit that is appended to the DTM already added for the
                        // same Modbus id.
                        if (Canbus_id == 0)
                        {
                            //節點加入GBNote選擇清單
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                // This call changes the node tree, so it runs on the UI thread
                                // through the dispatcher.
                                ConfigureDeviceNodes(Modbus_id, "");
                            });

                            // Selector 0 makes the following reads return the main unit's own
                            // registers.
                            myPort.Enum["DTM_Selector"].ValueInt16 = 0;


                            // An Exist value of 2 marks the extension as absent, and any other
                            // value counts as present.
                            bool _Extend_A_Exist = (myPort.Integer["ExtendA_Exist"].ValueInt16 != 2);
                            bool _Extend_B_Exist = (myPort.Integer["ExtendB_Exist"].ValueInt16 != 2);

                            int Ch_number_R = myPort.Integer["Channel_Number"].ValueInt16;
                            int Extend_A_Type = 0;
                            int Extend_B_Type = 0;
                            int Ch_number = 0;

                            // Raw type codes map as 0x50 to 1, 0x51 or 0x52 to 2, 0x53 to 3 and
                            // 0x54 to 4. An unknown code leaves the type at 0, the same value an
                            // absent extension gets.
                            if (_Extend_A_Exist)
                            {
                                int Ext_A = myPort.Integer["ExtendA_Type"].ValueInt16;


                                if (Ext_A == 0x50)
                                {
                                    Extend_A_Type = 1;
                                }
                                else if (Ext_A == 0x51 || Ext_A == 0x52)
                                {
                                    Extend_A_Type = 2;
                                }
                                else if (Ext_A == 0x53)
                                {
                                    Extend_A_Type = 3;
                                }
                                else if (Ext_A == 0x54)
                                {
                                    Extend_A_Type = 4;
                                }
                            }
                            // Extension B uses the same code mapping as A, read from its own
                            // register.
                            if (_Extend_B_Exist)
                            {
                                int Ext_B = myPort.Integer["ExtendB_Type"].ValueInt16;


                                if (Ext_B == 0x50)
                                {
                                    Extend_B_Type = 1;
                                }
                                else if (Ext_B == 0x51 || Ext_B == 0x52)
                                {
                                    Extend_B_Type = 2;
                                }
                                else if (Ext_B == 0x53)
                                {
                                    Extend_B_Type = 3;
                                }
                                else if (Ext_B == 0x54)
                                {
                                    Extend_B_Type = 4;
                                }
                            }

                            // A count of 2 gives code 2, a count of 4 gives 0, and 8 or any other
                            // count gives 1. The raw count still goes into the name, so a count of
                            // 4 yields "DTM R 04" with Ch_number 0.
                            switch (Ch_number_R)
                            {
                                case 2:
                                    Ch_number = 2;
                                    break;
                                case 4:
                                    Ch_number = 0;
                                    break;
                                case 8:
                                default:
                                    Ch_number = 1;
                                    break;
                            }
                            _device.dt_model.Add(new DTM(Modbus_id, StationDescription, Ch_number, 0, "DTM R " + Ch_number_R.ToString("00"), Extend_A_Type, Extend_B_Type));
                            // The new DTM is looked up again by ModBusID. FindIndex returns the
                            // first match, so if the list holds the same Modbus id twice, later
                            // modules are added to the earlier entry.
                            index_num = _device.dt_model.FindIndex(x => x.ModBusID == Modbus_id);

                            // OP, CT and EV are 16-bit masks in which bit i set means slot i holds
                            // that kind of module. Only bits 1 to 15 are used; for example OP =
                            // 0x0006 adds slots 1 and 2.
                            short OP = myPort.Integer["OP"].ValueInt16;
                            short CT = myPort.Integer["CT"].ValueInt16;
                            short EV = myPort.Integer["EV"].ValueInt16;
                            for (int i_2 = 0; i_2 < 16; i_2++)//ModuleEnable
                            {

                                // Bit 0 is always skipped, since selector 0 addresses the main
                                // unit itself.
                                if ((OP & (1 << i_2)) != 0 && i_2 != 0)
                                {
                                    // Selecting slot i_2 makes OP_Type report that slot's module
                                    // type. The selector stays on the last slot selected until the
                                    // next device sets it again.
                                    myPort.Enum["DTM_Selector"].ValueInt16 = (short)i_2;
                                    int Type_Value = 0;
                                    string Type_Value_ch = "";

                                    int type = myPort.Integer["OP_Type"].ValueInt16;

                                    // Codes 0x50 to 0x54 map to types 0 to 3 with matching names.
                                    // An unknown code still adds a DTM_IO, with type 0 and an
                                    // empty name.
                                    if (type == 0x50)
                                    {
                                        Type_Value = 0;
                                        Type_Value_ch = "DTM-DOR";
                                    }
                                    else if (type == 0x51 || type == 0x52)
                                    {
                                        Type_Value = 1;
                                        Type_Value_ch = "DTM-DOV";
                                    }
                                    else if (type == 0x53)
                                    {
                                        Type_Value = 2;
                                        Type_Value_ch = "DTM-DOC";
                                    }
                                    else if (type == 0x54)
                                    {
                                        Type_Value = 3;
                                        Type_Value_ch = "DTM-DOL";
                                    }
                                    ((DTM)_device.dt_model[index_num]).m_list.Add(new DTM_IO(i_2, Type_Value_ch, Type_Value));



                                }
                                // The masks are tested independently, so a slot whose bit is set
                                // in more than one mask is listed once per mask. CT entries get
                                // type 4 and EV entries get type 5.
                                if ((CT & (1 << i_2)) != 0 && i_2 != 0)
                                {
                                    ((DTM)_device.dt_model[index_num]).m_list.Add(new DTM_IO(i_2, "DTM-CT030", 4));
                                }
                                if ((EV & (1 << i_2)) != 0 && i_2 != 0)
                                {
                                    ((DTM)_device.dt_model[index_num]).m_list.Add(new DTM_IO(i_2, "DTM-EV", 5));
                                }
                            }
                        }

                        else
                        {
                            // The sub-unit is selected by its Canbus id before its extension and
                            // channel registers are read, so these reads describe that unit and
                            // not the main one.
                            myPort.Enum["DTM_Selector"].ValueInt16 = (short)Canbus_id;

                            bool _Extend_A_Exist = (myPort.Integer["ExtendA_Exist"].ValueInt16 != 2);
                            bool _Extend_B_Exist = (myPort.Integer["ExtendB_Exist"].ValueInt16 != 2);

                            int Ch_number_R = myPort.Integer["Channel_Number"].ValueInt16;

                            int Extend_A_Type = 0;
                            int Extend_B_Type = 0;
                            int Ch_number = 0;

                            if (_Extend_A_Exist)
                            {
                                int Ext_A = myPort.Integer["ExtendA_Type"].ValueInt16;


                                if (Ext_A == 0x50)
                                {
                                    Extend_A_Type = 1;
                                }
                                else if (Ext_A == 0x51 || Ext_A == 0x52)
                                {
                                    Extend_A_Type = 2;
                                }
                                else if (Ext_A == 0x53)
                                {
                                    Extend_A_Type = 3;
                                }
                                else if (Ext_A == 0x54)
                                {
                                    Extend_A_Type = 4;
                                }
                            }
                            if (_Extend_B_Exist)
                            {
                                int Ext_B = myPort.Integer["ExtendB_Type"].ValueInt16;


                                if (Ext_B == 0x50)
                                {
                                    Extend_B_Type = 1;
                                }
                                else if (Ext_B == 0x51 || Ext_B == 0x52)
                                {
                                    Extend_B_Type = 2;
                                }
                                else if (Ext_B == 0x53)
                                {
                                    Extend_B_Type = 3;
                                }
                                else if (Ext_B == 0x54)
                                {
                                    Extend_B_Type = 4;
                                }
                            }
                            // Same count-to-code mapping as the main unit: 2 gives 2, 4 gives 0,
                            // and anything else gives 1.
                            switch (Ch_number_R)
                            {
                                case 2:
                                    Ch_number = 2;
                                    break;
                                case 4:
                                    Ch_number = 0;
                                    break;
                                case 8:
                                default:
                                    Ch_number = 1;
                                    break;
                            }

                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                // The tree nodes for the sub-unit are added on the UI thread
                                // before the model entry is extended.
                                ConfigureDTMNNodes(Modbus_id, Canbus_id);
                            });
                            // This relies on dt_model already holding a DTM for Modbus_id, added
                            // by an earlier "x-0" entry in the list. With no such entry, FindIndex
                            // returns -1.
                            index_num = _device.dt_model.FindIndex(x => x.ModBusID == Modbus_id);
                            ((DTM)_device.dt_model[index_num]).m_list.Add(new DTM_N(Canbus_id, "DTM N " + Ch_number_R.ToString("00"), Ch_number, Extend_A_Type, Extend_B_Type));


                        }

                        // Reads the selected unit's parameters through myPort. Any failures are
                        // collected in myPort.FailureList, which is read once after the loop.
                        myPort.UpLoadSubProcess(Canbus_id);

                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            ProgressValue++;
                        });
                        // shutdown is checked only after a device has been fully processed, so a
                        // stop takes effect between entries and never partway through one.
                        if (shutdown)
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                // Invoke waits for the lambda to finish, so the cleared flag is
                                // visible to the worker before it leaves the loop.
                                exist_device_flag = false;
                                _device.dt_model.Clear();


                                // A stopped upload discards the partial result: the model, the
                                // children of the first node and every root node after index 1 are
                                // cleared, the same way as at the start.
                                if (MyNodeList[0].Nodes[0].Nodes.Count > 0)
                                {
                                    MyNodeList[0].Nodes[0].Nodes.Clear();
                                }
                                if (MyNodeList[0].Nodes.Count > 2)
                                {
                                    int num = MyNodeList[0].Nodes.Count;
                                    for (int z2 = 2; z2 < num; z2++)
                                    {
                                        MyNodeList[0].Nodes.RemoveAt(2);
                                    }
                                }
                                DisConnectToDevice();
                            });
                            break;
                        }

                    }
                    // The port is closed and set back to Online mode before FailureList is read,
                    // so the list covers the whole run.
                    if (exist_device_flag)
                    {
                        try
                        {
                            // The session is closed and set back to Online before any result is
                            // shown to the user.
                            myPort.DisConnect();
                            myPort.ConnectMode = ConnectMode.Online;
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                // The failure list is cleared and refilled through the dispatcher,
                                // as the other UI-side state is.
                                _failurelist.Clear();
                            });

                            // Entries that contain "CT" are left out. The others lose CR LF and
                            // have underscores turned into spaces, so "Input_Type\r\n" becomes
                            // "Input Type".
                            foreach (string Res in myPort.FailureList)
                            {
                                // Res is a new variable for each iteration, and Invoke runs the
                                // lambda before the next entry, so each call sees its own entry.
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    if (Res.Contains("CT"))
                                    {

                                    }
                                    else
                                    {
                                        _failurelist.Add(Res.Replace("\r\n", "").Replace("_", " "));
                                    }


                                });

                            }


                            // The completion message depends only on whether any entry survived
                            // the filter.
                            if (_failurelist.Count == 0)
                            {
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    CustomMsgBox_Content = Rm.GetString("UploadedCompleted1");
                                });

                            }
                            else
                            {
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    CustomMsgBox_Content = Rm.GetString("UploadedCompleted2");
                                });

                            }
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                // The window is shown through the dispatcher because this code
                                // runs on the worker task.
                                MainWindow.CustomMessageBoxWindow.Show();
                            });
                        }
                        catch
                        {
                            // Any exception from the disconnect or the report step is only written
                            // to the console, and the completion window may then not appear.
                            Console.WriteLine("異常產生");
                        }
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            // A stopped run shows this warning in place of the completion window.
                            MessageBox.Show(Rm.GetString("Msg_DiscontinueUpload"), Rm.GetString("Caveat"), MessageBoxButton.OK, MessageBoxImage.Warning);
                        });


                    }
                    // The timer is stopped after either the completion path or the stop path has
                    // finished.
                    ScanModbusProgress.timer.Stop();
                });
            }
        }

        /// <summary>
        /// Uses the same connection setup and stop handling as UpLoad, but calls myPort.DownLoad
        /// for each entry. It leaves dt_model and the node tree untouched on both completion and
        /// stop.
        /// </summary>
        public void DownLoad()
        {
            // The progress texts are set before connecting, as they are in UpLoad.
            ProgressMsg = Rm.GetString("Download1");
            ProgressBtnContent = Rm.GetString("Discontinue");
            string ConnectPort = "";
            int Baudrate_Value = 0;
            int Bitlength_Value = 0;
            string Parity_Value = "";
            string Stopbit_Value = "";

            //連線
            if (this._ConnectMode == 0)
            {
                // The RS485 name is cut at the first '(' as in UpLoad, so "COM3 (x)" becomes "COM3
                // ".
                if (RS485_ComPort.Contains("("))
                {
                    ConnectPort = RS485_ComPort.Substring(0, RS485_ComPort.IndexOf("("));
                }
                else
                {
                    ConnectPort = RS485_ComPort;
                }

                // The baud rate index maps 0 to 5 to 4800 to 115200, and the first true option
                // wins; with none set, Connect receives 0.
                if (Baudrate[0])
                {
                    Baudrate_Value = 4800;
                }
                else if (Baudrate[1])
                {
                    Baudrate_Value = 9600;
                }
                else if (Baudrate[2])
                {
                    Baudrate_Value = 19200;
                }
                else if (Baudrate[3])
                {
                    Baudrate_Value = 38400;
                }
                else if (Baudrate[4])
                {
                    Baudrate_Value = 57600;
                }
                else if (Baudrate[5])
                {
                    Baudrate_Value = 115200;
                }

                if (BitLength[0])
                {
                    Bitlength_Value = 7;
                }
                else if (BitLength[1])
                {
                    Bitlength_Value = 8;
                }

                if (Parity[0])
                {
                    Parity_Value = "None";
                }
                else if (Parity[1])
                {
                    Parity_Value = "Even";
                }
                else if (Parity[2])
                {
                    Parity_Value = "Odd";
                }

                if (Stopbit[0])
                {
                    Stopbit_Value = "1";
                }
                else if (Stopbit[1])
                {
                    Stopbit_Value = "2";
                }

                // LRC_mode stays at its previous value if neither DataMode option is set.
                if (DataMode[0])
                {
                    LRC_mode = 0;
                }
                else if (DataMode[1])
                {
                    LRC_mode = 1;
                }

                myPort.Connect(ConnectPort, Baudrate_Value, Bitlength_Value, Parity_Value, Stopbit_Value, LRC_mode);
                myPort.ConnectMode = ConnectMode.ModbusACK;
            }

            else if (this._ConnectMode == 1)
            {
                // USB again uses the fixed 115200 8N1 settings with LRC_mode 1.
                if (USB_ComPort.Contains("("))
                {
                    ConnectPort = USB_ComPort.Substring(0, USB_ComPort.IndexOf("("));
                }
                else
                {
                    ConnectPort = USB_ComPort;
                }

                Baudrate_Value = 115200;
                Bitlength_Value = 8;
                Parity_Value = "None";
                Stopbit_Value = "1";
                LRC_mode = 1;


                myPort.Connect(ConnectPort, Baudrate_Value, Bitlength_Value, Parity_Value, Stopbit_Value, LRC_mode);
                myPort.ConnectMode = ConnectMode.ModbusACK;
            }

            else if (this._ConnectMode == 2)
            {
                // As in UpLoad, the value at 0x0FF9 is read, and the device is then reconnected
                // with LRC_mode 2 under ModbusACK.
                IPAddress ip = IPAddress.Parse(_Ethernet);

                myPort.Connect(0, BitConverter.ToInt32(ip.GetAddressBytes(), 0));

                if (myPort.ModbusStatus == ModbusStatus.OK)
                {
                    _Ethernet_Station = Convert.ToString(myPort.SingleRead(0x0FF9));
                    myPort.DisConnect();

                    LRC_mode = 2;
                    Baudrate_Value = Convert.ToInt16(_Ethernet_Station);
                    Bitlength_Value = Convert.ToInt16(_Ethernet_Station);
                    myPort.Connect(0, BitConverter.ToInt32(ip.GetAddressBytes(), 0));
                    myPort.ConnectMode = ConnectMode.ModbusACK;
                }

            }


            //Device Connect Fail
            if (myPort.ModbusStatus == ModbusStatus.Fail)
            {
                // A Fail status ends the download before any worker task is started.
                MessageBox.Show(Rm.GetString("Msg_ConnectionFailed1"), Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                bool exist_device_flag = true;
                // One progress step per selected entry.
                ProgressMax = Selected_DownLoad_List.Count;

                myPort.RetryFlag = true;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ProgressValue = 0;
                });
                // shutdown is reset so that only a stop during this run ends the loop.
                shutdown = false;
                Task.Run(() => {
                    ScanModbusProgress.timer.Start();
                    for (int i = 0; i < Selected_DownLoad_List.Count; i++)
                    {
                        // Entries are parsed as "modbus-canbus" decimals, the same as in UpLoad;
                        // "5-1" gives Modbus id 5 and Canbus id 1.
                        int z = Selected_DownLoad_List[i].IndexOf("-");
                        int Modbus_id = Int32.Parse(Selected_DownLoad_List[i].Substring(0, z));
                        int Canbus_id = Int32.Parse(Selected_DownLoad_List[i].Substring(z + 1, Selected_DownLoad_List[i].Length - z - 1));

                        // The Modbus address must be set before the write, because myPort.DownLoad
                        // receives only the Canbus id.
                        myPort.ModbusAddress = string.Format("{0:X2}", Modbus_id);
                        myPort.DownLoad(Canbus_id);
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            ProgressValue++;
                        });
                        // The stop is checked after each completed write, so the entry in progress
                        // always finishes first.
                        if (shutdown)
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                exist_device_flag = false;
                                // DisConnectToDevice runs on the UI thread, and the flag it sits
                                // beside makes the code after the loop show the stop warning.
                                DisConnectToDevice();
                            });
                            break;
                        }
                    }
                    if (exist_device_flag)
                    {
                        // The port is closed and returned to Online before FailureList is read, as
                        // in UpLoad.
                        myPort.DisConnect();

                        myPort.ConnectMode = ConnectMode.Online;
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            _failurelist.Clear();
                        });

                        foreach (string Res in myPort.FailureList)
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                                {
                                    // Entries containing "8603", "8601" or "CT" are left out of
                                    // the report; the rest are cleaned the same way as in UpLoad.
                                    if (Res.Contains("8603") || Res.Contains("8601") || Res.Contains("CT"))
                                    {

                                    }
                                    else
                                    {
                                        _failurelist.Add(Res.Replace("\r\n", "").Replace("_", " "));
                                    }

                                });

                        }

                        // The message text depends only on whether any entry survived the filter.
                        if (_failurelist.Count == 0)
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                CustomMsgBox_Content = Rm.GetString("Download2");
                            });
                     
                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                CustomMsgBox_Content = Rm.GetString("Download3");
                            });
                           
                        }

                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            // The custom window is shown through the dispatcher because this code
                            // runs on the worker task.
                            MainWindow.CustomMessageBoxWindow.Show();
                        });

                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            // A stopped download shows this warning instead of the completion
                            // window.
                            MessageBox.Show(Rm.GetString("Msg_DiscontinueDownload"), Rm.GetString("Caveat"), MessageBoxButton.OK, MessageBoxImage.Warning);
                        });

                    }
                    ScanModbusProgress.timer.Stop();
                });
            }
        }

        /// <summary>
        /// Finds a local IPv4 address starting with 192.168. and then probes hosts 1 to 255 on its
        /// last octet from a worker task, one per second. It collects each responding device's
        /// address and station value into a single message.
        /// </summary>
        public void ScanEthernet()
        {

            ProgressMsg = Rm.GetString("Scanning");

            ProgressBtnContent = Rm.GetString("Discontinue");

            string AllIP = null;
            // An empty host name makes Dns.GetHostAddresses return the local machine's own
            // addresses.
            IPAddress[] ips = Dns.GetHostAddresses("");
            bool exist_device_flag = true;

            IPAddress Addresses = null;

            // Each of the 255 host numbers counts as one progress step.
            ProgressMax = 255;

            // RetryFlag is false so that a host with no answer is tried only once.
            myPort.RetryFlag = false;
            Application.Current.Dispatcher.Invoke(() =>
            {
                ProgressValue = 0;
            });
            shutdown = false;

            // When several local addresses match, the last one in the list is kept as the base of
            // the scan.
            foreach (IPAddress ip in ips)
            {
                // 這裏限定了只找IPV4的地址,IPV4的地址為32位
                if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    // 判斷得到的是否為回路地址,127.0.0.1爲回路地址
                    if (!IPAddress.IsLoopback(ip) && ip.ToString().StartsWith("192.168."))
                    {
                        Console.WriteLine("IP: " + ip.ToString());
                        Addresses = ip;
                        // EthernetFlag is only ever set to true here; it is not cleared in this
                        // method.
                        EthernetFlag = true;
                    }
                }
            }

            if (EthernetFlag)
            {
                Task.Run(() =>
                {
                    int _Index = Convert.ToString(Addresses).Length;
                    int _Len = Convert.ToString(Addresses).LastIndexOf(".");
                    string Address = "";


                    //IO設備
                    for (int i_Ethernet = 1; i_Ethernet <= 255; i_Ethernet++)
                    {
                        Address = Convert.ToString(Addresses).Remove(_Len + 1, (_Index - (_Len + 1))) + Convert.ToString(i_Ethernet);

                        IPAddress ip = IPAddress.Parse(Address);

                        // The connect runs on this worker thread, so the window stays responsive
                        // while each probe waits.
                        {
                            try
                            {
                                // Each probe opens a fresh connection and closes it again on both
                                // paths below.
                                myPort.Connect(0, BitConverter.ToInt32(ip.GetAddressBytes(), 0));

                                // The machine's own address is skipped even if it answers. Each
                                // responding device adds one line to AllIP with its address and
                                // the value read at 0x0FF9.
                                if (myPort.ModbusStatus == ModbusStatus.OK && Addresses.ToString() != Address)
                                {
                                    Console.WriteLine("IP: " + Address);
                                    AllIP = AllIP + "IP: " + Address + " Station:" + Convert.ToString(myPort.SingleRead(0x0FF9)) + "\r\n";
                                    myPort.DisConnect();
                                }
                                else
                                {
                                    myPort.DisConnect();
                                }
                               
                            }
                            catch
                            {
                                
                            }
                        }

                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            ProgressValue += 1;
                        });


                        // The one-second pause after each probe means a full sweep takes at least
                        // 255 seconds.
                        System.Threading.Thread.Sleep(1000);
                        // The stop is checked after the pause, so a stop waits for the current
                        // probe to finish.
                        if (shutdown)
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                exist_device_flag = false;
                                DisConnectToDevice();
                            });
                            break;
                        }

                    }
                    if (exist_device_flag)
                    {

                        Console.WriteLine("Scan Finish");
                        // When no device answered, AllIP is still null and the concatenation
                        // treats it as empty. This message is shown directly from the task rather
                        // than through the dispatcher.
                        MessageBox.Show(Rm.GetString("Msg_DetectionCompleted") + "\r\n" + AllIP, Rm.GetString("Message"), MessageBoxButton.OK, MessageBoxImage.Information);


                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            Console.WriteLine("Scan Beeach");
                            MessageBox.Show(Rm.GetString("Msg_DiscontinueDetection"), Rm.GetString("Caveat"), MessageBoxButton.OK, MessageBoxImage.Warning);
                        });
                    }
                }
                );

            }
            // This runs right after the task is started, not after it finishes. It warns only when
            // no matching local address set EthernetFlag, and in that case no scan was started.
            if (!EthernetFlag)
            {
                Console.WriteLine("No IP");

                MessageBox.Show(Rm.GetString("Msg_NoCommunication3"), Rm.GetString("Caveat"), MessageBoxButton.OK, MessageBoxImage.Warning);
            }

        }

        /// <summary>
        /// Each collection property raises PropertyChanged only when a different instance is
        /// assigned. Adding or removing items relies on ObservableCollection's own change events,
        /// and the string passed to RaisePropertyChangedEvent must match the property name for
        /// bindings to update.
        /// </summary>
        public ObservableCollection<GeneralParameterItemBase> InputParameterItems
        {
            get { return this._inputparameterItems; }
            set
            {
                if (this._inputparameterItems != value)
                {
                    this._inputparameterItems = value;
                    this.RaisePropertyChangedEvent("InputParameterItems");
                }
            }
        }
        public ObservableCollection<GeneralParameterItemBase> Input2ParameterItems
        {
            get { return this._input2parameterItems; }
            set
            {
                if (this._input2parameterItems != value)
                {
                    this._input2parameterItems = value;
                    this.RaisePropertyChangedEvent("Input2ParameterItems");
                }
            }
        }
        public ObservableCollection<GeneralParameterItemBase> OutputParameterItems
        {
            get { return this._outputparameterItems; }
            set
            {
                if (this._outputparameterItems != value)
                {
                    this._outputparameterItems = value;
                    this.RaisePropertyChangedEvent("OutputParameterItems");
                }
            }
        }
        public ObservableCollection<GeneralParameterItemBase> ControlParameterItems
        {
            get { return this._controlparameterItems; }
            set
            {
                if (this._controlparameterItems != value)
                {
                    this._controlparameterItems = value;
                    this.RaisePropertyChangedEvent("ControlParameterItems");
                }
            }
        }

        public ObservableCollection<GeneralParameterItemBase> Control2ParameterItems
        {
            get { return this._control2parameterItems; }
            set
            {
                if (this._control2parameterItems != value)
                {
                    this._control2parameterItems = value;
                    this.RaisePropertyChangedEvent("Control2ParameterItems");
                }
            }
        }
        public ObservableCollection<GeneralParameterItemBase> AlarmParameterItems
        {
            get { return this._alarmparameterItems; }
            set
            {
                if (this._alarmparameterItems != value)
                {
                    this._alarmparameterItems = value;
                    this.RaisePropertyChangedEvent("AlarmParameterItems");
                }
            }
        }

        public ObservableCollection<GeneralParameterItemBase> ProgramParameterItems
        {
            get { return this._programParameterItems; }
            set
            {
                if (this._programParameterItems != value)
                {
                    this._programParameterItems = value;
                    this.RaisePropertyChangedEvent("ProgramParameterItems");
                }
            }
        }

        public ObservableCollection<GeneralParameterItemBase> Program2ParameterItems
        {
            get { return this._program2ParameterItems; }
            set
            {
                if (this._program2ParameterItems != value)
                {
                    this._program2ParameterItems = value;
                    this.RaisePropertyChangedEvent("Program2ParameterItems");
                }
            }
        }

        /// <summary>
        /// The four PID group collections follow the same pattern, one backing field and one
        /// notification name per group index 0 to 3.
        /// </summary>
        public ObservableCollection<GeneralParameterItemBase> PIDGroup0ParameterItems
        {
            get { return this._PIDGroup0ParameterItems; }
            set
            {
                if (this._PIDGroup0ParameterItems != value)
                {
                    this._PIDGroup0ParameterItems = value;
                    this.RaisePropertyChangedEvent("PIDGroup0ParameterItems");
                }
            }
        }

        public ObservableCollection<GeneralParameterItemBase> PIDGroup1ParameterItems
        {
            get { return this._PIDGroup1ParameterItems; }
            set
            {
                if (this._PIDGroup1ParameterItems != value)
                {
                    this._PIDGroup1ParameterItems = value;
                    this.RaisePropertyChangedEvent("PIDGroup1ParameterItems");
                }
            }
        }

        public ObservableCollection<GeneralParameterItemBase> PIDGroup2ParameterItems
        {
            get { return this._PIDGroup2ParameterItems; }
            set
            {
                if (this._PIDGroup2ParameterItems != value)
                {
                    this._PIDGroup2ParameterItems = value;
                    this.RaisePropertyChangedEvent("PIDGroup2ParameterItems");
                }
            }
        }

        public ObservableCollection<GeneralParameterItemBase> PIDGroup3ParameterItems
        {
            get { return this._PIDGroup3ParameterItems; }
            set
            {
                if (this._PIDGroup3ParameterItems != value)
                {
                    this._PIDGroup3ParameterItems = value;
                    this.RaisePropertyChangedEvent("PIDGroup3ParameterItems");
                }
            }
        }

        public ObservableCollection<GeneralParameterItemBase> PositionParameterItems
        {
            get { return this._positionParameterItems; }
            set
            {
                if (this._positionParameterItems != value)
                {
                    this._positionParameterItems = value;
                    this.RaisePropertyChangedEvent("PositionParameterItems");
                }
            }
        }
        /// <summary>
        /// The notification string is spelled exactly like the property name, as with the
        /// collections above.
        /// </summary>
        public ObservableCollection<GeneralParameterItemBase> CTModeParameterItems
        {
            get { return this._CTModeparameterItems; }
            set
            {
                if (this._CTModeparameterItems != value)
                {
                    this._CTModeparameterItems = value;
                    this.RaisePropertyChangedEvent("CTModeParameterItems");
                }
            }
        }

        /// <summary>
        /// Walks every sub-category under Setting. For each Integer, Float or Enum parameter it
        /// reads the value once for each of eight channel selections, with RecordMap2Flag set for
        /// the whole sweep.
        /// </summary>
        public void UpdateMap2()
        {

            // The flag is raised before the first read and lowered after the last, so it covers
            // every read in the sweep.
            myPort.RecordMap2Flag = true;
            ListS<IGenCategory> lst = myPort.Category["Setting"].SubCategories;

            for (int i = 0; i < lst.Count; i++)
            {
                // Each sub-category is looked up again by its ToString text to get its parameter
                // list.
                ListS<IGenParameter> lst1 = myPort.Category[lst[i].ToString()].Parameters;
                for (int ii = 0; ii < lst1.Count; ii++)
                {
                    switch (lst1[ii].Type)
                    {
                        case DtGenType.Integer:
                            // Channel_Selector runs from 0 to 7, and RegisterName labels each read
                            // as Ch1 to Ch8, so num 0 gives "Name  Ch1" with two spaces before Ch.
                            for (short num = 0; num < 8; num++)
                            {
                                myPort.Enum["Channel_Selector"].ValueInt16 = num;
                                myPort.RegisterName = lst1[ii].Name + "  Ch" + (num + 1);
                                // The read goes through myPort with the selector and RegisterName
                                // just set; the value is kept only in this local variable.
                                Int16 DTindex = (lst1[ii] as DtGenInteger).ValueInt16;
                            }
                            break;

                        case DtGenType.Float:
                            for (short num = 0; num < 8; num++)
                            {
                                myPort.Enum["Channel_Selector"].ValueInt16 = num;
                                myPort.RegisterName = lst1[ii].Name + "  Ch" + (num + 1);

                                // Float parameters are read through ValueSingle for each channel,
                                // with the same selector and label steps.
                                Single DTindex = (lst1[ii] as DtGenFloat).ValueSingle;
                            }
                            break;
                        case DtGenType.Enum:
                            for (short num = 0; num < 8; num++)
                            {
                                myPort.Enum["Channel_Selector"].ValueInt16 = num;
                                myPort.RegisterName = lst1[ii].Name + "  Ch" + (num + 1);
                                // Enum parameters are read as their Int16 value for each channel.
                                Int16 DTindex = (lst1[ii] as DtGenEnum).ValueInt16;
                            }
                            break;
                        // Parameters of any other type are skipped without a read.
                        default:
                            break;
                    }
                }
            }
            // The flag is lowered once all sub-categories and channels have been read.
            myPort.RecordMap2Flag = false;
        }

    }


}
