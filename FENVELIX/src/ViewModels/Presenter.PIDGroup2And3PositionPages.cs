/*
 * Refreshes three parameter pages from a device port: two PID groups and a position group, each
 * row holding eight channel columns. When MonitorStatus is true, each method first issues block
 * reads of a fixed address window offset by SelectedStation2 * 0x1000, then switches myPort to
 * Buffered mode. It then walks the named category's visible parameters and writes one row of the
 * matching items list per parameter. For every row it sets Channel_Selector to 0 through 7, each
 * time just before a read, so each selector write and the read after it must stay paired. The PID
 * methods derive per-channel enable flags from Control_mode and format values by parameter type,
 * while the position method decodes a packed byte into text; every call ends by restoring Online
 * mode when monitoring and forcing a garbage collection.
 */
using System;
using BelneNex.GenICam;
using DtmGenApiDotNet;

namespace FENVELIX.ViewModels
{
    public partial class Presenter : ObservableObject
    {
        /// <summary>
        /// Fills PIDGroup2ParameterItems from the PIDGroup2 category. The items list must already
        /// hold one entry per visible parameter, in category order, each typed to match its
        /// parameter: GeneralParameterType2 for Integer and Float, GeneralParameterType1 for Enum.
        /// A shorter list throws on indexing, and a wrong type makes the as-cast below null, so the
        /// assignment throws.
        /// </summary>
        public void UpdatePIDGroup2PageControllerContent()
        {
            // Block reads and the mode switch happen only while monitoring. With MonitorStatus
            // false, the parameter reads below run in whatever mode the port already has, and
            // nothing is restored at the end.
            if (MonitorStatus)
            {
                // Each station occupies a 0x1000-wide address window. For SelectedStation2 = 2 the
                // base is 0x2000, so this reads 8 units starting at 0x20B8 before the two group
                // windows are read.
                myPort.MultiRead((SelectedStation2 * 0x1000) + 0x00B8, 8);
                // Reads the 0x580 to 0x5C0 window (0x40 units) in chunks of ReadLength. With
                // ReadLength = 16 the reads start at offsets 0x580, 0x590, 0x5A0 and 0x5B0.
                // ReadLength must be positive or the loop never ends. If it does not divide 0x40,
                // the last chunk starts below 0x5C0 and runs past it.
                for (int i = 0x580; i < 0x5C0; i += ReadLength)
                {
                    myPort.MultiRead((SelectedStation2 * 0x1000) + i, ReadLength);
                }
                // Second window for this group, 0x680 to 0x6C0, read in chunks the same way. Group
                // 3 uses the 0x40-unit windows directly above both of these.
                for (int i = 0x680; i < 0x6C0; i += ReadLength)
                {
                    myPort.MultiRead((SelectedStation2 * 0x1000) + i, ReadLength);
                }
                // Switched only after all block reads are issued, so every parameter read below
                // happens in Buffered mode.
                myPort.ConnectMode = ConnectMode.Buffered;
            }

            // The category is looked up by name, and its parameter order defines the row order of
            // the items list.
            ListS<IGenParameter> _GenParameters = myPort.Category["PIDGroup2"].Parameters;
            // _ID counts visible parameters only, so it is the row index into the items list while
            // k is the index into the category. With parameters [visible, invisible, visible], k
            // takes 0, 1 and 2, and only rows 0 and 1 are filled.
            int _ID = 0;
            for (int k = 0; k < _GenParameters.Count; k++)
            {
                // Invisible parameters consume no row and are never read.
                if (_GenParameters[k].Visibility != DtGenVisibility.Invisible)
                {
                    // Selects channel index 0 before reading Control_mode, so the value read
                    // belongs to the first column. Each of the eight blocks writes the selector
                    // first and then reads; swapping the two would pair a value with the wrong
                    // column.
                    myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                    // A Control_mode of 1 disables that channel's cell, and any other value
                    // enables it. These flags depend on the channel, not on parameter k, so every
                    // visible row is given the same eight flags, recomputed on each row.
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1)
                    {
                        PIDGroup2ParameterItems[_ID].Ch1_IsEnabled = false;
                    }
                    else
                    {
                        PIDGroup2ParameterItems[_ID].Ch1_IsEnabled = true;
                    }

                    // Same test for channel index 1, which feeds Ch2. Indices 0 to 7 map to
                    // properties Ch1 to Ch8 in order.
                    myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1)
                    {
                        PIDGroup2ParameterItems[_ID].Ch2_IsEnabled = false;
                    }
                    else
                    {
                        PIDGroup2ParameterItems[_ID].Ch2_IsEnabled = true;
                    }

                    myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1)
                    {
                        PIDGroup2ParameterItems[_ID].Ch3_IsEnabled = false;
                    }
                    else
                    {
                        PIDGroup2ParameterItems[_ID].Ch3_IsEnabled = true;
                    }

