/*
 * Scans a serial port for Modbus devices and sends configuration command sequences to devices
 * picked from lists. StartScan runs on a background task. It tries each address in a range against
 * every combination of the given serial settings, and adds the first combination that answers to
 * existDeviceCollection through the UI dispatcher. ResetToDefault, MultiLoopSetup and
 * MultiLoopUnSetup run on the calling thread. For each "address-baudrate" entry they poll the
 * device with SingleCommand until it reports ready, then send their writes. They end with
 * DisConnectToDevice and the Msg_RepowerOn message. All three share ReadyPollLost, whose failure
 * ends the whole job early, and the same ready-reply parsing, which depends on LRC_mode.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;
using System.Windows.Threading;
using DtmGenApiDotNet;

namespace FENVELIX.ViewModels
{
    public partial class Presenter : ObservableObject
    {
        #region Scan Modbus & Baudrate & DataBits & ParityBits & StopBits & BitFormat

        // 設備搜尋
        public void StartScan(string COM_item, List<int> Baudrate_item, List<int> DataBits_item, List<string> ParityBits_item, List<string> StopBits_item, List<string> BitFormat_item, int scan_start, int scan_end)
        {
            // These port settings are applied on the calling thread before the background task
            // starts, so every Connect in the loop runs with retries off, DTM_Selector at 0 and
            // online mode.
            myPort.RetryFlag = false;
            myPort.Enum["DTM_Selector"].ValueInt16 = 0;
            myPort.ConnectMode = ConnectMode.Online;

            // break_flag is shared by the worker and the dispatcher lambdas. It is set on the UI
            // thread when a device answers, and every nested loop below then skips the remaining
            // combinations for that address.
            var break_flag = false;
            // Progress counts one step per address, inclusive: scan_start 1 and scan_end 5 give a
            // maximum of 5. If scan_end is below scan_start, the address loop never runs.
            ReadProgressMax = scan_end - scan_start + 1;
            ReadProgressValue = 0;
            // StopScan is cleared here and then checked before each address and each setting
            // combination. Once it is true, all loops unwind and the end-of-scan message becomes
            // the discontinued warning.
            StopScan = false;

            // 清空搜尋出來的清單
            existDeviceCollection.Clear();

            // 連線確認
            Task.Run(() =>
            {
                // The scan runs on a thread-pool task. UI-bound updates and message boxes are
                // marshalled with Dispatcher.Invoke, which blocks the worker until the UI thread
                // has run them.
                for (int scan_modbus = scan_start; scan_modbus <= scan_end; scan_modbus++)
                {
                    // 中斷搜尋
                    if (StopScan)
                        break;

                    // 連線的Device位子
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // The address is sent as two uppercase hex digits, for example 10 becomes
                        // "0A". break_flag is reset here so that a hit at the previous address
                        // does not skip this one.
                        myPort.ModbusAddress = string.Format("{0:X2}", scan_modbus);
                        break_flag = false;
                    });

                    // Five nested loops try each combination of baud rate, data bits, parity, stop
                    // bits and frame format, with format varying fastest. An empty list at any
                    // level means no combination is tried for the address.
                    for (int i = 0; i < Baudrate_item.Count; i++)
                    {
                        if (break_flag || StopScan)
                            break;
                        else
                        {
                            for (int j = 0; j < DataBits_item.Count; j++)
                            {
                                if (break_flag || StopScan)
                                    break;
                                else
                                {
                                    for (int k = 0; k < ParityBits_item.Count; k++)
                                    {
                                        if (break_flag || StopScan)
                                            break;
                                        else
                                        {
                                            for (int l = 0; l < StopBits_item.Count; l++)
                                            {
                                                if (break_flag || StopScan)
                                                    break;
                                                else
                                                {
                                                    for (int num_k = 0; num_k < BitFormat_item.Count; num_k++)
                                                    {
                                                        if (break_flag || StopScan)
                                                            break;

                                                        // "ASCII" maps to 0 and "RTU" to 1. Any other text
                                                        // keeps the default 0, so it is tried the same way
                                                        // as ASCII.
                                                        int format = 0;
                                                        // 連線的資料格式
                                                        if (BitFormat_item[num_k] == "ASCII") format = 0;
                                                        else if (BitFormat_item[num_k] == "RTU") format = 1;

                                                        // Each combination opens the port afresh, and
                                                        // DisConnect at the end of the iteration closes it
                                                        // again.
                                                        myPort.Connect(COM_item, Baudrate_item[i], DataBits_item[j], ParityBits_item[k], StopBits_item[l], format);


                                                        // A Fail status ends the whole scan, not only this
                                                        // address. The progress bar is filled, StopScan is
                                                        // set and the error is shown; after the loops
                                                        // unwind, the discontinued warning from the end of
                                                        // the task is shown as well.
                                                        if (myPort.ModbusStatus == ModbusStatus.Fail)
                                                        {
                                                            ReadProgressValue = ReadProgressMax;
                                                            StopScan = true;
                                                            Application.Current.Dispatcher.Invoke(() =>
                                                            {
                                                                MessageBox.Show(Rm.GetString("Msg_ConnectionFailed1"), Rm.GetString("Error"),
                                                                    MessageBoxButton.OK, MessageBoxImage.Error);
                                                            });
                                                            break;
                                                        }

                                                        var device_data = myPort.Integer["DTM"].ValueInt16;

                                                        Application.Current.Dispatcher.Invoke(() =>
                                                        {
                                                            // Only an OK status counts as a find. The entry is
                                                            // the decimal address, padding spaces, then the five
                                                            // settings joined by ", ".
                                                            if (myPort.ModbusStatus == ModbusStatus.OK)
                                                            {
                                                                // One-digit addresses get a little more padding than
                                                                // longer ones so the settings roughly line up in the
                                                                // list. Two-digit addresses and anything longer
                                                                // share the same padding.
                                                                if (scan_modbus.ToString().Length == 1)
                                                                {
                                                                    existDeviceCollection.Add(scan_modbus + "                                 " + Baudrate_item[i].ToString() + ", " +
                                                                        DataBits_item[j].ToString() + ", " + ParityBits_item[k].ToString() + ", " + StopBits_item[l] + ", " + BitFormat_item[num_k]);
                                                                }
                                                                else if (scan_modbus.ToString().Length == 2)
                                                                {
                                                                    existDeviceCollection.Add(scan_modbus + "                               " + Baudrate_item[i].ToString() + ", " +
                                                                        DataBits_item[j].ToString() + ", " + ParityBits_item[k].ToString() + ", " + StopBits_item[l] + ", " + BitFormat_item[num_k]);
                                                                }
                                                                else
                                                                {
                                                                    existDeviceCollection.Add(scan_modbus + "                               " + Baudrate_item[i].ToString() + ", " +
                                                                        DataBits_item[j].ToString() + ", " + ParityBits_item[k].ToString() + ", " + StopBits_item[l] + ", " + BitFormat_item[num_k]);
                                                                }
                                                                // Because break_flag stops the remaining
                                                                // combinations, each address adds at most one entry:
                                                                // the first setting combination, in loop order, that
                                                                // returned OK.
                                                                break_flag = true;
                                                            }
                                                        });

                                                        myPort.DisConnect();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Progress advances once per address, including the address being tried when
                    // StopScan turned true.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        ReadProgressValue++;
                    });
                }

                // StopScan is true both after a Fail status and after an external stop, so either
                // case ends with this warning instead of the completion message.
                if (StopScan)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        MessageBox.Show(Rm.GetString("Msg_DiscontinueDetection"), Rm.GetString("Caveat"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    });

                    return;
                }

                Application.Current.Dispatcher.Invoke(() =>
                {
                    MessageBox.Show(Rm.GetString("Msg_DetectionCompleted"), Rm.GetString("Message"), MessageBoxButton.OK, MessageBoxImage.Information);
                });
            });
        }

        #endregion

        #region Reset to Default

        /// <summary>
        /// Counts a ready-poll reply that is "timeout" or too short; the fifth ends the job as a lost
        /// connection: disconnect and show the connection-failed message.
        /// </summary>
        private bool ReadyPollLost(string device_state, ref int fail_count)
        {
            // A reply counts as a failure only when it is shorter than 10 characters; because of
            // the short-circuit, longer replies never touch the counter. A good reply does not
            // reset it either. Example: fail_count at 4 and an empty reply gives 5, so the device
            // is disconnected, the error is shown and true is returned. Callers then return at
            // once, skipping the remaining devices and the final message.
            if (device_state.Length < 10 && ++fail_count >= 5)
            {
                DisConnectToDevice();
                MessageBox.Show(Rm.GetString("Msg_ConnectionFailed4"), Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                return true;
            }
            return false;
        }

        public void ResetToDefault()
        {
            // Each selected entry is "address-baudrate" in decimal, so "3-9600" gives modbus 3 and
            // baudrate 9600. An entry without "-" makes Substring throw, because IndexOf returns
            // -1.
            for (int i = 0; i < Selected_Reset_List.Count; i++)
            {
                int dash = Selected_Reset_List[i].IndexOf("-");
                int modbus = int.Parse(Selected_Reset_List[i].Substring(0, dash));
                int baudrate = int.Parse(Selected_Reset_List[i].Substring(dash + 1, Selected_Reset_List[i].Length - dash - 1));

                bool device_ready = false;
                string device_state = "";
                // The failure counter is per device: it restarts at zero for each entry.
                int fail_count = 0;

                // 檢查 Device 是否是待機狀態
                while (device_ready == false)
                {
                    // The poll is the two-digit hex address followed by a fixed request. It is
                    // resent with no delay until the device reports ready or ReadyPollLost gives
                    // up.
                    string device_state_command = string.Format("{0:X2}", modbus) + "030FFD0001";
                    device_state = myPort.SingleCommand(device_state_command);
                    if (ReadyPollLost(device_state, ref fail_count))
                        return;

                    // A 10-character reply is ready when its last character, index 9, is "0".
                    // Shorter replies are not ready. Replies of 11 or more characters are checked
                    // at index 10 when LRC_mode is 0 and at index 9 otherwise.
                    if (device_state.Length == 10)
                    {
                        if (device_state[9].ToString() == "0")
                            device_ready = true;
                        else
                            device_ready = false;
                    }
                    else if (device_state.Length < 11)
                        device_ready = false;
                    else
                    {
                        if (LRC_mode == 0)
                        {
                            if (device_state[10].ToString() == "0")
                                device_ready = true;
                            else
                                device_ready = false;
                        }
                        else
                        {
                            if (device_state[9].ToString() == "0")
                                device_ready = true;
                            else
                                device_ready = false;
                        }
                    }
                }

                // Once the device is ready, two writes are sent in this order with their replies
                // unchecked. Each is the hex address, "06", the baud rate in unpadded uppercase
                // hex (9600 becomes "2580") and a fixed suffix.
                myPort.SingleCommand(string.Format("{0:X2}", modbus) + "06" + string.Format("{0:X}", baudrate) + "25C1234");
                myPort.SingleCommand(string.Format("{0:X2}", modbus) + "06" + string.Format("{0:X}", baudrate) + "25A1357");
            }

            // 初始化 Devices
            DisConnectToDevice();

            // 斷電重啟對話框
            MessageBox.Show(Rm.GetString("Msg_RepowerOn"), Rm.GetString("Message"), MessageBoxButton.OK, MessageBoxImage.Information);
        }

        #endregion

        #region Multi-Loop Setup

        /// <summary>
        /// For each selected device: wait until it is ready, read the value kept in read_P7_28, and
        /// set the 2 bit of the digit checked. Then write it back after a fixed-suffix write, wait
        /// for ready again, and send the same two closing writes as ResetToDefault.
        /// </summary>
        public void MultiLoopSetup()
        {
            for (int i = 0; i < Selected_MultiLoopSet_List.Count; i++)
            {
                // The entry format and parsing are the same as in ResetToDefault: "5-19200" gives
                // modbus 5 and baudrate 19200.
                int dash = Selected_MultiLoopSet_List[i].IndexOf("-");
                int modbus = int.Parse(Selected_MultiLoopSet_List[i].Substring(0, dash));
                int baudrate = int.Parse(Selected_MultiLoopSet_List[i].Substring(dash + 1, Selected_MultiLoopSet_List[i].Length - dash - 1));

                bool device_ready = false;
                string device_state = "";
                // fail_count is shared by both ready polls of this device. For example, three
                // short replies before the write and two after it together end the job.
                int fail_count = 0;
                string read_P7_28 = "";
                // write_P7_28 stays empty unless the reply matches one of the cases below.
                string write_P7_28 = "";

                // 檢查 Device 是否是待機狀態
                while (device_ready == false)
                {
                    // This poll uses the same ready rules as ResetToDefault.
                    string device_state_command = string.Format("{0:X2}", modbus) + "030FFD0001";
                    device_state = myPort.SingleCommand(device_state_command);
                    if (ReadyPollLost(device_state, ref fail_count))
                        return;

                    if (device_state.Length == 10)
                    {
                        if (device_state[9].ToString() == "0")
                            device_ready = true;
                        else
                            device_ready = false;
                    }
                    else if (device_state.Length < 11)
                        device_ready = false;
                    else
                    {
                        if (LRC_mode == 0)
                        {
                            if (device_state[10].ToString() == "0")
                                device_ready = true;
                            else
                                device_ready = false;
                        }
                        else
                        {
                            if (device_state[9].ToString() == "0")
                                device_ready = true;
                            else
                                device_ready = false;
                        }
                    }
                }

                // read & write P7_28 Loop Setup & Operation
                read_P7_28 = myPort.SingleCommand(string.Format("{0:X2}", modbus) + "03" + string.Format("{0:X}", baudrate) + "1E60001");
                // Which character holds the value depends on reply length and LRC_mode. A
                // 10-character reply is used only with LRC_mode 2, at index 9. Replies longer than
                // 11 characters use index 10 for LRC_mode 0 and index 9 for LRC_mode 1.
                if (read_P7_28.Length == 10)
                {
                    if ((LRC_mode == 2 && read_P7_28[9].ToString() == "0") ||
                        (LRC_mode == 2 && read_P7_28[9].ToString() == "1"))
                    {
                        // XOR with 2 sets the 2 bit of a 0 or 1 digit, padded to four characters:
                        // "0" gives "0002" and "1" gives "0003". Any other digit, an 11-character
                        // reply or another LRC_mode leaves write_P7_28 empty.
                        write_P7_28 = Convert.ToString(Convert.ToInt32(read_P7_28[9].ToString()) ^ 2).PadLeft(4, '0');
                    }
                }
                else if (read_P7_28.Length > 11)
                {
                    if ((LRC_mode == 0 && read_P7_28[10].ToString() == "0") ||
                        (LRC_mode == 0 && read_P7_28[10].ToString() == "1"))
                    {
                        write_P7_28 = Convert.ToString(Convert.ToInt32(read_P7_28[10].ToString()) ^ 2).PadLeft(4, '0');
                    }
                    else if ((LRC_mode == 1 && read_P7_28[9].ToString() == "0") ||
                        (LRC_mode == 1 && read_P7_28[9].ToString() == "1"))
                    {
                        write_P7_28 = Convert.ToString(Convert.ToInt32(read_P7_28[9].ToString()) ^ 2).PadLeft(4, '0');
                    }
                }

                // The fixed-suffix write goes first, then the write ending in "1E6" plus
                // write_P7_28. If write_P7_28 is empty, that command ends right after "1E6".
                myPort.SingleCommand(string.Format("{0:X2}", modbus) + "06" + string.Format("{0:X}", baudrate) + "25C746C");
                myPort.SingleCommand(string.Format("{0:X2}", modbus) + "06" + string.Format("{0:X}", baudrate)
                          + "1E6" + write_P7_28);

                // check device whether is busy
                device_ready = false;
                // A second ready poll waits for the device before the closing writes, continuing
                // the same fail_count.
                while (device_ready == false)
                {
                    string device_state_command = string.Format("{0:X2}", modbus) + "030FFD0001";
                    device_state = myPort.SingleCommand(device_state_command);
                    if (ReadyPollLost(device_state, ref fail_count))
                        return;

                    if (device_state.Length == 10)
                    {
                        if (device_state[9].ToString() == "0")
                            device_ready = true;
                        else
                            device_ready = false;
                    }
                    else if (device_state.Length < 11)
                        device_ready = false;
                    else
                    {
                        if (LRC_mode == 0)
                        {
                            if (device_state[10].ToString() == "0")
                                device_ready = true;
                            else
                                device_ready = false;
                        }
                        else
                        {
                            if (device_state[9].ToString() == "0")
                                device_ready = true;
                            else
                                device_ready = false;
                        }
                    }
                }

                // These are the same two closing writes as in ResetToDefault, sent once the device
                // is ready again.
                myPort.SingleCommand(string.Format("{0:X2}", modbus) + "06" + string.Format("{0:X}", baudrate) + "25C1234");
                myPort.SingleCommand(string.Format("{0:X2}", modbus) + "06" + string.Format("{0:X}", baudrate) + "25A1357");
            }

            // 初始化 Devices
            DisConnectToDevice();

            // 斷電重啟對話框
            MessageBox.Show(Rm.GetString("Msg_RepowerOn"), Rm.GetString("Message"), MessageBoxButton.OK, MessageBoxImage.Information);
        }

        #endregion

        #region Multi-Loop Unset

        /// <summary>
        /// Mirrors MultiLoopSetup over the same Selected_MultiLoopSet_List. It changes the value
        /// only when the checked digit is 2 or 3, where XOR with 2 clears that bit.
        /// </summary>
        public void MultiLoopUnSetup()
        {
            for (int i = 0; i < Selected_MultiLoopSet_List.Count; i++)
            {
                int dash = Selected_MultiLoopSet_List[i].IndexOf("-");
                int modbus = int.Parse(Selected_MultiLoopSet_List[i].Substring(0, dash));
                int baudrate = int.Parse(Selected_MultiLoopSet_List[i].Substring(dash + 1, Selected_MultiLoopSet_List[i].Length - dash - 1));

                bool device_ready = false;
                string device_state = "";
                int fail_count = 0;
                string read_P7_28 = "";
                string write_P7_28 = "";

                // 檢查 Device 是否是待機狀態
                while (device_ready == false)
                {
                    // Same ready poll and failure counting as the other methods; a lost connection
                    // here returns before any write for this device.
                    string device_state_command = string.Format("{0:X2}", modbus) + "030FFD0001";
                    device_state = myPort.SingleCommand(device_state_command);
                    if (ReadyPollLost(device_state, ref fail_count))
                        return;

                    if (device_state.Length == 10)
                    {
                        if (device_state[9].ToString() == "0")
                            device_ready = true;
                        else
                            device_ready = false;
                    }
                    else if (device_state.Length < 11)
                        device_ready = false;
                    else
                    {
                        if (LRC_mode == 0)
                        {
                            if (device_state[10].ToString() == "0")
                                device_ready = true;
                            else
                                device_ready = false;
                        }
                        else
                        {
                            if (device_state[9].ToString() == "0")
                                device_ready = true;
                            else
                                device_ready = false;
                        }
                    }
                }

                // read & write P7_28 Loop Setup & Operation
                read_P7_28 = myPort.SingleCommand(string.Format("{0:X2}", modbus) + "03" + string.Format("{0:X}", baudrate) + "1E60001");
                // Same character selection by reply length and LRC_mode as in MultiLoopSetup, but
                // the matched digits are 2 and 3.
                if (read_P7_28.Length == 10)
                {
                    if ((LRC_mode == 2 && read_P7_28[9].ToString() == "2") ||
                        (LRC_mode == 2 && read_P7_28[9].ToString() == "3"))
                    {
                        // Clearing the bit gives "2" to "0000" and "3" to "0001". Any unmatched
                        // case leaves write_P7_28 empty.
                        write_P7_28 = Convert.ToString(Convert.ToInt32(read_P7_28[9].ToString()) ^ 2).PadLeft(4, '0');
                    }
                }
                else if (read_P7_28.Length > 11)
                {
                    if ((LRC_mode == 0 && read_P7_28[10].ToString() == "2") ||
                        (LRC_mode == 0 && read_P7_28[10].ToString() == "3"))
                    {
                        write_P7_28 = Convert.ToString(Convert.ToInt32(read_P7_28[10].ToString()) ^ 2).PadLeft(4, '0');
                    }
                    else if ((LRC_mode == 1 && read_P7_28[9].ToString() == "2") ||
                        (LRC_mode == 1 && read_P7_28[9].ToString() == "3"))
                    {
                        write_P7_28 = Convert.ToString(Convert.ToInt32(read_P7_28[9].ToString()) ^ 2).PadLeft(4, '0');
                    }
                }

                // The write order is the same as in MultiLoopSetup: the fixed-suffix write, then
                // the new value.
                myPort.SingleCommand(string.Format("{0:X2}", modbus) + "06" + string.Format("{0:X}", baudrate) + "25C746C");
                myPort.SingleCommand(string.Format("{0:X2}", modbus) + "06" + string.Format("{0:X}", baudrate)
                          + "1E6" + write_P7_28);

                // check device whether is busy
                device_ready = false;
                // The device must report ready again before the closing writes. fail_count carries
                // over from the first poll.
                while (device_ready == false)
                {
                    string device_state_command = string.Format("{0:X2}", modbus) + "030FFD0001";
                    device_state = myPort.SingleCommand(device_state_command);
                    if (ReadyPollLost(device_state, ref fail_count))
                        return;

                    if (device_state.Length == 10)
                    {
                        if (device_state[9].ToString() == "0")
                            device_ready = true;
                        else
                            device_ready = false;
                    }
                    else if (device_state.Length < 11)
                        device_ready = false;
                    else
                    {
                        if (LRC_mode == 0)
                        {
                            if (device_state[10].ToString() == "0")
                                device_ready = true;
                            else
                                device_ready = false;
                        }
                        else
                        {
                            if (device_state[9].ToString() == "0")
                                device_ready = true;
                            else
                                device_ready = false;
                        }
                    }
                }

                // The closing writes match ResetToDefault and MultiLoopSetup.
                myPort.SingleCommand(string.Format("{0:X2}", modbus) + "06" + string.Format("{0:X}", baudrate) + "25C1234");
                myPort.SingleCommand(string.Format("{0:X2}", modbus) + "06" + string.Format("{0:X}", baudrate) + "25A1357");
            }

            // 初始化 Devices
            DisConnectToDevice();

            // 斷電重啟對話框
            MessageBox.Show(Rm.GetString("Msg_RepowerOn"), Rm.GetString("Message"), MessageBoxButton.OK, MessageBoxImage.Information);
        }

        #endregion


    }
}
