/*
 * Reads CT mode and CT position settings from a device through myPort and copies them into
 * per-channel grid rows for eight channels. GetCTPosition reads entries 5 and 6 of the Position
 * category for each channel and stores one station number per channel in SelectedCTStation and
 * SelectedCT2Station. UpdateCTModePageControllerContent then uses those arrays to pick which
 * station registers to prefetch, where to point CT_Selector and which cells to disable, while it
 * fills CTModeParameterItems from the CTMode category. Both methods change the shared
 * Channel_Selector and CT_Selector on myPort and leave them at the last value written. When
 * MonitorStatus is on, each method prefetches with MultiRead, switches ConnectMode to Buffered for
 * its parameter reads and back to Online at its end. The Is_In_pSelectedGroup methods test a
 * parameter name against fixed name lists, and ExistDeviceCollection returns the
 * existDeviceCollection field.
 */
using BelneNex.GenICam;
using DtmGenApiDotNet;
using System;
using System.Collections.Generic;

namespace FENVELIX.ViewModels
{
    public partial class Presenter : ObservableObject
    {
        #region UpdateCTModePageControllerContent
        /// <summary>
        /// Fills one grid row per visible parameter of the "CTMode" category, with values for
        /// channels 1 to 8. Uses SelectedCTStation and SelectedCT2Station as GetCTPosition left
        /// them, so a 0 entry makes that channel read as 0 and be disabled.
        /// </summary>
        public void UpdateCTModePageControllerContent()
        {

            // Row index into CTModeParameterItems. It moves forward only for visible parameters,
            // so rows line up with the shown parameters and not with ctModeParameters indexes.
            int ct_n = 0;
            // When monitoring is off, nothing is prefetched and ConnectMode is not touched, so
            // every parameter read below goes through whatever mode the port is already in.
            if (MonitorStatus)
            {
                #region CT status
                // Prefetches one register for each assigned station of each of the eight channels,
                // first for CT1 and then for CT2. A 0 entry is skipped, so an unassigned channel
                // costs no read. If CT1 and CT2 of a channel hold the same station, the same
                // address is read twice.
                for (int i = 0; i < 8; i++)
                {
                    if (SelectedCTStation[i] != 0)
                    {
                        // The address is the station times 4096 plus 2113. For example, station 3
                        // gives 3 * 4096 + 2113 = 12288 + 2113 = 14401, and one register is read
                        // there.
                        myPort.MultiRead(SelectedCTStation[i] * 4096 + 2113, 1);
                    }
                    if (SelectedCT2Station[i] != 0)
                    {
                        myPort.MultiRead(SelectedCT2Station[i] * 4096 + 2113, 1);
                    }
                }
                #endregion
                // From here on, reads are served from the buffer filled above, until the method
                // switches back to Online at its end.
                myPort.ConnectMode = ConnectMode.Buffered;
            }

            // Rows are matched to this list only through ct_n, so CTModeParameterItems must hold
            // one row per visible parameter, in the same order as the parameters here. A row
            // missing at some index makes the indexer below fail.
            ListS<IGenParameter> ctModeParameters = myPort.Category["CTMode"].Parameters;

            // Each pass fills at most one row. The parameter object is then read again and again
            // with different selector settings, so the order of the selector writes and the reads
            // matters.
            for (int i = 0; i < ctModeParameters.Count; i++)
            {
                #region if (ctModeParameters[i].Visibility != DtGenVisibility.Invisible)
                // Invisible parameters get no row and do not move ct_n forward.
                if (ctModeParameters[i].Visibility != DtGenVisibility.Invisible)
                {
                    // The row cast follows the parameter type. CT_Mode1, CT_Mode2 and Enum rows
                    // are cast to GeneralParameterType1, and other Integer rows and Float rows are
                    // cast to GeneralParameterType2. A row of the other class makes the cast throw
                    // InvalidCastException. Types other than these three match no case and leave
                    // their row unchanged.
                    switch (ctModeParameters[i].Type)
                    {
                        #region DtGenType.Integer:
                        case DtGenType.Integer:
                            // CT_Mode1 holds one bit per channel, not one value per channel.
                            // Channel_Selector stays 0, and for each channel CT_Selector is
                            // pointed at that channel's station. The same parameter is then read
                            // again and masked with the channel's bit, 0x01 for channel 1 up to
                            // 0x80 for channel 8. Any nonzero result becomes 1.
                            if (ctModeParameters[i].Name == "CT_Mode1")
                            {
                                #region Ch 1~8, Read from Device
                                // Set only once for this row. Within this row, only CT_Selector
                                // changes from channel to channel.
                                myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                                // A 0 station shows as 0 and locks the cell without writing
                                // CT_Selector. The selector therefore keeps the last nonzero
                                // station written before it, which only matters to later reads
                                // that rely on it.
                                if (SelectedCTStation[0] == 0)
                                {
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel1 = 0;
                                    CTModeParameterItems[ct_n].Ch1_IsEnabled = false;
                                }
                                else
                                {
                                    CTModeParameterItems[ct_n].Ch1_IsEnabled = true;
                                    // CT_Selector must be written before the read on the next
                                    // line, because that read returns the value for the selected
                                    // station. GetCTPosition only stores stations from 0 to 15, so
                                    // the Int16 conversion fits.
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(SelectedCTStation[0]);
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel1 = (((DtGenInteger)ctModeParameters[i]).ValueInt16 & 0x01) == 0 ? 0 : 1;
                                }
                                if (SelectedCTStation[1] == 0)
                                {
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel2 = 0;
                                    CTModeParameterItems[ct_n].Ch2_IsEnabled = false;
                                }
                                else
                                {
                                    CTModeParameterItems[ct_n].Ch2_IsEnabled = true;
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(SelectedCTStation[1]);
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel2 = (((DtGenInteger)ctModeParameters[i]).ValueInt16 & 0x02) == 0 ? 0 : 1;
                                }
                                if (SelectedCTStation[2] == 0)
                                {
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel3 = 0;
                                    CTModeParameterItems[ct_n].Ch3_IsEnabled = false;
                                }
                                else
                                {
                                    CTModeParameterItems[ct_n].Ch3_IsEnabled = true;
                                    // Channel 3 tests bit 0x04. If SelectedCTStation[2] is 5 and
                                    // the value read with CT_Selector 5 is 0x06, then 0x06 & 0x04
                                    // = 4, so Channel3 becomes 1.
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(SelectedCTStation[2]);
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel3 = (((DtGenInteger)ctModeParameters[i]).ValueInt16 & 0x04) == 0 ? 0 : 1;
                                }
                                if (SelectedCTStation[3] == 0)
                                {
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel4 = 0;
                                    CTModeParameterItems[ct_n].Ch4_IsEnabled = false;
                                }
                                else
                                {
                                    CTModeParameterItems[ct_n].Ch4_IsEnabled = true;
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(SelectedCTStation[3]);
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel4 = (((DtGenInteger)ctModeParameters[i]).ValueInt16 & 0x08) == 0 ? 0 : 1;
                                }
                                if (SelectedCTStation[4] == 0)
                                {
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel5 = 0;
                                    CTModeParameterItems[ct_n].Ch5_IsEnabled = false;
                                }
                                else
                                {
                                    CTModeParameterItems[ct_n].Ch5_IsEnabled = true;
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(SelectedCTStation[4]);
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel5 = (((DtGenInteger)ctModeParameters[i]).ValueInt16 & 0x10) == 0 ? 0 : 1;
                                }
                                if (SelectedCTStation[5] == 0)
                                {
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel6 = 0;
                                    CTModeParameterItems[ct_n].Ch6_IsEnabled = false;
                                }
                                else
                                {
                                    CTModeParameterItems[ct_n].Ch6_IsEnabled = true;
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(SelectedCTStation[5]);
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel6 = (((DtGenInteger)ctModeParameters[i]).ValueInt16 & 0x20) == 0 ? 0 : 1;
                                }
                                if (SelectedCTStation[6] == 0)
                                {
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel7 = 0;
                                    CTModeParameterItems[ct_n].Ch7_IsEnabled = false;
                                }
                                else
                                {
                                    CTModeParameterItems[ct_n].Ch7_IsEnabled = true;
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(SelectedCTStation[6]);
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel7 = (((DtGenInteger)ctModeParameters[i]).ValueInt16 & 0x40) == 0 ? 0 : 1;
                                }
                                if (SelectedCTStation[7] == 0)
                                {
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel8 = 0;
                                    CTModeParameterItems[ct_n].Ch8_IsEnabled = false;
                                }
                                else
                                {
                                    CTModeParameterItems[ct_n].Ch8_IsEnabled = true;
                                    // Channel 8 tests the top bit of the low byte, 0x80. Bits
                                    // above it never affect this row.
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(SelectedCTStation[7]);
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel8 = (((DtGenInteger)ctModeParameters[i]).ValueInt16 & 0x80) == 0 ? 0 : 1;
                                }
                                #endregion
                            }
                            else if (ctModeParameters[i].Name == "CT_Mode2")
                            {
                                #region Ch 1~8, Read from Device
                                // Uses the same per-channel bit reads as CT_Mode1, but takes its
                                // stations from SelectedCT2Station. A channel can therefore be
                                // enabled in the CT_Mode1 row and disabled in this one.
                                myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                                // When the CT2 station of channel 1 is 0, the cell is forced to 0
                                // and disabled, whatever the device holds.
                                if (SelectedCT2Station[0] == 0)
                                {
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel1 = 0;
                                    CTModeParameterItems[ct_n].Ch1_IsEnabled = false;
                                }
                                else
                                {
                                    CTModeParameterItems[ct_n].Ch1_IsEnabled = true;
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(SelectedCT2Station[0]);
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel1 = (((DtGenInteger)ctModeParameters[i]).ValueInt16 & 0x01) == 0 ? 0 : 1;
                                }
                                if (SelectedCT2Station[1] == 0)
                                {
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel2 = 0;
                                    CTModeParameterItems[ct_n].Ch2_IsEnabled = false;
                                }
                                else
                                {
                                    CTModeParameterItems[ct_n].Ch2_IsEnabled = true;
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(SelectedCT2Station[1]);
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel2 = (((DtGenInteger)ctModeParameters[i]).ValueInt16 & 0x02) == 0 ? 0 : 1;
                                }
                                if (SelectedCT2Station[2] == 0)
                                {
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel3 = 0;
                                    CTModeParameterItems[ct_n].Ch3_IsEnabled = false;
                                }
                                else
                                {
                                    CTModeParameterItems[ct_n].Ch3_IsEnabled = true;
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(SelectedCT2Station[2]);
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel3 = (((DtGenInteger)ctModeParameters[i]).ValueInt16 & 0x04) == 0 ? 0 : 1;
                                }
                                if (SelectedCT2Station[3] == 0)
                                {
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel4 = 0;
                                    CTModeParameterItems[ct_n].Ch4_IsEnabled = false;
                                }
                                else
                                {
                                    CTModeParameterItems[ct_n].Ch4_IsEnabled = true;
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(SelectedCT2Station[3]);
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel4 = (((DtGenInteger)ctModeParameters[i]).ValueInt16 & 0x08) == 0 ? 0 : 1;
                                }
                                if (SelectedCT2Station[4] == 0)
                                {
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel5 = 0;
                                    CTModeParameterItems[ct_n].Ch5_IsEnabled = false;
                                }
                                else
                                {
                                    CTModeParameterItems[ct_n].Ch5_IsEnabled = true;
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(SelectedCT2Station[4]);
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel5 = (((DtGenInteger)ctModeParameters[i]).ValueInt16 & 0x10) == 0 ? 0 : 1;
                                }
                                if (SelectedCT2Station[5] == 0)
                                {
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel6 = 0;
                                    CTModeParameterItems[ct_n].Ch6_IsEnabled = false;
                                }
                                else
                                {
                                    CTModeParameterItems[ct_n].Ch6_IsEnabled = true;
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(SelectedCT2Station[5]);
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel6 = (((DtGenInteger)ctModeParameters[i]).ValueInt16 & 0x20) == 0 ? 0 : 1;
                                }
                                if (SelectedCT2Station[6] == 0)
                                {
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel7 = 0;
                                    CTModeParameterItems[ct_n].Ch7_IsEnabled = false;
                                }
                                else
                                {
                                    CTModeParameterItems[ct_n].Ch7_IsEnabled = true;
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(SelectedCT2Station[6]);
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel7 = (((DtGenInteger)ctModeParameters[i]).ValueInt16 & 0x40) == 0 ? 0 : 1;
                                }
                                if (SelectedCT2Station[7] == 0)
                                {
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel8 = 0;
                                    CTModeParameterItems[ct_n].Ch8_IsEnabled = false;
                                }
                                else
                                {
                                    CTModeParameterItems[ct_n].Ch8_IsEnabled = true;
                                    // After the last enabled channel, CT_Selector is left at that
                                    // channel's CT2 station. Later reads that depend on
                                    // CT_Selector see that value.
                                    myPort.Enum["CT_Selector"].ValueInt16 = Convert.ToInt16(SelectedCT2Station[7]);
                                    ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel8 = (((DtGenInteger)ctModeParameters[i]).ValueInt16 & 0x80) == 0 ? 0 : 1;
                                }
                                #endregion
                            }
                            else
                            {
                                #region Ch 1~8, Read from Device
                                // Any other Integer parameter holds a separate value per channel.
                                // Channel_Selector steps from 0 to 7, and each read lands in the
                                // matching column as decimal text. Here every channel is read and
                                // none is disabled, whatever the station arrays hold.
                                myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                                // The row is fetched once and then cast for each assignment, so it
                                // must be a GeneralParameterType2.
                                GeneralParameterItemBase item = CTModeParameterItems[ct_n];
                                ((GeneralParameterType2)item).Channel1 = ((DtGenInteger)ctModeParameters[i]).ValueInt16.ToString();
                                myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                                ((GeneralParameterType2)item).Channel2 = ((DtGenInteger)ctModeParameters[i]).ValueInt16.ToString();
                                myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                                ((GeneralParameterType2)item).Channel3 = ((DtGenInteger)ctModeParameters[i]).ValueInt16.ToString();
                                myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                                ((GeneralParameterType2)item).Channel4 = ((DtGenInteger)ctModeParameters[i]).ValueInt16.ToString();
                                myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                                ((GeneralParameterType2)item).Channel5 = ((DtGenInteger)ctModeParameters[i]).ValueInt16.ToString();
                                myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                                ((GeneralParameterType2)item).Channel6 = ((DtGenInteger)ctModeParameters[i]).ValueInt16.ToString();
                                myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                                ((GeneralParameterType2)item).Channel7 = ((DtGenInteger)ctModeParameters[i]).ValueInt16.ToString();
                                // Channel_Selector is left at 7 after this row. The next row
                                // starts by setting it back to 0.
                                myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                                ((GeneralParameterType2)item).Channel8 = ((DtGenInteger)ctModeParameters[i]).ValueInt16.ToString();
                                #endregion
                            }
                            break;
                        #endregion
                        #region case DtGenType.Float:
                        // Float parameters are read per channel in the same way as plain integers,
                        // then stored as text with one decimal place.
                        case DtGenType.Float:
                            #region Ch 1~8, Read from Device
                            myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                            ((GeneralParameterType2)CTModeParameterItems[ct_n]).Channel1 = ((DtGenFloat)ctModeParameters[i]).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                            ((GeneralParameterType2)CTModeParameterItems[ct_n]).Channel2 = ((DtGenFloat)ctModeParameters[i]).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                            ((GeneralParameterType2)CTModeParameterItems[ct_n]).Channel3 = ((DtGenFloat)ctModeParameters[i]).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                            ((GeneralParameterType2)CTModeParameterItems[ct_n]).Channel4 = ((DtGenFloat)ctModeParameters[i]).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                            ((GeneralParameterType2)CTModeParameterItems[ct_n]).Channel5 = ((DtGenFloat)ctModeParameters[i]).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                            ((GeneralParameterType2)CTModeParameterItems[ct_n]).Channel6 = ((DtGenFloat)ctModeParameters[i]).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                            ((GeneralParameterType2)CTModeParameterItems[ct_n]).Channel7 = ((DtGenFloat)ctModeParameters[i]).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                            ((GeneralParameterType2)CTModeParameterItems[ct_n]).Channel8 = ((DtGenFloat)ctModeParameters[i]).ValueSingle.ToString("0.0");
                            break;
                        #endregion
                        #endregion
                        #region DtGenType.Enum:
                        // Enum parameters store the numeric entry value per channel, not a display
                        // name, in a GeneralParameterType1 row.
                        case DtGenType.Enum:
                            #region Ch 1~8, Read from Device
                            myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                            ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel1 = ((DtGenEnum)ctModeParameters[i]).ValueInt16;
                            myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                            ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel2 = ((DtGenEnum)ctModeParameters[i]).ValueInt16;
                            myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                            ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel3 = ((DtGenEnum)ctModeParameters[i]).ValueInt16;
                            myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                            ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel4 = ((DtGenEnum)ctModeParameters[i]).ValueInt16;
                            myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                            ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel5 = ((DtGenEnum)ctModeParameters[i]).ValueInt16;
                            myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                            ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel6 = ((DtGenEnum)ctModeParameters[i]).ValueInt16;
                            myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                            ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel7 = ((DtGenEnum)ctModeParameters[i]).ValueInt16;
                            myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                            ((GeneralParameterType1)CTModeParameterItems[ct_n]).Channel8 = ((DtGenEnum)ctModeParameters[i]).ValueInt16;
                            break;
                        #endregion
                        #endregion
                    }
                    // Runs for every visible parameter, including types that match no case. Such a
                    // parameter still uses up a row, which keeps the later rows aligned.
                    ct_n += 1;
                }
                #endregion
            }

            // Restores live reads only when monitoring is on, because only then was the mode set
            // to Buffered.
            if (MonitorStatus)
            {
                // The port is set back to Online here, but Channel_Selector and CT_Selector stay
                // at whatever the last row left.
                myPort.ConnectMode = ConnectMode.Online;
            }
            // Forces a full garbage collection at the end of each refresh. This blocks the calling
            // thread while it runs.
            GC.Collect();
        }
        #endregion

