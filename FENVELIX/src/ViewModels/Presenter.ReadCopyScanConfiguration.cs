/*
 * Reads controller parameters, checks position assignments, copies settings between channels and
 * devices, and scans a serial, USB or Ethernet bus for connected units, all through the shared
 * myPort connection of the Presenter view model. Selectors on myPort (Channel_Selector,
 * CT_Selector, DTM_Selector, ModbusAddress) have to be set before a parameter is read or written,
 * because the value returned depends on them. The flat Int16 array myPort.Map gives each Modbus ID
 * a block of 65536 slots and each CAN bus ID inside it a block of 4096. ScanConfiguration builds
 * connection settings from the UI option arrays, connects, and then probes each address on a
 * background task. That task reports progress and messages through the dispatcher and registers
 * found units with the AddToDevice_ methods. A scan can be stopped through the shutdown flag,
 * which both the background task and dispatcher callbacks write.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Media;
using System.Net;
using System.Resources;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FENVELIX.Models;
using FENVELIX.Views;
using System.Windows.Threading;
using System.Windows.Resources;

namespace FENVELIX.ViewModels
{
    public partial class Presenter : ObservableObject
    {
        /// <summary>
        /// Returns the current value of parameter name for a 1-based channel as display text,
        /// picking the read path from the parameter's GenICam type. The result is an empty string
        /// for Command parameters and for any type not handled by the switch.
        /// </summary>
        public string ReadProcess(String name, Int16 channel)
        {
            String result = "";

            // The UI numbers channels from 1 but the selector counts from 0, so channel 1 selects
            // entry 0. Every read below depends on this selection.
            myPort.Enum["Channel_Selector"].ValueInt16 = (short)(channel - 1);
            
            switch (myPort[name].Type)
            {
                case BelneNex.GenICam.DtGenType.Integer:                 
                    // CT_Mode1 and CT_Mode2 first point CT_Selector at the CT station chosen for
                    // this channel, then read the value; any other integer is read directly.
                    if (name == "CT_Mode1")
                    {
                        // Each of the eight selected CT stations is turned into text so it can be
                        // parsed as an Int16 for CT_Selector. A non-numeric entry makes
                        // Convert.ToInt16 throw a FormatException.
                        String[] Canbus_string = new String[8];
                        Canbus_string[0] = Convert.ToString(SelectedCTStation[0]);
                        Canbus_string[1] = Convert.ToString(SelectedCTStation[1]);
                        Canbus_string[2] = Convert.ToString(SelectedCTStation[2]);
                        Canbus_string[3] = Convert.ToString(SelectedCTStation[3]);
                        Canbus_string[4] = Convert.ToString(SelectedCTStation[4]);
                        Canbus_string[5] = Convert.ToString(SelectedCTStation[5]);
                        Canbus_string[6] = Convert.ToString(SelectedCTStation[6]);
                        Canbus_string[7] = Convert.ToString(SelectedCTStation[7]);

                        // The channel read back from the selector (0 to 7) picks which station
                        // entry is written. For example, channel 3 gives selector 2 and uses
                        // SelectedCTStation[2]. If the selector holds any other value, CT_Selector
                        // is left unchanged.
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
                        // Pauses 50 ms on the calling thread between changing CT_Selector and
                        // reading the CT mode value.
                        System.Threading.Thread.Sleep(50);

                        result = myPort.Integer[name].ValueInt16.ToString();
                    }
                    else if (name == "CT_Mode2")
                    {
                        // Same steps as CT_Mode1, but the station per channel comes from
                        // SelectedCT2Station.
                        String[] Canbus_string = new String[8];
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

                        result = myPort.Integer[name].ValueInt16.ToString();
                    }
                    else
                    {                        
                        result = myPort.Integer[name].ValueInt16.ToString();
                    }                    
                    break;
                case BelneNex.GenICam.DtGenType.Float:
                    // PV_gain is shown with three decimals and every other float with one. Both
                    // use the current culture's decimal separator, so 1.5 may appear as "1,5".
                    if (name == "PV_gain")
                    {
                        result = myPort.Float[name].ValueSingle.ToString("0.000");
                    }
                    else
                    {
                        result = myPort.Float[name].ValueSingle.ToString("0.0");
                    }
                    break;
                case BelneNex.GenICam.DtGenType.Enum:
                    // Enum parameters show their raw numeric value, not the symbolic entry name.
                    result = myPort.Enum[name].ValueInt16.ToString();
                    break;
                case BelneNex.GenICam.DtGenType.Command:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Turns a raw process-value register into display text. Two reserved codes map to
        /// localized status strings; any other value is treated as tenths of a unit.
        /// </summary>
        public String PV_result(Int16 pbuffer, String TempUnit)
        {
            String pv = "";

            // These two exact register values are not converted as numbers: one shows the NoSensor
            // resource text and the other shows ChannelDisable.
            if (pbuffer == -32766)
            {
                pv = Rm.GetString("NoSensor");
            }
            else if (pbuffer == -32762)
            {
                pv = Rm.GetString("ChannelDisable");
            }
            else
            {
                // The register holds tenths, so 253 with unit "°C" gives "25.3°C", and -5 gives
                // "-0.5" plus the unit.
                pv = ((float)pbuffer / 10).ToString("0.0") + TempUnit;
            }

            return pv;
        }

        /// <summary>
        /// Returns false and shows an error box when value already sits in another position slot of
        /// myPort.Map that would clash with assigning it to name on the given channel of the
        /// selected station. Otherwise it returns true.
        /// </summary>
        private bool ComparePosition(Int16 value, String name, Int16 channel)
        {
            bool result = true;
            // mod and can are the currently selected Modbus station and CAN bus sub-unit. A can of
            // 0 means the DTM itself rather than one of its sub-units.
            int mod = SelectedStation;
            int can = SelectedStation2;
            // The ex_ variables record where the clashing value was found; they are used only in
            // the error message.
            int ex_mod = 0;
            int ex_can = 0;
            int ex_ch = 0;
            String ex_type = "";
            // Addresses are computed as (ModBusID - 1) * 65536 + CanBusID * 4096 + slot offset.
            Int16[] map = myPort.Map;

            List<Int16> map_datas = new List<Int16>();
            List<String> map_type = new List<String>();

            // OUT and ALM names share slots 400 to 439: five groups of eight channels, in the
            // order OUT1, OUT2, ALM1, ALM2, ALM3. The group index b / 8 picks the matching
            // map_type label.
            if (name.Contains("OUT") || name.Contains("ALM"))
            {
                map_datas.Clear();
                map_datas.Add(400);
                map_datas.Add(401);
                map_datas.Add(402);
                map_datas.Add(403);
                map_datas.Add(404);
                map_datas.Add(405);
                map_datas.Add(406);
                map_datas.Add(407);
                map_datas.Add(408);
                map_datas.Add(409);
                map_datas.Add(410);
                map_datas.Add(411);
                map_datas.Add(412);
                map_datas.Add(413);
                map_datas.Add(414);
                map_datas.Add(415);
                map_datas.Add(416);
                map_datas.Add(417);
                map_datas.Add(418);
                map_datas.Add(419);
                map_datas.Add(420);
                map_datas.Add(421);
                map_datas.Add(422);
                map_datas.Add(423);
                map_datas.Add(424);
                map_datas.Add(425);
                map_datas.Add(426);
                map_datas.Add(427);
                map_datas.Add(428);
                map_datas.Add(429);
                map_datas.Add(430);
                map_datas.Add(431);
                map_datas.Add(432);
                map_datas.Add(433);
                map_datas.Add(434);
                map_datas.Add(435);
                map_datas.Add(436);
                map_datas.Add(437);
                map_datas.Add(438);
                map_datas.Add(439);

                map_type.Clear();
                map_type.Add("OUT1 position");
                map_type.Add("OUT2 position");
                map_type.Add("ALM1 position");
                map_type.Add("ALM2 position");
                map_type.Add("ALM3 position");
            }
            else if (name.Contains("CT"))
            {
                // CT names use slots 448 to 463, two groups of eight for CT1 and CT2.
                map_datas.Clear();
                map_datas.Add(448);
                map_datas.Add(449);
                map_datas.Add(450);
                map_datas.Add(451);
                map_datas.Add(452);
                map_datas.Add(453);
                map_datas.Add(454);
                map_datas.Add(455);
                map_datas.Add(456);
                map_datas.Add(457);
                map_datas.Add(458);
                map_datas.Add(459);
                map_datas.Add(460);
                map_datas.Add(461);
                map_datas.Add(462);
                map_datas.Add(463);

                map_type.Clear();
                map_type.Add("CT1 position");
                map_type.Add("CT2 position");
            }
            else
            {
                // Any other name is treated as an EVT position and checks slots 440 to 447, a
                // single group of eight.
                map_datas.Clear();
                map_datas.Add(440);
                map_datas.Add(441);
                map_datas.Add(442);
                map_datas.Add(443);
                map_datas.Add(444);
                map_datas.Add(445);
                map_datas.Add(446);
                map_datas.Add(447);

                map_type.Clear();
                map_type.Add("EVT position");
            }

            // Only DTM models are searched. Their own slots are checked first, then those of each
            // DTM_N sub-unit in m_list.
            for (int a = 0; a < _device.dt_model.Count; a++)
            {
                if (_device.dt_model[a] is DTM)
                {
                    for (int b = 0; b < map_datas.Count; b++)
                    {
                        // cp is set when this slot already holds value. For example, ModBusID 2
                        // and offset 440 read map[65536 + 440] = map[65976]. The flags md, cs, ch
                        // and tp say whether the slot belongs to another module, whether the
                        // selection is a sub-unit, or whether the channel or position type
                        // differs.
                        bool cp = value == map[(_device.dt_model[a].ModBusID - 1) * 65536 + map_datas[b]];
                        bool md = mod != _device.dt_model[a].ModBusID;
                        bool cs = can != 0;
                        bool ch = channel != (b % 8) + 1;
                        bool tp = name != map_type[b / 8];
                        bool et = false;

                        // A match is exempt if it is on a different module (trueB). It is also
                        // exempt if the value's two-digit hex form starts with 0 and the module or
                        // sub-unit differs (trueA). As a result, only matches inside the selected
                        // module can count as clashes.
                        bool trueA = cp && string.Format("{0:X2}", value).Substring(0, 1)=="0" && (md || cs);
                        bool trueB = cp && md;

                        if (trueA || trueB)
                        {
                            et = true;
                        }

                        if (et == false)
                        {
                            // A non-exempt match is a clash if the selection is a sub-unit or if
                            // the slot is for a different channel or position type. A match on the
                            // very same channel and type is allowed, so rewriting an unchanged
                            // value passes.
                            if (cp && (md || cs || ch || tp))
                            {
                                result = false;
                                ex_mod = _device.dt_model[a].ModBusID;
                                ex_can = 0;
                                ex_ch = (b % 8) + 1;
                                ex_type = map_type[b / 8];
                                break;
                            }
                        }                        
                    }

                    // The sub-unit pass repeats the same test. cs now compares the selected CAN ID
                    // with this sub-unit's CanBusID instead of with 0.
                    for (int b = 0; b < ((DTM)_device.dt_model[a]).m_list.Count; b++)
                    {
                        if (((DTM)_device.dt_model[a]).m_list[b] is DTM_N)
                        {
                            for (int c = 0; c < map_datas.Count; c++)
                            {
                                // The CAN block offset is added. For example, ModBusID 1, CanBusID
                                // 3 and slot 448 give 0 + 12288 + 448 = 12736.
                                bool cp = value == map[(_device.dt_model[a].ModBusID - 1) * 65536 + ((DTM)_device.dt_model[a]).m_list[b].CanBusID * 4096 + map_datas[c]];
                                bool md = mod != _device.dt_model[a].ModBusID;
                                bool cs = can != ((DTM)_device.dt_model[a]).m_list[b].CanBusID;
                                bool ch = channel != (c % 8) + 1;
                                bool tp = name != map_type[c / 8];
                                bool et = false;

                                bool trueA = cp && string.Format("{0:X2}", value).Substring(0, 1) == "0" && (md || cs);
                                bool trueB = cp && md;

                                if (trueA || trueB)
                                {
                                    et = true;
                                }

                                if (et == false)
                                {
                                    if (cp && (md || cs || ch || tp))
                                    {
                                        result = false;
                                        ex_mod = _device.dt_model[a].ModBusID;
                                        ex_can = ((DTM)_device.dt_model[a]).m_list[b].CanBusID;
                                        ex_ch = (c % 8) + 1;
                                        ex_type = map_type[c / 8];
                                        break;
                                    }
                                }
                            }

                            if (result == false)
                            {
                                break;
                            }
                        }
                    }

                    // Once a clash is recorded, the search over DTM models stops after this
                    // model's checks.
                    if (result == false)
                    {
                        break;
                    }
                }
            }

            if (result == false)
            {
                // The value is shown as two hex digits split into unit and channel. 0x23 becomes
                // "2-CH4" (2, then 3 + 1), "00" is shown as "0-Ch1", and "FF" as "0".
                String s = string.Format("{0:X2}", value);
                if (s == "FF")
                {
                    s = "0";
                }
                else if (s == "00")
                {
                    s = "0-Ch1";
                }
                else
                {
                    short num1;
                    short.TryParse(s.Substring(0, 1), NumberStyles.HexNumber, null, out num1);
                    s = num1.ToString() + "-CH" + (int.Parse(s.Substring(1, 1), NumberStyles.HexNumber) + 1).ToString();
                }
                // The message is built from resource strings plus the rejected value and the
                // recorded module, CAN ID, channel and position type. It uses a WinForms
                // MessageBox rather than the WPF one used elsewhere in this class.
                System.Windows.Forms.MessageBox.Show(Rm.GetString("Msg_InvalidWrite") + s + Rm.GetString("Msg_HasBeen") + ex_mod + "-" + ex_can + Rm.GetString("Msg_InputChannel") + ex_ch + " " + ex_type + Rm.GetString("Msg_Designation"), Rm.GetString("Error"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            return result;
        }

        /// <summary>
        /// Copies every writable parameter of the categories in TypeList from one source channel to
        /// each channel number in CopyList. A new command object is created on each property read.
        /// </summary>
        public System.Windows.Input.ICommand ChannelCopyCommand
        {
            get
            {
                return new DelegateCommand2(path =>
                {
                    // Nothing is copied unless at least one target channel and at least one
                    // category are ticked.
                    if (CopyList.Count == 0 || TypeList.Count == 0)
                    {
                        System.Windows.MessageBox.Show(Rm.GetString("Msg_CheckType"), Rm.GetString("Error"), System.Windows.MessageBoxButton.OK,
                            MessageBoxImage.Error);
                        return;
                    }

                    // The command parameter must be a List<Object> holding the Modbus ID
                    // (formatted as two hex digits), the DTM_Selector value and the 1-based source
                    // channel, in that order.
                    var selection = path as List<Object>;
                    myPort.ModbusAddress = String.Format("{0:X2}", selection[0]);
                    myPort.Enum["DTM_Selector"].ValueInt16 = Int16.Parse(selection[1].ToString());

                    for (int a = 0; a < TypeList.Count; a++)
                    {
                        BelneNex.GenICam.ListS<BelneNex.GenICam.IGenParameter> myList = myPort.Category[TypeList[a]].Parameters;

                        for (int b = 0; b < myList.Count; b++)
                        {
                            var pname = myList[b].Name;
                            // The source channel is selected again for every parameter, so each
                            // value below is read from the source channel before it is written to
                            // the targets.
                            myPort.Enum["Channel_Selector"].ValueInt16 = (short)(Int16.Parse(selection[2].ToString()) - 1);
                            if (myPort[pname].IsWritable)
                            {
                                // Each value is read once as text and passed to WriteProcess for
                                // each target channel.
                                switch (myPort[pname].Type)
                                {
                                    case BelneNex.GenICam.DtGenType.Integer:
                                        string value = myPort.Integer[pname].ValueInt16.ToString();

                                        // Channel_enable is a bit mask with one bit per channel.
                                        // Copying the whole register would overwrite other
                                        // channels' enable bits, so only the source channel's bit
                                        // is copied into each target channel's bit position.
                                        if (pname == "Channel_enable")
                                        {
                                            int chen_result;
                                            for (int i = 0; i < CopyList.Count; i++)
                                            {
                                                // zero tests the source channel's bit. For example,
                                                // value 5 (binary 101) with source channel 2 checks
                                                // bit 1, which is 0, so each target's bit is
                                                // cleared.
                                                bool zero = ((int.Parse(value) >> (Int16.Parse(selection[2].ToString()) - 1)) & 1) == 0;
                                                // The register is read again on every pass, so each
                                                // target's change is applied to the mask as
                                                // currently reported rather than to the source
                                                // snapshot.
                                                int chen_bit = myPort.Integer[pname].ValueInt16;
                                                if (zero)
                                                {
                                                    // For target channel 4, the result clears bit 3
                                                    // (mask 8); in the else branch it is set instead.
                                                    chen_result = chen_bit & ~(1 << (short.Parse(CopyList[i]) - 1));
                                                }
                                                else
                                                {
                                                    chen_result = chen_bit | 1 << (short.Parse(CopyList[i]) - 1);
                                                }

                                                WriteProcess(pname, short.Parse(CopyList[i]), chen_result.ToString());
                                            }
                                        }
                                        else
                                        {
                                            for (int i = 0; i < CopyList.Count; i++)
                                            {
                                                WriteProcess(pname, short.Parse(CopyList[i]), value);
                                            }
                                        }

                                        break;
                                    case BelneNex.GenICam.DtGenType.Float:
                                        // Floats are passed as text using the default ToString
                                        // format, not the rounded display formats of ReadProcess.
                                        string a2 = myPort.Float[pname].ValueSingle.ToString();
                                        for (int i = 0; i < CopyList.Count; i++)
                                        {
                                            WriteProcess(pname, short.Parse(CopyList[i]), a2);
                                        }
                                        break;
                                    case BelneNex.GenICam.DtGenType.Enum:
                                        string value_2 = myPort.Enum[pname].ValueInt16.ToString();
                                        for (int i = 0; i < CopyList.Count; i++)
                                        {
                                            WriteProcess(pname, short.Parse(CopyList[i]), value_2);
                                        }
                                        break;
                                    case BelneNex.GenICam.DtGenType.Command:
                                        break;
                                }

                                // After each writable parameter, the controller page currently
                                // shown in the main window is refreshed. Page 5 refreshes all four
                                // PID groups; any page number outside 0 to 7 is not refreshed.
                                switch (MainWindow.MainPage)
                                {
                                    case 0:
                                        this.UpdateInputPageControllerContent();
                                        break;
                                    case 1:
                                        this.UpdateOutputPageControllerContent();
                                        break;
                                    case 2:
                                        this.UpdateControlPageControllerContent();
                                        break;
                                    case 3:
                                        this.UpdateAlarmPageControllerContent();
                                        break;
                                    case 4:
                                        this.UpdateProgramPageControllerContent();
                                        break;
                                    case 5:
                                        this.UpdatePIDGroup0PageControllerContent();
                                        this.UpdatePIDGroup1PageControllerContent();
                                        this.UpdatePIDGroup2PageControllerContent();
                                        this.UpdatePIDGroup3PageControllerContent();
                                        break;
                                    case 6:
                                        this.UpdatePositionPageControllerContent();
                                        break;
                                    case 7:
                                        this.UpdateCTModePageControllerContent();
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }

                    // The completion message appears even when no parameter in the chosen
                    // categories was writable.
                    System.Windows.MessageBox.Show(Rm.GetString("Msg_CopyCompleted"), Rm.GetString("Message"), System.Windows.MessageBoxButton.OK,
                    MessageBoxImage.Information);
                });
            }
        }

        /// <summary>
        /// Copies one unit's stored map block to every unit ticked in CopyList by overwriting their
        /// sections of myPort.Map.
        /// </summary>
        public System.Windows.Input.ICommand DeviceCopyCommand
        {
            get
            {
                return new DelegateCommand2(path =>
                 {
                     // At least one target unit must be ticked.
                     if (CopyList.Count == 0)
                     {
                         System.Windows.MessageBox.Show(Rm.GetString("Msg_TickUnit"), Rm.GetString("Error"), System.Windows.MessageBoxButton.OK,
                            MessageBoxImage.Error);
                         return;
                     }

                     // The parameter must be a List<Object> whose first two items are boxed ints
                     // (Modbus ID, CAN ID). The (int) casts throw InvalidCastException for any
                     // other boxed type.
                     var selection = path as List<Object>;
                     // The two buffers cover slots 0 to 399 and slots 464 to 4095 of the source
                     // block (464 + 3632 = 4096). Slots 400 to 463, the position slots that
                     // ComparePosition checks, are not copied.
                     Int16[] channel = new Int16[400];
                     Int16[] cal_offset = new Int16[3632];

                     //先把要複製的機器的資料存起來
                     Array.Copy(myPort.Map, ((int)selection[0] - 1) * 65536 + (int)selection[1] * 4096, channel, 0, channel.Length);
                     Array.Copy(myPort.Map, ((int)selection[0] - 1) * 65536 + (int)selection[1] * 4096 + 464, cal_offset, 0, cal_offset.Length);

                     //把資料蓋寫到想蓋入的機器位置
                     for (int i = 0; i < CopyList.Count; i++)
                     {
                         // Targets are written as "mod-can". For example, "3-2" gives mod 3 and
                         // can 2, so the block starts at 2 * 65536 + 2 * 4096 = 139264. A string
                         // without "-" makes Substring throw.
                         int pos = CopyList[i].IndexOf("-");
                         int mod = Int32.Parse(CopyList[i].Substring(0, pos));
                         int can = Int32.Parse(CopyList[i].Substring(pos + 1, CopyList[i].Length - pos - 1));

                         // Both buffers were taken before any write, so the source can also appear
                         // in CopyList without corrupting later copies.
                         myPort.SetMapMember((mod - 1) * 65536 + can * 4096, channel);
                         myPort.SetMapMember((mod - 1) * 65536 + can * 4096 + 464, cal_offset);
                     }

                     System.Windows.MessageBox.Show(Rm.GetString("Msg_CopyCompleted"), Rm.GetString("Message"), System.Windows.MessageBoxButton.OK,
                     MessageBoxImage.Information);
                 });
            }
        }

        /// <summary>
        /// Holds the curve data series. The change event is raised only when a different collection
        /// instance is assigned, not when items inside it change.
        /// </summary>
        public ObservableCollection<ObservableCollection<KeyValuePair<DateTime, float>>> SerialCurve
        {
            get
            {
                return _serialCurve;
            }

            set
            {
                if (_serialCurve != value)
                {
                    _serialCurve = value;
                    this.RaisePropertyChangedEvent("SerialCurve");
                }
            }
        }

        /// <summary>
        /// Starts a bus scan. Connection setup and the dialogs run on the calling thread. The
        /// address loop runs on a Task, so the method returns before scanning finishes, and
        /// SentryScan is called when the task ends.
        /// </summary>
        public void ScanConfiguration() 
        {
            int scan_start = 0, scan_end = 0;

            ProgressMsg = Rm.GetString("Scanning");
            ProgressBtnContent = Rm.GetString("Discontinue");

            // The list of found devices is emptied first, so results from an earlier scan are not
            // mixed in.
            this.OnlineConfig_List.Clear();

            String COM = "";
            int BR = 0,bitlen = 0;
            String PA = "", SB = "";
            // If either port string is null, the method skips to the branch at the end, which
            // tries a GATT connection instead.
            if (RS485_ComPort!=null && USB_ComPort!=null)
            {
                if (_ConnectMode == 0)
                {
                    // A port name with a description in parentheses is cut before the "(", so
                    // "COM3(USB)" becomes "COM3".
                    if (RS485_ComPort.Contains("("))
                    {
                        COM = RS485_ComPort.Substring(0,RS485_ComPort.IndexOf("("));
                    }
                    else
                    {
                        COM = RS485_ComPort;
                    }

                    // Each serial setting is taken from the first true flag in its option array.
                    // If no flag is set, the default stays in place: 0 baud, 0 bits, or an empty
                    // parity or stop-bit string.
                    if (Baudrate[0])
                    {
                        BR = 4800;
                    }
                    else if (Baudrate[1])
                    {
                        BR = 9600;
                    }
                    else if (Baudrate[2])
                    {
                        BR = 19200;
                    }
                    else if (Baudrate[3])
                    {
                        BR = 38400;
                    }
                    else if (Baudrate[4])
                    {
                        BR = 57600;
                    }
                    else if (Baudrate[5])
                    {
                        BR = 115200;
                    }

                    if (BitLength[0])
                    {
                        bitlen = 7;
                    }
                    else if (BitLength[1])
                    {
                        bitlen = 8;
                    }

                    if (Parity[0])
                    {
                        PA = "None";
                    }
                    else if (Parity[1])
                    {
                        PA = "Even";
                    }
                    else if (Parity[2])
                    {
                        PA = "Odd";
                    }

                    if (Stopbit[0])
                    {
                        SB = "1";
                    }
                    else if (Stopbit[1])
                    {
                        SB = "2";
                    }

                    if (DataMode[0])
                    {
                        LRC_mode = 0;
                    }
                    else if (DataMode[1])
                    {
                        LRC_mode = 1;
                    }

                    // The range text either contains the localized SearchAll text, giving
                    // addresses 1 to 247, or holds two hex byte values around a "~".
                    if (RS485_ModbusRange.Contains(Rm.GetString("SearchAll")))
                    {
                        scan_start = 1;
                        scan_end = 247;
                    }
                    else
                    {
                        // The start is the two characters ending one character before "~", and the
                        // end is the two characters after it. For example, "0A ~1F" gives 10 to
                        // 31.
                        scan_start = Convert.ToInt32(RS485_ModbusRange.Substring(RS485_ModbusRange.IndexOf("~") - 3, 2), 16);
                        scan_end = Convert.ToInt32(RS485_ModbusRange.Substring(RS485_ModbusRange.IndexOf("~") + 1, 2), 16);
                    }       
                    
                    // ConnectMode is set to Online right after Connect. The status checks below
                    // then decide whether scanning goes ahead.
                    myPort.Connect(COM, BR, bitlen, PA, SB, LRC_mode);
                    myPort.ConnectMode = DtmGenApiDotNet.ConnectMode.Online;
                }
                else if (_ConnectMode == 1)
                {
                    if (USB_ComPort.Contains("("))
                    {
                        COM = USB_ComPort.Substring(0, USB_ComPort.IndexOf("("));
                    }
                    else
                    {
                        COM = USB_ComPort;
                    }
                    // USB always uses 115200 baud, 8 data bits, no parity, 1 stop bit and LRC_mode
                    // 1, whatever the RS485 options say.
                    BR = 115200;
                    bitlen = 8;
                    PA = "None";
                    SB = "1";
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
                    // Connection exceptions are discarded here. ConnectMode is then not set here,
                    // and the ModbusStatus and ConnectMode checks below decide what is reported.
                    try
                    {
                        myPort.Connect(COM, BR, bitlen, PA, SB, LRC_mode);
                        myPort.ConnectMode = DtmGenApiDotNet.ConnectMode.Online;
                    }
                    catch { }
                    
                }
                else if (_ConnectMode == 2)
                {
                    // IPAddress.Parse throws a FormatException if _Ethernet is not a valid
                    // address. Nothing here catches it.
                    IPAddress strIP = IPAddress.Parse(_Ethernet);
                    scan_start = 1;
                    scan_end = 1;
                    myPort.Connect(0, BitConverter.ToInt32(strIP.GetAddressBytes(), 0));

                    // The first connection only reads the unit's station number from register
                    // 4089. The link is then reopened with LRC_mode 2 and a scan range of exactly
                    // that station.
                    if (myPort.ModbusStatus == DtmGenApiDotNet.ModbusStatus.OK)
                    {
                        _Ethernet_Station = Convert.ToString(myPort.SingleRead(4089));
                        myPort.DisConnect();

                        LRC_mode = 2;
                        scan_start = Convert.ToInt16(_Ethernet_Station);
                        scan_end = Convert.ToInt16(_Ethernet_Station);

                        myPort.Connect(0, BitConverter.ToInt32(strIP.GetAddressBytes(), 0));
                        myPort.ConnectMode = DtmGenApiDotNet.ConnectMode.Online;
                    }
                }

                // A failed status is reported first; otherwise a connection that is not Online is
                // reported with a different message.
                if (myPort.ModbusStatus == DtmGenApiDotNet.ModbusStatus.Fail)
                {
                    System.Windows.MessageBox.Show(Rm.GetString("Msg_ConnectionFailed1"), Rm.GetString("Error"), System.Windows.MessageBoxButton.OK,
                        MessageBoxImage.Error);
                }
                else if (myPort.ConnectMode != DtmGenApiDotNet.ConnectMode.Online)
                {
                    System.Windows.MessageBox.Show(Rm.GetString("Msg_ConnectionFailed5"), Rm.GetString("Error"), System.Windows.MessageBoxButton.OK,
                        MessageBoxImage.Error);
                }
                else
                {
                    // scan_modbus numbers the probed positions from 1 and is passed to the
                    // AddToDevice_ methods. clear_flag stays true until the first RefreshAll has
                    // run.
                    int scan_modbus = 1;
                    int canbus_pbuffer = 0;
                    bool clear_flag = true;
                    bool exist_device_flag = false;
                    SpecialCHK = false;
                    SpecialCount.Clear();
                    // ProgressMax is the number of addresses, so the range 1 to 247 gives 247
                    // steps.
                    ProgressMax = scan_end - scan_start + 1;
                    myPort.RetryFlag = false;
                    System.Windows.Application.Current.Dispatcher.Invoke(() => {                        
                        CustomMessageBox customMsgBox = new CustomMessageBox(this);
                        customMsgBox.Owner = Application.Current.MainWindow;
                        // The box's left and top are computed as if centring a 500 by 300 area
                        // over the main window, then shifted by the scroll-bar width and fixed
                        // pixel offsets.
                        customMsgBox.Position_Left = (((MainWindow)Application.Current.MainWindow).ActualWidth - 500) / 2 + ((MainWindow)Application.Current.MainWindow).Left + SystemParameters.VerticalScrollBarWidth + 5;
                        customMsgBox.Position_Top = (((MainWindow)Application.Current.MainWindow).ActualHeight - 300) / 2 + 80 + ((MainWindow)Application.Current.MainWindow).Top + SystemParameters.VerticalScrollBarWidth;
                    });

                    shutdown = false;
                    // UI properties and dialogs touched inside the task are wrapped in
                    // Dispatcher.Invoke, which blocks the task until the UI thread has run them.
                    Task.Run(() =>
                    {
                        for (int i = scan_start; i <= scan_end; i++)
                        {                            
                            // Addresses are probed only while the link reports OK. A WriteBad
                            // status ends the scan; any other status skips the address without a
                            // message.
                            if (myPort.ModbusStatus == DtmGenApiDotNet.ModbusStatus.OK)
                            {
                                // A shutdown request is consumed (reset to false) and ends the
                                // loop, so the next scan starts with it cleared.
                                if (shutdown)
                                {
                                    shutdown = false;
                                    break;
                                }

                                // With canbus_pbuffer at 0 this loop runs exactly once per address
                                // (j = 0, and the next value 4096 is not below 4081). The sub-unit
                                // index (j - canbus_pbuffer) / 4096 is therefore always 0, and the
                                // progress text ends in "-1".
                                for (int j = canbus_pbuffer;j<4081;j+=4096)
                                {
                                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        ProgressValue = i - scan_start;
                                        ProgressMsg = Rm.GetString("Scanning") + " " + scan_modbus + "-" + ((j - canbus_pbuffer) / 4096 + 1);
                                    });                                    

                                    // The address is written as at least two uppercase hex digits,
                                    // so 10 becomes "0A".
                                    String mod = i.ToString("X").Length < 2 ? "0" + i.ToString("X") : i.ToString("X");
                                    myPort.ModbusAddress = mod;

                                    if (myPort.Enum["DTM_Selector"].Entry.Count > 0)
                                    {
                                        try
                                        {
                                            // DTM_Selector is set to the address minus one. For
                                            // example, address "0A" selects entry 9. This is
                                            // skipped when the enum has no entries.
                                            myPort.Enum["DTM_Selector"].ValueInt16 = Convert.ToInt16(Int32.Parse(mod, System.Globalization.NumberStyles.AllowHexSpecifier) - 1 + ((j - canbus_pbuffer) / 4096));
                                        }
                                        catch (NullReferenceException)
                                        {
                                            // A missing selector entry is reported and this
                                            // address is left without increasing scan_modbus.
                                            System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                            {
                                                System.Windows.MessageBox.Show(Rm.GetString("Msg_ConnectionFailed2"), Rm.GetString("Error"), System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                                            });
                                            break;
                                        }
                                    }

                                    // A device is assumed present until a second reading of the
                                    // unit type says Undefined.
                                    exist_device_flag = true;
                                    myPort.RetryFlag = false;
                                    // The unit type and response status are read with RetryFlag
                                    // cleared, and RetryFlag is set again straight after.
                                    string UnitType = myPort.Enum["General_computer_unit"].GetEntryFromValue(myPort.Enum["General_computer_unit"].ValueInt16).SymbolicValue;
                                    string RespondStatus = myPort.Enum["Respond_status"].GetEntryFromValue(myPort.Enum["Respond_status"].ValueInt16).SymbolicValue;
                                    myPort.RetryFlag = true;

                                    // RefreshAll runs for the first address. After that it runs
                                    // only when an Undefined first reading is contradicted by a
                                    // second one; a second Undefined reading marks the address as
                                    // empty.
                                    if (UnitType == "Undefined" || clear_flag)
                                    {
                                        if (i != scan_start)
                                        {
                                            myPort.RetryFlag = false;
                                            string confirmUnit = myPort.Enum["General_computer_unit"].GetEntryFromValue(myPort.Enum["General_computer_unit"].ValueInt16).SymbolicValue;
                                            myPort.RetryFlag = true;
                                            if (confirmUnit == "Undefined")
                                            {
                                                exist_device_flag = false;
                                            }
                                            else
                                            {
                                                myPort.RefreshAll();
                                                clear_flag = false;
                                            }
                                        }            
                                        else
                                        {
                                            myPort.RefreshAll();
                                            clear_flag = false;
                                        }
                                    }

                                    // Only the three known unit types are added. DTM+N is added
                                    // only when an RS485 port name is set.
                                    if (exist_device_flag)
                                    {
                                        switch (UnitType)
                                        {
                                            case "DTM":
                                                AddToDevice_DTM(scan_modbus);
                                                break;
                                            case "GW":
                                                AddToDevice_GW(scan_modbus);
                                                break;
                                            case "DTM+N":
                                                if (RS485_ComPort != "")
                                                {
                                                    AddToDevice_DTM_N(scan_modbus);
                                                }
                                                break;
                                        }
                                    }

                                    // An Undefined unit shows the CheckUndefined text in the main
                                    // window's custom box, unless a stop was already requested.
                                    if (UnitType == "Undefined")
                                    {
                                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                        {
                                            if (shutdown == false)
                                            {
                                                CustomMsgBox_Content = Rm.GetString("CheckUndefined");
                                                ((MainWindow)Application.Current.MainWindow).showCustomMsgBox();
                                            }
                                        });
                                    }
                                    else
                                    {
                                        // A unit that responds reports in CT_Controlled_from the
                                        // address it is controlled from, and the digits of that
                                        // text are compared with the current address.
                                        if (RespondStatus != "" && RespondStatus != "NoRespond")
                                        {
                                            int r_unit_position = int.Parse(ExtractInt(myPort.Enum["CT_Controlled_from"].ValueString));
                                            if (r_unit_position != Int32.Parse(myPort.ModbusAddress, System.Globalization.NumberStyles.HexNumber))
                                            {
                                                // unit_offset moves the probe to that address. For
                                                // example, scanning 5 when the unit reports 7 gives
                                                // offset 2, so the unit is added again at "07".
                                                Int32 unit_offset = r_unit_position - Int32.Parse(myPort.ModbusAddress, System.Globalization.NumberStyles.HexNumber);
                                                // The shifted address must stay within 1 to 247.
                                                // Otherwise the scan is stopped and the connection
                                                // is switched off and closed.
                                                if (i + unit_offset >= 1 && i + unit_offset <= 247)
                                                {
                                                    myPort.RetryFlag = true;
                                                    myPort.ModbusAddress = String.Format("{0:X2}", i + unit_offset);

                                                    if (exist_device_flag)
                                                    {
                                                        switch (UnitType)
                                                        {
                                                            case "DTM":
                                                                AddToDevice_DTM(scan_modbus);
                                                                break;
                                                            case "GW":
                                                                AddToDevice_GW(scan_modbus);
                                                                break;
                                                            case "DTM+N":
                                                                if (RS485_ComPort != "")
                                                                {
                                                                    AddToDevice_DTM_N(scan_modbus);
                                                                }
                                                                break;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                                    {
                                                        if (shutdown == false)
                                                        {
                                                            CustomMsgBox_Content = Rm.GetString("CheckOffset1");
                                                            ((MainWindow)Application.Current.MainWindow).showCustomMsgBox();

                                                            // Setting shutdown makes the outer loop stop if it
                                                            // reaches the shutdown check again. It also keeps
                                                            // further dialogs from appearing.
                                                            shutdown = true;
                                                            VisibilitySwitch("Hide");

                                                            if (myPort != null)
                                                            {
                                                                if (myPort.ConnectMode != DtmGenApiDotNet.ConnectMode.Online)
                                                                {
                                                                    myPort.ConnectMode = DtmGenApiDotNet.ConnectMode.Online;
                                                                }

                                                                myPort.ModbusEnable = DtmGenApiDotNet.SignalSwitch.Off;
                                                                myPort.DisConnect();
                                                            }
                                                        }
                                                    });
                                                }

                                                // Leaves this address without increasing scan_modbus
                                                // whenever the reported address differs from the
                                                // probed one.
                                                break;
                                            }
                                        }
                                    }

                                    // Counts each address that ran through the whole probe,
                                    // including addresses where no device answered.
                                    scan_modbus++;                                    
                                }
                            }
                            else if(myPort.ModbusStatus == DtmGenApiDotNet.ModbusStatus.WriteBad)
                            {
                                // A write failure is reported, and the scan stops at once.
                                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                {
                                    System.Windows.MessageBox.Show(Rm.GetString("Msg_InterruptScan"), Rm.GetString("Error"), System.Windows.MessageBoxButton.OK,
                                        MessageBoxImage.Error);
                                    shutdown = true;
                                });

                                break;
                            }

                        }

                        // Final UI work: print the collected exceptions, reset progress, close the
                        // custom box and hide the progress view. SpecialChkFunction runs only
                        // after a full 1 to 247 scan.
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        {
                            GlobalGenerateExceptionPrint();
                            ProgressValue = 0;

                            if (scan_start == 1 && scan_end == 247)
                            {                                
                                SpecialChkFunction();
                            }
                            
                            ((MainWindow)Application.Current.MainWindow).closeCustomMsgBox();
                            VisibilitySwitch("Hide");
                            GC.Collect();
                        });

                        // Host_Communication_DRV is reset to 0 for Ethernet connections, or when
                        // one port name is empty and only one port source exists. Any exception
                        // from this write is ignored.
                        if (_ConnectMode == 2 || ((RS485_ComPort == "" || USB_ComPort == "") && ComPortSource.Count == 1))
                        {
                            myPort.RetryFlag = false;
                            try
                            {
                                myPort.Enum["Host_Communication_DRV"].ValueInt16 = 0;
                            }
                            catch (Exception) { }
                            myPort.RetryFlag = true;
                        }

                        // The link is set Online before Modbus is switched off and disconnected,
                        // whatever mode the scan ended in.
                        if (myPort != null)
                        {
                            if (myPort.ConnectMode != DtmGenApiDotNet.ConnectMode.Online)
                            {
                                myPort.ConnectMode = DtmGenApiDotNet.ConnectMode.Online;
                            }

                            myPort.ModbusEnable = DtmGenApiDotNet.SignalSwitch.Off;
                            myPort.DisConnect();
                        }

                        // SentryScan is called when the scan finishes or is stopped, but not if an
                        // exception ends the task earlier.
                        SentryScan();

                        return;
                    });
                }
            }
            else
            {
                // This branch runs on the dispatcher thread, so the 2 s wait after GATT_connect
                // holds that thread until SentryScan is called.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    if (Constant.GATT_connected)
                    {
                        ProgressMsg = Rm.GetString("Scanning");                        
                        GATT_connect();

                        System.Threading.Thread.Sleep(2000);
                        SentryScan();
                    }
                    else
                    {
                        // With no COM ports and no GATT link, the user is asked to set a port and
                        // the progress view is hidden.
                        System.Windows.MessageBox.Show(Rm.GetString("Msg_SetComPort"), Rm.GetString("Error"), System.Windows.MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        VisibilitySwitch("Hide");
                    }
                });
            }
        }

        /// <summary>
        /// Exposes the failure list read-only; callers cannot replace the backing collection
        /// through this property.
        /// </summary>
        public IEnumerable<String> Failurelist
        {
            get
            {
                return _failurelist;
            }
        }

        #region 設置、隱藏自定義訊息盒
        public String CustomMsgBox_Content
        {
            get
            {
                return _customMsgBox_Content;
            }

            set
            {
                // Unlike SerialCurve, the change event is raised on every assignment, even when
                // the text is the same.
                _customMsgBox_Content = value;
                this.RaisePropertyChangedEvent("CustomMsgBox_Content");
            }
        }
        #endregion
    }
}
