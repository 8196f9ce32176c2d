/*
 * Refreshes the controller settings on the control page from the device behind myPort. When
 * MonitorStatus is set, it first pulls fixed address blocks for the selected station with
 * MultiRead and switches the port to Buffered. It then walks the visible parameters of the
 * "Control" category, stepping Channel_Selector through 0 to 7 to set eight per-channel enable
 * flags from mode enums and to copy eight per-channel values into ControlParameterItems. Parameter
 * index 18 is handled apart and fills only the first channel of Control2ParameterItems. The port
 * returns to Online under a second MonitorStatus check, and every call ends with a forced garbage
 * collection.
 */
using System;
using DtmGenApiDotNet;



namespace FENVELIX.ViewModels
{
    public partial class Presenter : ObservableObject
    {
        /// <summary>
        /// Expects myPort to expose the "Control" category and the Channel_Selector, Control_mode,
        /// Auto_Manual_mode, OUT1_heat_cool and OUT2_heat_cool enums. ControlParameterItems must
        /// hold one row per visible parameter other than index 18, in category order, with a
        /// concrete type matching each parameter's type. Rows are written in place and nothing is
        /// returned.
        /// </summary>
        public void UpdateControlPageControllerContent()
        {
            // When MonitorStatus is false, no block reads run and ConnectMode is not touched, so
            // the parameter reads below go through whatever mode the port already has.
            if (MonitorStatus)
            {
                // Each station's addresses start at SelectedStation2 * 4096. For station 2 the
                // base is 8192, and this reads length 8 from 8192.
                myPort.MultiRead(SelectedStation2 * 4096, 8);
                // Covers the 256 addresses from offset 184 in chunks of ReadLength, which must be
                // positive or the loop never ends. When 256 is not a multiple of ReadLength, the
                // last chunk runs past offset 439: with ReadLength 100 the reads start at 184, 284
                // and 384, and the last one ends at 483.
                for (int pindex = 184; pindex < 184 + 256; pindex += ReadLength)
                {
                    // The chunk's absolute address is the station base plus its offset, so station
                    // 1 and pindex 284 give 4380.
                    myPort.MultiRead(SelectedStation2 * 4096 + pindex, ReadLength);
                }
				// Same chunking over 128 addresses from offset 737. With ReadLength 100 the reads
				// start at 737 and 837, and the second ends at 936.
				for (int pindex = 737; pindex < 737 + 128; pindex += ReadLength)
                {
                    myPort.MultiRead(SelectedStation2 * 4096 + pindex, ReadLength);
                }
				// A fixed block of 16 from offset 1000, read in one call rather than in ReadLength
				// chunks.
				myPort.MultiRead(SelectedStation2 * 4096 + 1000, 16);
				// Offset 486 lies outside the 184 to 439 range read above, so it gets its own read
				// of length 1.
				myPort.MultiRead(SelectedStation2 * 4096 + 486, 1);
				// The switch to Buffered comes after the raw block reads. It stays in effect while
				// parameters are read below and is switched back to Online only at the end, and
				// only when MonitorStatus is true.
				myPort.ConnectMode = DtmGenApiDotNet.ConnectMode.Buffered;
            }

			// Row index into ControlParameterItems. It advances only for visible parameters other
			// than index 18, so rows are packed: if parameters 0 to 2 are visible and 3 is
			// invisible, parameter 4 fills row 3.
			int item_pindex = 0;
			// The order of this collection decides which row each parameter lands in, so it has to
			// match the order in which ControlParameterItems was built.
			var Parameters = this.myPort.Category["Control"].Parameters;
			for (int pindex = 0; pindex < Parameters.Count; pindex++)
			{
				// Invisible parameters get no row, no enable flags and no reads.
				if (Parameters[pindex].Visibility != BelneNex.GenICam.DtGenVisibility.Invisible)
				{
                    // Index 18 is matched by raw position in the category, not by row, so it stays
                    // the same parameter however many earlier ones are invisible. It writes to
                    // Control2ParameterItems[0], since pindex - 18 is always 0 here, and it sets
                    // no enable flags.
                    if (pindex == 18)
                    {
                        // Types other than Integer, Float and Enum fall through with nothing
                        // written.
                        switch (Parameters[pindex].Type)
                        {
                            case BelneNex.GenICam.DtGenType.Integer:
                                // Only channel 0 is selected for this parameter, so only Channel1
                                // of its row is filled.
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                                ((GeneralParameterType2)Control2ParameterItems[pindex - 18]).Channel1 = ((BelneNex.GenICam.DtGenInteger)(Parameters[pindex])).ValueInt16.ToString();
                                break;
                            case BelneNex.GenICam.DtGenType.Float:
                                // The float is shown with one decimal, the same format the main
                                // rows use below.
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                                ((GeneralParameterType2)Control2ParameterItems[pindex - 18]).Channel1 = ((BelneNex.GenICam.DtGenFloat)(Parameters[pindex])).ValueSingle.ToString("0.0");
                                break;
                            case BelneNex.GenICam.DtGenType.Enum:
                                // The enum is reduced to 0 or 1: a value of 0 stays 0, and any
                                // other value, such as 3, becomes 1. The row must be
                                // GeneralParameterType1 here and GeneralParameterType2 for the
                                // other two types, or the cast throws InvalidCastException.
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                                ((GeneralParameterType1)Control2ParameterItems[pindex - 18]).Channel1 = ((BelneNex.GenICam.DtGenEnum)(Parameters[pindex])).ValueInt16 == 0 ? 0 : 1;
                                break;
                        }
                        // Skips the item_pindex increment below, so index 18 takes no row in
                        // ControlParameterItems. With all earlier parameters visible, parameter 19
                        // fills the row right after parameter 17's.
                        continue;
                    }
					else
                    {
                        // Each of the eight enable blocks writes Channel_Selector first and then
                        // reads the mode enums, so a channel's flag depends only on values read
                        // after its own selector write. Selector 0 feeds Ch1_IsEnabled.
                        this.myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                        // The checks run in order and the first match wins. A name disables the
                        // channel in five cases: group 1 with Control_mode 1; group 2 with
                        // Auto_Manual_mode 0; group 3 with Control_mode 1 or equal heat_cool
                        // values; group 4 with Auto_Manual_mode 1 or equal heat_cool values; group
                        // 5 with Control_mode not 1. Because && short-circuits, a mode enum is
                        // read only for groups the name belongs to.
                        if (Is_In_pSelectedGroup1(Parameters[pindex].Name) && this.myPort.Enum["Control_mode"].ValueInt32 == 1)
                        {
                            ControlParameterItems[item_pindex].Ch1_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup2(Parameters[pindex].Name) && this.myPort.Enum["Auto_Manual_mode"].ValueInt32 == 0)
                        {
                            // Reached only when the group 1 rule did not apply, either because the
                            // name is outside group 1 or because Control_mode is not 1. A name in
                            // several groups is therefore tested against each in turn.
                            ControlParameterItems[item_pindex].Ch1_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup3(Parameters[pindex].Name)
                                 && ((this.myPort.Enum["Control_mode"].ValueInt32 == 1) || (this.myPort.Enum["OUT1_heat_cool"].ValueInt32 == this.myPort.Enum["OUT2_heat_cool"].ValueInt32)))
                        {
                            // Group 3 is disabled even when Control_mode is 0 if the two outputs
                            // match. With OUT1_heat_cool and OUT2_heat_cool both 0, the channel is
                            // off.
                            ControlParameterItems[item_pindex].Ch1_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup4(Parameters[pindex].Name)
                                 && ((this.myPort.Enum["Auto_Manual_mode"].ValueInt32 == 1) || (this.myPort.Enum["OUT1_heat_cool"].ValueInt32 == this.myPort.Enum["OUT2_heat_cool"].ValueInt32)))
                        {
                            // Group 4 mirrors group 3 on Auto_Manual_mode, but turns off at the
                            // value opposite to group 2's: group 2 turns off at 0, group 4 at 1.
                            ControlParameterItems[item_pindex].Ch1_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup5(Parameters[pindex].Name) && (this.myPort.Enum["Control_mode"].ValueInt32 != 1))
                        {
                            // Group 5 is the inverse of group 1's test, so its channel stays on
                            // only when Control_mode is 1.
                            ControlParameterItems[item_pindex].Ch1_IsEnabled = false;
                        }
                        else
                        {
                            // Reached only when no group rule matched. Both branches write the
                            // flag on every pass, so a value left from an earlier refresh is
                            // always replaced.
                            ControlParameterItems[item_pindex].Ch1_IsEnabled = true;
                        }
                        
                        // Selector 1 feeds Ch2_IsEnabled with the same rule chain, and the mode
                        // enums are read again after the selector changes.
                        this.myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                        if (Is_In_pSelectedGroup1(Parameters[pindex].Name) && this.myPort.Enum["Control_mode"].ValueInt32 == 1)
                        {
                            ControlParameterItems[item_pindex].Ch2_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup2(Parameters[pindex].Name) && this.myPort.Enum["Auto_Manual_mode"].ValueInt32 == 0)
                        {
                            ControlParameterItems[item_pindex].Ch2_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup3(Parameters[pindex].Name)
                                 && ((this.myPort.Enum["Control_mode"].ValueInt32 == 1) || (this.myPort.Enum["OUT1_heat_cool"].ValueInt32 == this.myPort.Enum["OUT2_heat_cool"].ValueInt32)))
                        {
                            ControlParameterItems[item_pindex].Ch2_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup4(Parameters[pindex].Name)
                                 && ((this.myPort.Enum["Auto_Manual_mode"].ValueInt32 == 1) || (this.myPort.Enum["OUT1_heat_cool"].ValueInt32 == this.myPort.Enum["OUT2_heat_cool"].ValueInt32)))
                        {
                            ControlParameterItems[item_pindex].Ch2_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup5(Parameters[pindex].Name) && (this.myPort.Enum["Control_mode"].ValueInt32 != 1))
                        {
                            ControlParameterItems[item_pindex].Ch2_IsEnabled = false;
                        }
                        else
                        {
                            ControlParameterItems[item_pindex].Ch2_IsEnabled = true;
                        }

                        // Selector 2 feeds Ch3_IsEnabled. In every block the selector value is one
                        // below the channel number, running from 0 for Ch1 up to 7 for Ch8.
                        this.myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                        if (Is_In_pSelectedGroup1(Parameters[pindex].Name) && this.myPort.Enum["Control_mode"].ValueInt32 == 1)
                        {
                            ControlParameterItems[item_pindex].Ch3_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup2(Parameters[pindex].Name) && this.myPort.Enum["Auto_Manual_mode"].ValueInt32 == 0)
                        {
                            ControlParameterItems[item_pindex].Ch3_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup3(Parameters[pindex].Name)
                                 && ((this.myPort.Enum["Control_mode"].ValueInt32 == 1) || (this.myPort.Enum["OUT1_heat_cool"].ValueInt32 == this.myPort.Enum["OUT2_heat_cool"].ValueInt32)))
                        {
                            ControlParameterItems[item_pindex].Ch3_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup4(Parameters[pindex].Name)
                                 && ((this.myPort.Enum["Auto_Manual_mode"].ValueInt32 == 1) || (this.myPort.Enum["OUT1_heat_cool"].ValueInt32 == this.myPort.Enum["OUT2_heat_cool"].ValueInt32)))
                        {
                            ControlParameterItems[item_pindex].Ch3_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup5(Parameters[pindex].Name) && (this.myPort.Enum["Control_mode"].ValueInt32 != 1))
                        {
                            ControlParameterItems[item_pindex].Ch3_IsEnabled = false;
                        }
                        else
                        {
                            ControlParameterItems[item_pindex].Ch3_IsEnabled = true;
                        }

                        // Selector 3 feeds Ch4_IsEnabled. Each block repeats the full rule chain
                        // for its own flag, so a change to the rules has to be made in all eight
                        // blocks alike.
                        this.myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                        if (Is_In_pSelectedGroup1(Parameters[pindex].Name) && this.myPort.Enum["Control_mode"].ValueInt32 == 1)
                        {
                            ControlParameterItems[item_pindex].Ch4_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup2(Parameters[pindex].Name) && this.myPort.Enum["Auto_Manual_mode"].ValueInt32 == 0)
                        {
                            ControlParameterItems[item_pindex].Ch4_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup3(Parameters[pindex].Name)
                                 && ((this.myPort.Enum["Control_mode"].ValueInt32 == 1) || (this.myPort.Enum["OUT1_heat_cool"].ValueInt32 == this.myPort.Enum["OUT2_heat_cool"].ValueInt32)))
                        {
                            ControlParameterItems[item_pindex].Ch4_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup4(Parameters[pindex].Name)
                                 && ((this.myPort.Enum["Auto_Manual_mode"].ValueInt32 == 1) || (this.myPort.Enum["OUT1_heat_cool"].ValueInt32 == this.myPort.Enum["OUT2_heat_cool"].ValueInt32)))
                        {
                            ControlParameterItems[item_pindex].Ch4_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup5(Parameters[pindex].Name) && (this.myPort.Enum["Control_mode"].ValueInt32 != 1))
                        {
                            ControlParameterItems[item_pindex].Ch4_IsEnabled = false;
                        }
                        else
                        {
                            ControlParameterItems[item_pindex].Ch4_IsEnabled = true;
                        }

                        // Selector 4 feeds Ch5_IsEnabled. Worked case: with Control_mode 0,
                        // Auto_Manual_mode 1 and heat_cool values 0 and 1, a name found only in
                        // group 1, 2 or 3 stays enabled, while one found only in group 4 or 5 is
                        // disabled.
                        this.myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                        if (Is_In_pSelectedGroup1(Parameters[pindex].Name) && this.myPort.Enum["Control_mode"].ValueInt32 == 1)
                        {
                            ControlParameterItems[item_pindex].Ch5_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup2(Parameters[pindex].Name) && this.myPort.Enum["Auto_Manual_mode"].ValueInt32 == 0)
                        {
                            ControlParameterItems[item_pindex].Ch5_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup3(Parameters[pindex].Name)
                                 && ((this.myPort.Enum["Control_mode"].ValueInt32 == 1) || (this.myPort.Enum["OUT1_heat_cool"].ValueInt32 == this.myPort.Enum["OUT2_heat_cool"].ValueInt32)))
                        {
                            ControlParameterItems[item_pindex].Ch5_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup4(Parameters[pindex].Name)
                                 && ((this.myPort.Enum["Auto_Manual_mode"].ValueInt32 == 1) || (this.myPort.Enum["OUT1_heat_cool"].ValueInt32 == this.myPort.Enum["OUT2_heat_cool"].ValueInt32)))
                        {
                            ControlParameterItems[item_pindex].Ch5_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup5(Parameters[pindex].Name) && (this.myPort.Enum["Control_mode"].ValueInt32 != 1))
                        {
                            ControlParameterItems[item_pindex].Ch5_IsEnabled = false;
                        }
                        else
                        {
                            ControlParameterItems[item_pindex].Ch5_IsEnabled = true;
                        }

                        // Selector 5 feeds Ch6_IsEnabled. With Control_mode 1, a name found only
                        // in group 1 or 3 is disabled, while a name found only in group 5 is
                        // enabled.
                        this.myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                        if (Is_In_pSelectedGroup1(Parameters[pindex].Name) && this.myPort.Enum["Control_mode"].ValueInt32 == 1)
                        {
                            ControlParameterItems[item_pindex].Ch6_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup2(Parameters[pindex].Name) && this.myPort.Enum["Auto_Manual_mode"].ValueInt32 == 0)
                        {
                            ControlParameterItems[item_pindex].Ch6_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup3(Parameters[pindex].Name)
                                 && ((this.myPort.Enum["Control_mode"].ValueInt32 == 1) || (this.myPort.Enum["OUT1_heat_cool"].ValueInt32 == this.myPort.Enum["OUT2_heat_cool"].ValueInt32)))
                        {
                            ControlParameterItems[item_pindex].Ch6_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup4(Parameters[pindex].Name)
                                 && ((this.myPort.Enum["Auto_Manual_mode"].ValueInt32 == 1) || (this.myPort.Enum["OUT1_heat_cool"].ValueInt32 == this.myPort.Enum["OUT2_heat_cool"].ValueInt32)))
                        {
                            ControlParameterItems[item_pindex].Ch6_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup5(Parameters[pindex].Name) && (this.myPort.Enum["Control_mode"].ValueInt32 != 1))
                        {
                            ControlParameterItems[item_pindex].Ch6_IsEnabled = false;
                        }
                        else
                        {
                            ControlParameterItems[item_pindex].Ch6_IsEnabled = true;
                        }

                        // Selector 6 feeds Ch7_IsEnabled. A name for which all five group tests
                        // return false reaches the final else and is enabled whatever the modes
                        // are.
                        this.myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                        if (Is_In_pSelectedGroup1(Parameters[pindex].Name) && this.myPort.Enum["Control_mode"].ValueInt32 == 1)
                        {
                            ControlParameterItems[item_pindex].Ch7_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup2(Parameters[pindex].Name) && this.myPort.Enum["Auto_Manual_mode"].ValueInt32 == 0)
                        {
                            ControlParameterItems[item_pindex].Ch7_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup3(Parameters[pindex].Name)
                                 && ((this.myPort.Enum["Control_mode"].ValueInt32 == 1) || (this.myPort.Enum["OUT1_heat_cool"].ValueInt32 == this.myPort.Enum["OUT2_heat_cool"].ValueInt32)))
                        {
                            ControlParameterItems[item_pindex].Ch7_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup4(Parameters[pindex].Name)
                                 && ((this.myPort.Enum["Auto_Manual_mode"].ValueInt32 == 1) || (this.myPort.Enum["OUT1_heat_cool"].ValueInt32 == this.myPort.Enum["OUT2_heat_cool"].ValueInt32)))
                        {
                            ControlParameterItems[item_pindex].Ch7_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup5(Parameters[pindex].Name) && (this.myPort.Enum["Control_mode"].ValueInt32 != 1))
                        {
                            ControlParameterItems[item_pindex].Ch7_IsEnabled = false;
                        }
                        else
                        {
                            ControlParameterItems[item_pindex].Ch7_IsEnabled = true;
                        }

                        // Selector 7 feeds Ch8_IsEnabled, and the selector stays at 7 until the
                        // value copy below resets it.
                        this.myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                        if (Is_In_pSelectedGroup1(Parameters[pindex].Name) && this.myPort.Enum["Control_mode"].ValueInt32 == 1)
                        {
                            ControlParameterItems[item_pindex].Ch8_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup2(Parameters[pindex].Name) && this.myPort.Enum["Auto_Manual_mode"].ValueInt32 == 0)
                        {
                            ControlParameterItems[item_pindex].Ch8_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup3(Parameters[pindex].Name)
                                 && ((this.myPort.Enum["Control_mode"].ValueInt32 == 1) || (this.myPort.Enum["OUT1_heat_cool"].ValueInt32 == this.myPort.Enum["OUT2_heat_cool"].ValueInt32)))
                        {
                            ControlParameterItems[item_pindex].Ch8_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup4(Parameters[pindex].Name)
                                 && ((this.myPort.Enum["Auto_Manual_mode"].ValueInt32 == 1) || (this.myPort.Enum["OUT1_heat_cool"].ValueInt32 == this.myPort.Enum["OUT2_heat_cool"].ValueInt32)))
                        {
                            ControlParameterItems[item_pindex].Ch8_IsEnabled = false;
                        }
                        else if (Is_In_pSelectedGroup5(Parameters[pindex].Name) && (this.myPort.Enum["Control_mode"].ValueInt32 != 1))
                        {
                            ControlParameterItems[item_pindex].Ch8_IsEnabled = false;
                        }
                        else
                        {
                            ControlParameterItems[item_pindex].Ch8_IsEnabled = true;
                        }


                        // Values are copied only after all eight flags are set. Each case walks
                        // the selector from 0 to 7 again, so every ChannelN is read with selector
                        // N-1 in place.
                        switch (Parameters[pindex].Type)
                        {
                            
                            // Integer rows must be GeneralParameterType2. The value is read as
                            // ValueInt16 and stored as plain decimal text, so -12 becomes "-12".
                            case BelneNex.GenICam.DtGenType.Integer:
                                // Reset to 0 first because the last enable block left the selector
                                // at 7; without it, Channel1 would receive channel 8's value.
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 0;
								((GeneralParameterType2)ControlParameterItems[item_pindex]).Channel1 = ((BelneNex.GenICam.DtGenInteger)(Parameters[pindex])).ValueInt16.ToString();
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 1;
								((GeneralParameterType2)ControlParameterItems[item_pindex]).Channel2 = ((BelneNex.GenICam.DtGenInteger)(Parameters[pindex])).ValueInt16.ToString();
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 2;
								((GeneralParameterType2)ControlParameterItems[item_pindex]).Channel3 = ((BelneNex.GenICam.DtGenInteger)(Parameters[pindex])).ValueInt16.ToString();
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 3;
								((GeneralParameterType2)ControlParameterItems[item_pindex]).Channel4 = ((BelneNex.GenICam.DtGenInteger)(Parameters[pindex])).ValueInt16.ToString();
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 4;
								((GeneralParameterType2)ControlParameterItems[item_pindex]).Channel5 = ((BelneNex.GenICam.DtGenInteger)(Parameters[pindex])).ValueInt16.ToString();
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 5;
								((GeneralParameterType2)ControlParameterItems[item_pindex]).Channel6 = ((BelneNex.GenICam.DtGenInteger)(Parameters[pindex])).ValueInt16.ToString();
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 6;
								((GeneralParameterType2)ControlParameterItems[item_pindex]).Channel7 = ((BelneNex.GenICam.DtGenInteger)(Parameters[pindex])).ValueInt16.ToString();
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 7;
								((GeneralParameterType2)ControlParameterItems[item_pindex]).Channel8 = ((BelneNex.GenICam.DtGenInteger)(Parameters[pindex])).ValueInt16.ToString();
                                break;
                            // Float rows must also be GeneralParameterType2. The "0.0" format
                            // keeps one decimal with rounding, so 21.46 shows as "21.5" and 0.04
                            // as "0.0", and the decimal separator comes from the current culture.
                            case BelneNex.GenICam.DtGenType.Float:
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 0;
								((GeneralParameterType2)ControlParameterItems[item_pindex]).Channel1 = ((BelneNex.GenICam.DtGenFloat)(Parameters[pindex])).ValueSingle.ToString("0.0");
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                            	((GeneralParameterType2)ControlParameterItems[item_pindex]).Channel2 = ((BelneNex.GenICam.DtGenFloat)(Parameters[pindex])).ValueSingle.ToString("0.0");
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                                ((GeneralParameterType2)ControlParameterItems[item_pindex]).Channel3 = ((BelneNex.GenICam.DtGenFloat)(Parameters[pindex])).ValueSingle.ToString("0.0");
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                                ((GeneralParameterType2)ControlParameterItems[item_pindex]).Channel4 = ((BelneNex.GenICam.DtGenFloat)(Parameters[pindex])).ValueSingle.ToString("0.0");
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                                ((GeneralParameterType2)ControlParameterItems[item_pindex]).Channel5 = ((BelneNex.GenICam.DtGenFloat)(Parameters[pindex])).ValueSingle.ToString("0.0");
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                                ((GeneralParameterType2)ControlParameterItems[item_pindex]).Channel6 = ((BelneNex.GenICam.DtGenFloat)(Parameters[pindex])).ValueSingle.ToString("0.0");
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                                ((GeneralParameterType2)ControlParameterItems[item_pindex]).Channel7 = ((BelneNex.GenICam.DtGenFloat)(Parameters[pindex])).ValueSingle.ToString("0.0");
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                                ((GeneralParameterType2)ControlParameterItems[item_pindex]).Channel8 = ((BelneNex.GenICam.DtGenFloat)(Parameters[pindex])).ValueSingle.ToString("0.0");
                                break;
                            // Enum rows must be GeneralParameterType1 and keep the raw ValueInt16
                            // index, unlike index 18 above, which reduces its enum to 0 or 1.
                            case BelneNex.GenICam.DtGenType.Enum:
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                                ((GeneralParameterType1)ControlParameterItems[item_pindex]).Channel1 = ((BelneNex.GenICam.DtGenEnum)(Parameters[pindex])).ValueInt16;
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                                ((GeneralParameterType1)ControlParameterItems[item_pindex]).Channel2 = ((BelneNex.GenICam.DtGenEnum)(Parameters[pindex])).ValueInt16;
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                                ((GeneralParameterType1)ControlParameterItems[item_pindex]).Channel3 = ((BelneNex.GenICam.DtGenEnum)(Parameters[pindex])).ValueInt16;
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                                ((GeneralParameterType1)ControlParameterItems[item_pindex]).Channel4 = ((BelneNex.GenICam.DtGenEnum)(Parameters[pindex])).ValueInt16;
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                                ((GeneralParameterType1)ControlParameterItems[item_pindex]).Channel5 = ((BelneNex.GenICam.DtGenEnum)(Parameters[pindex])).ValueInt16;
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                                ((GeneralParameterType1)ControlParameterItems[item_pindex]).Channel6 = ((BelneNex.GenICam.DtGenEnum)(Parameters[pindex])).ValueInt16;
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                                ((GeneralParameterType1)ControlParameterItems[item_pindex]).Channel7 = ((BelneNex.GenICam.DtGenEnum)(Parameters[pindex])).ValueInt16;
                                this.myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                                ((GeneralParameterType1)ControlParameterItems[item_pindex]).Channel8 = ((BelneNex.GenICam.DtGenEnum)(Parameters[pindex])).ValueInt16;
                                break;
                        }
                        // Advances once per row whatever the type. A parameter of a type not
                        // handled above still uses a row, with its eight flags set and no values
                        // written.
                        item_pindex++;
                    }
				}
			}

			// Pairs with the Buffered switch at the top. This is checked against MonitorStatus a second
			// time, so if that value changes during the call the two steps can fall out of step.
			if (MonitorStatus)
			{
                // Channel_Selector is not reset here. It keeps the last value written in the loop,
                // which is 7 when an ordinary parameter was processed last.
                myPort.ConnectMode = DtmGenApiDotNet.ConnectMode.Online;
			}
            // GC.Collect with no arguments forces a blocking collection of all generations. It
            // runs on every call whether or not MonitorStatus was set, so its cost is part of each
            // refresh.
            GC.Collect();
		}
    }
}