        #region Is_In_pSelectedGroup
        /// <summary>
        /// Returns true for any name that contains Group0, Group1, Group2 or Group3, or that equals
        /// one of six listed names. None of the names in the other five lists contains "Group" or
        /// appears in this list, so a name matches at most one of the six methods.
        /// </summary>
        public bool Is_In_pSelectedGroup1(string name)
        {
            // The list is built again on each call, and the match against it is exact.
            string[] pSelectedParameter1 = new string[] { "PD_offset", "PID_group", "Proportional_band", "Integration_time", "Derivative_time", "Integration_default" };
            // Contains is a case-sensitive ordinal substring test. "PID_Group12" matches through
            // "Group1", while "PID_group1" does not match. A null name throws
            // NullReferenceException here, before any list lookup.
            if (name.Contains("Group0") || name.Contains("Group1") || name.Contains("Group2") || name.Contains("Group3"))
            {
                return true;
            }
            else
            {
                // Only runs when no Group substring is found. The string == compare is ordinal and
                // exact, so "pd_offset" or a name with a trailing space returns false.
                for (int i = 0; i < pSelectedParameter1.Length; i++)
                {
                    if (name == pSelectedParameter1[i])
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// True only for exactly OUT1_value or OUT2_value. A null name gives false, because == on
        /// strings accepts null.
        /// </summary>
        public bool Is_In_pSelectedGroup2(string name)
        {
            // An exact, case-sensitive match. A name that merely contains one of these returns
            // false.
            string[] pSelectedParameter2 = new string[] { "OUT1_value", "OUT2_value" };
            for (int i = 0; i < pSelectedParameter2.Length; i++)
            {
                if (name == pSelectedParameter2[i])
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// True only for one of five exact Cool_side or Cooling names. Case and spacing must match.
        /// </summary>
        public bool Is_In_pSelectedGroup3(string name)
        {
            string[] pSelectedParameter3 = new string[] { "Cool_side_proportional_band", "Cool_side_Integration_time", "Cool_side_derivative_time", "Cool_side_Integration_Default", "Cooling_way" };
            for (int i = 0; i < pSelectedParameter3.Length; i++)
            {
                if (name == pSelectedParameter3[i])
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// A one-entry list, so this amounts to name == "Deadband". A null name gives false.
        /// </summary>
        public bool Is_In_pSelectedGroup4(string name)
        {
            string[] pSelectedParameter4 = new string[] { "Deadband" };
            for (int i = 0; i < pSelectedParameter4.Length; i++)
            {
                if (name == pSelectedParameter4[i])
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// True only for exactly OUT1_hysteresis or OUT2_hysteresis.
        /// </summary>
        public bool Is_In_pSelectedGroup5(string name)
        {
            string[] pSelectedParameter5 = new string[] { "OUT1_hysteresis", "OUT2_hysteresis" };
            for (int i = 0; i < pSelectedParameter5.Length; i++)
            {
                if (name == pSelectedParameter5[i])
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// True only for exactly OUT1_period or OUT2_period. Like groups 2 to 5, this accepts a
        /// null name and returns false.
        /// </summary>
        public bool Is_In_pSelectedGroup6(string name)
        {
            string[] pSelectedParameter6 = new string[] { "OUT1_period", "OUT2_period" };
            for (int i = 0; i < pSelectedParameter6.Length; i++)
            {
                if (name == pSelectedParameter6[i])
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region GetCTPosition
        /// <summary>
        /// Turns the CT1_position and CT2_position parameters of each of the eight channels into
        /// station numbers from 0 to 15. It stores them in SelectedCTStation and
        /// SelectedCT2Station, which UpdateCTModePageControllerContent reads to choose its prefetch
        /// addresses, set CT_Selector and enable or disable cells.
        /// </summary>
        public void GetCTPosition()
        {
            #region CT status
            if (MonitorStatus)
            {
                // Prefetches offsets 400 to 463 of SelectedStation2 in blocks of ReadLength. With
                // ReadLength 16, the blocks start at 400, 416, 432 and 448. If ReadLength does not
                // divide 64, the last block reaches past 463; ReadLength 24 reads from 400, 424
                // and 448, ending at 471.
                for (int i = 400; i < 464; i += ReadLength)
                {
                    // The base address is the station times 4096. With SelectedStation2 equal to
                    // 1, the first block starts at 4096 + 400 = 4496.
                    myPort.MultiRead(SelectedStation2 * 4096 + i, ReadLength);
                }
                // Buffered mode makes the parameter reads below use the data just fetched. It must
                // be set only after the MultiRead calls, and it is switched back to Online at the
                // end.
                myPort.ConnectMode = ConnectMode.Buffered;
            }
            #endregion

            // Parameters are picked by position in this list, not by name. The category therefore
            // needs at least seven entries, and the name checks below decide which array each
            // entry goes to.
            ListS<IGenParameter> positionParameters = myPort.Category["Position"].Parameters;

            // i takes only the values 5 and 6.
            for (int i = 5; i < 7; i++)
            {
                // Only Guru visibility is skipped. Invisible entries are still read. A skipped
                // entry leaves its array with whatever stations an earlier call stored.
                if (positionParameters[i].Visibility != DtGenVisibility.Guru)
                {
                    #region Ch 1~8, Read from Device
                    // Channel_Selector picks which channel's copy of the parameter the next read
                    // returns. It must be written before each read.
                    myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                    // X2 gives at least two uppercase hex digits: 0x35 gives "35" and 0x0A gives
                    // "0A". A value above 0xFF gives three or more digits, and -1 gives a run of F
                    // digits longer than two.
                    String CT_Position_Ch1 = String.Format("{0:X2}", ((DtGenInteger)positionParameters[i]).ValueInt16);
                    // Only the exact text "FF" maps to station 0. A longer string such as the one
                    // from -1 fails this test, and its leading "F" becomes station 15 below.
                    if (CT_Position_Ch1 == "FF")
                    {
                        if (positionParameters[i].Name == "CT1_position")
                        {
                            SelectedCTStation[0] = 0;
                        }
                        else if (positionParameters[i].Name == "CT2_position")
                        {
                            SelectedCT2Station[0] = 0;
                        }
                    }
                    else
                    {
                        short position1;
                        // Only the first hex digit is kept. "35" gives 3, "0A" gives 0 (so it also
                        // counts as no station), and "1F" gives 1. A single hex digit always
                        // parses, so every stored station is between 0 and 15.
                        short.TryParse(CT_Position_Ch1.Substring(0, 1), System.Globalization.NumberStyles.HexNumber, null, out position1);
                        // A name other than CT1_position or CT2_position stores nothing, so both
                        // arrays keep their earlier value for this channel.
                        if (positionParameters[i].Name == "CT1_position")
                        {
                            SelectedCTStation[0] = position1;
                        }
                        else if (positionParameters[i].Name == "CT2_position")
                        {
                            SelectedCT2Station[0] = position1;
                        }
                    }

                    // The same steps repeat for channels 2 to 8. Each channel uses its own
                    // Channel_Selector value from 1 to 7 and its own array slot from 1 to 7.
                    myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                    String CT_Position_Ch2 = String.Format("{0:X2}", ((DtGenInteger)positionParameters[i]).ValueInt16);
                    if (CT_Position_Ch2 == "FF")
                    {
                        if (positionParameters[i].Name == "CT1_position")
                        {
                            SelectedCTStation[1] = 0;
                        }
                        else if (positionParameters[i].Name == "CT2_position")
                        {
                            SelectedCT2Station[1] = 0;
                        }
                    }
                    else
                    {
                        short position2;
                        // The TryParse result is not checked. On failure the out value would be 0,
                        // which matches the no-station value.
                        short.TryParse(CT_Position_Ch2.Substring(0, 1), System.Globalization.NumberStyles.HexNumber, null, out position2);
                        if (positionParameters[i].Name == "CT1_position")
                        {
                            SelectedCTStation[1] = position2;
                        }
                        else if (positionParameters[i].Name == "CT2_position")
                        {
                            SelectedCT2Station[1] = position2;
                        }
                    }

                    myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                    String CT_Position_Ch3 = String.Format("{0:X2}", ((DtGenInteger)positionParameters[i]).ValueInt16);
                    if (CT_Position_Ch3 == "FF")
                    {
                        if (positionParameters[i].Name == "CT1_position")
                        {
                            SelectedCTStation[2] = 0;
                        }
                        else if (positionParameters[i].Name == "CT2_position")
                        {
                            SelectedCT2Station[2] = 0;
                        }
                    }
                    else
                    {
                        short position3;
                        short.TryParse(CT_Position_Ch3.Substring(0, 1), System.Globalization.NumberStyles.HexNumber, null, out position3);
                        if (positionParameters[i].Name == "CT1_position")
                        {
                            SelectedCTStation[2] = position3;
                        }
                        else if (positionParameters[i].Name == "CT2_position")
                        {
                            SelectedCT2Station[2] = position3;
                        }
                    }

                    myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                    String CT_Position_Ch4 = String.Format("{0:X2}", ((DtGenInteger)positionParameters[i]).ValueInt16);
                    if (CT_Position_Ch4 == "FF")
                    {
                        if (positionParameters[i].Name == "CT1_position")
                        {
                            SelectedCTStation[3] = 0;
                        }
                        else if (positionParameters[i].Name == "CT2_position")
                        {
                            SelectedCT2Station[3] = 0;
                        }
                    }
                    else
                    {
                        short position;
                        // Same first-digit rule. For example, a read of 0x42 stores station 4 in
                        // slot 3.
                        short.TryParse(CT_Position_Ch4.Substring(0, 1), System.Globalization.NumberStyles.HexNumber, null, out position);
                        if (positionParameters[i].Name == "CT1_position")
                        {
                            SelectedCTStation[3] = position;
                        }
                        else if (positionParameters[i].Name == "CT2_position")
                        {
                            SelectedCT2Station[3] = position;
                        }
                    }

                    myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                    String CT_Position_Ch5 = String.Format("{0:X2}", ((DtGenInteger)positionParameters[i]).ValueInt16);
                    if (CT_Position_Ch5 == "FF")
                    {
                        if (positionParameters[i].Name == "CT1_position")
                        {
                            SelectedCTStation[4] = 0;
                        }
                        else if (positionParameters[i].Name == "CT2_position")
                        {
                            SelectedCT2Station[4] = 0;
                        }
                    }
                    else
                    {
                        short position5;
                        short.TryParse(CT_Position_Ch5.Substring(0, 1), System.Globalization.NumberStyles.HexNumber, null, out position5);
                        if (positionParameters[i].Name == "CT1_position")
                        {
                            SelectedCTStation[4] = position5;
                        }
                        else if (positionParameters[i].Name == "CT2_position")
                        {
                            SelectedCT2Station[4] = position5;
                        }
                    }

                    myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                    String CT_Position_Ch6 = String.Format("{0:X2}", ((DtGenInteger)positionParameters[i]).ValueInt16);
                    if (CT_Position_Ch6 == "FF")
                    {
                        if (positionParameters[i].Name == "CT1_position")
                        {
                            SelectedCTStation[5] = 0;
                        }
                        else if (positionParameters[i].Name == "CT2_position")
                        {
                            SelectedCT2Station[5] = 0;
                        }
                    }
                    else
                    {
                        short position6;
                        short.TryParse(CT_Position_Ch6.Substring(0, 1), System.Globalization.NumberStyles.HexNumber, null, out position6);
                        if (positionParameters[i].Name == "CT1_position")
                        {
                            SelectedCTStation[5] = position6;
                        }
                        else if (positionParameters[i].Name == "CT2_position")
                        {
                            SelectedCT2Station[5] = position6;
                        }
                    }

                    myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                    String CT_Position_Ch7 = String.Format("{0:X2}", ((DtGenInteger)positionParameters[i]).ValueInt16);
                    if (CT_Position_Ch7 == "FF")
                    {
                        if (positionParameters[i].Name == "CT1_position")
                        {
                            SelectedCTStation[6] = 0;
                        }
                        else if (positionParameters[i].Name == "CT2_position")
                        {
                            SelectedCT2Station[6] = 0;
                        }
                    }
                    else
                    {
                        short position7;
                        short.TryParse(CT_Position_Ch7.Substring(0, 1), System.Globalization.NumberStyles.HexNumber, null, out position7);
                        if (positionParameters[i].Name == "CT1_position")
                        {
                            SelectedCTStation[6] = position7;
                        }
                        else if (positionParameters[i].Name == "CT2_position")
                        {
                            SelectedCT2Station[6] = position7;
                        }
                    }

                    // After the last channel, Channel_Selector is left at 7 on the port.
                    myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                    String CT_Position_Ch8 = String.Format("{0:X2}", ((DtGenInteger)positionParameters[i]).ValueInt16);
                    if (CT_Position_Ch8 == "FF")
                    {
                        if (positionParameters[i].Name == "CT1_position")
                        {
                            SelectedCTStation[7] = 0;
                        }
                        else if (positionParameters[i].Name == "CT2_position")
                        {
                            SelectedCT2Station[7] = 0;
                        }
                    }
                    else
                    {
                        short position8;
                        // A read of 0xC7 gives "C7", and its first digit C parses to 12, the
                        // station stored for channel 8.
                        short.TryParse(CT_Position_Ch8.Substring(0, 1), System.Globalization.NumberStyles.HexNumber, null, out position8);
                        if (positionParameters[i].Name == "CT1_position")
                        {
                            SelectedCTStation[7] = position8;
                        }
                        else if (positionParameters[i].Name == "CT2_position")
                        {
                            SelectedCT2Station[7] = position8;
                        }
                    }
                    #endregion
                }
            }

            // Goes back to live reads only when monitoring is on, because only then was the mode
            // switched to Buffered above.
            if (MonitorStatus)
            {
                myPort.ConnectMode = ConnectMode.Online;
            }

        }
        #endregion

        /// <summary>
        /// Returns the existDeviceCollection field itself, typed as IEnumerable&lt;String&gt;. No
        /// copy is made, so callers see any later changes to that object, and they get null if the
        /// field is null.
        /// </summary>
        public IEnumerable<String> ExistDeviceCollection
        {
            get
            {
                return existDeviceCollection;
            }
        }
    }
}
