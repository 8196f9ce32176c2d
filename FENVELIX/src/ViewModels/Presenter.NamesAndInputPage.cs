/*
 * Fills the Presenter's label lists from numbered resource keys and refreshes the Input page from
 * the device parameter tree. SetFunctionName looks up each label through Rm and rebuilds every
 * list from scratch. UpdateInputPageControllerContent does several things in turn. When
 * MonitorStatus is true, it block-reads the selected station's register ranges and switches myPort
 * to Buffered. It then walks the "Input" category. For each visible parameter it writes a channel
 * index into Channel_Selector before reading the value, and copies up to eight per-channel values
 * into the view-model item at the matching position. Finally it returns the port to Online and
 * forces a garbage collection.
 */
using BelneNex.GenICam;
using DtmGenApiDotNet;
using System;

namespace FENVELIX.ViewModels
{
    public partial class Presenter : ObservableObject
    {
        #region Function Name
        /// <summary>
        /// Looks up every label by key through Rm and fills the label lists, so list position k
        /// holds the text for key number k+1, except where the numbering below skips keys. Each
        /// list is cleared before it is filled, so calling this again replaces the labels rather
        /// than appending duplicates.
        /// </summary>
        public void SetFunctionName()
        {
            // Ten input labels, InputName1 to InputName10, end up at indices 0 to 9.
            InputListChineseName.Clear();
            InputListChineseName.Add(Rm.GetString("InputName1"));
            InputListChineseName.Add(Rm.GetString("InputName2"));
            InputListChineseName.Add(Rm.GetString("InputName3"));
            InputListChineseName.Add(Rm.GetString("InputName4"));
            InputListChineseName.Add(Rm.GetString("InputName5"));
            InputListChineseName.Add(Rm.GetString("InputName6"));
            InputListChineseName.Add(Rm.GetString("InputName7"));
            InputListChineseName.Add(Rm.GetString("InputName8"));
            InputListChineseName.Add(Rm.GetString("InputName9"));
            InputListChineseName.Add(Rm.GetString("InputName10"));

            // Twelve output labels, OutputName1 to OutputName12, end up at indices 0 to 11.
            OutputListChineseName.Clear();
            OutputListChineseName.Add(Rm.GetString("OutputName1"));
            OutputListChineseName.Add(Rm.GetString("OutputName2"));
            OutputListChineseName.Add(Rm.GetString("OutputName3"));
            OutputListChineseName.Add(Rm.GetString("OutputName4"));
            OutputListChineseName.Add(Rm.GetString("OutputName5"));
            OutputListChineseName.Add(Rm.GetString("OutputName6"));
            OutputListChineseName.Add(Rm.GetString("OutputName7"));
            OutputListChineseName.Add(Rm.GetString("OutputName8"));
            OutputListChineseName.Add(Rm.GetString("OutputName9"));
            OutputListChineseName.Add(Rm.GetString("OutputName10"));
            OutputListChineseName.Add(Rm.GetString("OutputName11"));
            OutputListChineseName.Add(Rm.GetString("OutputName12"));

            // Nineteen control labels. Keys 1 to 14 fill indices 0 to 13, but the sequence then
            // jumps, so anything that maps a control number to a list index cannot simply subtract
            // one past index 13.
            ControlListChineseName.Clear();
            ControlListChineseName.Add(Rm.GetString("ControlName1"));
            ControlListChineseName.Add(Rm.GetString("ControlName2"));
            ControlListChineseName.Add(Rm.GetString("ControlName3"));
            ControlListChineseName.Add(Rm.GetString("ControlName4"));
            ControlListChineseName.Add(Rm.GetString("ControlName5"));
            ControlListChineseName.Add(Rm.GetString("ControlName6"));
            ControlListChineseName.Add(Rm.GetString("ControlName7"));
            ControlListChineseName.Add(Rm.GetString("ControlName8"));
            ControlListChineseName.Add(Rm.GetString("ControlName9"));
            ControlListChineseName.Add(Rm.GetString("ControlName10"));
            ControlListChineseName.Add(Rm.GetString("ControlName11"));
            ControlListChineseName.Add(Rm.GetString("ControlName12"));
            ControlListChineseName.Add(Rm.GetString("ControlName13"));
            ControlListChineseName.Add(Rm.GetString("ControlName14"));
            // ControlName15 is never requested, so index 14 holds ControlName16, index 15 holds
            // ControlName17 and index 16 holds ControlName18.
            ControlListChineseName.Add(Rm.GetString("ControlName16"));
            ControlListChineseName.Add(Rm.GetString("ControlName17"));
            ControlListChineseName.Add(Rm.GetString("ControlName18"));
            // ControlName19 is also skipped: index 17 holds ControlName20 and index 18, the last,
            // holds ControlName21.
            ControlListChineseName.Add(Rm.GetString("ControlName20"));
            ControlListChineseName.Add(Rm.GetString("ControlName21"));

            // Thirty alarm labels, AlarmName1 to AlarmName30, fill indices 0 to 29 with no gaps.
            AlarmListChineseName.Clear();
            AlarmListChineseName.Add(Rm.GetString("AlarmName1"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName2"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName3"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName4"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName5"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName6"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName7"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName8"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName9"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName10"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName11"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName12"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName13"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName14"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName15"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName16"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName17"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName18"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName19"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName20"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName21"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName22"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName23"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName24"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName25"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName26"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName27"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName28"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName29"));
            AlarmListChineseName.Add(Rm.GetString("AlarmName30"));

            // Twenty-five program labels, ProgramName1 to ProgramName25, fill indices 0 to 24.
            ProgramListChineseName.Clear();
            ProgramListChineseName.Add(Rm.GetString("ProgramName1"));
            ProgramListChineseName.Add(Rm.GetString("ProgramName2"));
            ProgramListChineseName.Add(Rm.GetString("ProgramName3"));
            ProgramListChineseName.Add(Rm.GetString("ProgramName4"));
            ProgramListChineseName.Add(Rm.GetString("ProgramName5"));
            ProgramListChineseName.Add(Rm.GetString("ProgramName6"));
            ProgramListChineseName.Add(Rm.GetString("ProgramName7"));
            ProgramListChineseName.Add(Rm.GetString("ProgramName8"));
            ProgramListChineseName.Add(Rm.GetString("ProgramName9"));
            ProgramListChineseName.Add(Rm.GetString("ProgramName10"));
            ProgramListChineseName.Add(Rm.GetString("ProgramName11"));
            ProgramListChineseName.Add(Rm.GetString("ProgramName12"));
            ProgramListChineseName.Add(Rm.GetString("ProgramName13"));
            ProgramListChineseName.Add(Rm.GetString("ProgramName14"));
            ProgramListChineseName.Add(Rm.GetString("ProgramName15"));
            ProgramListChineseName.Add(Rm.GetString("ProgramName16"));
            ProgramListChineseName.Add(Rm.GetString("ProgramName17"));
            ProgramListChineseName.Add(Rm.GetString("ProgramName18"));
            ProgramListChineseName.Add(Rm.GetString("ProgramName19"));
            ProgramListChineseName.Add(Rm.GetString("ProgramName20"));
            ProgramListChineseName.Add(Rm.GetString("ProgramName21"));
            ProgramListChineseName.Add(Rm.GetString("ProgramName22"));
            ProgramListChineseName.Add(Rm.GetString("ProgramName23"));
            ProgramListChineseName.Add(Rm.GetString("ProgramName24"));
            ProgramListChineseName.Add(Rm.GetString("ProgramName25"));

            // The four PID group lists each receive the same twelve keys, PIDGroupName1 to
            // PIDGroupName12, so index k holds the same text in all four lists.
            PIDGroup0ListChineseName.Clear();
            PIDGroup0ListChineseName.Add(Rm.GetString("PIDGroupName1"));
            PIDGroup0ListChineseName.Add(Rm.GetString("PIDGroupName2"));
            PIDGroup0ListChineseName.Add(Rm.GetString("PIDGroupName3"));
            PIDGroup0ListChineseName.Add(Rm.GetString("PIDGroupName4"));
            PIDGroup0ListChineseName.Add(Rm.GetString("PIDGroupName5"));
            PIDGroup0ListChineseName.Add(Rm.GetString("PIDGroupName6"));
            PIDGroup0ListChineseName.Add(Rm.GetString("PIDGroupName7"));
            PIDGroup0ListChineseName.Add(Rm.GetString("PIDGroupName8"));
            PIDGroup0ListChineseName.Add(Rm.GetString("PIDGroupName9"));
            PIDGroup0ListChineseName.Add(Rm.GetString("PIDGroupName10"));
            PIDGroup0ListChineseName.Add(Rm.GetString("PIDGroupName11"));
            PIDGroup0ListChineseName.Add(Rm.GetString("PIDGroupName12"));
            // Second of the four PID group lists, filled with the identical key sequence as the
            // first.
            PIDGroup1ListChineseName.Clear();
            PIDGroup1ListChineseName.Add(Rm.GetString("PIDGroupName1"));
            PIDGroup1ListChineseName.Add(Rm.GetString("PIDGroupName2"));
            PIDGroup1ListChineseName.Add(Rm.GetString("PIDGroupName3"));
            PIDGroup1ListChineseName.Add(Rm.GetString("PIDGroupName4"));
            PIDGroup1ListChineseName.Add(Rm.GetString("PIDGroupName5"));
            PIDGroup1ListChineseName.Add(Rm.GetString("PIDGroupName6"));
            PIDGroup1ListChineseName.Add(Rm.GetString("PIDGroupName7"));
            PIDGroup1ListChineseName.Add(Rm.GetString("PIDGroupName8"));
            PIDGroup1ListChineseName.Add(Rm.GetString("PIDGroupName9"));
            PIDGroup1ListChineseName.Add(Rm.GetString("PIDGroupName10"));
            PIDGroup1ListChineseName.Add(Rm.GetString("PIDGroupName11"));
            PIDGroup1ListChineseName.Add(Rm.GetString("PIDGroupName12"));
            // Third PID group list, same twelve keys in the same order.
            PIDGroup2ListChineseName.Clear();
            PIDGroup2ListChineseName.Add(Rm.GetString("PIDGroupName1"));
            PIDGroup2ListChineseName.Add(Rm.GetString("PIDGroupName2"));
            PIDGroup2ListChineseName.Add(Rm.GetString("PIDGroupName3"));
            PIDGroup2ListChineseName.Add(Rm.GetString("PIDGroupName4"));
            PIDGroup2ListChineseName.Add(Rm.GetString("PIDGroupName5"));
            PIDGroup2ListChineseName.Add(Rm.GetString("PIDGroupName6"));
            PIDGroup2ListChineseName.Add(Rm.GetString("PIDGroupName7"));
            PIDGroup2ListChineseName.Add(Rm.GetString("PIDGroupName8"));
            PIDGroup2ListChineseName.Add(Rm.GetString("PIDGroupName9"));
            PIDGroup2ListChineseName.Add(Rm.GetString("PIDGroupName10"));
            PIDGroup2ListChineseName.Add(Rm.GetString("PIDGroupName11"));
            PIDGroup2ListChineseName.Add(Rm.GetString("PIDGroupName12"));
            // Fourth PID group list, same twelve keys in the same order.
            PIDGroup3ListChineseName.Clear();
            PIDGroup3ListChineseName.Add(Rm.GetString("PIDGroupName1"));
            PIDGroup3ListChineseName.Add(Rm.GetString("PIDGroupName2"));
            PIDGroup3ListChineseName.Add(Rm.GetString("PIDGroupName3"));
            PIDGroup3ListChineseName.Add(Rm.GetString("PIDGroupName4"));
            PIDGroup3ListChineseName.Add(Rm.GetString("PIDGroupName5"));
            PIDGroup3ListChineseName.Add(Rm.GetString("PIDGroupName6"));
            PIDGroup3ListChineseName.Add(Rm.GetString("PIDGroupName7"));
            PIDGroup3ListChineseName.Add(Rm.GetString("PIDGroupName8"));
            PIDGroup3ListChineseName.Add(Rm.GetString("PIDGroupName9"));
            PIDGroup3ListChineseName.Add(Rm.GetString("PIDGroupName10"));
            PIDGroup3ListChineseName.Add(Rm.GetString("PIDGroupName11"));
            PIDGroup3ListChineseName.Add(Rm.GetString("PIDGroupName12"));

            // Eight position labels, PositionName1 to PositionName8, fill indices 0 to 7.
            PositionListChineseName.Clear();
            PositionListChineseName.Add(Rm.GetString("PositionName1"));
            PositionListChineseName.Add(Rm.GetString("PositionName2"));
            PositionListChineseName.Add(Rm.GetString("PositionName3"));
            PositionListChineseName.Add(Rm.GetString("PositionName4"));
            PositionListChineseName.Add(Rm.GetString("PositionName5"));
            PositionListChineseName.Add(Rm.GetString("PositionName6"));
            PositionListChineseName.Add(Rm.GetString("PositionName7"));
            PositionListChineseName.Add(Rm.GetString("PositionName8"));

            // Only two CT mode labels are loaded, at indices 0 and 1.
            CTModeListChineseName.Clear();
            CTModeListChineseName.Add(Rm.GetString("CTModeName1"));
            CTModeListChineseName.Add(Rm.GetString("CTModeName2"));
        }
        #endregion

