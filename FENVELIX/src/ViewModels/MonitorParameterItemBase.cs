/*
 * Holds the values shown in one row of the monitor screen's lower table, mostly as display strings
 * plus a few flags, a run/stop code and a brush. Each setter stores its value and calls the
 * inherited RaisePropertyChangedEvent with the property's name, so bound controls refresh. Most
 * setters only notify when the new value differs from the stored one. ControlOutput_IsReadOnly,
 * AutoTuneColor, Pattern_Content, Step_Content and the three Remaining setters notify on every
 * assignment. The constructor only sets Address; the other values stay at their field defaults
 * until the owning code assigns them.
 */
using System.Windows.Media;

namespace FENVELIX.ViewModels
{
    /// <summary>
    /// 監控畫面下方表格
    /// </summary>
    public class MonitorParameterItemBase : ObservableObject
    {
        private string _address;
        private bool _channelstatus;
    

        private string _PV_content;
        private string _SV_content;
        /// <summary>
        /// Starts true, so the control-output fields are read-only until something sets
        /// ControlOutput_IsReadOnly to false.
        /// </summary>
        private bool controloutput_IsReadOnly = true;
        private string _ControlOutput1_content;
        private string _ControlOutput2_content;
      
        /// <summary>
        /// Starts at -1 rather than the default 0, so the first assignment of 0 still differs from
        /// the stored value and raises a change notification.
        /// </summary>
        private int _RunStop = -1;
        private bool _AutoTune;
        /// <summary>
        /// LightGray is the colour bound controls show before any AutoTuneColor assignment.
        /// </summary>
        private System.Windows.Media.Brush _AutoTuneColor = Brushes.LightGray;
        private bool _Alarm1;
        private bool _Alarm2;
        private bool _Alarm3;

        private string _Pb1_content;
        private string _Ti1_content;
        private string _Td1_content;
        private string _CT1_content;
        private string _CT2_content;

        private string _Pattern_content;
        private string _Step_content;

        private string _HourRemaining_content;
        private string _MinuteRemaining_content;
        private string _SecondRemaining_content;
        public string Address
        {
            get { return _address; }

            set
            {
                // String != compares text by value, so assigning the same text raises nothing, and
                // assigning null to a still-null field raises nothing either.
                if (_address != value)
                {
                    _address = value;
                    base.RaisePropertyChangedEvent("Address");
                }


            }

        }
        public bool ChannelStatus
        {
            get { return _channelstatus; }

            set
            {
                if (_channelstatus != value)
                {
                    _channelstatus = value;
                    base.RaisePropertyChangedEvent("ChannelStatus");
                }


            }

        }
  

        public string PV_Content
        {
            get { return _PV_content; }

            set
            {
                if (_PV_content != value)
                {
                    _PV_content = value;
                    base.RaisePropertyChangedEvent("PV_Content");
                }


            }

        }
        public string SV_Content
        {
            get { return _SV_content; }

            set
            {
                if (_SV_content != value)
                {
                    _SV_content = value;
                    base.RaisePropertyChangedEvent("SV_Content");
                }


            }

        }
        public bool ControlOutput_IsReadOnly
        {
            get { return controloutput_IsReadOnly; }
            set
            {
                // There is no equality check here, so every assignment notifies, even when the
                // value is the same.
                controloutput_IsReadOnly = value;
                RaisePropertyChangedEvent("ControlOutput_IsReadOnly");
            }
        }
        public string ControlOutput1_Content
        {
            get { return _ControlOutput1_content; }

            set
            {
                if (_ControlOutput1_content != value)
                {
                    _ControlOutput1_content = value;
                    base.RaisePropertyChangedEvent("ControlOutput1_Content");
                }


            }

        }

