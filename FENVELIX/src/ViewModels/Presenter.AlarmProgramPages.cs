/*
 * Copies the alarm and program settings of the selected station into the page item collections,
 * eight channel values per setting. When MonitorStatus is true, each method first issues block
 * reads over fixed address windows at SelectedStation2 * 0x1000. It then switches ConnectMode to
 * Buffered, walks a parameter category, and sets it back to Online. For every visible parameter,
 * the shared Channel_Selector enum is stepped from 0 to 7 and the parameter is read once per step.
 * The value goes into Channel1 to Channel8 of the item at the running visible index, as a string
 * or as a number. Both methods end with a forced garbage collection.
 */
using System;
using System.Windows;
using BelneNex.GenICam;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Controls;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Media;
using System.ComponentModel;
using DtmGenApiDotNet;

namespace FENVELIX.ViewModels
{
    public partial class Presenter : ObservableObject
    {
        /// <summary>
        /// Refreshes AlarmParameterItems from the "Alarm" category. Visible parameters map in order
        /// onto the items, so item z must be a GeneralParameterType2 for Integer or Float
        /// parameters and a GeneralParameterType1 for Enum parameters. Otherwise the explicit cast
        /// throws InvalidCastException.
        /// </summary>
        public void UpdateAlarmPageControllerContent()
        {
            // Names of the Enum parameters whose per-channel value is reduced to 0 or 1 below,
            // instead of being copied as is. There are three groups (ALM1 to ALM3) of the same
            // four suffixes, twelve names in all, matched by exact, case-sensitive string
            // equality.
            string[] flagNames = { "ALM1_peak_record", "ALM1_hold", "ALM1_standby", "ALM1_inverter",
                                   "ALM2_peak_record", "ALM2_hold", "ALM2_standby", "ALM2_inverter",
                                   "ALM3_peak_record", "ALM3_hold", "ALM3_standby", "ALM3_inverter" };
            // The block reads and the Buffered mode apply only while monitoring. When
            // MonitorStatus is false, the port's ConnectMode is left as it was for the parameter
            // reads that follow.
            if (MonitorStatus)
            {
                // Each read covers ReadLength addresses starting at i, offset by the station base.
                // For example, with SelectedStation2 = 2 and ReadLength = 16, reads start at
                // 0x2040, 0x2050, … up to 0x20C0. That is nine reads, and the last start is the
                // largest below 200 (0xC8).
                for (int i = 64; i < 200; i += ReadLength)
                {
                    myPort.MultiRead(SelectedStation2 * 0x1000 + i, ReadLength);
                }
                // 0x980 to 0x9B0 spans 0x30 addresses, so this loop issues exactly three
                // 16-address reads, at offsets 0x980, 0x990 and 0x9A0 from the station base.
                for (int j = 0x980; j < 0x9B0; j += 16)
                {
                    myPort.MultiRead(SelectedStation2 * 0x1000 + j, 16);
                }
                // The mode switch comes only after all block reads have been issued. It is set
                // back to Online at the end of the method, under the same MonitorStatus check.
                myPort.ConnectMode = DtmGenApiDotNet.ConnectMode.Buffered;
            }
            // The category is looked up by name on every call. The list order fixes which item in
            // AlarmParameterItems each visible parameter fills.
            ListS<IGenParameter> p = myPort.Category["Alarm"].Parameters;
            // z counts only visible parameters and is the index into AlarmParameterItems. It
            // diverges from i as soon as one parameter is Invisible.
            int z = 0;
            for (int i = 0; i < p.Count; i++)
            {
                bool isFlag = false;
                // An Invisible parameter skips both the switch and the z++ below, so it consumes
                // no item slot.
                if (p[i].Visibility != DtGenVisibility.Invisible)
                {
                    // Dispatch is on the reported DtGenType. The matching `as` conversion returns
                    // null if the object is not that class, and the property access then throws
                    // NullReferenceException.
                    switch (p[i].Type)
                    {
                        // Integer parameters become decimal strings per channel. For example, a
                        // ValueInt16 of -5 becomes "-5" in the channel property.
                        case (DtGenType.Integer):
                            // The selector has to be written before each read: the same parameter
                            // object is read eight times, and only the selector value changes
                            // between reads. Swapping a selector write with the read after it
                            // would put another channel's value in that property.
                            myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                            ((GeneralParameterType2)AlarmParameterItems[z]).Channel1 = (p[i] as DtGenInteger).ValueInt16.ToString();
                            myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                            ((GeneralParameterType2)AlarmParameterItems[z]).Channel2 = (p[i] as DtGenInteger).ValueInt16.ToString();
                            myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                            ((GeneralParameterType2)AlarmParameterItems[z]).Channel3 = (p[i] as DtGenInteger).ValueInt16.ToString();
                            myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                            ((GeneralParameterType2)AlarmParameterItems[z]).Channel4 = (p[i] as DtGenInteger).ValueInt16.ToString();
                            myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                            ((GeneralParameterType2)AlarmParameterItems[z]).Channel5 = (p[i] as DtGenInteger).ValueInt16.ToString();
                            myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                            ((GeneralParameterType2)AlarmParameterItems[z]).Channel6 = (p[i] as DtGenInteger).ValueInt16.ToString();
                            myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                            ((GeneralParameterType2)AlarmParameterItems[z]).Channel7 = (p[i] as DtGenInteger).ValueInt16.ToString();
                            myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                            ((GeneralParameterType2)AlarmParameterItems[z]).Channel8 = (p[i] as DtGenInteger).ValueInt16.ToString();
                        // After any Integer, Float or Enum parameter, Channel_Selector is left at
                        // 7, and the method does not reset it.
                        break;
                        // Float values are formatted with one decimal under the current culture,
                        // so 12.34f becomes "12.3" and 2f becomes "2.0". The decimal separator
                        // follows the thread's culture.
                        case (DtGenType.Float):
                            myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                            ((GeneralParameterType2)AlarmParameterItems[z]).Channel1 = (p[i] as DtGenFloat).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                            ((GeneralParameterType2)AlarmParameterItems[z]).Channel2 = (p[i] as DtGenFloat).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                            ((GeneralParameterType2)AlarmParameterItems[z]).Channel3 = (p[i] as DtGenFloat).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                            ((GeneralParameterType2)AlarmParameterItems[z]).Channel4 = (p[i] as DtGenFloat).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                            ((GeneralParameterType2)AlarmParameterItems[z]).Channel5 = (p[i] as DtGenFloat).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                            ((GeneralParameterType2)AlarmParameterItems[z]).Channel6 = (p[i] as DtGenFloat).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                            ((GeneralParameterType2)AlarmParameterItems[z]).Channel7 = (p[i] as DtGenFloat).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                            ((GeneralParameterType2)AlarmParameterItems[z]).Channel8 = (p[i] as DtGenFloat).ValueSingle.ToString("0.0");
                        break;
                        // Enum parameters write integer values into a GeneralParameterType1 item,
                        // unlike Integer and Float, which write strings.
                        case (DtGenType.Enum):
                            // Linear name match against flagNames. isFlag starts false for each
                            // parameter, so a match from an earlier parameter never carries over.
                            for (int y = 0; y < flagNames.Length; y++)
                            {
                                if (p[i].Name == flagNames[y])
                                {
                                    isFlag = true;
                                    break;
                                }
                            }
                            // For the twelve flag names, any nonzero value collapses to 1. For
                            // example, 0 stays 0, while 2 or -1 both become 1, so these items only
                            // ever hold 0 or 1 per channel.
                            if (isFlag)
                            {
                                myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                                ((GeneralParameterType1)AlarmParameterItems[z]).Channel1 = ((p[i] as DtGenEnum).ValueInt16 == 0) ? 0 : 1;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                                ((GeneralParameterType1)AlarmParameterItems[z]).Channel2 = ((p[i] as DtGenEnum).ValueInt16 == 0) ? 0 : 1;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                                ((GeneralParameterType1)AlarmParameterItems[z]).Channel3 = ((p[i] as DtGenEnum).ValueInt16 == 0) ? 0 : 1;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                                ((GeneralParameterType1)AlarmParameterItems[z]).Channel4 = ((p[i] as DtGenEnum).ValueInt16 == 0) ? 0 : 1;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                                ((GeneralParameterType1)AlarmParameterItems[z]).Channel5 = ((p[i] as DtGenEnum).ValueInt16 == 0) ? 0 : 1;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                                ((GeneralParameterType1)AlarmParameterItems[z]).Channel6 = ((p[i] as DtGenEnum).ValueInt16 == 0) ? 0 : 1;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                                ((GeneralParameterType1)AlarmParameterItems[z]).Channel7 = ((p[i] as DtGenEnum).ValueInt16 == 0) ? 0 : 1;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                                ((GeneralParameterType1)AlarmParameterItems[z]).Channel8 = ((p[i] as DtGenEnum).ValueInt16 == 0) ? 0 : 1;
                            }
                            else
                            {
                                // Other Enum parameters copy the raw ValueInt16 per channel with
                                // no range check, so 5 stays 5.
                                myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                                ((GeneralParameterType1)AlarmParameterItems[z]).Channel1 = (p[i] as DtGenEnum).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                                ((GeneralParameterType1)AlarmParameterItems[z]).Channel2 = (p[i] as DtGenEnum).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                                ((GeneralParameterType1)AlarmParameterItems[z]).Channel3 = (p[i] as DtGenEnum).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                                ((GeneralParameterType1)AlarmParameterItems[z]).Channel4 = (p[i] as DtGenEnum).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                                ((GeneralParameterType1)AlarmParameterItems[z]).Channel5 = (p[i] as DtGenEnum).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                                ((GeneralParameterType1)AlarmParameterItems[z]).Channel6 = (p[i] as DtGenEnum).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                                ((GeneralParameterType1)AlarmParameterItems[z]).Channel7 = (p[i] as DtGenEnum).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                                ((GeneralParameterType1)AlarmParameterItems[z]).Channel8 = (p[i] as DtGenEnum).ValueInt16;
                            }
                        break;
                        // Visible parameters of any other type assign nothing, but z still
                        // increments after the switch. Their item slot is skipped and keeps
                        // whatever it held before.
                        default:
                        break;
                    }
                    // Incremented once per visible parameter, whatever its type.
                    z++;
                }
                
            }

            // Restores Online only under the same MonitorStatus check that set Buffered. If the
            // loop throws, this step is not reached and the port stays Buffered.
            if (MonitorStatus)
            {
                myPort.ConnectMode = DtmGenApiDotNet.ConnectMode.Online;
            }
            
            // Forces a blocking collection of all generations on every refresh of this page.
            GC.Collect();
        }
        /// <summary>
        /// Refreshes the program pages from the "Program" category. The first five category entries
        /// by raw index go to ProgramParameterItems[z], and every later visible entry goes to
        /// Program2ParameterItems[z - 5]. The per-channel read pattern matches the alarm method,
        /// and one Integer parameter gets special 0/1 handling.
        /// </summary>
        public void UpdateProgramPageControllerContent()
        {
            // Same monitoring pattern as the alarm refresh: block reads, then Buffered for the
            // parameter reads, then Online at the end.
            if (MonitorStatus)
            {
                // 0x400 to 0x4C0 spans 0xC0 (192) addresses. With ReadLength = 16 that is twelve
                // reads. With SelectedStation2 = 3 the first read starts at 0x3400 and the last at
                // 0x34B0.
                for (int i = 0x400; i < 0x4C0; i += ReadLength)
                {
                    myPort.MultiRead(SelectedStation2 * 0x1000 + i, ReadLength);
                }
                // One extra 8-address read outside the looped window. For station 3 it starts at
                // 0x33D8.
                myPort.MultiRead(SelectedStation2 * 0x1000 + 0x3D8, 8);
                myPort.ConnectMode = DtmGenApiDotNet.ConnectMode.Buffered;
            }
            // The category list order decides which parameters fall into the first five raw
            // positions, and so which collection each one fills.
            ListS<IGenParameter> p = myPort.Category["Program"].Parameters;
            int z = 0;
            for (int i = 0; i < p.Count; i++)
            {
                if (p[i].Visibility != DtGenVisibility.Invisible)
                {
                    // The split tests the raw index i, while the item index is the visible count
                    // z. Program2ParameterItems[z - 5] needs z >= 5 there, which holds when all of
                    // the first five entries are visible. For example, with all five visible, the
                    // entry at i = 5 has z = 5 and fills Program2 item 0.
                    if (i < 5)
                    {
                        switch (p[i].Type)
                        {
                            case (DtGenType.Integer):
                                // Same selector-then-read order as in the alarm method: eight
                                // selector writes, each followed by one read into the matching
                                // Channel property.
                                myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                                ((GeneralParameterType2)ProgramParameterItems[z]).Channel1 = (p[i] as DtGenInteger).ValueInt16.ToString();
                                myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                                ((GeneralParameterType2)ProgramParameterItems[z]).Channel2 = (p[i] as DtGenInteger).ValueInt16.ToString();
                                myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                                ((GeneralParameterType2)ProgramParameterItems[z]).Channel3 = (p[i] as DtGenInteger).ValueInt16.ToString();
                                myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                                ((GeneralParameterType2)ProgramParameterItems[z]).Channel4 = (p[i] as DtGenInteger).ValueInt16.ToString();
                                myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                                ((GeneralParameterType2)ProgramParameterItems[z]).Channel5 = (p[i] as DtGenInteger).ValueInt16.ToString();
                                myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                                ((GeneralParameterType2)ProgramParameterItems[z]).Channel6 = (p[i] as DtGenInteger).ValueInt16.ToString();
                                myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                                ((GeneralParameterType2)ProgramParameterItems[z]).Channel7 = (p[i] as DtGenInteger).ValueInt16.ToString();
                                myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                                ((GeneralParameterType2)ProgramParameterItems[z]).Channel8 = (p[i] as DtGenInteger).ValueInt16.ToString();
                                break;
                            // One-decimal, culture-formatted strings, as for the alarm floats. For
                            // example, 0.25f prints with one digit after the separator.
                            case (DtGenType.Float):
                                myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                                ((GeneralParameterType2)ProgramParameterItems[z]).Channel1 = (p[i] as DtGenFloat).ValueSingle.ToString("0.0");
                                myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                                ((GeneralParameterType2)ProgramParameterItems[z]).Channel2 = (p[i] as DtGenFloat).ValueSingle.ToString("0.0");
                                myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                                ((GeneralParameterType2)ProgramParameterItems[z]).Channel3 = (p[i] as DtGenFloat).ValueSingle.ToString("0.0");
                                myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                                ((GeneralParameterType2)ProgramParameterItems[z]).Channel4 = (p[i] as DtGenFloat).ValueSingle.ToString("0.0");
                                myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                                ((GeneralParameterType2)ProgramParameterItems[z]).Channel5 = (p[i] as DtGenFloat).ValueSingle.ToString("0.0");
                                myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                                ((GeneralParameterType2)ProgramParameterItems[z]).Channel6 = (p[i] as DtGenFloat).ValueSingle.ToString("0.0");
                                myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                                ((GeneralParameterType2)ProgramParameterItems[z]).Channel7 = (p[i] as DtGenFloat).ValueSingle.ToString("0.0");
                                myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                                ((GeneralParameterType2)ProgramParameterItems[z]).Channel8 = (p[i] as DtGenFloat).ValueSingle.ToString("0.0");
                                break;
                            // Program Enum values are copied raw per channel. No name list reduces
                            // them to 0 or 1 in this method.
                            case (DtGenType.Enum):
                                
                                myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                                ((GeneralParameterType1)ProgramParameterItems[z]).Channel1 = (p[i] as DtGenEnum).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                                ((GeneralParameterType1)ProgramParameterItems[z]).Channel2 = (p[i] as DtGenEnum).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                                ((GeneralParameterType1)ProgramParameterItems[z]).Channel3 = (p[i] as DtGenEnum).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                                ((GeneralParameterType1)ProgramParameterItems[z]).Channel4 = (p[i] as DtGenEnum).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                                ((GeneralParameterType1)ProgramParameterItems[z]).Channel5 = (p[i] as DtGenEnum).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                                ((GeneralParameterType1)ProgramParameterItems[z]).Channel6 = (p[i] as DtGenEnum).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                                ((GeneralParameterType1)ProgramParameterItems[z]).Channel7 = (p[i] as DtGenEnum).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                                ((GeneralParameterType1)ProgramParameterItems[z]).Channel8 = (p[i] as DtGenEnum).ValueInt16;
                                break;
                            default:
                                break;
                        }
                        
                    }
                    else
                    {
                        // Entries from raw index 5 on go to Program2ParameterItems, using the same
                        // type dispatch with one name-based exception for Integer.
                        switch (p[i].Type)
                        {
                            case (DtGenType.Integer):
                                // An Integer parameter named Time_unit is stored as a number in a
                                // GeneralParameterType1 item, not as a string. Every other Integer
                                // here goes to a GeneralParameterType2, so the item at this
                                // position must be of type 1.
                                if (p[i].Name == "Time_unit")
                                {
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                                    // The value is read twice per channel: once for the test and
                                    // once in the zero branch, which can only store 0. The result
                                    // per channel is 0 when the value is 0 and 1 otherwise, so a
                                    // value of 3 is stored as 1.
                                    if ((p[i] as DtGenInteger).ValueInt16 == 0)
                                    {
                                        ((GeneralParameterType1)Program2ParameterItems[z - 5]).Channel1 = (p[i] as DtGenInteger).ValueInt16;
                                    }
                                    else
                                    {
                                        ((GeneralParameterType1)Program2ParameterItems[z - 5]).Channel1 = 1;
                                    };
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                                    if ((p[i] as DtGenInteger).ValueInt16 == 0)
                                    {
                                        ((GeneralParameterType1)Program2ParameterItems[z - 5]).Channel2 = (p[i] as DtGenInteger).ValueInt16;
                                    }
                                    else
                                    {
                                        ((GeneralParameterType1)Program2ParameterItems[z - 5]).Channel2 = 1;
                                    };
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                                    if ((p[i] as DtGenInteger).ValueInt16 == 0)
                                    {
                                        ((GeneralParameterType1)Program2ParameterItems[z - 5]).Channel3 = (p[i] as DtGenInteger).ValueInt16;
                                    }
                                    else
                                    {
                                        ((GeneralParameterType1)Program2ParameterItems[z - 5]).Channel3 = 1;
                                    };
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                                    if ((p[i] as DtGenInteger).ValueInt16 == 0)
                                    {
                                        ((GeneralParameterType1)Program2ParameterItems[z - 5]).Channel4 = (p[i] as DtGenInteger).ValueInt16;
                                    }
                                    else
                                    {
                                        ((GeneralParameterType1)Program2ParameterItems[z - 5]).Channel4 = 1;
                                    };
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                                    if ((p[i] as DtGenInteger).ValueInt16 == 0)
                                    {
                                        ((GeneralParameterType1)Program2ParameterItems[z - 5]).Channel5 = (p[i] as DtGenInteger).ValueInt16;
                                    }
                                    else
                                    {
                                        ((GeneralParameterType1)Program2ParameterItems[z - 5]).Channel5 = 1;
                                    };
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                                    if ((p[i] as DtGenInteger).ValueInt16 == 0)
                                    {
                                        ((GeneralParameterType1)Program2ParameterItems[z - 5]).Channel6 = (p[i] as DtGenInteger).ValueInt16;
                                    }
                                    else
                                    {
                                        ((GeneralParameterType1)Program2ParameterItems[z - 5]).Channel6 = 1;
                                    };
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                                    if ((p[i] as DtGenInteger).ValueInt16 == 0)
                                    {
                                        ((GeneralParameterType1)Program2ParameterItems[z - 5]).Channel7 = (p[i] as DtGenInteger).ValueInt16;
                                    }
                                    else
                                    {
                                        ((GeneralParameterType1)Program2ParameterItems[z - 5]).Channel7 = 1;
                                    };
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                                    if ((p[i] as DtGenInteger).ValueInt16 == 0)
                                    {
                                        ((GeneralParameterType1)Program2ParameterItems[z - 5]).Channel8 = (p[i] as DtGenInteger).ValueInt16;
                                    }
                                    else
                                    {
                                        ((GeneralParameterType1)Program2ParameterItems[z - 5]).Channel8 = 1;
                                    };
                                }
                                else
                                {
                                    // Non-Time_unit integers become decimal strings per channel,
                                    // as in the first five entries.
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                                    ((GeneralParameterType2)Program2ParameterItems[z - 5]).Channel1 = (p[i] as DtGenInteger).ValueInt16.ToString();
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                                    ((GeneralParameterType2)Program2ParameterItems[z - 5]).Channel2 = (p[i] as DtGenInteger).ValueInt16.ToString();
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                                    ((GeneralParameterType2)Program2ParameterItems[z - 5]).Channel3 = (p[i] as DtGenInteger).ValueInt16.ToString();
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                                    ((GeneralParameterType2)Program2ParameterItems[z - 5]).Channel4 = (p[i] as DtGenInteger).ValueInt16.ToString();
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                                    ((GeneralParameterType2)Program2ParameterItems[z - 5]).Channel5 = (p[i] as DtGenInteger).ValueInt16.ToString();
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                                    ((GeneralParameterType2)Program2ParameterItems[z - 5]).Channel6 = (p[i] as DtGenInteger).ValueInt16.ToString();
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                                    ((GeneralParameterType2)Program2ParameterItems[z - 5]).Channel7 = (p[i] as DtGenInteger).ValueInt16.ToString();
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                                    ((GeneralParameterType2)Program2ParameterItems[z - 5]).Channel8 = (p[i] as DtGenInteger).ValueInt16.ToString();
                                }
                                break;
                            // Same one-decimal formatting as the other Float branches.
                            case (DtGenType.Float):
                                myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                                ((GeneralParameterType2)Program2ParameterItems[z - 5]).Channel1 = (p[i] as DtGenFloat).ValueSingle.ToString("0.0");
                                myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                                ((GeneralParameterType2)Program2ParameterItems[z - 5]).Channel2 = (p[i] as DtGenFloat).ValueSingle.ToString("0.0");
                                myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                                ((GeneralParameterType2)Program2ParameterItems[z - 5]).Channel3 = (p[i] as DtGenFloat).ValueSingle.ToString("0.0");
                                myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                                ((GeneralParameterType2)Program2ParameterItems[z - 5]).Channel4 = (p[i] as DtGenFloat).ValueSingle.ToString("0.0");
                                myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                                ((GeneralParameterType2)Program2ParameterItems[z - 5]).Channel5 = (p[i] as DtGenFloat).ValueSingle.ToString("0.0");
                                myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                                ((GeneralParameterType2)Program2ParameterItems[z - 5]).Channel6 = (p[i] as DtGenFloat).ValueSingle.ToString("0.0");
                                myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                                ((GeneralParameterType2)Program2ParameterItems[z - 5]).Channel7 = (p[i] as DtGenFloat).ValueSingle.ToString("0.0");
                                myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                                ((GeneralParameterType2)Program2ParameterItems[z - 5]).Channel8 = (p[i] as DtGenFloat).ValueSingle.ToString("0.0");
                                break;
                            // Raw enum values per channel into a GeneralParameterType1 item at z -
                            // 5.
                            case (DtGenType.Enum):
                                
                                myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                                ((GeneralParameterType1)Program2ParameterItems[z - 5]).Channel1 = (p[i] as DtGenEnum).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                                ((GeneralParameterType1)Program2ParameterItems[z - 5]).Channel2 = (p[i] as DtGenEnum).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                                ((GeneralParameterType1)Program2ParameterItems[z - 5]).Channel3 = (p[i] as DtGenEnum).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                                ((GeneralParameterType1)Program2ParameterItems[z - 5]).Channel4 = (p[i] as DtGenEnum).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                                ((GeneralParameterType1)Program2ParameterItems[z - 5]).Channel5 = (p[i] as DtGenEnum).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                                ((GeneralParameterType1)Program2ParameterItems[z - 5]).Channel6 = (p[i] as DtGenEnum).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                                ((GeneralParameterType1)Program2ParameterItems[z - 5]).Channel7 = (p[i] as DtGenEnum).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                                ((GeneralParameterType1)Program2ParameterItems[z - 5]).Channel8 = (p[i] as DtGenEnum).ValueInt16;
                                break;
                            // Other types assign nothing here, but the visible entry still
                            // advances z, so its Program2 slot keeps its earlier contents.
                            default:
                                break;
                        }
                        
                    }
                    // Shared by both halves, so the z - 5 offset into Program2ParameterItems stays
                    // tied to the count of visible entries seen so far.
                    z++;
                }
            }
            // Returns ConnectMode to Online only when monitoring set it to Buffered above.
            if (MonitorStatus)
            {
                // If an exception is thrown in the loop above, this line is skipped and the port
                // stays in Buffered mode.
                myPort.ConnectMode = DtmGenApiDotNet.ConnectMode.Online;
            }
            // As in the alarm refresh, every call ends with a forced full blocking collection.
            GC.Collect();
        }
    }
}
