/*
 * Finds which bus units answer across a range of Modbus addresses and turns the answers into the
 * presenter's device model and tree. StartScanning pauses half a second before each address and
 * reads the main unit and up to 15 CAN slots from 16-bit masks. For each unit that answers, it
 * copies 0x1000-entry map slices into _device.map and adds DTM, DTM_N and DTM_IO entries to
 * _device.dt_model. It then hands the result to GetMonitorParameter and FlashInfo. RestScan walks
 * the fixed range 0x20 to 0x5F in Online mode and only records answering slots and special units
 * before it switches to single-point mode. Both loops stop between addresses on the shutdown flag
 * and push tree and progress changes through Dispatcher.Invoke, which waits for the UI thread.
 */
using FENVELIX.Models;
using FENVELIX.Properties;
using DtmGenApiDotNet;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;

namespace FENVELIX.ViewModels
{
    public partial class Presenter : ObservableObject
    {
        /// <summary>
        /// Runs on a worker thread: it sleeps between polls and marshals tree and progress changes
        /// with Dispatcher.Invoke. scan_start and scan_end are fields here, unlike the locals of
        /// the same names in RestScan, and both ends of the range are scanned.
        /// </summary>
        private void StartScanning() // 開始掃描線程
        {
            int scan_modbus = scan_start;    // ModbusAddress
            // Set when the first unit answers. If it stays false, or the shutdown path clears it,
            // the end of the method shows a message and disconnects instead of building the
            // monitor.
            bool exist_device_flag = false;
            short canbus_pbuffer = 0;
            short OP_pbuffer = 0;
            short CT_pbuffer = 0;
            short EV_pbuffer = 0;
            // Makes the tree clear happen only for the first answering unit, so a range with no
            // units leaves the existing tree untouched.
            bool clear_flag = true;
            // modbus and canbus grow in step: entry k holds the address of the k-th answering unit
            // and its CAN mask, and both lists go together to GetMonitorParameter.
            List<short> modbus = new List<short> { };
            List<short> canbus = new List<short> { };

            while (scan_modbus <= scan_end)
            {
                Thread.Sleep(500);

                // Checked once per address after the pause, so a stop request takes effect between
                // addresses, not in the middle of one unit's reads.
                if (shutdown)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        exist_device_flag = false;
                        _device.dt_model.Clear();

                        if (MyNodeList[0].Nodes[0].Nodes.Count > 0)
                        {
                            MyNodeList[0].Nodes[0].Nodes.Clear();
                        }

                        if (MyNodeList[0].Nodes.Count > 2)
                        {
                            // i keeps the count from before the loop, and every pass removes index
                            // 2, so all nodes past the first two go; with 5 nodes, j runs 2, 3, 4
                            // and three are removed.
                            for (int i = MyNodeList[0].Nodes.Count, j = 2; j < i; j++)
                            {
                                MyNodeList[0].Nodes.RemoveAt(2);
                            }
                        }
                        DisConnectToDevice();
                    });
                    // The Invoke above has already finished and cleared exist_device_flag, so
                    // after the loop the else branch runs and shows the discontinue warning.
                    break;
                }

                // Two-digit uppercase hex of the address: 33 becomes "21".
                myPort.ModbusAddress = string.Format("{0:X2}", (short)scan_modbus);
                // Each set bit marks a CAN slot in use at this unit. Holding it in a short keeps
                // bit 15: the & widens the value with sign extension, so 1 << 15 still tests it.
                canbus_pbuffer = myPort.Integer["DTM"].ValueInt16;