        public string ControlOutput2_Content
        {
            get { return _ControlOutput2_content; }

            set
            {
                if (_ControlOutput2_content != value)
                {
                    _ControlOutput2_content = value;
                    base.RaisePropertyChangedEvent("ControlOutput2_Content");
                }


            }

        }
        public int RunStop
        {
            get { return _RunStop; }
            set
            {
                if (_RunStop != value)
                {
                    _RunStop = value;
                    RaisePropertyChangedEvent("RunStop");
                }


            }
        }
        public bool AutoTune
        {
            get { return _AutoTune; }
            set
            {
                if (_AutoTune != value)
                {
                    _AutoTune = value;
                    RaisePropertyChangedEvent("AutoTune");
                }


            }

        }
        public System.Windows.Media.Brush AutoTuneColor
        {
            get { return _AutoTuneColor; }
            set
            {

                // Assigning a brush always notifies, even when it is the same brush.
                _AutoTuneColor = value;

                RaisePropertyChangedEvent("AutoTuneColor");


            }

        }
        public bool Alarm1
        {
            get { return _Alarm1; }
            set
            {
                if (_Alarm1 != value)
                {
                    _Alarm1 = value;
                    RaisePropertyChangedEvent("Alarm1");
                }


            }

        }
        public bool Alarm2
        {
            get { return _Alarm2; }
            set
            {
                if (_Alarm2 != value)
                {
                    _Alarm2 = value;
                    RaisePropertyChangedEvent("Alarm2");
                }


            }

        }
        public bool Alarm3
        {
            get { return _Alarm3; }
            set
            {
                if (_Alarm3 != value)
                {
                    _Alarm3 = value;
                    RaisePropertyChangedEvent("Alarm3");
                }


            }

        }

        public string Pb1_Content
        {
            get { return _Pb1_content; }

            set
            {
                if (_Pb1_content != value)
                {
                    _Pb1_content = value;
                    base.RaisePropertyChangedEvent("Pb1_Content");
                }


            }

        }
        public string Ti1_Content
        {
            get { return _Ti1_content; }

            set
            {
                if (_Ti1_content != value)
                {
                    _Ti1_content = value;
                    base.RaisePropertyChangedEvent("Ti1_Content");
                }


            }

        }
        public string Td1_Content
        {
            get { return _Td1_content; }

            set
            {
                if (_Td1_content != value)
                {
                    _Td1_content = value;
                    base.RaisePropertyChangedEvent("Td1_Content");
                }


            }

        }
        public string CT1_Content
        {
            get { return _CT1_content; }

            set
            {
                if (_CT1_content != value)
                {
                    _CT1_content = value;
                    base.RaisePropertyChangedEvent("CT1_Content");
                }


            }

        }
        public string CT2_Content
        {
            get { return _CT2_content; }

            set
            {
                if (_CT2_content != value)
                {
                    _CT2_content = value;
                    base.RaisePropertyChangedEvent("CT2_Content");
                }


            }

        }




        public string Pattern_Content
        {
            get { return _Pattern_content; }

            set
            {
                // Pattern, Step and the remaining-time setters skip the equality check, so each
                // periodic assignment notifies listeners even when the text has not changed.
                _Pattern_content = value;
                base.RaisePropertyChangedEvent("Pattern_Content");

            }

        }
        public string Step_Content
        {
            get { return _Step_content; }

            set
            {
                _Step_content = value;
                base.RaisePropertyChangedEvent("Step_Content");

            }

        }

        /// <summary>
        /// The name passed to RaisePropertyChangedEvent must match this property's spelling
        /// exactly, lowercase "_content" included, or bindings to it will not refresh.
        /// </summary>
        public string HourRemaining_content
        {
            get { return _HourRemaining_content; }

            set
            {
                
                    _HourRemaining_content = value;
                    base.RaisePropertyChangedEvent("HourRemaining_content");
                

            }

        }
        public string MinuteRemaining_content
        {
            get { return _MinuteRemaining_content; }

            set
            {

                _MinuteRemaining_content = value;
                base.RaisePropertyChangedEvent("MinuteRemaining_content");


            }

        }
        public string SecondRemaining_content
        {
            get { return _SecondRemaining_content; }

            set
            {

                _SecondRemaining_content = value;
                base.RaisePropertyChangedEvent("SecondRemaining_content");


            }

        }


        public MonitorParameterItemBase(string address)
        {
            // Address is set through the property, so the same equality check and notification
            // path runs as on later updates; a null address leaves the field null and raises no
            // event.
            this.Address = address;
        }






    }
}
