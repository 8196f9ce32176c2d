/*
 * Builds the per-parameter rows of an eight-channel parameter grid, with an enabled flag per
 * channel and, in GeneralParameterType2, a display string per channel. Each row subscribes to its
 * parameter's update event. On each update it reads the channel selector and the control-mode,
 * auto/manual and output heat/cool enums from the same port, and works out whether the parameter
 * is editable. The result, and for Type2 the formatted value, go only to the channel the selector
 * points at, so the other channels keep their last values. The name-group helpers in the base
 * class decide which mode rule applies to a parameter.
 */
using BelneNex.GenICam;
using DtmGenApiDotNet;
using System.Collections.Generic;
namespace FENVELIX.ViewModels
{
    public class GeneralParameterItemBase : ObservableObject
    {
        private string _displayname;

        /// <summary>
        ///     參數Node
        /// </summary>
        public DtGenEnum ch_node;
        public DtGenEnum controlmode_node;
        public DtGenEnum AutoManual_node;
        public DtGenEnum Out1_node;
        public DtGenEnum Out2_node;
        public IGenParameter node;
        public GeneralParameterItemBase(IGenParameter p, DtmGenCollection myPort, string ChineseName)
        {
            // The five enums are looked up by feature name once, here. Every later update reads
            // their current values, so these nodes, not the updated parameter, decide which
            // channel is written and which mode rules apply.
            ch_node = myPort.Enum["Channel_Selector"];
            controlmode_node = myPort.Enum["Control_mode"];
            AutoManual_node = myPort.Enum["Auto_Manual_mode"];
            Out1_node = myPort.Enum["OUT1_heat_cool"];
            Out2_node = myPort.Enum["OUT2_heat_cool"];
            // Name is copied from the parameter once and is not refreshed. The update handlers use
            // p.Name from the event argument instead.
            node = p;
            Name = p.Name;
            Displayname = ChineseName;
            // A read-only parameter starts disabled on every channel, and the update handlers
            // below keep it so.
            if (!p.IsWritable)
            {
                Ch1_IsEnabled = false;
                Ch2_IsEnabled = false;
                Ch3_IsEnabled = false;
                Ch4_IsEnabled = false;
                Ch5_IsEnabled = false;
                Ch6_IsEnabled = false;
                Ch7_IsEnabled = false;
                Ch8_IsEnabled = false;
            }
        }
        public string Displayname
        {
            get { return _displayname; }
            set { _displayname = value; RaisePropertyChangedEvent("Displayname"); }
        }
        /// <summary>
        /// Plain auto-property with no change notification, unlike Displayname, so the view does
        /// not see later changes to it.
        /// </summary>
        public string Name
        {
            get;set;
        }
        /// <summary>
        /// Each channel flag starts as true, so a writable parameter shows as enabled on every
        /// channel until an update for that channel sets it otherwise.
        /// </summary>
        private bool ch1_isEnabled = true;
        public bool Ch1_IsEnabled
        {
            get
            {
                return ch1_isEnabled;
            }
            set
            {
                ch1_isEnabled = value;
                RaisePropertyChangedEvent("Ch1_IsEnabled");
               
            }
        }
        private bool ch2_isEnabled=true;
        public bool Ch2_IsEnabled
        {
            get
            {
                return ch2_isEnabled;
            }
            set
            {
                ch2_isEnabled = value;
                RaisePropertyChangedEvent("Ch2_IsEnabled");
            }
        }

        private bool ch3_isEnabled=true;
        public bool Ch3_IsEnabled
        {
            get
            {
                return ch3_isEnabled;
            }
            set
            {
                ch3_isEnabled = value;
                RaisePropertyChangedEvent("Ch3_IsEnabled");

            }
        }

        private bool ch4_isEnabled=true;
        public bool Ch4_IsEnabled
        {
            get
            {
                return ch4_isEnabled;
            }
            set
            {
                ch4_isEnabled = value;
                RaisePropertyChangedEvent("Ch4_IsEnabled");
            }
        }

