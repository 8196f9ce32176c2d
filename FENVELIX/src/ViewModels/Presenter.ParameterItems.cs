/*
 * Builds the presenter's parameter item lists from the device categories read through
 * myPort.Category, in a fixed order: Input, Output, Control, Alarm, Program, the four PID groups,
 * Position and CTMode. Most parameters become a GeneralParameterType2 when entered as a value, or
 * a GeneralParameterType1 when picked from a drop-down. A drop-down's ItemList is filled from the
 * enum's Entry DisplayNames or, for parameters matched by name, from fixed strings that are mostly
 * looked up through Rm.GetString. Input, Control and Program are split across two lists by
 * category position. Nothing here clears a list, so a second call appends duplicates, and the
 * Input and Control splits index their secondary lists as if those start empty.
 */
using BelneNex.GenICam;
using System.Collections.Generic;
using System;
using System.ComponentModel;
using DtmGenApiDotNet;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;

namespace FENVELIX.ViewModels
{
    public partial class Presenter : ObservableObject
    {
        /// <summary>
        /// Each category has a loop that appends at most one item per parameter and passes myPort
        /// to every item. Within each type switch only Integer, Float and Enum have cases, so a
        /// parameter of any other type gets no item, except in Position, which has no switch.
        /// Display names come from lists such as InputListChineseName, indexed by category position
        /// i and not by list position. Each name list must therefore hold at least as many entries
        /// as its category, Invisible ones included, and a skipped entry still uses its name slot.
        /// </summary>
        public void ParameterControllerInitialize()
        {
            // Entry 0 of the Input category goes to Input2ParameterItems and every later entry
            // goes to InputParameterItems, so category position i maps to InputParameterItems
            // position i - 1. The casts below take the item just added, the list's last.
            ListS<IGenParameter> InputIGenParameter = myPort.Category["Input"].Parameters;
            // Example: five Input entries with entry 0 visible give one item in
            // Input2ParameterItems and four in InputParameterItems. Entries 1 to 4 land at
            // InputParameterItems[0] to [3], so entry 3 is at [2].
            for (int i = 0; i < InputIGenParameter.Count; i++)
            {
                // Only position 0 can take this branch. If entry 0 is Invisible the test fails and
                // the entry falls through to the switch below, which has no visibility check. It
                // is then added as InputParameterItems[0] instead of being skipped, and every
                // later entry moves up by one.
                if (i < 1 && InputIGenParameter[i].Visibility != DtGenVisibility.Invisible)//channel 1的Type和channel 2的Type實際上是不相同的：
                {
                    // A visible entry 0 whose type matches none of these cases adds nothing. The
                    // continue still runs, so that entry ends up in neither list.
                    switch (InputIGenParameter[i].Type)
                    {
                        // Integer and Float both become a value item with no choice list.
                        case DtGenType.Integer:
                            Input2ParameterItems.Add(new GeneralParameterType2(InputIGenParameter[i], myPort, InputListChineseName[i]));//用在類似Pt100的下限，不用compose ComBox                               
                            break;
                        case DtGenType.Float:
                            Input2ParameterItems.Add(new GeneralParameterType2(InputIGenParameter[i], myPort, InputListChineseName[i]));//用在類似Pt100的上限，不用compose Combox           
                            break;
                        case DtGenType.Enum:
                            // Temperature_unit is matched by name only at position 0. At any later
                            // position it takes the general enum path below and shows the enum's
                            // own DisplayNames.
                            if (InputIGenParameter[i].Name == "Temperature_unit")
                            {
                                // The casts index Input2ParameterItems with i, which is always 0
                                // on this branch, so they reach the item just added only when the
                                // list was empty before this call. The choices are Fahrenheit at
                                // ItemList position 0 and Celsius at position 1, taken from
                                // Rm.GetString and not from the enum entries.
                                Input2ParameterItems.Add(new GeneralParameterType1(InputIGenParameter[i], myPort, InputListChineseName[i]));
                                ((GeneralParameterType1)Input2ParameterItems[i]).ItemList.Add(Rm.GetString("ComBox_Fahrenheit"));//compose selection for comboBox
                                ((GeneralParameterType1)Input2ParameterItems[i]).ItemList.Add(Rm.GetString("ComBox_Celsius"));
                            }
                            else
                            {
                                // Any other enum at position 0 gets one choice per enum entry.
                                Input2ParameterItems.Add(new GeneralParameterType1(InputIGenParameter[i], myPort, InputListChineseName[i]));//用在類似Input type，2線式的Pt100，3線式的Pt100，compose ComBox的選項都一樣
                                // ItemList position j holds Entry[j].DisplayName, so the order
                                // follows the enum's entry order. An enum with no entries leaves
                                // ItemList empty.
                                for (int j = 0; j < (InputIGenParameter[i] as DtGenEnum).Entry.Count; j++) //compose selection for comboBox
                                {
                                    ((GeneralParameterType1)Input2ParameterItems[i]).ItemList.Add((InputIGenParameter[i] as DtGenEnum).Entry[j].DisplayName);
                                }
                            }
                            break;
                    }
                    // Without this continue, a visible entry 0 would also run through the switch
                    // below and be appended to InputParameterItems, so it would appear in both
                    // lists.
                    continue;
                }
                // This switch is reached by every entry after position 0 and by an Invisible entry
                // 0.
                switch (InputIGenParameter[i].Type)
                {
                    case DtGenType.Integer:
                        // "Channel_enable" is an Integer parameter but is shown as a drop-down. It
                        // uses GeneralParameterType1 with two localized choices: Enable at
                        // position 0, Disable at position 1.
                        if (InputIGenParameter[i].Name == "Channel_enable")//為了仿照APW專用軟體添加的Enable及Disable
                        {
                            // Unlike the other categories, this loop has no visibility check for
                            // entries after the first, so every later entry is added.
                            InputParameterItems.Add(new GeneralParameterType1(InputIGenParameter[i], myPort, InputListChineseName[i]));
                            ((GeneralParameterType1)InputParameterItems[InputParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Enable"));//compose selection for comboBox
                            ((GeneralParameterType1)InputParameterItems[InputParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Disable"));
                        }
                        else
                        {
                            // Every other Integer becomes a plain text-field item.
                            InputParameterItems.Add(new GeneralParameterType2(InputIGenParameter[i], myPort, InputListChineseName[i]));//用在類似Pt100的下限，不用compose ComBox                               
                        }
                        break;
                    // Float entries always become a value item. Only the Integer named
                    // Channel_enable is given choices.
                    case DtGenType.Float:
                        InputParameterItems.Add(new GeneralParameterType2(InputIGenParameter[i], myPort, InputListChineseName[i]));//用在類似Pt100的上限，不用compose Combox
                        break;
                    // Enums after position 0 always list their Entry DisplayNames.
                    // Temperature_unit gets no special choices on this path.
                    case DtGenType.Enum:
                        InputParameterItems.Add(new GeneralParameterType1(InputIGenParameter[i], myPort, InputListChineseName[i]));//用在類似Input type，2線式的Pt100，3線式的Pt100，compose ComBox的選項都一樣
                        // The cast takes the list's last item, the one just added, so skipped
                        // entries cannot misplace the choices.
                        for (int j = 0; j < (InputIGenParameter[i] as DtGenEnum).Entry.Count; j++) //compose selection for comboBox
                        {
                            ((GeneralParameterType1)InputParameterItems[InputParameterItems.Count - 1]).ItemList.Add((InputIGenParameter[i] as DtGenEnum).Entry[j].DisplayName);
                        }
                        break;
                }
            }

            // Output has no positional split, and every visible entry goes to
            // OutputParameterItems. Example: with entries 0 to 4 and entry 2 Invisible, entry 3 is
            // stored at OutputParameterItems[2], while its name still comes from
            // OutputListChineseName[3].
            ListS<IGenParameter> OutputIGenParameter = myPort.Category["Output"].Parameters;
            for (int i = 0; i < OutputIGenParameter.Count; i++)
            {
                // Invisible entries are skipped here, so after one the list index and the category
                // index drift apart; the casts below take the item just added.
                if (OutputIGenParameter[i].Visibility != DtGenVisibility.Invisible)
                {
                    // Integer and Float take the same branch, so both are value items here.
                    switch (OutputIGenParameter[i].Type)
                    {
                        case DtGenType.Integer:
                            OutputParameterItems.Add(new GeneralParameterType2(OutputIGenParameter[i], myPort, OutputListChineseName[i]));//不compose ComBox的都用type2
                            break;
                        case DtGenType.Float:
                            OutputParameterItems.Add(new GeneralParameterType2(OutputIGenParameter[i], myPort, OutputListChineseName[i]));//不compose ComBox的都用type2
                            break;
                        // Two Output enums are matched by name and get fixed choices in place of
                        // their enum entries. OUT1_heat_cool gets Heating then Cooling.
                        // OUT2_heat_cool gets the same two plus Disable at position 2, so the two
                        // lists differ in length.
                        case DtGenType.Enum:
                            OutputParameterItems.Add(new GeneralParameterType1(OutputIGenParameter[i], myPort, OutputListChineseName[i]));//ComBox的適用
                            if (OutputIGenParameter[i].Name == "OUT1_heat_cool")
                            {
                                ((GeneralParameterType1)OutputParameterItems[OutputParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Heating"));//compose selection for comboBox
                                ((GeneralParameterType1)OutputParameterItems[OutputParameterItems.Count - 1]).ItemList.Add(Rm.GetString("CpmBox_Cooling"));
                            }
                            else if (OutputIGenParameter[i].Name == "OUT2_heat_cool")
                            {
                                ((GeneralParameterType1)OutputParameterItems[OutputParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Heating"));//compose selection for comboBox
                                ((GeneralParameterType1)OutputParameterItems[OutputParameterItems.Count - 1]).ItemList.Add(Rm.GetString("CpmBox_Cooling"));
                                ((GeneralParameterType1)OutputParameterItems[OutputParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Disable"));
                            }
                            else
                            {
                                // Output enums not matched by name list their Entry DisplayNames
                                // in entry order.
                                for (int j = 0; j < (OutputIGenParameter[i] as DtGenEnum).Entry.Count; j++) //compose selection for comboBox
                                {
                                    ((GeneralParameterType1)OutputParameterItems[OutputParameterItems.Count - 1]).ItemList.Add((OutputIGenParameter[i] as DtGenEnum).Entry[j].DisplayName);
                                }
                            }
                            break;
                    }
                }
            }

            // Example: with 25 entries and entry 18 visible, entry 18 becomes
            // Control2ParameterItems[0], entries 0 to 17 fill ControlParameterItems[0] to [17],
            // and entry 19 lands at ControlParameterItems[18].
            ListS<IGenParameter> ControlIGenParameter = myPort.Category["Control"].Parameters;
            for (int i = 0; i < ControlIGenParameter.Count; i++)
            {
                // Only position 18 can take this branch. If entry 18 is Invisible the test fails,
                // and because the path below checks no visibility, the entry is added to
                // ControlParameterItems like any other and later positions are not offset.
                if (i == 18 && ControlIGenParameter[i].Visibility != DtGenVisibility.Invisible)//channel 1的Type和channel 2的Type實際上是不相同的
                {
                    // A visible entry 18 of a type with no case here adds nothing, and the
                    // continue then keeps it out of ControlParameterItems as well.
                    switch (ControlIGenParameter[i].Type)
                    {
                        case DtGenType.Integer:
                            Control2ParameterItems.Add(new GeneralParameterType2(ControlIGenParameter[i], myPort, ControlListChineseName[i]));
                            break;
                        case DtGenType.Float:
                            Control2ParameterItems.Add(new GeneralParameterType2(ControlIGenParameter[i], myPort, ControlListChineseName[i]));
                            break;
                        case DtGenType.Enum:
                            // The casts use i - 18, which is 0 on this branch, so they reach the
                            // item just added only if Control2ParameterItems was empty before this
                            // call.
                            Control2ParameterItems.Add(new GeneralParameterType1(ControlIGenParameter[i], myPort, ControlListChineseName[i]));//compose ComBox的選項不一樣，而且channel1會有doing和stop
                            // Execute_Preset is recognized only at position 18. It gets Doing at
                            // ItemList position 0 and Stop at position 1, from Rm.GetString
                            // instead of its enum entries.
                            if (ControlIGenParameter[i].Name == "Execute_Preset")
                            {
                                ((GeneralParameterType1)Control2ParameterItems[i - 18]).ItemList.Add(Rm.GetString("ComBox_Doing"));
                                ((GeneralParameterType1)Control2ParameterItems[i - 18]).ItemList.Add(Rm.GetString("ComBox_Stop"));
                            }
                            else
                            {
                                // Any other enum at position 18 lists its Entry DisplayNames.
                                for (int j = 0; j < (ControlIGenParameter[i] as DtGenEnum).Entry.Count; j++) //compose selection for comboBox
                                {
                                    ((GeneralParameterType1)Control2ParameterItems[i - 18]).ItemList.Add((ControlIGenParameter[i] as DtGenEnum).Entry[j].DisplayName);
                                }
                            }
                            break;
                    }
                    // Without this continue, a visible entry 18 would also be appended to
                    // ControlParameterItems.
                    continue;
                }
                // There is no visibility check on this path, so every Control entry except
                // position 18 is added. Entry 18 is diverted, so later positions are offset by one.
                switch (ControlIGenParameter[i].Type)
                {
                    // Control integers and floats are always value items. No Integer is given
                    // choices in this category.
                    case DtGenType.Integer:
                        ControlParameterItems.Add(new GeneralParameterType2(ControlIGenParameter[i], myPort, ControlListChineseName[i]));
                        break;
                    case DtGenType.Float:
                        ControlParameterItems.Add(new GeneralParameterType2(ControlIGenParameter[i], myPort, ControlListChineseName[i]));
                        break;
                    case DtGenType.Enum:
                        ControlParameterItems.Add(new GeneralParameterType1(ControlIGenParameter[i], myPort, ControlListChineseName[i]));//compose ComBox的選項不一樣
                        // Four Control enums are matched by name and get fixed choice lists
                        // instead of their enum entries. Control_mode gets three (PID, On_Off,
                        // Program_PID), Auto_Manual_mode gets two (Automatic, Manual), PID_group
                        // gets five (Group_1 to Group_4, then Automatic) and Cooling_way gets
                        // four. The order of the Add calls sets each text's position in ItemList.
                        if (ControlIGenParameter[i].Name == "Control_mode")
                        {
                            ((GeneralParameterType1)ControlParameterItems[ControlParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_PID"));//compose selection for comboBox
                            ((GeneralParameterType1)ControlParameterItems[ControlParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_On_Off"));
                            ((GeneralParameterType1)ControlParameterItems[ControlParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Program_PID"));
                        }
                        else if (ControlIGenParameter[i].Name == "Auto_Manual_mode")
                        {
                            ((GeneralParameterType1)ControlParameterItems[ControlParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Automatic"));//compose selection for comboBox
                            ((GeneralParameterType1)ControlParameterItems[ControlParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Manual"));
                        }
                        else if (ControlIGenParameter[i].Name == "PID_group")
                        {
                            ((GeneralParameterType1)ControlParameterItems[ControlParameterItems.Count - 1]).ItemList.Add(Rm.GetString("Group_1"));
                            ((GeneralParameterType1)ControlParameterItems[ControlParameterItems.Count - 1]).ItemList.Add(Rm.GetString("Group_2"));
                            ((GeneralParameterType1)ControlParameterItems[ControlParameterItems.Count - 1]).ItemList.Add(Rm.GetString("Group_3"));
                            ((GeneralParameterType1)ControlParameterItems[ControlParameterItems.Count - 1]).ItemList.Add(Rm.GetString("Group_4"));
                            ((GeneralParameterType1)ControlParameterItems[ControlParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Automatic"));
                        }
                        else if (ControlIGenParameter[i].Name == "Cooling_way")
                        {
                            ((GeneralParameterType1)ControlParameterItems[ControlParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_CoolingWay1"));
                            ((GeneralParameterType1)ControlParameterItems[ControlParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_CoolingWay2"));
                            ((GeneralParameterType1)ControlParameterItems[ControlParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_CoolingWay3"));
                            ((GeneralParameterType1)ControlParameterItems[ControlParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_CoolingWay4"));
                        }
                        else
                        {
                            // Control enums not matched by name list their Entry DisplayNames in
                            // entry order.
                            for (int j = 0; j < (ControlIGenParameter[i] as DtGenEnum).Entry.Count; j++) //compose selection for comboBox
                            {
                                ((GeneralParameterType1)ControlParameterItems[ControlParameterItems.Count - 1]).ItemList.Add((ControlIGenParameter[i] as DtGenEnum).Entry[j].DisplayName);
                            }
                        }
                        break;
                }
            }

            ListS<IGenParameter> AlarmIGenParameter = myPort.Category["Alarm"].Parameters;
            for (int i = 0; i < AlarmIGenParameter.Count; i++)
            {
                // Invisible alarm entries are skipped, so AlarmParameterItems lines up with the
                // category only when every earlier entry was visible.
                if (AlarmIGenParameter[i].Visibility != DtGenVisibility.Invisible)
                {
                    // Integer and Float are value items. Only Enum entries get a choice list in
                    // this category.
                    switch (AlarmIGenParameter[i].Type)
                    {
                        case DtGenType.Integer:
                            AlarmParameterItems.Add(new GeneralParameterType2(AlarmIGenParameter[i], myPort, AlarmListChineseName[i]));//不compose ComBox的都用type2
                            break;
                        case DtGenType.Float:
                            AlarmParameterItems.Add(new GeneralParameterType2(AlarmIGenParameter[i], myPort, AlarmListChineseName[i]));//不compose ComBox的都用type2
                            break;
                        case DtGenType.Enum:
                            AlarmParameterItems.Add(new GeneralParameterType1(AlarmIGenParameter[i], myPort, AlarmListChineseName[i]));//ComBox的適用
                            // The three ALMn_mode enums share one fixed list of 18 choices,
                            // ComBox_Alarm0 to ComBox_Alarm17 in that order, which replaces the
                            // enum's own entries. Twelve further names, peak_record, hold,
                            // inverter and standby for each of ALM1 to ALM3, get two choices:
                            // Disable at position 0 and Enable at position 1. That is the reverse
                            // of the Enable-then-Disable order used for Channel_enable in Input.
                            if (AlarmIGenParameter[i].Name == "ALM1_mode" || AlarmIGenParameter[i].Name == "ALM2_mode" || AlarmIGenParameter[i].Name == "ALM3_mode")
                            {
                                ((GeneralParameterType1)AlarmParameterItems[AlarmParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Alarm0"));//compose selection for comboBox
                                ((GeneralParameterType1)AlarmParameterItems[AlarmParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Alarm1"));
                                ((GeneralParameterType1)AlarmParameterItems[AlarmParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Alarm2"));
                                ((GeneralParameterType1)AlarmParameterItems[AlarmParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Alarm3"));
                                ((GeneralParameterType1)AlarmParameterItems[AlarmParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Alarm4"));
                                ((GeneralParameterType1)AlarmParameterItems[AlarmParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Alarm5"));
                                ((GeneralParameterType1)AlarmParameterItems[AlarmParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Alarm6"));
                                ((GeneralParameterType1)AlarmParameterItems[AlarmParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Alarm7"));
                                ((GeneralParameterType1)AlarmParameterItems[AlarmParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Alarm8"));
                                ((GeneralParameterType1)AlarmParameterItems[AlarmParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Alarm9"));
                                ((GeneralParameterType1)AlarmParameterItems[AlarmParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Alarm10"));
                                ((GeneralParameterType1)AlarmParameterItems[AlarmParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Alarm11"));
                                ((GeneralParameterType1)AlarmParameterItems[AlarmParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Alarm12"));
                                ((GeneralParameterType1)AlarmParameterItems[AlarmParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Alarm13"));
                                ((GeneralParameterType1)AlarmParameterItems[AlarmParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Alarm14"));
                                ((GeneralParameterType1)AlarmParameterItems[AlarmParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Alarm15"));
                                ((GeneralParameterType1)AlarmParameterItems[AlarmParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Alarm16"));
                                ((GeneralParameterType1)AlarmParameterItems[AlarmParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Alarm17"));
                            }
                            else if (AlarmIGenParameter[i].Name == "ALM1_peak_record" || AlarmIGenParameter[i].Name == "ALM1_hold" || AlarmIGenParameter[i].Name == "ALM1_inverter" || AlarmIGenParameter[i].Name == "ALM1_standby" ||
                            AlarmIGenParameter[i].Name == "ALM2_peak_record" || AlarmIGenParameter[i].Name == "ALM2_hold" || AlarmIGenParameter[i].Name == "ALM2_inverter" || AlarmIGenParameter[i].Name == "ALM2_standby" ||
                            AlarmIGenParameter[i].Name == "ALM3_peak_record" || AlarmIGenParameter[i].Name == "ALM3_hold" || AlarmIGenParameter[i].Name == "ALM3_inverter" || AlarmIGenParameter[i].Name == "ALM3_standby")
                            {
                                ((GeneralParameterType1)AlarmParameterItems[AlarmParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Disable"));//compose selection for comboBox
                                ((GeneralParameterType1)AlarmParameterItems[AlarmParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Enable"));
                            }
                            else
                            {
                                // Alarm enums matched by neither name group list their Entry
                                // DisplayNames.
                                for (int j = 0; j < (AlarmIGenParameter[i] as DtGenEnum).Entry.Count; j++) //compose selection for comboBox
                                {
                                    ((GeneralParameterType1)AlarmParameterItems[AlarmParameterItems.Count - 1]).ItemList.Add((AlarmIGenParameter[i] as DtGenEnum).Entry[j].DisplayName);
                                }
                            }
                            break;
                    }
                }
            }

            // Example: with eight visible entries, entries 0 to 4 fill ProgramParameterItems[0] to
            // [4], and entries 5 to 7 fill Program2ParameterItems[0] to [2].
            ListS<IGenParameter> ProgramIGenParameter = myPort.Category["Program"].Parameters;
            for (int i = 0; i < ProgramIGenParameter.Count; i++)
            {
                // The first five Program entries go to ProgramParameterItems and later visible
                // entries go to Program2ParameterItems.
                if (i < 5 && ProgramIGenParameter[i].Visibility != DtGenVisibility.Invisible)//這部分會套用type1是因為ComBox選項一樣；channel 1的Type和channel 2的Type實際上是不相同的
                {
                    // No parameter name is special-cased for the first five positions. A Time_unit
                    // or Link_Pattern placed here would get plain handling: a value item for an
                    // Integer, and the entry DisplayNames for an Enum.
                    switch (ProgramIGenParameter[i].Type)
                    {
                        case DtGenType.Integer:
                            ProgramParameterItems.Add(new GeneralParameterType2(ProgramIGenParameter[i], myPort, ProgramListChineseName[i]));
                            break;
                        case DtGenType.Float:
                            ProgramParameterItems.Add(new GeneralParameterType2(ProgramIGenParameter[i], myPort, ProgramListChineseName[i]));
                            break;
                        case DtGenType.Enum:
                            ProgramParameterItems.Add(new GeneralParameterType1(ProgramIGenParameter[i], myPort, ProgramListChineseName[i]));
                            for (int j = 0; j < (ProgramIGenParameter[i] as DtGenEnum).Entry.Count; j++) //compose selection for comboBox
                            {
                                ((GeneralParameterType1)ProgramParameterItems[ProgramParameterItems.Count - 1]).ItemList.Add((ProgramIGenParameter[i] as DtGenEnum).Entry[j].DisplayName);
                            }
                            break;
                    }
                }
                else if (ProgramIGenParameter[i].Visibility != DtGenVisibility.Invisible)
                {
                    // Visible entries from position 5 on reach this switch. An Invisible entry at
                    // any position, the first five included, fails both visibility tests and is
                    // dropped from both lists instead of moving to Program2ParameterItems.
                    switch (ProgramIGenParameter[i].Type)
                    {
                        case DtGenType.Integer:
                            // "Time_unit" is an Integer but is shown as a drop-down with min at
                            // position 0 and Sec at position 1.
                            if (ProgramIGenParameter[i].Name == "Time_unit")
                            {
                                // Time_unit is checked only on this branch, so it gets the min and
                                // Sec choices only at position 5 or later.
                                Program2ParameterItems.Add(new GeneralParameterType1(ProgramIGenParameter[i], myPort, ProgramListChineseName[i]));
                                ((GeneralParameterType1)Program2ParameterItems[Program2ParameterItems.Count - 1]).ItemList.Add(Rm.GetString("min"));
                                ((GeneralParameterType1)Program2ParameterItems[Program2ParameterItems.Count - 1]).ItemList.Add(Rm.GetString("Sec"));
                            }
                            else
                            {
                                // Other Integer entries from position 5 on are value items.
                                Program2ParameterItems.Add(new GeneralParameterType2(ProgramIGenParameter[i], myPort, ProgramListChineseName[i]));
                            }
                            break;
                        case DtGenType.Float:
                            Program2ParameterItems.Add(new GeneralParameterType2(ProgramIGenParameter[i], myPort, ProgramListChineseName[i]));
                            break;
                        case DtGenType.Enum:
                            Program2ParameterItems.Add(new GeneralParameterType1(ProgramIGenParameter[i], myPort, ProgramListChineseName[i]));
                            // Link_Pattern gets ten fixed choices in place of its enum entries:
                            // Program0 to Program7 at positions 0 to 7, then End at 8 and Over at
                            // 9.
                            if (ProgramIGenParameter[i].Name == "Link_Pattern")
                            {
                                ((GeneralParameterType1)Program2ParameterItems[Program2ParameterItems.Count - 1]).ItemList.Add(Rm.GetString("Program0"));//compose selection for comboBox
                                ((GeneralParameterType1)Program2ParameterItems[Program2ParameterItems.Count - 1]).ItemList.Add(Rm.GetString("Program1"));
                                ((GeneralParameterType1)Program2ParameterItems[Program2ParameterItems.Count - 1]).ItemList.Add(Rm.GetString("Program2"));
                                ((GeneralParameterType1)Program2ParameterItems[Program2ParameterItems.Count - 1]).ItemList.Add(Rm.GetString("Program3"));
                                ((GeneralParameterType1)Program2ParameterItems[Program2ParameterItems.Count - 1]).ItemList.Add(Rm.GetString("Program4"));
                                ((GeneralParameterType1)Program2ParameterItems[Program2ParameterItems.Count - 1]).ItemList.Add(Rm.GetString("Program5"));
                                ((GeneralParameterType1)Program2ParameterItems[Program2ParameterItems.Count - 1]).ItemList.Add(Rm.GetString("Program6"));
                                ((GeneralParameterType1)Program2ParameterItems[Program2ParameterItems.Count - 1]).ItemList.Add(Rm.GetString("Program7"));
                                ((GeneralParameterType1)Program2ParameterItems[Program2ParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_End"));
                                ((GeneralParameterType1)Program2ParameterItems[Program2ParameterItems.Count - 1]).ItemList.Add(Rm.GetString("ComBox_Over"));
                            }
                            else
                            {
                                // Program enums other than Link_Pattern list their Entry
                                // DisplayNames.
                                for (int j = 0; j < (ProgramIGenParameter[i] as DtGenEnum).Entry.Count; j++) //compose selection for comboBox
                                {
                                    ((GeneralParameterType1)Program2ParameterItems[Program2ParameterItems.Count - 1]).ItemList.Add((ProgramIGenParameter[i] as DtGenEnum).Entry[j].DisplayName);
                                }
                            }
                            break;
                    }
                }
            }

            // The four PID group categories are built the same way. Invisible entries are skipped,
            // and the enum casts take the item just added.
            ListS<IGenParameter> PIDGroup0IGenParameter = myPort.Category["PIDGroup0"].Parameters;
            // PIDGroup0 names come from PIDGroup0ListChineseName, indexed by category position. No
            // name is special-cased in any of the four PID groups, so their enums always use their
            // Entry DisplayNames.
            for (int i = 0; i < PIDGroup0IGenParameter.Count; i++)
            {
                if (PIDGroup0IGenParameter[i].Visibility != DtGenVisibility.Invisible)
                {
                    // Integer and Float are value items here. Other types add nothing.
                    switch (PIDGroup0IGenParameter[i].Type)
                    {
                        case DtGenType.Integer:
                            PIDGroup0ParameterItems.Add(new GeneralParameterType2(PIDGroup0IGenParameter[i], myPort, PIDGroup0ListChineseName[i]));//不compose ComBox的都用type2
                            break;
                        case DtGenType.Float:
                            PIDGroup0ParameterItems.Add(new GeneralParameterType2(PIDGroup0IGenParameter[i], myPort, PIDGroup0ListChineseName[i]));//不compose ComBox的都用type2
                            break;
                        case DtGenType.Enum:
                            PIDGroup0ParameterItems.Add(new GeneralParameterType1(PIDGroup0IGenParameter[i], myPort, PIDGroup0ListChineseName[i]));//ComBox的適用
                            for (int j = 0; j < (PIDGroup0IGenParameter[i] as DtGenEnum).Entry.Count; j++) //compose selection for comboBox
                            {
                                ((GeneralParameterType1)PIDGroup0ParameterItems[PIDGroup0ParameterItems.Count - 1]).ItemList.Add((PIDGroup0IGenParameter[i] as DtGenEnum).Entry[j].DisplayName);
                            }
                            break;
                    }
                }
            }

            // Same steps as PIDGroup0, filling PIDGroup1ParameterItems with names from
            // PIDGroup1ListChineseName.
            ListS<IGenParameter> PIDGroup1IGenParameter = myPort.Category["PIDGroup1"].Parameters;
            for (int i = 0; i < PIDGroup1IGenParameter.Count; i++)
            {
                if (PIDGroup1IGenParameter[i].Visibility != DtGenVisibility.Invisible)
                {
                    switch (PIDGroup1IGenParameter[i].Type)
                    {
                        case DtGenType.Integer:
                            PIDGroup1ParameterItems.Add(new GeneralParameterType2(PIDGroup1IGenParameter[i], myPort, PIDGroup1ListChineseName[i]));//不compose ComBox的都用type2
                            break;
                        case DtGenType.Float:
                            PIDGroup1ParameterItems.Add(new GeneralParameterType2(PIDGroup1IGenParameter[i], myPort, PIDGroup1ListChineseName[i]));//不compose ComBox的都用type2
                            break;
                        case DtGenType.Enum:
                            PIDGroup1ParameterItems.Add(new GeneralParameterType1(PIDGroup1IGenParameter[i], myPort, PIDGroup1ListChineseName[i]));//ComBox的適用
                            for (int j = 0; j < (PIDGroup1IGenParameter[i] as DtGenEnum).Entry.Count; j++) //compose selection for comboBox
                            {
                                ((GeneralParameterType1)PIDGroup1ParameterItems[PIDGroup1ParameterItems.Count - 1]).ItemList.Add((PIDGroup1IGenParameter[i] as DtGenEnum).Entry[j].DisplayName);
                            }
                            break;
                    }
                }
            }

            // Same steps as PIDGroup0, filling PIDGroup2ParameterItems with names from
            // PIDGroup2ListChineseName.
            ListS<IGenParameter> PIDGroup2IGenParameter = myPort.Category["PIDGroup2"].Parameters;
            for (int i = 0; i < PIDGroup2IGenParameter.Count; i++)
            {
                if (PIDGroup2IGenParameter[i].Visibility != DtGenVisibility.Invisible)
                {
                    switch (PIDGroup2IGenParameter[i].Type)
                    {
                        case DtGenType.Integer:
                            PIDGroup2ParameterItems.Add(new GeneralParameterType2(PIDGroup2IGenParameter[i], myPort, PIDGroup2ListChineseName[i]));//不compose ComBox的都用type2
                            break;
                        case DtGenType.Float:
                            PIDGroup2ParameterItems.Add(new GeneralParameterType2(PIDGroup2IGenParameter[i], myPort, PIDGroup2ListChineseName[i]));//不compose ComBox的都用type2
                            break;
                        case DtGenType.Enum:
                            PIDGroup2ParameterItems.Add(new GeneralParameterType1(PIDGroup2IGenParameter[i], myPort, PIDGroup2ListChineseName[i]));//ComBox的適用
                            for (int j = 0; j < (PIDGroup2IGenParameter[i] as DtGenEnum).Entry.Count; j++) //compose selection for comboBox
                            {
                                ((GeneralParameterType1)PIDGroup2ParameterItems[PIDGroup2ParameterItems.Count - 1]).ItemList.Add((PIDGroup2IGenParameter[i] as DtGenEnum).Entry[j].DisplayName);
                            }
                            break;
                    }
                }
            }

            // Same steps as PIDGroup0, filling PIDGroup3ParameterItems with names from
            // PIDGroup3ListChineseName.
            ListS<IGenParameter> PIDGroup3IGenParameter = myPort.Category["PIDGroup3"].Parameters;
            for (int i = 0; i < PIDGroup3IGenParameter.Count; i++)
            {
                if (PIDGroup3IGenParameter[i].Visibility != DtGenVisibility.Invisible)
                {
                    switch (PIDGroup3IGenParameter[i].Type)
                    {
                        case DtGenType.Integer:
                            PIDGroup3ParameterItems.Add(new GeneralParameterType2(PIDGroup3IGenParameter[i], myPort, PIDGroup3ListChineseName[i]));//不compose ComBox的都用type2
                            break;
                        case DtGenType.Float:
                            PIDGroup3ParameterItems.Add(new GeneralParameterType2(PIDGroup3IGenParameter[i], myPort, PIDGroup3ListChineseName[i]));//不compose ComBox的都用type2
                            break;
                        case DtGenType.Enum:
                            PIDGroup3ParameterItems.Add(new GeneralParameterType1(PIDGroup3IGenParameter[i], myPort, PIDGroup3ListChineseName[i]));//ComBox的適用
                            for (int j = 0; j < (PIDGroup3IGenParameter[i] as DtGenEnum).Entry.Count; j++) //compose selection for comboBox
                            {
                                ((GeneralParameterType1)PIDGroup3ParameterItems[PIDGroup3ParameterItems.Count - 1]).ItemList.Add((PIDGroup3IGenParameter[i] as DtGenEnum).Entry[j].DisplayName);
                            }
                            break;
                    }
                }
            }

            // Position has no type switch. Every visible entry becomes a value item whatever its
            // type, so an enum here gets no choice list, and types outside Integer, Float and Enum
            // are still added.
            ListS<IGenParameter> PositionIGenParameter = myPort.Category["Position"].Parameters;
            for (int i = 0; i < PositionIGenParameter.Count; i++)
            {
                if (PositionIGenParameter[i].Visibility != DtGenVisibility.Invisible)
                {
                    PositionParameterItems.Add(new GeneralParameterType2(PositionIGenParameter[i], myPort, PositionListChineseName[i]));
                }
            }

            // CTMode skips Invisible entries, so list positions drift from category positions
            // after a skipped entry, while names still follow category position.
            ListS<IGenParameter> CTModeIGenParameter = myPort.Category["CTMode"].Parameters;
            for (int i = 0; i < CTModeIGenParameter.Count; i++)
            {
                // As in the other filtered loops, Invisible entries are skipped.
                if (CTModeIGenParameter[i].Visibility != DtGenVisibility.Invisible)
                {
                    switch (CTModeIGenParameter[i].Type)
                    {
                        case DtGenType.Integer:
                            // CT_Mode1 and CT_Mode2 are Integers shown as drop-downs, with CT030
                            // at ItemList position 0 and CT100 at position 1. These two texts are
                            // literals and are not looked up through Rm.GetString like the other
                            // fixed choices.
                            if (CTModeIGenParameter[i].Name == "CT_Mode1" || CTModeIGenParameter[i].Name == "CT_Mode2")
                            {
                                CTModeParameterItems.Add(new GeneralParameterType1(CTModeIGenParameter[i], myPort, CTModeListChineseName[i]));
                                ((GeneralParameterType1)CTModeParameterItems[CTModeParameterItems.Count - 1]).ItemList.Add("CT030");//compose selection for comboBox
                                ((GeneralParameterType1)CTModeParameterItems[CTModeParameterItems.Count - 1]).ItemList.Add("CT100");
                            }
                            else
                            {
                                // Other CTMode integers are value items.
                                CTModeParameterItems.Add(new GeneralParameterType2(CTModeIGenParameter[i], myPort, CTModeListChineseName[i]));
                            }
                            break;
                        case DtGenType.Float:
                            CTModeParameterItems.Add(new GeneralParameterType2(CTModeIGenParameter[i], myPort, CTModeListChineseName[i]));
                            break;
                        case DtGenType.Enum:
                            CTModeParameterItems.Add(new GeneralParameterType1(CTModeIGenParameter[i], myPort, CTModeListChineseName[i]));//ComBox的適用
                            // CTMode enums list their Entry DisplayNames in entry order.
                            for (int j = 0; j < (CTModeIGenParameter[i] as DtGenEnum).Entry.Count; j++) //compose selection for comboBox
                            {
                                ((GeneralParameterType1)CTModeParameterItems[CTModeParameterItems.Count - 1]).ItemList.Add((CTModeIGenParameter[i] as DtGenEnum).Entry[j].DisplayName);
                            }
                            break;
                    }
                }
            }
        }
    }
}