                    myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1)
                    {
                        PIDGroup2ParameterItems[_ID].Ch4_IsEnabled = false;
                    }
                    else
                    {
                        PIDGroup2ParameterItems[_ID].Ch4_IsEnabled = true;
                    }

                    myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1)
                    {
                        PIDGroup2ParameterItems[_ID].Ch5_IsEnabled = false;
                    }
                    else
                    {
                        PIDGroup2ParameterItems[_ID].Ch5_IsEnabled = true;
                    }

                    myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1)
                    {
                        PIDGroup2ParameterItems[_ID].Ch6_IsEnabled = false;
                    }
                    else
                    {
                        PIDGroup2ParameterItems[_ID].Ch6_IsEnabled = true;
                    }

                    myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1)
                    {
                        PIDGroup2ParameterItems[_ID].Ch7_IsEnabled = false;
                    }
                    else
                    {
                        PIDGroup2ParameterItems[_ID].Ch7_IsEnabled = true;
                    }

                    // Last channel: index 7 maps to Ch8. The selector is left at 7 when the switch
                    // below starts, and each case rewrites it from 0.
                    myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1)
                    {
                        PIDGroup2ParameterItems[_ID].Ch8_IsEnabled = false;
                    }
                    else
                    {
                        PIDGroup2ParameterItems[_ID].Ch8_IsEnabled = true;
                    }

                    // Value formatting is chosen by parameter type. A type matching no case leaves
                    // the row's Channel values with their previous contents. Its enable flags were
                    // already set above, and _ID still advances.
                    switch (_GenParameters[k].Type)
                    {
                        // Integer values are shown as plain decimal text of their 16-bit value;
                        // for example, 250 becomes "250".
                        case DtGenType.Integer:    // Type = 2
                            // The selector is rewritten before each value read, again in 0 to 7
                            // order, so Channel1 to Channel8 receive the values read with indices
                            // 0 to 7 selected.
                            myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                            (PIDGroup2ParameterItems[_ID] as GeneralParameterType2).Channel1 = (_GenParameters[k] as DtGenInteger).ValueInt16.ToString();

                            myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                            (PIDGroup2ParameterItems[_ID] as GeneralParameterType2).Channel2 = (_GenParameters[k] as DtGenInteger).ValueInt16.ToString();

                            myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                            (PIDGroup2ParameterItems[_ID] as GeneralParameterType2).Channel3 = (_GenParameters[k] as DtGenInteger).ValueInt16.ToString();

                            myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                            (PIDGroup2ParameterItems[_ID] as GeneralParameterType2).Channel4 = (_GenParameters[k] as DtGenInteger).ValueInt16.ToString();

                            myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                            (PIDGroup2ParameterItems[_ID] as GeneralParameterType2).Channel5 = (_GenParameters[k] as DtGenInteger).ValueInt16.ToString();

                            myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                            (PIDGroup2ParameterItems[_ID] as GeneralParameterType2).Channel6 = (_GenParameters[k] as DtGenInteger).ValueInt16.ToString();

                            myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                            (PIDGroup2ParameterItems[_ID] as GeneralParameterType2).Channel7 = (_GenParameters[k] as DtGenInteger).ValueInt16.ToString();

                            myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                            (PIDGroup2ParameterItems[_ID] as GeneralParameterType2).Channel8 = (_GenParameters[k] as DtGenInteger).ValueInt16.ToString();
                            break;
                        // Float values are rounded to one decimal place using the current
                        // culture's decimal separator. For example, 12.34 becomes "12.3" and 7
                        // becomes "7.0".
                        case DtGenType.Float:      // Type = 5
                            myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                            (PIDGroup2ParameterItems[_ID] as GeneralParameterType2).Channel1 = (_GenParameters[k] as DtGenFloat).ValueSingle.ToString("0.0");

                            myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                            (PIDGroup2ParameterItems[_ID] as GeneralParameterType2).Channel2 = (_GenParameters[k] as DtGenFloat).ValueSingle.ToString("0.0");

                            myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                            (PIDGroup2ParameterItems[_ID] as GeneralParameterType2).Channel3 = (_GenParameters[k] as DtGenFloat).ValueSingle.ToString("0.0");

                            myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                            (PIDGroup2ParameterItems[_ID] as GeneralParameterType2).Channel4 = (_GenParameters[k] as DtGenFloat).ValueSingle.ToString("0.0");

                            myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                            (PIDGroup2ParameterItems[_ID] as GeneralParameterType2).Channel5 = (_GenParameters[k] as DtGenFloat).ValueSingle.ToString("0.0");

                            myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                            (PIDGroup2ParameterItems[_ID] as GeneralParameterType2).Channel6 = (_GenParameters[k] as DtGenFloat).ValueSingle.ToString("0.0");

                            myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                            (PIDGroup2ParameterItems[_ID] as GeneralParameterType2).Channel7 = (_GenParameters[k] as DtGenFloat).ValueSingle.ToString("0.0");

                            myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                            (PIDGroup2ParameterItems[_ID] as GeneralParameterType2).Channel8 = (_GenParameters[k] as DtGenFloat).ValueSingle.ToString("0.0");
                            break;
                        // Enum values are stored as their raw 16-bit number in a
                        // GeneralParameterType1 row, not as text.
                        case DtGenType.Enum:       // Type = 9
                            myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                            (PIDGroup2ParameterItems[_ID] as GeneralParameterType1).Channel1 = (_GenParameters[k] as DtGenEnum).ValueInt16;

                            myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                            (PIDGroup2ParameterItems[_ID] as GeneralParameterType1).Channel2 = (_GenParameters[k] as DtGenEnum).ValueInt16;

                            myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                            (PIDGroup2ParameterItems[_ID] as GeneralParameterType1).Channel3 = (_GenParameters[k] as DtGenEnum).ValueInt16;

                            myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                            (PIDGroup2ParameterItems[_ID] as GeneralParameterType1).Channel4 = (_GenParameters[k] as DtGenEnum).ValueInt16;

                            myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                            (PIDGroup2ParameterItems[_ID] as GeneralParameterType1).Channel5 = (_GenParameters[k] as DtGenEnum).ValueInt16;

                            myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                            (PIDGroup2ParameterItems[_ID] as GeneralParameterType1).Channel6 = (_GenParameters[k] as DtGenEnum).ValueInt16;

                            myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                            (PIDGroup2ParameterItems[_ID] as GeneralParameterType1).Channel7 = (_GenParameters[k] as DtGenEnum).ValueInt16;

                            myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                            (PIDGroup2ParameterItems[_ID] as GeneralParameterType1).Channel8 = (_GenParameters[k] as DtGenEnum).ValueInt16;
                            break;
                    }
                    // Advances only inside the visibility test, which keeps rows packed with no
                    // gaps for invisible parameters.
                    _ID = _ID + 1;
                }
            }

            // Restores Online mode only when it was changed above. This line is reached only if
            // the loop finishes, so an exception in the loop leaves the port in Buffered mode.
            if (MonitorStatus)
            {
                myPort.ConnectMode = ConnectMode.Online;
            }
            // Forces a full garbage collection after every refresh, whether or not monitoring was
            // on.
            GC.Collect();
        }

        /// <summary>
        /// Fills PIDGroup3ParameterItems from the PIDGroup3 category with the same steps, type
        /// rules and list preconditions as the group 2 method. Only the category, the items list
        /// and the two address windows differ.
        /// </summary>
        public void UpdatePIDGroup3PageControllerContent()
        {
            if (MonitorStatus)
            {
                // Same 8-unit read at offset 0xB8 of the station window as in the group 2 method;
                // both PID pages issue it.
                myPort.MultiRead((SelectedStation2 * 0x1000) + 0x00B8, 8);
                // Window 0x5C0 to 0x600, the 0x40 units just above group 2's first window. With
                // ReadLength = 32 the reads start at 0x5C0 and 0x5E0.
                for (int i = 0x5C0; i < 0x600; i += ReadLength)
                {
                    myPort.MultiRead((SelectedStation2 * 0x1000) + i, ReadLength);
                }
                // Window 0x6C0 to 0x700, the 0x40 units just above group 2's second window.
                // ReadLength must again be positive.
                for (int i = 0x6C0; i < 0x700; i += ReadLength)
                {
                    myPort.MultiRead((SelectedStation2 * 0x1000) + i, ReadLength);
                }
                // Buffered mode is set only after both windows and the 0xB8 block are read.
                myPort.ConnectMode = ConnectMode.Buffered;
            }

            // The category name PIDGroup3 selects this page's parameters. Rows of
            // PIDGroup3ParameterItems follow its visible order.
            ListS<IGenParameter> _GenParameters = myPort.Category["PIDGroup3"].Parameters;
            // Row counter for visible parameters only, independent of k.
            int _ID = 0;
            for (int k = 0; k < _GenParameters.Count; k++)
            {
                // Hidden parameters are skipped without using a row.
                if (_GenParameters[k].Visibility != DtGenVisibility.Invisible)
                {
                    // Selector index 0 is written before the Control_mode read for Ch1. Indices 1
                    // to 7 follow for Ch2 to Ch8, always writing before reading.
                    myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                    // Control_mode equal to 1 clears the enable flag; 0, 2 or any other value sets
                    // it.
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1)
                    {
                        PIDGroup3ParameterItems[_ID].Ch1_IsEnabled = false;
                    }
                    else
                    {
                        PIDGroup3ParameterItems[_ID].Ch1_IsEnabled = true;
                    }

                    myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1)
                    {
                        PIDGroup3ParameterItems[_ID].Ch2_IsEnabled = false;
                    }
                    else
                    {
                        PIDGroup3ParameterItems[_ID].Ch2_IsEnabled = true;
                    }

                    myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1)
                    {
                        PIDGroup3ParameterItems[_ID].Ch3_IsEnabled = false;
                    }
                    else
                    {
                        PIDGroup3ParameterItems[_ID].Ch3_IsEnabled = true;
                    }

                    myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1)
                    {
                        PIDGroup3ParameterItems[_ID].Ch4_IsEnabled = false;
                    }
                    else
                    {
                        PIDGroup3ParameterItems[_ID].Ch4_IsEnabled = true;
                    }

                    myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1)
                    {
                        PIDGroup3ParameterItems[_ID].Ch5_IsEnabled = false;
                    }
                    else
                    {
                        PIDGroup3ParameterItems[_ID].Ch5_IsEnabled = true;
                    }

                    myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1)
                    {
                        PIDGroup3ParameterItems[_ID].Ch6_IsEnabled = false;
                    }
                    else
                    {
                        PIDGroup3ParameterItems[_ID].Ch6_IsEnabled = true;
                    }

                    myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1)
                    {
                        PIDGroup3ParameterItems[_ID].Ch7_IsEnabled = false;
                    }
                    else
                    {
                        PIDGroup3ParameterItems[_ID].Ch7_IsEnabled = true;
                    }

                    myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                    if (myPort.Enum["Control_mode"].ValueInt32 == 1)
                    {
                        PIDGroup3ParameterItems[_ID].Ch8_IsEnabled = false;
                    }
                    else
                    {
                        PIDGroup3ParameterItems[_ID].Ch8_IsEnabled = true;
                    }

                    // Same three-way formatting as in group 2: Integer and Float become text in
                    // GeneralParameterType2 rows, and Enum becomes a raw number in a
                    // GeneralParameterType1 row. Other types leave the Channel values unchanged.
                    switch (_GenParameters[k].Type)
                    {
                        case DtGenType.Integer:    // Type = 2
                            // Integer branch: each selector write precedes the read that fills the
                            // matching Channel property.
                            myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                            (PIDGroup3ParameterItems[_ID] as GeneralParameterType2).Channel1 = (_GenParameters[k] as DtGenInteger).ValueInt16.ToString();

                            myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                            (PIDGroup3ParameterItems[_ID] as GeneralParameterType2).Channel2 = (_GenParameters[k] as DtGenInteger).ValueInt16.ToString();

                            myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                            (PIDGroup3ParameterItems[_ID] as GeneralParameterType2).Channel3 = (_GenParameters[k] as DtGenInteger).ValueInt16.ToString();

                            myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                            (PIDGroup3ParameterItems[_ID] as GeneralParameterType2).Channel4 = (_GenParameters[k] as DtGenInteger).ValueInt16.ToString();

                            myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                            (PIDGroup3ParameterItems[_ID] as GeneralParameterType2).Channel5 = (_GenParameters[k] as DtGenInteger).ValueInt16.ToString();

                            myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                            (PIDGroup3ParameterItems[_ID] as GeneralParameterType2).Channel6 = (_GenParameters[k] as DtGenInteger).ValueInt16.ToString();

                            myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                            (PIDGroup3ParameterItems[_ID] as GeneralParameterType2).Channel7 = (_GenParameters[k] as DtGenInteger).ValueInt16.ToString();

                            myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                            (PIDGroup3ParameterItems[_ID] as GeneralParameterType2).Channel8 = (_GenParameters[k] as DtGenInteger).ValueInt16.ToString();
                            break;
                        // Rounded to one decimal place, so 3.96 shows as "4.0" and -0.04 as
                        // "-0.0".
                        case DtGenType.Float:      // Type = 5
                            myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                            (PIDGroup3ParameterItems[_ID] as GeneralParameterType2).Channel1 = (_GenParameters[k] as DtGenFloat).ValueSingle.ToString("0.0");

                            myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                            (PIDGroup3ParameterItems[_ID] as GeneralParameterType2).Channel2 = (_GenParameters[k] as DtGenFloat).ValueSingle.ToString("0.0");

                            myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                            (PIDGroup3ParameterItems[_ID] as GeneralParameterType2).Channel3 = (_GenParameters[k] as DtGenFloat).ValueSingle.ToString("0.0");

                            myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                            (PIDGroup3ParameterItems[_ID] as GeneralParameterType2).Channel4 = (_GenParameters[k] as DtGenFloat).ValueSingle.ToString("0.0");

                            myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                            (PIDGroup3ParameterItems[_ID] as GeneralParameterType2).Channel5 = (_GenParameters[k] as DtGenFloat).ValueSingle.ToString("0.0");

                            myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                            (PIDGroup3ParameterItems[_ID] as GeneralParameterType2).Channel6 = (_GenParameters[k] as DtGenFloat).ValueSingle.ToString("0.0");

                            myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                            (PIDGroup3ParameterItems[_ID] as GeneralParameterType2).Channel7 = (_GenParameters[k] as DtGenFloat).ValueSingle.ToString("0.0");

                            myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                            (PIDGroup3ParameterItems[_ID] as GeneralParameterType2).Channel8 = (_GenParameters[k] as DtGenFloat).ValueSingle.ToString("0.0");
                            break;
                        // Raw 16-bit enum value per channel, with no text conversion.
                        case DtGenType.Enum:       // Type = 9
                            myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                            (PIDGroup3ParameterItems[_ID] as GeneralParameterType1).Channel1 = (_GenParameters[k] as DtGenEnum).ValueInt16;

                            myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                            (PIDGroup3ParameterItems[_ID] as GeneralParameterType1).Channel2 = (_GenParameters[k] as DtGenEnum).ValueInt16;

                            myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                            (PIDGroup3ParameterItems[_ID] as GeneralParameterType1).Channel3 = (_GenParameters[k] as DtGenEnum).ValueInt16;

                            myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                            (PIDGroup3ParameterItems[_ID] as GeneralParameterType1).Channel4 = (_GenParameters[k] as DtGenEnum).ValueInt16;

                            myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                            (PIDGroup3ParameterItems[_ID] as GeneralParameterType1).Channel5 = (_GenParameters[k] as DtGenEnum).ValueInt16;

                            myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                            (PIDGroup3ParameterItems[_ID] as GeneralParameterType1).Channel6 = (_GenParameters[k] as DtGenEnum).ValueInt16;

                            myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                            (PIDGroup3ParameterItems[_ID] as GeneralParameterType1).Channel7 = (_GenParameters[k] as DtGenEnum).ValueInt16;

                            myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                            (PIDGroup3ParameterItems[_ID] as GeneralParameterType1).Channel8 = (_GenParameters[k] as DtGenEnum).ValueInt16;
                            break;
                    }
                    // The row index moves only for visible parameters.
                    _ID = _ID + 1;
                }
            }

            // Online mode is restored only when monitoring switched the port to Buffered above.
            if (MonitorStatus)
            {
                myPort.ConnectMode = ConnectMode.Online;
            }
            // Forced full collection after each group 3 refresh.
            GC.Collect();
        }

        /// <summary>
        /// Fills PositionParameterItems from the Position category. Each visible parameter must be
        /// a DtGenInteger and each row a GeneralParameterType2, or a cast below yields null and
        /// throws. Each channel's value is read as a packed byte: the high hex digit is shown as a
        /// number and the low hex digit plus one as a channel.
        /// </summary>
        public void UpdatePositionPageControllerContent()
        {
            // Only one window is read here; there is no 0xB8 read as in the PID pages.
            if (MonitorStatus)
            {
                // Window 0x190 to 0x1D0. For SelectedStation2 = 1 with ReadLength = 16, the reads
                // start at 0x1190, 0x11A0, 0x11B0 and 0x11C0.
                for (int i = 0x190; i < 0x1D0; i += ReadLength)
                {
                    myPort.MultiRead((SelectedStation2 * 0x1000) + i, ReadLength);
                }
                // Buffered mode is set after the position window is read, before any parameter
                // values are taken.
                myPort.ConnectMode = ConnectMode.Buffered;
            }

            // Row order of PositionParameterItems follows the visible parameters of this category.
            // No Control_mode flags are set on this page.
            ListS<IGenParameter> _GenParameters = myPort.Category["Position"].Parameters;
            int _ID = 0;
            for (int k = 0; k < _GenParameters.Count; k++)
            {
                if (_GenParameters[k].Visibility != DtGenVisibility.Invisible)
                {
                    // Selects channel 0 before the value read, so the decoded text goes to
                    // Channel1.
                    myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                    // _str is reused for all eight channels of the row and reassigned before each
                    // use.
                    string _str = "";
                    // X2 gives uppercase hex with at least two digits: 0x23 becomes "23" and 10
                    // becomes "0A". Values above 0xFF give three or four digits, and negative
                    // values give four; for example, -1 becomes "FFFF", which matches neither
                    // check below.
                    _str = string.Format("{0:X2}", (_GenParameters[k] as DtGenInteger).ValueInt16);
                    // Exactly "FF" is shown as "0" with no channel part. The "00" case that
                    // follows gives "0-CH1", the same text the general branch would produce for 0.
                    if (_str == "FF")
                    {
                        (PositionParameterItems[_ID] as GeneralParameterType2).Channel1 = "0";
                    }
                    else if (_str == "00")
                    {
                        (PositionParameterItems[_ID] as GeneralParameterType2).Channel1 = "0-CH1";
                    }
                    else
                    {
                        // General branch: the first hex digit becomes the number, and the second
                        // digit plus one becomes the channel. "23" gives "2-CH4", "0A" gives
                        // "0-CH11", and "FFFF" gives "15-CH16", because only the first two digits
                        // are used.
                        short _sht = 0;
                        // The first character is always a hex digit from X2, so TryParse succeeds
                        // and _sht holds 0 to 15.
                        Int16.TryParse(_str.Substring(0, 1), System.Globalization.NumberStyles.HexNumber, null, out _sht);
                        (PositionParameterItems[_ID] as GeneralParameterType2).Channel1 = _sht.ToString() + "-CH" + (int.Parse(_str.Substring(1, 1), System.Globalization.NumberStyles.HexNumber) + 1).ToString();
                    }

                    // Channel index 1 feeds Channel2 with the same decoding. Each block reformats
                    // _str after its own selector write.
                    myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                    _str = string.Format("{0:X2}", (_GenParameters[k] as DtGenInteger).ValueInt16);
                    if (_str == "FF")
                    {
                        (PositionParameterItems[_ID] as GeneralParameterType2).Channel2 = "0";
                    }
                    else if (_str == "00")
                    {
                        (PositionParameterItems[_ID] as GeneralParameterType2).Channel2 = "0-CH1";
                    }
                    else
                    {
                        short _sht = 0;
                        Int16.TryParse(_str.Substring(0, 1), System.Globalization.NumberStyles.HexNumber, null, out _sht);
                        (PositionParameterItems[_ID] as GeneralParameterType2).Channel2 = _sht.ToString() + "-CH" + (int.Parse(_str.Substring(1, 1), System.Globalization.NumberStyles.HexNumber) + 1).ToString();
                    }

                    // Index 2 to Channel3, decoded as above.
                    myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                    _str = string.Format("{0:X2}", (_GenParameters[k] as DtGenInteger).ValueInt16);
                    if (_str == "FF")
                    {
                        (PositionParameterItems[_ID] as GeneralParameterType2).Channel3 = "0";
                    }
                    else if (_str == "00")
                    {
                        (PositionParameterItems[_ID] as GeneralParameterType2).Channel3 = "0-CH1";
                    }
                    else
                    {
                        short _sht = 0;
                        Int16.TryParse(_str.Substring(0, 1), System.Globalization.NumberStyles.HexNumber, null, out _sht);
                        (PositionParameterItems[_ID] as GeneralParameterType2).Channel3 = _sht.ToString() + "-CH" + (int.Parse(_str.Substring(1, 1), System.Globalization.NumberStyles.HexNumber) + 1).ToString();
                    }

                    // Index 3 to Channel4, decoded as above.
                    myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                    _str = string.Format("{0:X2}", (_GenParameters[k] as DtGenInteger).ValueInt16);
                    if (_str == "FF")
                    {
                        (PositionParameterItems[_ID] as GeneralParameterType2).Channel4 = "0";
                    }
                    else if (_str == "00")
                    {
                        (PositionParameterItems[_ID] as GeneralParameterType2).Channel4 = "0-CH1";
                    }
                    else
                    {
                        short _sht = 0;
                        Int16.TryParse(_str.Substring(0, 1), System.Globalization.NumberStyles.HexNumber, null, out _sht);
                        (PositionParameterItems[_ID] as GeneralParameterType2).Channel4 = _sht.ToString() + "-CH" + (int.Parse(_str.Substring(1, 1), System.Globalization.NumberStyles.HexNumber) + 1).ToString();
                    }

                    // Index 4 to Channel5, decoded as above.
                    myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                    _str = string.Format("{0:X2}", (_GenParameters[k] as DtGenInteger).ValueInt16);
                    if (_str == "FF")
                    {
                        (PositionParameterItems[_ID] as GeneralParameterType2).Channel5 = "0";
                    }
                    else if (_str == "00")
                    {
                        (PositionParameterItems[_ID] as GeneralParameterType2).Channel5 = "0-CH1";
                    }
                    else
                    {
                        short _sht = 0;
                        Int16.TryParse(_str.Substring(0, 1), System.Globalization.NumberStyles.HexNumber, null, out _sht);
                        (PositionParameterItems[_ID] as GeneralParameterType2).Channel5 = _sht.ToString() + "-CH" + (int.Parse(_str.Substring(1, 1), System.Globalization.NumberStyles.HexNumber) + 1).ToString();
                    }

                    // Index 5 to Channel6, decoded as above.
                    myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                    _str = string.Format("{0:X2}", (_GenParameters[k] as DtGenInteger).ValueInt16);
                    if (_str == "FF")
                    {
                        (PositionParameterItems[_ID] as GeneralParameterType2).Channel6 = "0";
                    }
                    else if (_str == "00")
                    {
                        (PositionParameterItems[_ID] as GeneralParameterType2).Channel6 = "0-CH1";
                    }
                    else
                    {
                        short _sht = 0;
                        Int16.TryParse(_str.Substring(0, 1), System.Globalization.NumberStyles.HexNumber, null, out _sht);
                        (PositionParameterItems[_ID] as GeneralParameterType2).Channel6 = _sht.ToString() + "-CH" + (int.Parse(_str.Substring(1, 1), System.Globalization.NumberStyles.HexNumber) + 1).ToString();
                    }

                    // Index 6 to Channel7, decoded as above.
                    myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                    _str = string.Format("{0:X2}", (_GenParameters[k] as DtGenInteger).ValueInt16);
                    if (_str == "FF")
                    {
                        (PositionParameterItems[_ID] as GeneralParameterType2).Channel7 = "0";
                    }
                    else if (_str == "00")
                    {
                        (PositionParameterItems[_ID] as GeneralParameterType2).Channel7 = "0-CH1";
                    }
                    else
                    {
                        short _sht = 0;
                        Int16.TryParse(_str.Substring(0, 1), System.Globalization.NumberStyles.HexNumber, null, out _sht);
                        (PositionParameterItems[_ID] as GeneralParameterType2).Channel7 = _sht.ToString() + "-CH" + (int.Parse(_str.Substring(1, 1), System.Globalization.NumberStyles.HexNumber) + 1).ToString();
                    }

                    // Index 7 to Channel8. This is the last selector write for the row, leaving
                    // the selector at 7.
                    myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                    _str = string.Format("{0:X2}", (_GenParameters[k] as DtGenInteger).ValueInt16);
                    if (_str == "FF")
                    {
                        (PositionParameterItems[_ID] as GeneralParameterType2).Channel8 = "0";
                    }
                    else if (_str == "00")
                    {
                        (PositionParameterItems[_ID] as GeneralParameterType2).Channel8 = "0-CH1";
                    }
                    else
                    {
                        short _sht = 0;
                        Int16.TryParse(_str.Substring(0, 1), System.Globalization.NumberStyles.HexNumber, null, out _sht);
                        (PositionParameterItems[_ID] as GeneralParameterType2).Channel8 = _sht.ToString() + "-CH" + (int.Parse(_str.Substring(1, 1), System.Globalization.NumberStyles.HexNumber) + 1).ToString();
                    }


                    // The row index advances once per visible parameter, after all eight channels
                    // are written.
                    _ID = _ID + 1;
                }
            }

            // Online mode is restored only when monitoring switched the port to Buffered. An
            // exception in the loop skips this.
            if (MonitorStatus)
            {
                myPort.ConnectMode = ConnectMode.Online;
            }
            // Forced full collection after each position refresh, whether or not monitoring was
            // on.
            GC.Collect();
        }
    }
}