        private bool ch5_isEnabled=true;
        public bool Ch5_IsEnabled
        {
            get
            {
                return ch5_isEnabled;
            }
            set
            {
                ch5_isEnabled = value;
                RaisePropertyChangedEvent("Ch5_IsEnabled");

            }
        }

        private bool ch6_isEnabled=true;
        public bool Ch6_IsEnabled
        {
            get
            {
                return ch6_isEnabled;
            }
            set
            {
                ch6_isEnabled = value;
                RaisePropertyChangedEvent("Ch6_IsEnabled");
            }
        }

        private bool ch7_isEnabled=true;
        public bool Ch7_IsEnabled
        {
            get
            {
                return ch7_isEnabled;
            }
            set
            {
                ch7_isEnabled = value;
                RaisePropertyChangedEvent("Ch7_IsEnabled");

            }
        }

        private bool ch8_isEnabled=true;
        public bool Ch8_IsEnabled
        {
            get
            {
                return ch8_isEnabled;
            }
            set
            {
                ch8_isEnabled = value;
                RaisePropertyChangedEvent("Ch8_IsEnabled");

            }
        }

        /// <summary>
        /// True when the parameter is disabled in control mode 1. A name matches either by
        /// containing one of the substrings Group0 to Group3 anywhere, or by equalling one of the
        /// listed names exactly.
        /// </summary>
        public bool Is_In_pSelectedGroup1(string name)
        {
            // Cooling_way is listed here and in group 3, so two rules can apply to it, depending
            // on the order of the checks in the update handlers.
            string[] groupNames = { "PD_offset","PID_group", "Proportional_band", "Integration_time", "Derivative_time","Integration_default","Cooling_way"};
            // string.Contains is ordinal and case-sensitive, so "PID_Group2_P" matches but
            // "PID_group2_P" does not. A null name throws here, while the other group helpers
            // return false for it.
            if(name.Contains("Group0") || name.Contains("Group1") || name.Contains("Group2") || name.Contains("Group3") )
            {
                return true;
            }
            for (int i = 0; i < groupNames.Length; i++)
            {
                if (name == groupNames[i])
                {                    
                    return true;
                }
            }
            return false;
        }

      
        /// <summary>
        /// Output values, disabled while the auto/manual enum reads 0. Matching is by exact name.
        /// </summary>
        public bool Is_In_pSelectedGroup2(string name)
        {
            string[] groupNames = { "OUT1_value", "OUT2_value" };
            for (int i = 0; i < groupNames.Length; i++)
            {
                if (name == groupNames[i])
                {                  
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Cool-side tuning names, disabled in control mode 1 or when OUT1 and OUT2 have the same
        /// heat/cool setting.
        /// </summary>
        public bool Is_In_pSelectedGroup3(string name)
        {
            string[] groupNames = { "Cool_side_proportional_band", "Cool_side_Integration_time", "Cool_side_derivative_time", "Cool_side_Integration_Default","Cooling_way" };
            for (int i = 0; i < groupNames.Length; i++)
            {
                if (name == groupNames[i])
                {                
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only Deadband is in this group. Only GeneralParameterType2 checks it.
        /// </summary>
        public bool Is_In_pSelectedGroup4(string name)
        {
            string[] groupNames = { "Deadband" };
            for (int i = 0; i < groupNames.Length; i++)
            {
                if (name == groupNames[i])
                {                
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Hysteresis names, disabled whenever the control mode is anything but 1.
        /// </summary>
        public bool Is_In_pSelectedGroup5(string name)
        {
            string[] groupNames = { "OUT1_hysteresis", "OUT2_hysteresis" };
            for (int i = 0; i < groupNames.Length; i++)
            {
                if (name == groupNames[i])
                {                 
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Output period names, disabled only when control mode is 1 and auto/manual is 0 at the
        /// same time.
        /// </summary>
        public bool Is_In_pSelectedGroup6(string name)
        {
            string[] groupNames = { "OUT1_period", "OUT2_period" };
            for (int i = 0; i < groupNames.Length; i++)
            {
                if (name == groupNames[i])
                {                  
                    return true;
                }
            }
            return false;
        }
    }



    /// <summary>
    /// A grid row that tracks only the per-channel enabled state from parameter updates. Its
    /// integer Channel properties and ItemList are set from outside.
    /// </summary>
    public class GeneralParameterType1 : GeneralParameterItemBase
    {
        public GeneralParameterType1(IGenParameter p, DtmGenCollection myPort, string chinesename) : base(p, myPort, chinesename)
        {
            // Because the handler is attached in the constructor, the grid reacts to every update
            // the parameter raises from then on.
            p.OnParameterUpdate += UpdateEvent;
           
        }
        public void UpdateEvent(IGenParameter p)
        {
            // The selector is zero-based and the channel properties are one-based. A selector
            // value of 2, for example, updates channel 3.
            int sCh = ch_node.ValueInt16 + 1;
           
            // Writability is the starting point, so the rules below can only turn editing off and
            // never turn a read-only parameter on.
            bool isEnabled = p.IsWritable;
            if (Is_In_pSelectedGroup1(p.Name) && controlmode_node.ValueInt32 == 1)
            {
                // Only the first group whose condition holds decides. For Cooling_way outside
                // control mode 1 the group 1 test fails, so the group 3 test on OUT1 and OUT2
                // still runs.
                isEnabled = false;
            }                  
            else if ( Is_In_pSelectedGroup2(p.Name) && AutoManual_node.ValueInt32 == 0)
            {
                isEnabled = false;
            }            
            else if (Is_In_pSelectedGroup3(p.Name) && ( controlmode_node.ValueInt32 == 1 || Out1_node.ValueInt32 == Out2_node.ValueInt32) )
            {
                isEnabled = false;
            }           
            else if (Is_In_pSelectedGroup5(p.Name) && controlmode_node.ValueInt32 != 1)
            {
                // This chain has no Deadband rule, so a Deadband row of this type follows only
                // IsWritable.
                isEnabled = false;
            }
            else if (Is_In_pSelectedGroup6(p.Name) && controlmode_node.ValueInt32 == 1 && AutoManual_node.ValueInt32==0)
            {
                isEnabled = false;
            }
            // A selector value outside 0 to 7 matches no case, and nothing is updated.
            switch (sCh)
            {
                case 1:
                    Ch1_IsEnabled = isEnabled;
                    break;
                case 2:
                    Ch2_IsEnabled = isEnabled;
                    break;
                case 3:
                    Ch3_IsEnabled = isEnabled;
                    break;
                case 4:
                    Ch4_IsEnabled = isEnabled;
                    break;
                case 5:
                    Ch5_IsEnabled = isEnabled;
                    break;
                case 6:
                    Ch6_IsEnabled = isEnabled;
                    break;
                case 7:
                    Ch7_IsEnabled = isEnabled;
                    break;
                case 8:
                    Ch8_IsEnabled = isEnabled;
                    break;
            }
        }
        /// <summary>
        /// The setter raises a change only when a new list is assigned. Adding to or removing from
        /// the current list raises nothing.
        /// </summary>
        private List<string> _list = new List<string>();
        public List<string> ItemList
        {
            get { return _list; }
            set { _list = value; RaisePropertyChangedEvent("ItemList"); }
        }
        #region Channel
        /// <summary>
        /// UpdateEvent does not write these integer channel values. Only code that assigns them
        /// changes what is shown.
        /// </summary>
        private int _channel1;
        public int Channel1
        {
            get { return _channel1; }
            set { _channel1 = value; RaisePropertyChangedEvent("Channel1"); }
        }
        private int _channel2;
        public int Channel2
        {
            get { return _channel2; }
            set { _channel2 = value; RaisePropertyChangedEvent("Channel2"); }
        }
        private int _channel3;
        public int Channel3
        {
            get { return _channel3; }
            set { _channel3 = value; RaisePropertyChangedEvent("Channel3"); }
        }
        private int _channel4;
        public int Channel4
        {
            get { return _channel4; }
            set { _channel4 = value; RaisePropertyChangedEvent("Channel4"); }
        }
        private int _channel5;
        public int Channel5
        {
            get { return _channel5; }
            set { _channel5 = value; RaisePropertyChangedEvent("Channel5"); }
        }
        private int _channel6;
        public int Channel6
        {
            get { return _channel6; }
            set { _channel6 = value; RaisePropertyChangedEvent("Channel6"); }
        }
        private int _channel7;
        public int Channel7
        {
            get { return _channel7; }
            set { _channel7 = value; RaisePropertyChangedEvent("Channel7"); }
        }
        private int _channel8;
        public int Channel8
        {
            get { return _channel8; }
            set { _channel8 = value; RaisePropertyChangedEvent("Channel8"); }
        }
        #endregion
    }
    /// <summary>
    /// A grid row that shows each channel's formatted value as text, alongside the same enabled
    /// rules plus the Deadband rule.
    /// </summary>
    public class GeneralParameterType2 : GeneralParameterItemBase
    {
        public GeneralParameterType2(IGenParameter p,DtmGenCollection myPort, string chinesename) : base(p, myPort, chinesename)
        {
            p.OnParameterUpdate += UpdateEvent;
        }

        /// <summary>
        /// The enabled flag and the display text are computed from the state at the moment of the
        /// event, then stored together for the selected channel only.
        /// </summary>
        public void UpdateEvent(IGenParameter p)
        {
            int sCh = ch_node.ValueInt16 + 1;
            // Parameter types other than Integer and Float are not formatted, so value keeps this
            // initial text.
            string value="";
            bool isEnabled = p.IsWritable;
            if (Is_In_pSelectedGroup1(p.Name) && controlmode_node.ValueInt32 == 1)
            {
                isEnabled = false;
            }
            else if (Is_In_pSelectedGroup2(p.Name) && AutoManual_node.ValueInt32 == 0)
            {
                isEnabled = false;
            }
            else if (Is_In_pSelectedGroup3(p.Name) && (controlmode_node.ValueInt32 == 1 || Out1_node.ValueInt32 == Out2_node.ValueInt32))
            {
                isEnabled = false;
            }
            else if (Is_In_pSelectedGroup4(p.Name) && (AutoManual_node.ValueInt32 == 1 || Out1_node.ValueInt32 == Out2_node.ValueInt32))
            {
                // Deadband is disabled in auto/manual mode 1 or when OUT1 and OUT2 share a
                // heat/cool setting.
                isEnabled = false;
            }
            else if (Is_In_pSelectedGroup5(p.Name) && controlmode_node.ValueInt32 != 1)
            {
                isEnabled = false;
            }
            else if (Is_In_pSelectedGroup6(p.Name) && controlmode_node.ValueInt32 == 1 && AutoManual_node.ValueInt32 == 0)
            {
                isEnabled = false;
            }
            switch (p.Type)
            {
                case DtGenType.Integer:
                    // Hex-represented integers are read as two hex digits: the high digit is a
                    // number and the low digit is a zero-based channel.
                    if(((DtGenInteger)p).Representation==DtGenRepresentation.HexNumber)
                    {

                        var a=string.Format("{0:X2}",((DtGenInteger)p).ValueInt16);
                        // FF is shown as "0", and 00 as "0-Ch1".
                        if(a== "FF")
                        {
                            value = "0";
                        }
                        else if(a== "00")
                        {
                            value = "0-Ch1";
                        }
                        else
                        {
                            short tmp;
                            short.TryParse(a.Substring(0, 1), System.Globalization.NumberStyles.HexNumber, null, out tmp);
                            // For example, 0x23 gives "23": the high digit 2 and the channel 3+1,
                            // so the text is "2-Ch4".
                            value = tmp.ToString() + "-Ch" + (int.Parse(a.Substring(1, 1), System.Globalization.NumberStyles.HexNumber) + 1);
                        }
                       
                    }
                    else
                    {
                        value = ((DtGenInteger)p).ValueInt16.ToString();
                    }
                    break;
                case DtGenType.Float:
                    if(p.Name== "PV_upper_limit")
                    {
                        var tmp = ((DtGenFloat)p).ValueSingle;
                        // An upper limit outside the parameter's own Min..Max range is shown as
                        // Max, with one decimal.
                        if(tmp> ((DtGenFloat)p).Max || tmp < ((DtGenFloat)p).Min)
                        {
                            value = ((DtGenFloat)p).Max.ToString("0.0");
                        }
                        else
                        {
                            value = tmp.ToString("0.0");
                        }
                    }
                    else if (p.Name == "PV_lower_limit")
                    {
                        var tmp = ((DtGenFloat)p).ValueSingle;
                        if (tmp > ((DtGenFloat)p).Max || tmp < ((DtGenFloat)p).Min)
                        {
                            // A lower limit outside the range is shown as Min instead.
                            value = ((DtGenFloat)p).Min.ToString("0.0");
                        }
                        else
                        {
                            value = tmp.ToString("0.0");
                        }
                    }
                    else if (p.Name == "PV_gain")
                    {
                        // The gain keeps three decimals. Every other float gets one. The
                        // formatting follows the current culture's decimal separator.
                        value = ((DtGenFloat)p).ValueSingle.ToString("0.000");
                    }
                    else
                    {
                        value = ((DtGenFloat)p).ValueSingle.ToString("0.0");
                    }                                 
                    break;
            }
            // As in Type1, only the selected channel receives the new text and flag. An
            // out-of-range selector drops both.
            switch (sCh)
            {
                case 1:
                    Channel1 = value;
                    Ch1_IsEnabled = isEnabled;
                    break;
                case 2:
                    Channel2 = value;
                    Ch2_IsEnabled = isEnabled;
                    break;
                case 3:
                    Channel3 = value;
                    Ch3_IsEnabled = isEnabled;
                    break;
                case 4:
                    Channel4 = value;
                    Ch4_IsEnabled = isEnabled;
                    break;
                case 5:
                    Channel5 = value;
                    Ch5_IsEnabled = isEnabled;
                    break;
                case 6:
                    Channel6 = value;
                    Ch6_IsEnabled = isEnabled;
                    break;
                case 7:
                    Channel7 = value;
                    Ch7_IsEnabled = isEnabled;
                    break;
                case 8:
                    Channel8 = value;
                    Ch8_IsEnabled = isEnabled;
                    break;
            }

        }
        #region Channel
        /// <summary>
        /// Text channel values hide the integer ones of Type1. Each setter raises a change, which
        /// refreshes the bound cell even when the text is unchanged.
        /// </summary>
        private string _channel1;
        public string Channel1
        {
            get { return _channel1; }
            set { _channel1 = value; RaisePropertyChangedEvent("Channel1"); }
        }
        private string _channel2;
        public string Channel2
        {
            get { return _channel2; }
            set { _channel2 = value; RaisePropertyChangedEvent("Channel2"); }
        }
        private string _channel3;
        public string Channel3
        {
            get { return _channel3; }
            set { _channel3 = value; RaisePropertyChangedEvent("Channel3"); }
        }
        private string _channel4;
        public string Channel4
        {
            get { return _channel4; }
            set { _channel4 = value; RaisePropertyChangedEvent("Channel4"); }
        }
        private string _channel5;
        public string Channel5
        {
            get { return _channel5; }
            set { _channel5 = value; RaisePropertyChangedEvent("Channel5"); }
        }
        private string _channel6;
        public string Channel6
        {
            get { return _channel6; }
            set { _channel6 = value; RaisePropertyChangedEvent("Channel6"); }
        }
        private string _channel7;
        public string Channel7
        {
            get { return _channel7; }
            set { _channel7 = value; RaisePropertyChangedEvent("Channel7"); }
        }
        private string _channel8;
        public string Channel8
        {
            get { return _channel8; }
            set { _channel8 = value; RaisePropertyChangedEvent("Channel8"); }
        }
        #endregion





    }
}