        #region Input Category
        /// <summary>
        /// Refreshes the Input page view-model items from the "Input" category of myPort. The
        /// parameter's position in the category decides where its value goes. Position 0 goes into
        /// Input2ParameterItems[0]. Position i from 1 on goes into InputParameterItems[i - 1]. Each
        /// target item must be of the type its branch casts to, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public void UpdateInputPageControllerContent()
        {
            // Holds the parameter list of the "Input" category. Its indices are used directly as
            // positions in the item collections.
            ListS<IGenParameter> inputParameters;

            // The block reads and the Buffered switch happen only while monitoring. Otherwise the
            // parameter reads below run in whatever mode the port is already in.
            if (MonitorStatus)
            {
                // Reads registers from offset 0 up to below 70 in chunks of ReadLength. ReadLength
                // must be positive, since the loop only advances by it. With ReadLength 10 and
                // SelectedStation2 = 2, it issues seven reads starting at 0x2000, 0x200A, …
                // 0x203C. With ReadLength 16, the last read starts at offset 64 and runs to offset
                // 79.
                for (int i = 0; i < 70; i += ReadLength)
                    myPort.MultiRead(SelectedStation2 * 0x1000 + i, ReadLength);

                // Two further fixed windows are read past the first block. With station 2 these
                // are 8 registers at 0x2188, then 2 registers at 0x2258 on the next line.
                myPort.MultiRead(SelectedStation2 * 0x1000 + 0x188, 8);
                myPort.MultiRead(SelectedStation2 * 0x1000 + 0x258, 2);
                // Buffered is set only after all block reads finish, and is switched back to
                // Online at the end of this method; both steps must stay paired or later pages
                // keep reading in diff mode.
                myPort.ConnectMode = ConnectMode.Buffered;
            }

            // Looks the category up by the string "Input", so the name must match the device
            // description exactly.
            inputParameters = myPort.Category["Input"].Parameters;
            // The index keeps counting for invisible parameters too, so skipping one never shifts
            // later parameters onto the wrong item.
            for (int i = 0; i < inputParameters.Count; i++)
            {
                // Invisible parameters leave their item untouched, so its previous value stays on
                // the page.
                if (inputParameters[i].Visibility != DtGenVisibility.Invisible)
                {
                    // Dispatches on the parameter's data type. Each branch picks the item type it
                    // casts to and how the value is formatted.
                    switch (inputParameters[i].Type)
                    {
                        // Integer parameters: one bitmask parameter is split into eight 0/1 flags,
                        // and every other integer is read once per channel as text.
                        case DtGenType.Integer:
                            // Index 0 is handled separately below, because it maps to
                            // Input2ParameterItems instead of the shifted InputParameterItems.
                            if (i >= 1)
                            {
                                // For Channel_enable, a single value carries all eight channels as
                                // bits 0 to 7. For example, 0x05 gives Channel1 = 1, Channel3 = 1
                                // and the other six 0.
                                if (inputParameters[i].Name == "Channel_enable")
                                {
                                    // The selector is set to 0 once and all eight flags come from
                                    // that one read. Unlike the other branches, the channel is not
                                    // changed between reads here.
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                                    ((GeneralParameterType1)(this.InputParameterItems[i - 1])).Channel1 = (((DtGenInteger)inputParameters[i]).ValueInt16 & 0x01) != 0 ? 1 : 0;
                                    ((GeneralParameterType1)(this.InputParameterItems[i - 1])).Channel2 = (((DtGenInteger)inputParameters[i]).ValueInt16 & 0x02) != 0 ? 1 : 0;
                                    ((GeneralParameterType1)(this.InputParameterItems[i - 1])).Channel3 = (((DtGenInteger)inputParameters[i]).ValueInt16 & 0x04) != 0 ? 1 : 0;
                                    ((GeneralParameterType1)(this.InputParameterItems[i - 1])).Channel4 = (((DtGenInteger)inputParameters[i]).ValueInt16 & 0x08) != 0 ? 1 : 0;
                                    ((GeneralParameterType1)(this.InputParameterItems[i - 1])).Channel5 = (((DtGenInteger)inputParameters[i]).ValueInt16 & 0x10) != 0 ? 1 : 0;
                                    ((GeneralParameterType1)(this.InputParameterItems[i - 1])).Channel6 = (((DtGenInteger)inputParameters[i]).ValueInt16 & 0x20) != 0 ? 1 : 0;
                                    ((GeneralParameterType1)(this.InputParameterItems[i - 1])).Channel7 = (((DtGenInteger)inputParameters[i]).ValueInt16 & 0x40) != 0 ? 1 : 0;
                                    ((GeneralParameterType1)(this.InputParameterItems[i - 1])).Channel8 = (((DtGenInteger)inputParameters[i]).ValueInt16 & 0x80) != 0 ? 1 : 0;
                                }
                                else
                                {
                                    // Selector and read alternate for channels 0 to 7. Each
                                    // selector write must come before the read that follows it, so
                                    // the same parameter object yields that channel's value.
                                    // Reordering them would shift every value onto the
                                    // neighbouring channel.
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                                    ((GeneralParameterType2)(this.InputParameterItems[i - 1])).Channel1 = ((DtGenInteger)inputParameters[i]).ValueInt16.ToString();
                                    // After this sequence the selector is left at 7, and the next
                                    // parameter's branch sets its own starting channel.
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                                    ((GeneralParameterType2)(this.InputParameterItems[i - 1])).Channel2 = ((DtGenInteger)inputParameters[i]).ValueInt16.ToString();
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                                    ((GeneralParameterType2)(this.InputParameterItems[i - 1])).Channel3 = ((DtGenInteger)inputParameters[i]).ValueInt16.ToString();
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                                    ((GeneralParameterType2)(this.InputParameterItems[i - 1])).Channel4 = ((DtGenInteger)inputParameters[i]).ValueInt16.ToString();
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                                    ((GeneralParameterType2)(this.InputParameterItems[i - 1])).Channel5 = ((DtGenInteger)inputParameters[i]).ValueInt16.ToString();
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                                    ((GeneralParameterType2)(this.InputParameterItems[i - 1])).Channel6 = ((DtGenInteger)inputParameters[i]).ValueInt16.ToString();
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                                    ((GeneralParameterType2)(this.InputParameterItems[i - 1])).Channel7 = ((DtGenInteger)inputParameters[i]).ValueInt16.ToString();
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                                    ((GeneralParameterType2)(this.InputParameterItems[i - 1])).Channel8 = ((DtGenInteger)inputParameters[i]).ValueInt16.ToString();
                                }
                            }
                            else if (i < 1)
                            {
                                // Index 0 fills only Channel1 of its item, read with the selector
                                // at channel 0.
                                myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                                ((GeneralParameterType2)(this.Input2ParameterItems[i])).Channel1 = ((DtGenInteger)inputParameters[i]).ValueInt16.ToString();
                            }
                            break;
                        // Float parameters: PV_gain is shown with three decimals and every other
                        // float with one. Both use ToString with a custom format, which rounds and
                        // follows the current culture's decimal separator.
                        case DtGenType.Float:
                            if (i >= 1)
                            {
                                // PV_gain gets the finer format. For example, 1.23456 is shown as
                                // "1.235" here, but as "1.2" under the one-decimal format.
                                if (inputParameters[i].Name == "PV_gain")
                                {
                                    // Same channel stepping as the integer branch: select channel
                                    // 0 to 7 in turn and read the value right after each
                                    // selection.
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                                    ((GeneralParameterType2)(this.InputParameterItems[i - 1])).Channel1 = ((DtGenFloat)inputParameters[i]).ValueSingle.ToString("0.000");
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                                    ((GeneralParameterType2)(this.InputParameterItems[i - 1])).Channel2 = ((DtGenFloat)inputParameters[i]).ValueSingle.ToString("0.000");
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                                    ((GeneralParameterType2)(this.InputParameterItems[i - 1])).Channel3 = ((DtGenFloat)inputParameters[i]).ValueSingle.ToString("0.000");
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                                    ((GeneralParameterType2)(this.InputParameterItems[i - 1])).Channel4 = ((DtGenFloat)inputParameters[i]).ValueSingle.ToString("0.000");
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                                    ((GeneralParameterType2)(this.InputParameterItems[i - 1])).Channel5 = ((DtGenFloat)inputParameters[i]).ValueSingle.ToString("0.000");
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                                    ((GeneralParameterType2)(this.InputParameterItems[i - 1])).Channel6 = ((DtGenFloat)inputParameters[i]).ValueSingle.ToString("0.000");
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                                    ((GeneralParameterType2)(this.InputParameterItems[i - 1])).Channel7 = ((DtGenFloat)inputParameters[i]).ValueSingle.ToString("0.000");
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                                    ((GeneralParameterType2)(this.InputParameterItems[i - 1])).Channel8 = ((DtGenFloat)inputParameters[i]).ValueSingle.ToString("0.000");
                                }
                                else
                                {
                                    // Every float other than PV_gain uses "0.0". For example,
                                    // 12.34 becomes "12.3" and 0.05 becomes "0.1".
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                                    ((GeneralParameterType2)(this.InputParameterItems[i - 1])).Channel1 = ((DtGenFloat)inputParameters[i]).ValueSingle.ToString("0.0");
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                                    ((GeneralParameterType2)(this.InputParameterItems[i - 1])).Channel2 = ((DtGenFloat)inputParameters[i]).ValueSingle.ToString("0.0");
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                                    ((GeneralParameterType2)(this.InputParameterItems[i - 1])).Channel3 = ((DtGenFloat)inputParameters[i]).ValueSingle.ToString("0.0");
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                                    ((GeneralParameterType2)(this.InputParameterItems[i - 1])).Channel4 = ((DtGenFloat)inputParameters[i]).ValueSingle.ToString("0.0");
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                                    ((GeneralParameterType2)(this.InputParameterItems[i - 1])).Channel5 = ((DtGenFloat)inputParameters[i]).ValueSingle.ToString("0.0");
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                                    ((GeneralParameterType2)(this.InputParameterItems[i - 1])).Channel6 = ((DtGenFloat)inputParameters[i]).ValueSingle.ToString("0.0");
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                                    ((GeneralParameterType2)(this.InputParameterItems[i - 1])).Channel7 = ((DtGenFloat)inputParameters[i]).ValueSingle.ToString("0.0");
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                                    ((GeneralParameterType2)(this.InputParameterItems[i - 1])).Channel8 = ((DtGenFloat)inputParameters[i]).ValueSingle.ToString("0.0");
                                }
                            }
                            else if (i < 1)
                            {
                                // Index 0 again fills only Channel1, using one decimal place.
                                myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                                ((GeneralParameterType2)(this.Input2ParameterItems[i])).Channel1 = ((DtGenFloat)inputParameters[i]).ValueSingle.ToString("0.0");
                            }
                            break;
                        // Enum parameters store the numeric entry value as an integer on a
                        // GeneralParameterType1 item, not as text. This is the same item type the
                        // Channel_enable flags use.
                        case DtGenType.Enum:
                            if (i >= 1)
                            {
                                // Channels 0 to 7 are selected in turn and each raw enum value is
                                // copied, with the same write-then-read ordering rule as the
                                // numeric branches.
                                myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                                ((GeneralParameterType1)(this.InputParameterItems[i - 1])).Channel1 = ((DtGenEnum)inputParameters[i]).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 1;
                                ((GeneralParameterType1)(this.InputParameterItems[i - 1])).Channel2 = ((DtGenEnum)inputParameters[i]).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 2;
                                ((GeneralParameterType1)(this.InputParameterItems[i - 1])).Channel3 = ((DtGenEnum)inputParameters[i]).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 3;
                                ((GeneralParameterType1)(this.InputParameterItems[i - 1])).Channel4 = ((DtGenEnum)inputParameters[i]).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 4;
                                ((GeneralParameterType1)(this.InputParameterItems[i - 1])).Channel5 = ((DtGenEnum)inputParameters[i]).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 5;
                                ((GeneralParameterType1)(this.InputParameterItems[i - 1])).Channel6 = ((DtGenEnum)inputParameters[i]).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 6;
                                ((GeneralParameterType1)(this.InputParameterItems[i - 1])).Channel7 = ((DtGenEnum)inputParameters[i]).ValueInt16;
                                myPort.Enum["Channel_Selector"].ValueInt16 = 7;
                                ((GeneralParameterType1)(this.InputParameterItems[i - 1])).Channel8 = ((DtGenEnum)inputParameters[i]).ValueInt16;
                            }
                            else if (i < 1)
                            {
                                // Index 0 copies a single enum value, read with the selector at
                                // channel 0.
                                myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                                ((GeneralParameterType1)(this.Input2ParameterItems[i])).Channel1 = ((DtGenEnum)inputParameters[i]).ValueInt16;
                            }
                            break;
                        // Any other parameter type is ignored, so its item keeps its old content.
                        default:
                            break;
                    }
                }
            }

            // Return to direct device access once the page is filled, matching the switch to
            // Buffered above.
            if (MonitorStatus)
            {
                // Runs only under the same MonitorStatus check as the switch to Buffered. If
                // MonitorStatus changes while this method runs, the two steps no longer pair up.
                myPort.ConnectMode = ConnectMode.Online;
            }

            // Requests a full, blocking garbage collection every time the page is refreshed, so
            // its cost is paid on every call to this method.
            GC.Collect();
        }
        #endregion
    }
}
