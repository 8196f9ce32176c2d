/*
 * Relabels the connected device's parameter entries and rebuilds the node tree when the language
 * changes. It also picks the application culture from the system culture. ChangeName walks
 * fourteen categories of myPort (Input through CTMode). For each index below a category's
 * parameter count, it casts the matching view item to GeneralParameterType1 or
 * GeneralParameterType2 and copies in the display name at the same index of that category's name
 * list. The online switch disconnects, clears both node lists, rebuilds the tree, then runs
 * SetFunctionName and ChangeName. The offline switch only clears and rebuilds the tree. CheckLCID
 * maps the current culture's LCID to en-US, zh-TW or zh-CN and then sets the thread's UI culture.
 */
using System;
using System.Globalization;
using System.Threading;
using FENVELIX.Properties;

namespace FENVELIX.ViewModels
{
    public partial class Presenter : ObservableObject
    {
        /// <summary>
        /// 連線後名稱
        /// </summary>
        public void ChangeName()
        {
            // Input
            var Input = this.myPort.Category["Input"];
            // The bound comes from the device's Input category, not from the view lists.
            // InputParameterItems must have an entry at i - 1 for every index from 1 to Count - 1,
            // and InputListChineseName must have one at every index the switch handles. A shorter
            // list throws ArgumentOutOfRangeException partway through, after the earlier names
            // have already been written.
            for (var i = 0; i < Input.Parameters.Count; i++)
            {
                // The switch is keyed on position, so each index has its own fixed item type. An
                // index of 10 or more matches no case and is passed over silently, so extra device
                // parameters keep their old names. Adding a parameter here means adding a case
                // with the right cast.
                switch (i)
                {
                    // Index 0 is the only Input entry written to Input2ParameterItems rather than
                    // InputParameterItems. It goes to slot 0 of that separate list.
                    case 0:
                        ((GeneralParameterType1)this.Input2ParameterItems[i]).Displayname = this.InputListChineseName[i];
                        break;
                    // From index 1 on, the item list is one behind the name list. For example, i =
                    // 3 writes InputListChineseName[3] into InputParameterItems[2], and i = 1
                    // fills InputParameterItems[0]. Removing the "- 1" would shift every label one
                    // place and overrun the list at the last index.
                    case 1:
                        ((GeneralParameterType1)this.InputParameterItems[i - 1]).Displayname = this.InputListChineseName[i];
                        break;
                    // Indices 2 through 7 are cast to GeneralParameterType2. If the object at that
                    // slot is of another type, the cast throws InvalidCastException and the rest
                    // of ChangeName does not run.
                    case 2:
                        ((GeneralParameterType2)this.InputParameterItems[i - 1]).Displayname = this.InputListChineseName[i];
                        break;
                    case 3:
                        ((GeneralParameterType2)this.InputParameterItems[i - 1]).Displayname = this.InputListChineseName[i];
                        break;
                    case 4:
                        ((GeneralParameterType2)this.InputParameterItems[i - 1]).Displayname = this.InputListChineseName[i];
                        break;
                    case 5:
                        ((GeneralParameterType2)this.InputParameterItems[i - 1]).Displayname = this.InputListChineseName[i];
                        break;
                    case 6:
                        ((GeneralParameterType2)this.InputParameterItems[i - 1]).Displayname = this.InputListChineseName[i];
                        break;
                    case 7:
                        ((GeneralParameterType2)this.InputParameterItems[i - 1]).Displayname = this.InputListChineseName[i];
                        break;
                    // Indices 8 and 9 go back to GeneralParameterType1, so the Input casts run
                    // Type1, Type1, six Type2, then Type1, Type1.
                    case 8:
                        ((GeneralParameterType1)this.InputParameterItems[i - 1]).Displayname = this.InputListChineseName[i];
                        break;
                    case 9:
                        ((GeneralParameterType1)this.InputParameterItems[i - 1]).Displayname = this.InputListChineseName[i];
                        break;
                }
            }
            // Output
            var Output = this.myPort.Category["Output"];
            // Output uses the same index for the item list and the name list, with no offset.
            // Twelve cases (0 to 11) are handled; any index past 11 is skipped.
            for (var i = 0; i < Output.Parameters.Count; i++)
            {
                switch (i)
                {
                    // Only indices 0 and 5 of Output are cast to GeneralParameterType1. Every
                    // other handled Output index is GeneralParameterType2.
                    case 0:
                        ((GeneralParameterType1)this.OutputParameterItems[i]).Displayname = this.OutputListChineseName[i];
                        break;
                    case 1:
                        ((GeneralParameterType2)this.OutputParameterItems[i]).Displayname = this.OutputListChineseName[i];
                        break;
                    case 2:
                        ((GeneralParameterType2)this.OutputParameterItems[i]).Displayname = this.OutputListChineseName[i];
                        break;
                    case 3:
                        ((GeneralParameterType2)this.OutputParameterItems[i]).Displayname = this.OutputListChineseName[i];
                        break;
                    case 4:
                        ((GeneralParameterType2)this.OutputParameterItems[i]).Displayname = this.OutputListChineseName[i];
                        break;
                    // This is the second and last Type1 slot in Output. Changing the item type at
                    // position 5 requires changing this cast as well.
                    case 5:
                        ((GeneralParameterType1)this.OutputParameterItems[i]).Displayname = this.OutputListChineseName[i];
                        break;
                    case 6:
                        ((GeneralParameterType2)this.OutputParameterItems[i]).Displayname = this.OutputListChineseName[i];
                        break;
                    case 7:
                        ((GeneralParameterType2)this.OutputParameterItems[i]).Displayname = this.OutputListChineseName[i];
                        break;
                    case 8:
                        ((GeneralParameterType2)this.OutputParameterItems[i]).Displayname = this.OutputListChineseName[i];
                        break;
                    case 9:
                        ((GeneralParameterType2)this.OutputParameterItems[i]).Displayname = this.OutputListChineseName[i];
                        break;
                    case 10:
                        ((GeneralParameterType2)this.OutputParameterItems[i]).Displayname = this.OutputListChineseName[i];
                        break;
                    case 11:
                        ((GeneralParameterType2)this.OutputParameterItems[i]).Displayname = this.OutputListChineseName[i];
                        break;
                }
            }
            // Control
            var Control = this.myPort.Category["Control"];
            // Control handles eighteen cases (0 to 17). GeneralParameterType1 is used at indices
            // 3, 4, 10 and 17; all other handled indices are Type2. Item and name lists share the
            // same index.
            for (var i = 0; i < Control.Parameters.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        ((GeneralParameterType2)this.ControlParameterItems[i]).Displayname = this.ControlListChineseName[i];
                        break;
                    case 1:
                        ((GeneralParameterType2)this.ControlParameterItems[i]).Displayname = this.ControlListChineseName[i];
                        break;
                    case 2:
                        ((GeneralParameterType2)this.ControlParameterItems[i]).Displayname = this.ControlListChineseName[i];
                        break;
                    // Indices 3 and 4 form the first run of Type1 items in Control.
                    case 3:
                        ((GeneralParameterType1)this.ControlParameterItems[i]).Displayname = this.ControlListChineseName[i];
                        break;
                    case 4:
                        ((GeneralParameterType1)this.ControlParameterItems[i]).Displayname = this.ControlListChineseName[i];
                        break;
                    case 5:
                        ((GeneralParameterType2)this.ControlParameterItems[i]).Displayname = this.ControlListChineseName[i];
                        break;
                    case 6:
                        ((GeneralParameterType2)this.ControlParameterItems[i]).Displayname = this.ControlListChineseName[i];
                        break;
                    case 7:
                        ((GeneralParameterType2)this.ControlParameterItems[i]).Displayname = this.ControlListChineseName[i];
                        break;
                    case 8:
                        ((GeneralParameterType2)this.ControlParameterItems[i]).Displayname = this.ControlListChineseName[i];
                        break;
                    case 9:
                        ((GeneralParameterType2)this.ControlParameterItems[i]).Displayname = this.ControlListChineseName[i];
                        break;
                    // Index 10 is a lone Type1 slot between two runs of Type2 entries.
                    case 10:
                        ((GeneralParameterType1)this.ControlParameterItems[i]).Displayname = this.ControlListChineseName[i];
                        break;
                    case 11:
                        ((GeneralParameterType2)this.ControlParameterItems[i]).Displayname = this.ControlListChineseName[i];
                        break;
                    case 12:
                        ((GeneralParameterType2)this.ControlParameterItems[i]).Displayname = this.ControlListChineseName[i];
                        break;
                    case 13:
                        ((GeneralParameterType2)this.ControlParameterItems[i]).Displayname = this.ControlListChineseName[i];
                        break;
                    case 14:
                        ((GeneralParameterType2)this.ControlParameterItems[i]).Displayname = this.ControlListChineseName[i];
                        break;
                    case 15:
                        ((GeneralParameterType2)this.ControlParameterItems[i]).Displayname = this.ControlListChineseName[i];
                        break;
                    case 16:
                        ((GeneralParameterType2)this.ControlParameterItems[i]).Displayname = this.ControlListChineseName[i];
                        break;
                    // Index 17 is the last handled Control index. A Control category with nineteen
                    // or more parameters leaves the extra ones unrenamed.
                    case 17:
                        ((GeneralParameterType1)this.ControlParameterItems[i]).Displayname = this.ControlListChineseName[i];
                        break;
                }
            }
            // Alarm
            var Alarm = this.myPort.Category["Alarm"];
            // Alarm is the largest set, with thirty cases (0 to 29), and mixes both item types.
            // The item list and name list are read at the same index and must each be long enough
            // for every index the loop reaches.
            for (var i = 0; i < Alarm.Parameters.Count; i++)
            {
                switch (i)
                {
                    // GeneralParameterType1 is used at Alarm indices 0, 2 to 5, 10, 12 to 15, 20
                    // and 22 to 25. Indices 1, 6 to 9, 11, 16 to 19, 21 and 26 to 29 are
                    // GeneralParameterType2.
                    case 0:
                        ((GeneralParameterType1)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    case 1:
                        ((GeneralParameterType2)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    case 2:
                        ((GeneralParameterType1)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    case 3:
                        ((GeneralParameterType1)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    case 4:
                        ((GeneralParameterType1)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    case 5:
                        ((GeneralParameterType1)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    // Indices 6 through 9 are a run of four Type2 items.
                    case 6:
                        ((GeneralParameterType2)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    case 7:
                        ((GeneralParameterType2)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    case 8:
                        ((GeneralParameterType2)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    case 9:
                        ((GeneralParameterType2)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    case 10:
                        ((GeneralParameterType1)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    case 11:
                        ((GeneralParameterType2)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    case 12:
                        ((GeneralParameterType1)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    case 13:
                        ((GeneralParameterType1)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    case 14:
                        ((GeneralParameterType1)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    case 15:
                        ((GeneralParameterType1)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    case 16:
                        ((GeneralParameterType2)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    case 17:
                        ((GeneralParameterType2)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    case 18:
                        ((GeneralParameterType2)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    case 19:
                        ((GeneralParameterType2)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    // Index 20 is Type1 and is followed by a single Type2 slot at 21 before the
                    // Type1 run at 22 to 25.
                    case 20:
                        ((GeneralParameterType1)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    case 21:
                        ((GeneralParameterType2)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    case 22:
                        ((GeneralParameterType1)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    case 23:
                        ((GeneralParameterType1)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    case 24:
                        ((GeneralParameterType1)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    case 25:
                        ((GeneralParameterType1)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    // Indices 26 through 29 end the Alarm set, all as Type2.
                    case 26:
                        ((GeneralParameterType2)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    case 27:
                        ((GeneralParameterType2)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    case 28:
                        ((GeneralParameterType2)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                    case 29:
                        ((GeneralParameterType2)this.AlarmParameterItems[i]).Displayname = this.AlarmListChineseName[i];
                        break;
                }
            }
            // Program
            var Program = this.myPort.Category["Program"];
            // Program spans two item lists. Indices 0 to 4 go to ProgramParameterItems, and
            // indices 5 to 23 go to Program2ParameterItems shifted down by five. Names always come
            // from ProgramListChineseName at the unshifted index.
            for (var i = 0; i < Program.Parameters.Count; i++)
            {
                switch (i)
                {
                    // Indices 0 through 4 are all GeneralParameterType2 and use the same index in
                    // both lists.
                    case 0:
                        ((GeneralParameterType2)this.ProgramParameterItems[i]).Displayname = this.ProgramListChineseName[i];
                        break;
                    case 1:
                        ((GeneralParameterType2)this.ProgramParameterItems[i]).Displayname = this.ProgramListChineseName[i];
                        break;
                    case 2:
                        ((GeneralParameterType2)this.ProgramParameterItems[i]).Displayname = this.ProgramListChineseName[i];
                        break;
                    case 3:
                        ((GeneralParameterType2)this.ProgramParameterItems[i]).Displayname = this.ProgramListChineseName[i];
                        break;
                    case 4:
                        ((GeneralParameterType2)this.ProgramParameterItems[i]).Displayname = this.ProgramListChineseName[i];
                        break;
                    // From index 5 the second list starts at slot 0. For example, i = 5 writes
                    // name 5 into Program2ParameterItems[0], and i = 23 writes name 23 into slot
                    // 18. Program2ParameterItems therefore needs nineteen entries to cover all
                    // handled indices.
                    case 5:
                        ((GeneralParameterType2)this.Program2ParameterItems[i - 5]).Displayname = this.ProgramListChineseName[i];
                        break;
                    case 6:
                        ((GeneralParameterType2)this.Program2ParameterItems[i - 5]).Displayname = this.ProgramListChineseName[i];
                        break;
                    // Index 7, which is slot 2 of Program2ParameterItems, is the only Program item
                    // cast to GeneralParameterType1.
                    case 7:
                        ((GeneralParameterType1)this.Program2ParameterItems[i - 5]).Displayname = this.ProgramListChineseName[i];
                        break;
                    case 8:
                        ((GeneralParameterType2)this.Program2ParameterItems[i - 5]).Displayname = this.ProgramListChineseName[i];
                        break;
                    case 9:
                        ((GeneralParameterType2)this.Program2ParameterItems[i - 5]).Displayname = this.ProgramListChineseName[i];
                        break;
                    case 10:
                        ((GeneralParameterType2)this.Program2ParameterItems[i - 5]).Displayname = this.ProgramListChineseName[i];
                        break;
                    case 11:
                        ((GeneralParameterType2)this.Program2ParameterItems[i - 5]).Displayname = this.ProgramListChineseName[i];
                        break;
                    case 12:
                        ((GeneralParameterType2)this.Program2ParameterItems[i - 5]).Displayname = this.ProgramListChineseName[i];
                        break;
                    case 13:
                        ((GeneralParameterType2)this.Program2ParameterItems[i - 5]).Displayname = this.ProgramListChineseName[i];
                        break;
                    case 14:
                        ((GeneralParameterType2)this.Program2ParameterItems[i - 5]).Displayname = this.ProgramListChineseName[i];
                        break;
                    case 15:
                        ((GeneralParameterType2)this.Program2ParameterItems[i - 5]).Displayname = this.ProgramListChineseName[i];
                        break;
                    case 16:
                        ((GeneralParameterType2)this.Program2ParameterItems[i - 5]).Displayname = this.ProgramListChineseName[i];
                        break;
                    case 17:
                        ((GeneralParameterType2)this.Program2ParameterItems[i - 5]).Displayname = this.ProgramListChineseName[i];
                        break;
                    case 18:
                        ((GeneralParameterType2)this.Program2ParameterItems[i - 5]).Displayname = this.ProgramListChineseName[i];
                        // Indices 18 to 23 continue the Type2 run. An index of 24 or more is not
                        // handled.
                        break;
                    case 19:
                        ((GeneralParameterType2)this.Program2ParameterItems[i - 5]).Displayname = this.ProgramListChineseName[i];
                        break;
                    case 20:
                        ((GeneralParameterType2)this.Program2ParameterItems[i - 5]).Displayname = this.ProgramListChineseName[i];
                        break;
                    case 21:
                        ((GeneralParameterType2)this.Program2ParameterItems[i - 5]).Displayname = this.ProgramListChineseName[i];
                        break;
                    case 22:
                        ((GeneralParameterType2)this.Program2ParameterItems[i - 5]).Displayname = this.ProgramListChineseName[i];
                        break;
                    case 23:
                        ((GeneralParameterType2)this.Program2ParameterItems[i - 5]).Displayname = this.ProgramListChineseName[i];
                        break;
                }
            }
            // Group0
            var PIDGroup0 = this.myPort.Category["PIDGroup0"];
            // The four PID group loops are identical except for which category and lists they use.
            // Each handles indices 0 to 6, all as GeneralParameterType2, with no offset between
            // items and names.
            for (var i = 0; i < PIDGroup0.Parameters.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        ((GeneralParameterType2)this.PIDGroup0ParameterItems[i]).Displayname = this.PIDGroup0ListChineseName[i];
                        break;
                    case 1:
                        ((GeneralParameterType2)this.PIDGroup0ParameterItems[i]).Displayname = this.PIDGroup0ListChineseName[i];
                        break;
                    case 2:
                        ((GeneralParameterType2)this.PIDGroup0ParameterItems[i]).Displayname = this.PIDGroup0ListChineseName[i];
                        break;
                    case 3:
                        ((GeneralParameterType2)this.PIDGroup0ParameterItems[i]).Displayname = this.PIDGroup0ListChineseName[i];
                        break;
                    case 4:
                        ((GeneralParameterType2)this.PIDGroup0ParameterItems[i]).Displayname = this.PIDGroup0ListChineseName[i];
                        break;
                    case 5:
                        ((GeneralParameterType2)this.PIDGroup0ParameterItems[i]).Displayname = this.PIDGroup0ListChineseName[i];
                        break;
                    case 6:
                        ((GeneralParameterType2)this.PIDGroup0ParameterItems[i]).Displayname = this.PIDGroup0ListChineseName[i];
                        break;
                }
            }
            // Group1
            var PIDGroup1 = this.myPort.Category["PIDGroup1"];
            // This loop has the same shape as group 0, reading the PIDGroup1 category and its own
            // item and name lists.
            for (var i = 0; i < PIDGroup1.Parameters.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        ((GeneralParameterType2)this.PIDGroup1ParameterItems[i]).Displayname = this.PIDGroup1ListChineseName[i];
                        break;
                    case 1:
                        ((GeneralParameterType2)this.PIDGroup1ParameterItems[i]).Displayname = this.PIDGroup1ListChineseName[i];
                        break;
                    case 2:
                        ((GeneralParameterType2)this.PIDGroup1ParameterItems[i]).Displayname = this.PIDGroup1ListChineseName[i];
                        break;
                    case 3:
                        ((GeneralParameterType2)this.PIDGroup1ParameterItems[i]).Displayname = this.PIDGroup1ListChineseName[i];
                        break;
                    case 4:
                        ((GeneralParameterType2)this.PIDGroup1ParameterItems[i]).Displayname = this.PIDGroup1ListChineseName[i];
                        break;
                    case 5:
                        ((GeneralParameterType2)this.PIDGroup1ParameterItems[i]).Displayname = this.PIDGroup1ListChineseName[i];
                        break;
                    case 6:
                        ((GeneralParameterType2)this.PIDGroup1ParameterItems[i]).Displayname = this.PIDGroup1ListChineseName[i];
                        break;
                }
            }
            // Group2
            var PIDGroup2 = this.myPort.Category["PIDGroup2"];
            // This loop has the same shape again, for PIDGroup2.
            for (var i = 0; i < PIDGroup2.Parameters.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        ((GeneralParameterType2)this.PIDGroup2ParameterItems[i]).Displayname = this.PIDGroup2ListChineseName[i];
                        break;
                    case 1:
                        ((GeneralParameterType2)this.PIDGroup2ParameterItems[i]).Displayname = this.PIDGroup2ListChineseName[i];
                        break;
                    case 2:
                        ((GeneralParameterType2)this.PIDGroup2ParameterItems[i]).Displayname = this.PIDGroup2ListChineseName[i];
                        break;
                    case 3:
                        ((GeneralParameterType2)this.PIDGroup2ParameterItems[i]).Displayname = this.PIDGroup2ListChineseName[i];
                        break;
                    case 4:
                        ((GeneralParameterType2)this.PIDGroup2ParameterItems[i]).Displayname = this.PIDGroup2ListChineseName[i];
                        break;
                    case 5:
                        ((GeneralParameterType2)this.PIDGroup2ParameterItems[i]).Displayname = this.PIDGroup2ListChineseName[i];
                        break;
                    case 6:
                        ((GeneralParameterType2)this.PIDGroup2ParameterItems[i]).Displayname = this.PIDGroup2ListChineseName[i];
                        break;
                }
            }
            // Group3
            var PIDGroup3 = this.myPort.Category["PIDGroup3"];
            // This loop has the same shape again, for PIDGroup3. It is the last of the seven-entry
            // PID groups.
            for (var i = 0; i < PIDGroup3.Parameters.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        ((GeneralParameterType2)this.PIDGroup3ParameterItems[i]).Displayname = this.PIDGroup3ListChineseName[i];
                        break;
                    case 1:
                        ((GeneralParameterType2)this.PIDGroup3ParameterItems[i]).Displayname = this.PIDGroup3ListChineseName[i];
                        break;
                    case 2:
                        ((GeneralParameterType2)this.PIDGroup3ParameterItems[i]).Displayname = this.PIDGroup3ListChineseName[i];
                        break;
                    case 3:
                        ((GeneralParameterType2)this.PIDGroup3ParameterItems[i]).Displayname = this.PIDGroup3ListChineseName[i];
                        break;
                    case 4:
                        ((GeneralParameterType2)this.PIDGroup3ParameterItems[i]).Displayname = this.PIDGroup3ListChineseName[i];
                        break;
                    case 5:
                        ((GeneralParameterType2)this.PIDGroup3ParameterItems[i]).Displayname = this.PIDGroup3ListChineseName[i];
                        break;
                    case 6:
                        ((GeneralParameterType2)this.PIDGroup3ParameterItems[i]).Displayname = this.PIDGroup3ListChineseName[i];
                        break;
                }
            }
            // Position
            var Position = this.myPort.Category["Position"];
            // Position handles eight entries (0 to 7), all GeneralParameterType2, at matching
            // indices.
            for (var i = 0; i < Position.Parameters.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        ((GeneralParameterType2)this.PositionParameterItems[i]).Displayname = this.PositionListChineseName[i];
                        break;
                    case 1:
                        ((GeneralParameterType2)this.PositionParameterItems[i]).Displayname = this.PositionListChineseName[i];
                        break;
                    case 2:
                        ((GeneralParameterType2)this.PositionParameterItems[i]).Displayname = this.PositionListChineseName[i];
                        break;
                    case 3:
                        ((GeneralParameterType2)this.PositionParameterItems[i]).Displayname = this.PositionListChineseName[i];
                        break;
                    case 4:
                        ((GeneralParameterType2)this.PositionParameterItems[i]).Displayname = this.PositionListChineseName[i];
                        break;
                    case 5:
                        ((GeneralParameterType2)this.PositionParameterItems[i]).Displayname = this.PositionListChineseName[i];
                        break;
                    case 6:
                        ((GeneralParameterType2)this.PositionParameterItems[i]).Displayname = this.PositionListChineseName[i];
                        break;
                    case 7:
                        ((GeneralParameterType2)this.PositionParameterItems[i]).Displayname = this.PositionListChineseName[i];
                        break;
                }
            }
            // CT Mode
            var CTMode = this.myPort.Category["CTMode"];
            // CTMode has just two handled entries, both GeneralParameterType1. This loop is the
            // last step of ChangeName, so a failure in any earlier category leaves these labels
            // unchanged.
            for (var i = 0; i < CTMode.Parameters.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        ((GeneralParameterType1)this.CTModeParameterItems[i]).Displayname = this.CTModeListChineseName[i];
                        break;
                    case 1:
                        ((GeneralParameterType1)this.CTModeParameterItems[i]).Displayname = this.CTModeListChineseName[i];
                        break;
                }
            }
        }

        /// <summary>
        /// 線上 轉換語系名稱 ， 須先斷線再進行轉換
        /// </summary>
        public void ChangeOnlineNodeName()
        {
            // The disconnect comes first. If DisConnectToDevice throws, none of the clearing or
            // rebuilding below happens and the current tree stays in place.
            this.DisConnectToDevice();
            // Both the device's dt_model and MyNodeList are emptied here. InitTreeNode then adds
            // to empty collections rather than to the old ones.
            _device.dt_model.Clear();
            MyNodeList.Clear();
            // The tree is rebuilt only after both lists are empty. The new nodes pick up the
            // culture in force at this moment, and so do the parameter names.
            InitTreeNode();
            // SetFunctionName runs on the freshly built tree before the parameter labels are
            // rewritten.
            SetFunctionName();
            // ChangeName runs last. Its per-index casts depend on the parameter item lists already
            // holding objects of the expected types at each handled position.
            ChangeName();
        }

        /// <summary>
        /// 離線 轉換語系名稱
        /// </summary>
        public void ChangeOfflineNodeName()
        {
            // Unlike the online path, this does not disconnect and does not call SetFunctionName
            // or ChangeName, so parameter display names keep whatever values they already had.
            _device.dt_model.Clear();
            MyNodeList.Clear();
            // The node tree is rebuilt from scratch after both collections are cleared, in the
            // same order as the online path.
            InitTreeNode();
        }

        /// <summary>
        /// 語系偵測
        /// </summary>
        public void CheckLCID()
        {
            // The check uses CurrentCulture, the formatting culture, not CurrentUICulture. Only
            // three LCIDs are matched exactly. A system set to zh-HK (LCID 3076) or de-DE (LCID
            // 1031) falls to the final else and ends up as en-US.
            if (CultureInfo.CurrentCulture.LCID == 1033)// en-US
            {
                // ChangeCulture is called before Resources.Culture is read on the next line. The
                // UI culture is then built from whatever Resources.Culture holds after this call.
                CulturesHelper.ChangeCulture(new CultureInfo("en-US"));
                // Convert.ToString of a CultureInfo gives its name, for example "en-US", and new
                // CultureInfo parses that name back. This sets only the calling thread's UI
                // culture; other threads keep their own.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(Convert.ToString(Resources.Culture));
            }
            else if (CultureInfo.CurrentCulture.LCID == 1028)// zh-TW
            {
                // This branch handles LCID 1028 with the same two steps as the en-US branch:
                // change the culture, then rebuild the thread UI culture from Resources.Culture.
                CulturesHelper.ChangeCulture(new CultureInfo("zh-TW"));
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(Convert.ToString(Resources.Culture));
            }
            else if (CultureInfo.CurrentCulture.LCID == 2052)// zh-CN
            {
                // This branch handles LCID 2052 and follows the same pattern, again in the order
                // change culture first, then set the UI culture.
                CulturesHelper.ChangeCulture(new CultureInfo("zh-CN"));
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(Convert.ToString(Resources.Culture));
            }
            else// 預設en-US
            {
                // The fallback repeats the en-US branch exactly, so any LCID other than 1028 or
                // 2052 gives the same result as 1033.
                CulturesHelper.ChangeCulture(new CultureInfo("en-US"));
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(Convert.ToString(Resources.Culture));
            }
        }
    }
}
