/*
 * Both methods copy the PID parameters of the station chosen by SelectedStation2 into a page's
 * item collection. There is one row per visible parameter and one column per channel: PIDGroup0
 * goes into PIDGroup0ParameterItems and PIDGroup1 into PIDGroup1ParameterItems. Each method
 * follows the same order of steps: when MonitorStatus is true, bulk-read register blocks, then
 * switch myPort to Buffered; walk the category's parameters; and finally switch back to Online and
 * force a garbage collection. The state they share is myPort's Channel_Selector enum. Every
 * per-channel read of Control_mode or of a parameter value returns data for whichever channel was
 * written last, so each read must come right after its selector write.
 */
using System;
using DtmGenApiDotNet;
using BelneNex.GenICam;

namespace FENVELIX.ViewModels
{
    public partial class Presenter : ObservableObject
    {
        /// <summary>
        /// Refreshes the visible PIDGroup0 items from the selected station, one column per channel.
        /// When MonitorStatus is true, the device registers are read in bulk first and the port
        /// stays in Buffered mode while values are taken. Otherwise the values come without any bulk
        /// read here and the port mode is left unchanged.
        /// </summary>
        public void UpdatePIDGroup0PageControllerContent()
        {
            if (MonitorStatus == true)
            {
                // Each station's registers sit in their own 0x1000-wide block, so the address is
                // the station times 0x1000 plus an offset; for station 2 this reads 8 registers
                // starting at 0x2000 + 0x00B8 = 0x20B8.
                myPort.MultiRead(SelectedStation2 * 0x1000 + 0x00B8, 8);
                // Covers offsets 0x0500 up to, but not including, 0x0540 in chunks of ReadLength
                // registers; with ReadLength 16 that is four reads at 0x0500, 0x0510, 0x0520 and
                // 0x0530. ReadLength must be positive for this loop to end, and when it does not
                // divide 0x40 the last chunk runs past 0x0540.
                for (int i = 0x0500; i < 0x0540; i += ReadLength)
                {
                    myPort.MultiRead(SelectedStation2 * 0x1000 + i, ReadLength);
                }

                // A second 0x40-register range at 0x0600, read in the same ReadLength chunks;
                // PIDGroup1 uses the next 0x40 registers of both ranges.
                for (int i = 0x0600; i < 0x0640; i += ReadLength)
                {
                    myPort.MultiRead(SelectedStation2 * 0x1000 + i, ReadLength);
                }

                // Buffered is set only after all the bulk reads have been issued. It is set back to
                // Online at the end under the same MonitorStatus check, so the two checks must
                // stay paired.
                myPort.ConnectMode = ConnectMode.Buffered;
            }

            // The category's parameter list includes invisible entries, so its positions do not
            // line up one-to-one with the page items.
            ListS<IGenParameter> grouppara = myPort.Category["PIDGroup0"].Parameters;
            // Counts visible parameters only, so the k-th visible parameter fills
            // PIDGroup0ParameterItems[k]; PIDGroup0ParameterItems must hold at least as many items
            // as there are visible parameters.
            int index = 0;
            for (int i = 0; i < grouppara.Count; i++)
            {
                // Invisible parameters are skipped without using an item slot; for example, if
                // parameter 1 is invisible, parameter 2 fills item 1.
                if (grouppara[i].Visibility != DtGenVisibility.Invisible)
                {
                    // Selector values 0 through 7 map to columns Ch1 through Ch8. Control_mode is
                    // read after each selector write, so every column gets the mode of its own
                    // channel: a mode of 1 disables that column for this row, and any other value
                    // enables it.
                    myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1) PIDGroup0ParameterItems[index].Ch1_IsEnabled = false;
                    else PIDGroup0ParameterItems[index].Ch1_IsEnabled = true;
                    myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1) PIDGroup0ParameterItems[index].Ch2_IsEnabled = false;
                    else PIDGroup0ParameterItems[index].Ch2_IsEnabled = true;
                    myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1) PIDGroup0ParameterItems[index].Ch3_IsEnabled = false;
                    else PIDGroup0ParameterItems[index].Ch3_IsEnabled = true;
                    myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1) PIDGroup0ParameterItems[index].Ch4_IsEnabled = false;
                    else PIDGroup0ParameterItems[index].Ch4_IsEnabled = true;
                    myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1) PIDGroup0ParameterItems[index].Ch5_IsEnabled = false;
                    else PIDGroup0ParameterItems[index].Ch5_IsEnabled = true;
                    myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1) PIDGroup0ParameterItems[index].Ch6_IsEnabled = false;
                    else PIDGroup0ParameterItems[index].Ch6_IsEnabled = true;

                    // Channels 7 and 8 follow the same selector-then-read pattern as the first
                    // six.
                    myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1) PIDGroup0ParameterItems[index].Ch7_IsEnabled = false;
                    else PIDGroup0ParameterItems[index].Ch7_IsEnabled = true;

                    myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1) PIDGroup0ParameterItems[index].Ch8_IsEnabled = false;
                    else PIDGroup0ParameterItems[index].Ch8_IsEnabled = true;

                    // The parameter's type decides which item subtype is written. Integer and
                    // Float become text on a GeneralParameterType2, and Enum becomes a raw Int16
                    // on a GeneralParameterType1. Any other type matches no case, so the item's
                    // channel values stay as they were while index still advances. The item at
                    // this index must be of the subtype that matches, because the as cast yields
                    // null otherwise and the assignment then throws.
                    switch (grouppara[i].Type)
                    {
                        // The selector must be set before each ValueInt16 read, because the same
                        // parameter object returns a different channel's value after each selector
                        // write.
                        case DtGenType.Integer:
                            // Values are written as plain decimal text with no fixed width, for
                            // example 250 becomes "250" and -5 becomes "-5".
                            myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                            (PIDGroup0ParameterItems[index] as GeneralParameterType2).Channel1 = (grouppara[i] as DtGenInteger).ValueInt16.ToString();
                            myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                            (PIDGroup0ParameterItems[index] as GeneralParameterType2).Channel2 = (grouppara[i] as DtGenInteger).ValueInt16.ToString();
                            myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                            (PIDGroup0ParameterItems[index] as GeneralParameterType2).Channel3 = (grouppara[i] as DtGenInteger).ValueInt16.ToString();
                            myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                            (PIDGroup0ParameterItems[index] as GeneralParameterType2).Channel4 = (grouppara[i] as DtGenInteger).ValueInt16.ToString();
                            myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                            (PIDGroup0ParameterItems[index] as GeneralParameterType2).Channel5 = (grouppara[i] as DtGenInteger).ValueInt16.ToString();
                            myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                            (PIDGroup0ParameterItems[index] as GeneralParameterType2).Channel6 = (grouppara[i] as DtGenInteger).ValueInt16.ToString();

                            myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                            (PIDGroup0ParameterItems[index] as GeneralParameterType2).Channel7 = (grouppara[i] as DtGenInteger).ValueInt16.ToString();
                            myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                            (PIDGroup0ParameterItems[index] as GeneralParameterType2).Channel8 = (grouppara[i] as DtGenInteger).ValueInt16.ToString();
                            break;
                        // Float values are formatted with the "0.0" pattern: exactly one decimal,
                        // rounded, with the current culture's decimal separator. For example,
                        // 12.345 shows as "12.3" and 7 as "7.0".
                        case DtGenType.Float:
                            myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                            (PIDGroup0ParameterItems[index] as GeneralParameterType2).Channel1 = (grouppara[i] as DtGenFloat).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                            (PIDGroup0ParameterItems[index] as GeneralParameterType2).Channel2 = (grouppara[i] as DtGenFloat).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                            (PIDGroup0ParameterItems[index] as GeneralParameterType2).Channel3 = (grouppara[i] as DtGenFloat).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                            (PIDGroup0ParameterItems[index] as GeneralParameterType2).Channel4 = (grouppara[i] as DtGenFloat).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                            (PIDGroup0ParameterItems[index] as GeneralParameterType2).Channel5 = (grouppara[i] as DtGenFloat).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                            (PIDGroup0ParameterItems[index] as GeneralParameterType2).Channel6 = (grouppara[i] as DtGenFloat).ValueSingle.ToString("0.0");

                            myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                            (PIDGroup0ParameterItems[index] as GeneralParameterType2).Channel7 = (grouppara[i] as DtGenFloat).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                            (PIDGroup0ParameterItems[index] as GeneralParameterType2).Channel8 = (grouppara[i] as DtGenFloat).ValueSingle.ToString("0.0");
                            break;
                        // Enum values are stored as their Int16 number, not as entry text, so
                        // whatever binds to GeneralParameterType1 channels has to map the number
                        // to a label.
                        case DtGenType.Enum:
                            myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                            (PIDGroup0ParameterItems[index] as GeneralParameterType1).Channel1 = (grouppara[i] as DtGenEnum).ValueInt16;
                            myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                            (PIDGroup0ParameterItems[index] as GeneralParameterType1).Channel2 = (grouppara[i] as DtGenEnum).ValueInt16;
                            myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                            (PIDGroup0ParameterItems[index] as GeneralParameterType1).Channel3 = (grouppara[i] as DtGenEnum).ValueInt16;
                            myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                            (PIDGroup0ParameterItems[index] as GeneralParameterType1).Channel4 = (grouppara[i] as DtGenEnum).ValueInt16;
                            myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                            (PIDGroup0ParameterItems[index] as GeneralParameterType1).Channel5 = (grouppara[i] as DtGenEnum).ValueInt16;
                            myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                            (PIDGroup0ParameterItems[index] as GeneralParameterType1).Channel6 = (grouppara[i] as DtGenEnum).ValueInt16;

                            myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                            (PIDGroup0ParameterItems[index] as GeneralParameterType1).Channel7 = (grouppara[i] as DtGenEnum).ValueInt16;
                            // After the last visible parameter, Channel_Selector is left at 7
                            // (channel 8); it is not reset when the method ends.
                            myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                            (PIDGroup0ParameterItems[index] as GeneralParameterType1).Channel8 = (grouppara[i] as DtGenEnum).ValueInt16;
                            break;
                    }
                    // Only the visible branch advances index, which keeps it equal to the number
                    // of rows filled so far.
                    index++;
                }
            }
            // Restores Online mode only when this method switched to Buffered.
            if (MonitorStatus == true)
            {
                myPort.ConnectMode = ConnectMode.Online;
            }        
            // A full, blocking garbage collection runs at the end of every refresh, whether or not
            // monitoring was on.
            GC.Collect();
        }

        /// <summary>
        /// Same steps as UpdatePIDGroup0PageControllerContent, but it reads the next 0x40 registers
        /// of each range, the PIDGroup1 category and PIDGroup1ParameterItems. When MonitorStatus is
        /// true it bulk-reads first and holds Buffered mode while values are taken; otherwise it
        /// does no bulk read and leaves the port mode unchanged.
        /// </summary>
        public void UpdatePIDGroup1PageControllerContent()
        {
            if (MonitorStatus == true)
            {
                // Reads the same 8-register block at offset 0x00B8 that the PIDGroup0 refresh
                // reads, so each page refresh fetches it on its own.
                myPort.MultiRead(SelectedStation2 * 0x1000 + 0x00B8, 8);
                // Offsets 0x0540 up to 0x0580, just after the PIDGroup0 range; with ReadLength 16
                // that is reads at 0x0540, 0x0550, 0x0560 and 0x0570.
                for (int i = 0x0540; i < 0x0580; i += ReadLength)
                {
                    myPort.MultiRead(SelectedStation2 * 0x1000 + i, ReadLength);
                }

                // Offsets 0x0640 up to 0x0680, just after the second PIDGroup0 range and stepped
                // the same way.
                for (int i = 0x0640; i < 0x0680; i += ReadLength)
                {
                    myPort.MultiRead(SelectedStation2 * 0x1000 + i, ReadLength);
                }

                // Buffered is set only after the bulk reads. It is restored at the end under the same
                // MonitorStatus check.
                myPort.ConnectMode = ConnectMode.Buffered;
            }

            // Parameters come from the PIDGroup1 category, and as for group 0, invisible entries
            // are mixed in with visible ones.
            ListS<IGenParameter> grouppara = myPort.Category["PIDGroup1"].Parameters;
            // Counts visible parameters only, so PIDGroup1ParameterItems must hold at least as
            // many items as there are visible parameters here, in the same order.
            int index = 0;
            for (int i = 0; i < grouppara.Count; i++)
            {
                // Skipped parameters use no item slot, so a row's position equals its rank among
                // the visible parameters.
                if (grouppara[i].Visibility != DtGenVisibility.Invisible)
                {
                    // As in group 0, each Control_mode read comes right after the selector write
                    // for its channel; a mode of 1 disables that channel's column and any other
                    // value enables it.
                    myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1) PIDGroup1ParameterItems[index].Ch1_IsEnabled = false;
                    else PIDGroup1ParameterItems[index].Ch1_IsEnabled = true;
                    myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1) PIDGroup1ParameterItems[index].Ch2_IsEnabled = false;
                    else PIDGroup1ParameterItems[index].Ch2_IsEnabled = true;
                    myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1) PIDGroup1ParameterItems[index].Ch3_IsEnabled = false;
                    else PIDGroup1ParameterItems[index].Ch3_IsEnabled = true;
                    myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1) PIDGroup1ParameterItems[index].Ch4_IsEnabled = false;
                    else PIDGroup1ParameterItems[index].Ch4_IsEnabled = true;
                    myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1) PIDGroup1ParameterItems[index].Ch5_IsEnabled = false;
                    else PIDGroup1ParameterItems[index].Ch5_IsEnabled = true;
                    myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1) PIDGroup1ParameterItems[index].Ch6_IsEnabled = false;
                    else PIDGroup1ParameterItems[index].Ch6_IsEnabled = true;

                    myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1) PIDGroup1ParameterItems[index].Ch7_IsEnabled = false;
                    else PIDGroup1ParameterItems[index].Ch7_IsEnabled = true;

                    myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1) PIDGroup1ParameterItems[index].Ch8_IsEnabled = false;
                    else PIDGroup1ParameterItems[index].Ch8_IsEnabled = true;

                    // The same type dispatch as group 0: Integer and Float items must be
                    // GeneralParameterType2, Enum items must be GeneralParameterType1, and any
                    // other type leaves the row's values as they were.
                    switch (grouppara[i].Type)
                    {
                        case DtGenType.Integer:
                            myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                            (PIDGroup1ParameterItems[index] as GeneralParameterType2).Channel1 = (grouppara[i] as DtGenInteger).ValueInt16.ToString();
                            myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                            (PIDGroup1ParameterItems[index] as GeneralParameterType2).Channel2 = (grouppara[i] as DtGenInteger).ValueInt16.ToString();
                            myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                            (PIDGroup1ParameterItems[index] as GeneralParameterType2).Channel3 = (grouppara[i] as DtGenInteger).ValueInt16.ToString();
                            myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                            (PIDGroup1ParameterItems[index] as GeneralParameterType2).Channel4 = (grouppara[i] as DtGenInteger).ValueInt16.ToString();
                            myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                            (PIDGroup1ParameterItems[index] as GeneralParameterType2).Channel5 = (grouppara[i] as DtGenInteger).ValueInt16.ToString();
                            myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                            (PIDGroup1ParameterItems[index] as GeneralParameterType2).Channel6 = (grouppara[i] as DtGenInteger).ValueInt16.ToString();

                            myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                            (PIDGroup1ParameterItems[index] as GeneralParameterType2).Channel7 = (grouppara[i] as DtGenInteger).ValueInt16.ToString();
                            myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                            (PIDGroup1ParameterItems[index] as GeneralParameterType2).Channel8 = (grouppara[i] as DtGenInteger).ValueInt16.ToString();
                            break;
                        // The same one-decimal "0.0" formatting as group 0, so 0.05 rounds to
                        // "0.1" or "0.0" according to float rounding of the stored single value.
                        case DtGenType.Float:
                            myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                            (PIDGroup1ParameterItems[index] as GeneralParameterType2).Channel1 = (grouppara[i] as DtGenFloat).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                            (PIDGroup1ParameterItems[index] as GeneralParameterType2).Channel2 = (grouppara[i] as DtGenFloat).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                            (PIDGroup1ParameterItems[index] as GeneralParameterType2).Channel3 = (grouppara[i] as DtGenFloat).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                            (PIDGroup1ParameterItems[index] as GeneralParameterType2).Channel4 = (grouppara[i] as DtGenFloat).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                            (PIDGroup1ParameterItems[index] as GeneralParameterType2).Channel5 = (grouppara[i] as DtGenFloat).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                            (PIDGroup1ParameterItems[index] as GeneralParameterType2).Channel6 = (grouppara[i] as DtGenFloat).ValueSingle.ToString("0.0");

                            myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                            (PIDGroup1ParameterItems[index] as GeneralParameterType2).Channel7 = (grouppara[i] as DtGenFloat).ValueSingle.ToString("0.0");
                            myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                            (PIDGroup1ParameterItems[index] as GeneralParameterType2).Channel8 = (grouppara[i] as DtGenFloat).ValueSingle.ToString("0.0");
                            break;
                        // The raw Int16 enum value is written for each channel, and the selector
                        // is again left at 7 once the row is done.
                        case DtGenType.Enum:
                            myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                            (PIDGroup1ParameterItems[index] as GeneralParameterType1).Channel1 = (grouppara[i] as DtGenEnum).ValueInt16;
                            myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                            (PIDGroup1ParameterItems[index] as GeneralParameterType1).Channel2 = (grouppara[i] as DtGenEnum).ValueInt16;
                            myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                            (PIDGroup1ParameterItems[index] as GeneralParameterType1).Channel3 = (grouppara[i] as DtGenEnum).ValueInt16;
                            myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                            (PIDGroup1ParameterItems[index] as GeneralParameterType1).Channel4 = (grouppara[i] as DtGenEnum).ValueInt16;
                            myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                            (PIDGroup1ParameterItems[index] as GeneralParameterType1).Channel5 = (grouppara[i] as DtGenEnum).ValueInt16;
                            myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                            (PIDGroup1ParameterItems[index] as GeneralParameterType1).Channel6 = (grouppara[i] as DtGenEnum).ValueInt16;

                            myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                            (PIDGroup1ParameterItems[index] as GeneralParameterType1).Channel7 = (grouppara[i] as DtGenEnum).ValueInt16;
                            myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                            (PIDGroup1ParameterItems[index] as GeneralParameterType1).Channel8 = (grouppara[i] as DtGenEnum).ValueInt16;
                            break;
                    }
                    // Advances only for visible parameters, keeping rows aligned with visible
                    // parameters just as in group 0.
                    index++;
                }
            }
            // Restores Online mode only when this method switched to Buffered.
            if (MonitorStatus == true)
            {
                myPort.ConnectMode = ConnectMode.Online;
            }
            // Like the group 0 refresh, this forces a blocking full collection on every call,
            // whether or not MonitorStatus was true.
            GC.Collect();
        }
    }
}