                // A status of 0 is taken as a unit answering at this address. Otherwise the whole
                // body is skipped, but progress still advances.
                if (myPort.ModbusStatus == 0)
                {
                    if (ProjectName != "DefaultValue") // 判斷是否有對應的化檔案
                    {
                        // Each address owns a 65536-entry block of _device.map, split into 16
                        // slices of 0x1000 for the CAN slots, with the main unit in slice 0.
                        // Address 33 starts at 32 * 65536 = 2097152. An address below 1 would give
                        // a negative offset, which Array.Copy rejects.
                        Array.Copy(this.myPort.Map, 0, this._device.map, (scan_modbus - 1) * 65536, 0x1000);
                    }
                    else
                    {
                        Array.Copy(this.DefaultMap, 0, this._device.map, (scan_modbus - 1) * 65536, 0x1000);
                        // With no project file, the default map is copied and also written into
                        // the port at the same offset, so the port and _device.map hold the same
                        // block.
                        this.myPort.SetMapMember((scan_modbus - 1) * 65536, this.DefaultMap);
                    }

                    OP_pbuffer = myPort.Integer["OP"].ValueInt16;
                    CT_pbuffer = myPort.Integer["CT"].ValueInt16;
                    EV_pbuffer = myPort.Integer["EV"].ValueInt16;

                    if (clear_flag == true)
                    {
                        // Runs on the UI thread and waits, so the old tree is gone before
                        // ConfigureDeviceNodes adds this unit.
                        Application.Current.Dispatcher.Invoke(new Action(ClearTreeNode));
                        exist_device_flag = true;
                        clear_flag = false;
                    }

                    // Sends a fixed command to this address and tests the reply for a "1". The
                    // character checked depends on the reply length and on LRC_mode.
                    string test = myPort.SingleCommand(string.Format("{0:X2}", (short)scan_modbus) + "030F880001");

                    // A 10-character reply is checked only in LRC_mode 2, at its last character. A
                    // reply longer than 11 is checked at index 10 in mode 0 or at index 9 in mode
                    // 1. Replies of 11 characters or fewer than 10 add nothing.
                    if (test.Length == 10)
                    {
                        if ((LRC_mode == 2) && (test.Substring(9, 1) == "1")) //Device搜尋回傳值
                        {
                            // Name is the decimal address, for example "33", not the hex text used
                            // on the port.
                            SpecialCount.Add(new SpecialFunction { Name = Convert.ToString(scan_modbus) });
                        }
                    }
                    else if (test.Length > 11)
                    {
                        if (((LRC_mode == 0) && (test.Substring(10, 1) == "1")) || ((LRC_mode == 1) && (test.Substring(9, 1) == "1")))
                        {
                            SpecialCount.Add(new SpecialFunction { Name = Convert.ToString(scan_modbus) });
                        }
                    }
                    modbus.Add((short)scan_modbus);
                    canbus.Add(canbus_pbuffer);

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        ConfigureDeviceNodes(scan_modbus,"");
                    });

                    //DTM
                    myPort.Enum["DTM_Selector"].ValueInt16 = 0;
                    // These reads follow the DTM_Selector write of 0; the slot loop repeats the
                    // same reads after writing each slot index. A value of 2 in an Exist register
                    // marks that extension as absent.
                    bool extenda_exist = (myPort.Integer["ExtendA_Exist"].ValueInt16 != 2);
                    bool extendb_exist = (myPort.Integer["ExtendB_Exist"].ValueInt16 != 2);
                    int number = myPort.Integer["Channel_Number"].ValueInt16;
                    int extendA = 0;
                    int extendB = 0;

                    int type = 0;

                    if (extenda_exist)
                    {
                        int extendA_type = myPort.Integer["ExtendA_Type"].ValueInt16;

                        // Type codes map to 1 for 0x50, 2 for 0x51 or 0x52, 3 for 0x53 and 4 for
                        // 0x54. Any other code, or an absent extension, leaves 0.
                        if (extendA_type == 0x50)
                        {
                            extendA = 1;
                        }
                        else if ((extendA_type == 0x51) || (extendA_type == 0x52))
                        {
                            extendA = 2;
                        }
                        else if (extendA_type == 0x53)
                        {
                            extendA = 3;
                        }
                        else if (extendA_type == 0x54)
                        {
                            extendA = 4;
                        }
                    }

                    if (extendb_exist)
                    {
                        int extendB_type = myPort.Integer["ExtendB_Type"].ValueInt16;

                        if (extendB_type == 0x50)
                        {
                            extendB = 1;
                        }
                        else if ((extendB_type == 0x51) || (extendB_type == 0x52))
                        {
                            extendB = 2;
                        }
                        else if (extendB_type == 0x53)
                        {
                            extendB = 3;
                        }
                        else if (extendB_type == 0x54)
                        {
                            extendB = 4;
                        }
                    }

                    // Channel counts map to type 2 for 2, 0 for 4, and 1 for 8 or anything else.
                    // Only the 4-channel case sends an extra command to the unit.
                    switch (number)
                    {
                        case 2:
                            type = 2;
                            break;
                        case 4:
                            type = 0;
                            myPort.SingleCommand(string.Format("{0:X2}", myPort.ModbusAddress) + "10019400040800FF00FF00FF00FF");
                            break;
                        case 8:
                            type = 1;
                            break;
                        default:
                            type = 1;
                            break;
                    }

                    // The name embeds the channel count as two digits, so 8 gives "DTM R 08".
                    _device.dt_model.Add(new DTM(scan_modbus, StationDescription, type, 0, "DTM R " + number.ToString("00"), extendA, extendB));

                    // Looked up by address so the slot entries below go into this unit's m_list.
                    // If dt_model already held an entry with the same address, the first one found
                    // would be used.
                    int index = _device.dt_model.FindIndex(x => x.ModBusID == scan_modbus);

                    // Slots are walked from 0 to 15. m_list entries therefore come in slot order,
                    // and within one slot as DTM_N, then OP, CT, EV.
                    for (int can_bus = 0; can_bus < 16; can_bus++)
                    {
                        // Bit 0 gets only a monitor node. Slots 1 to 15 also get a DTM_N entry, a
                        // node and their own map slice. Mask 0x0005 gives monitor nodes for slots
                        // 0 and 2 and one DTM_N for slot 2.
                        if ((canbus_pbuffer & (1 << can_bus)) != 0)
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                ConfigureMonitorDeviceNodes(scan_modbus, can_bus);
                            }));

                            if (can_bus != 0)
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    ConfigureDTMNNodes(scan_modbus, can_bus);
                                }));

                                if (ProjectName != "DefaultValue") // 判斷是否有對應的化檔案
                                {
                                    // Slot 3 of address 33 starts at 2097152 + 3 * 4096 = 2109440,
                                    // inside the block whose slice 0 was filled for the main unit.
                                    Array.Copy(this.myPort.Map, 0, this._device.map, ((scan_modbus - 1) * 65536) + (can_bus * 4096), 0x1000);
                                }
                                else
                                {
                                    Array.Copy(this.DefaultMap, 0, this._device.map, ((scan_modbus - 1) * 65536) + (can_bus * 4096), 0x1000);
                                    this.myPort.SetMapMember(((scan_modbus - 1) * 65536) + (can_bus * 4096), this.DefaultMap);
                                }

                                // The reads below repeat those made after selector 0, now after
                                // selecting this slot, and use the same code mappings.
                                myPort.Enum["DTM_Selector"].ValueInt16 = (short)can_bus;

                                bool extenda_exist_n = (myPort.Integer["ExtendA_Exist"].ValueInt16 != 2);
                                bool extendb_exist_n = (myPort.Integer["ExtendB_Exist"].ValueInt16 != 2);
                                int number_n = myPort.Integer["Channel_Number"].ValueInt16;
                                int extendA_n = 0;
                                int extendB_n = 0;
                                int type_n = 0;

                                if (extenda_exist_n)
                                {
                                    int extendA_type_n = myPort.Integer["ExtendA_Type"].ValueInt16;

                                    if (extendA_type_n == 0x50)
                                    {
                                        extendA_n = 1;
                                    }
                                    else if ((extendA_type_n == 0x51) || (extendA_type_n == 0x52))
                                    {
                                        extendA_n = 2;
                                    }
                                    else if (extendA_type_n == 0x53)
                                    {
                                        extendA_n = 3;
                                    }
                                    else if (extendA_type_n == 0x54)
                                    {
                                        extendA_n = 4;
                                    }
                                }

                                if (extendb_exist_n)
                                {
                                    int extendB_type_n = myPort.Integer["ExtendB_Type"].ValueInt16;

                                    if (extendB_type_n == 0x50)
                                    {
                                        extendB_n = 1;
                                    }
                                    else if ((extendB_type_n == 0x51) || (extendB_type_n == 0x52))
                                    {
                                        extendB_n = 2;
                                    }
                                    else if (extendB_type_n == 0x53)
                                    {
                                        extendB_n = 3;
                                    }
                                    else if (extendB_type_n == 0x54)
                                    {
                                        extendB_n = 4;
                                    }
                                }

                                switch (number_n)
                                {
                                    case 2:
                                        type_n = 2;
                                        break;
                                    case 4:
                                        type_n = 0;
                                        // Same command as the main unit's 4-channel case, with its
                                        // third character replaced by the slot as one hex digit.
                                        // Slot 0 would give the identical string, and slot 10
                                        // gives "A".
                                        myPort.SingleCommand(string.Format("{0:X2}", myPort.ModbusAddress) + "10" + string.Format("{0:X}", can_bus) + "19400040800FF00FF00FF00FF");
                                        break;
                                    case 8:
                                        type_n = 1;
                                        break;
                                    default:
                                        type_n = 1;
                                        break;
                                }
                                DTM temp1 = (DTM)_device.dt_model[index];
                                temp1.m_list.Add(new DTM_N(can_bus, "DTM N " + number_n.ToString("00"), type_n, extendA_n, extendB_n));
                            }
                        }

                        if (((OP_pbuffer & (1 << can_bus)) != 0) && (can_bus != 0))
                        {
                            // OP slots are read through the selector. An OP_Type outside 0x50 to
                            // 0x54 leaves type 0 with an empty name.
                            myPort.Enum["DTM_Selector"].ValueInt16 = (short)can_bus;
                            int type_io = 0;
                            string type_io_Name = "";
                            int op_type = myPort.Integer["OP_Type"].ValueInt16;

                            if (op_type == 0x50)
                            {
                                type_io = 0;
                                type_io_Name = "DTM-DOR";
                            }
                            else if ((op_type == 0x51) || (op_type == 0x52))
                            {
                                type_io = 1;
                                type_io_Name = "DTM-DOV";
                            }
                            else if (op_type == 0x53)
                            {
                                type_io = 2;
                                type_io_Name = "DTM-DOC";
                            }
                            else if (op_type == 0x54)
                            {
                                type_io = 3;
                                type_io_Name = "DTM-DOL";
                            }
                            DTM temp1 = (DTM)_device.dt_model[index];
                            temp1.m_list.Add(new DTM_IO(can_bus, type_io_Name, type_io));
                        }

                        // CT and EV slots need no register read, because their name and their
                        // type, 4 or 5, are fixed. As with OP, bit 0 of these masks is ignored.
                        if (((CT_pbuffer & (1 << can_bus)) != 0) && (can_bus != 0))
                        {
                            DTM temp1 = (DTM)_device.dt_model[index];
                            temp1.m_list.Add(new DTM_IO(can_bus, "DTM-CT030", 4));
                        }

                        if (((EV_pbuffer & (1 << can_bus)) != 0) && (can_bus != 0))
                        {
                            DTM temp1 = (DTM)_device.dt_model[index];
                            temp1.m_list.Add(new DTM_IO(can_bus, "DTM-EV", 5));
                        }

                    }
                }

                // Rises by one per address, answered or not, so a full scan adds scan_end -
                // scan_start + 1. A shutdown break skips the increment for that address.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ProgressValue += 1;
                });

                scan_modbus++;
            }

            if (exist_device_flag == true)
            {
                // Nodes from index 2 on, the same range the shutdown path removes, get their
                // context menus hidden, and the model settings page is disabled. The count is read
                // before the UI call.
                if (MyNodeList[0].Nodes.Count > 2)
                {
                    ModelSettingPage_IsEnabled = false;
                    int num = MyNodeList[0].Nodes.Count;
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        for (int i = 2; i < num; i++)
                        {
                            MyNodeList[0].Nodes[i].ContextMenu.Visibility = Visibility.Collapsed;
                        }
                    });
                }


                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Receives the parallel address and CAN-mask lists built during the loop.
                    GetMonitorParameter(modbus, canbus);
                });

                Thread.Sleep(1000);

                Application.Current.Dispatcher.Invoke(() =>
                {
                    // There are three paths. With an enabled project, or with no project file, the
                    // port is reconnected in multi-point mode and FlashInfo gets 1. With a project
                    // that is not enabled, ValueInfo_User is cleared, GetValue is rebuilt from
                    // _device and FlashInfo gets 0, without changing the port mode.
                    if (ProjectName != "DefaultValue")
                    {
                        if (ProjectEnable == true)
                        {
                            myPort.DisConnect();
                            myPort.ConnectMode = ConnectMode.DTMMultiplePoint;
                            hMTLogger.Forms.ConfigureGetValueData(ref this._device.dt_model, ref GetValue);
                            FlashInfo Fig = new FlashInfo(ProjectPath, this.myPort.Map, this.myPort.SystemConfiguration, 1, GetValue);
                        }
                        else
                        {
                            ValueInfo_User.Clear();

                            GetValue = this._device.GetDataInformation();
                            hMTLogger.Forms.ConfigureGetValueData(ref this._device.dt_model, ref GetValue);
                            FlashInfo Fig = new FlashInfo(ProjectPath, this.myPort.Map, this.myPort.SystemConfiguration, 0, GetValue);
                        }
                    }
                    else
                    {
                        myPort.DisConnect();
                        myPort.ConnectMode = ConnectMode.DTMMultiplePoint;
                        hMTLogger.Forms.ConfigureGetValueData(ref this._device.dt_model, ref GetValue);
                        FlashInfo Fig = new FlashInfo(ProjectPath, this.myPort.Map, this.myPort.SystemConfiguration, 1, GetValue);
                    }
                });

                // token is read again after Cancel, so it reports cancellation to code that checks
                // it.
                if (tokenSource != null)
                {
                    tokenSource.Cancel();
                    token = tokenSource.Token;
                }
            }
            else
            {
                // Reached when no unit answered or the scan was stopped; shutdown picks which
                // message is shown.
                MonitorStatus = false;

                if (shutdown)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        MessageBox.Show(Rm.GetString("Msg_DiscontinueScan"), Rm.GetString("Caveat"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    }));
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        MessageBox.Show(Rm.GetString("Msg_ConnectionFailed2"), Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                    }));
                }
                DisConnectToDevice();
            }

        }

        /// <summary>
        /// Rescans the fixed range 0x20 to 0x5F (32 to 95, 64 addresses) in Online mode. The locals
        /// shadow the scan_start and scan_end fields used by StartScanning. It records only which
        /// slots answer, with no map copy and no tree change.
        /// </summary>
        private void RestScan()
        {
            int scan_start = 0x20;
            int scan_end = 0x5F;
            Application.Current.Dispatcher.Invoke(() =>
            {
                ProgressValue = 0;

            });

            // The port is disconnected before its mode changes, the same order used for the mode
            // switches at the end of both methods.
            myPort.DisConnect();
            myPort.ConnectMode = ConnectMode.Online;

            int scan_modbus = scan_start;   // ModbusAddress
            bool exist_device_flag = false;
            short canbus_pbuffer = 0;
            bool clear_flag = true;

            while (scan_modbus <= scan_end)
            {
                Thread.Sleep(500);

                if (shutdown)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        exist_device_flag = false;
                        DisConnectToDevice();
                    }));
                    break;
                }

                myPort.ModbusAddress = string.Format("{0:X2}", (short)scan_modbus);
                canbus_pbuffer = myPort.Integer["DTM"].ValueInt16;

                if (myPort.ModbusStatus == 0)
                {
                    // Here the flag only marks that some unit answered, and it drives the final
                    // mode switch.
                    if (clear_flag == true)
                    {
                        exist_device_flag = true;
                        clear_flag = false;
                    }

                    string test = myPort.SingleCommand(string.Format("{0:X2}", (short)scan_modbus) + "030F880001");

                    if (test.Length == 10)
                    {
                        if ((LRC_mode == 2) && (test.Substring(9, 1) == "1")) //Device搜尋回傳值
                        {
                            SpecialCount.Add(new SpecialFunction { Name = Convert.ToString(scan_modbus) });
                            // SpecialCHK is set together with SpecialCount, which StartScanning
                            // does not do.
                            SpecialCHK = true;
                        }
                    }
                    else if (test.Length > 11)
                    {
                        if (((LRC_mode == 0) && (test.Substring(10, 1) == "1")) || ((LRC_mode == 1) && (test.Substring(9, 1) == "1")))
                        {
                            SpecialCount.Add(new SpecialFunction { Name = Convert.ToString(scan_modbus) });
                            SpecialCHK = true;
                        }
                    }

                    // Bit 0 is recorded too. Entries are "address-slot" in decimal, so mask 0x0003
                    // at address 33 adds "33-0" and "33-1". This method does not clear the list
                    // first.
                    for (int can_bus = 0; can_bus < 16; can_bus++)
                    {
                        if ((canbus_pbuffer & (1 << can_bus)) != 0)
                        {
                            OnlineConfig_List.Add(scan_modbus + "-" + can_bus);
                        }

                    }
                }

                // One step per address, answered or not, so a full pass adds 64.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ProgressValue += 1;
                }));

                scan_modbus++;
            }

            // Switches to single-point mode only if some unit answered. Otherwise the port is left
            // in Online mode and a message is shown.
            if (exist_device_flag == true)
            {
                myPort.DisConnect();
                myPort.ConnectMode = ConnectMode.DTMSinglePoint;
            }
            else
            {
                // The shutdown path clears exist_device_flag, so a stopped scan lands here and
                // shows the discontinue warning even if units had answered.
                if (shutdown)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        MessageBox.Show(Rm.GetString("Msg_DiscontinueScan"), Rm.GetString("Caveat"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }));
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        MessageBox.Show(Rm.GetString("Msg_ConnectionFailed2"), Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                    }));
                }
            }
        }
    }
}
