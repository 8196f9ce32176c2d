/*
 * Holds the main window's bindable state and a few commands. The constructor loads saved settings
 * from DefaultValue.bin, sets the UI language from them, and then creates sixteen empty chart
 * series. Loading deserializes a Device, copies its 4096-word map into DefaultMap, and restores
 * the serial-port choices, language flags and special-function list. Each new station gets a copy
 * of that map inside _device.map and myPort. The copy sits at a 65536-word block chosen by station
 * number. Most setters raise RaisePropertyChangedEvent, so WPF bindings see a new value when a
 * whole value or array is assigned.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Resources;
using System.Reflection;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Data;
using System.Threading;
using System.Windows.Controls.DataVisualization.Charting;
using System.Threading.Tasks;
using System.Windows.Threading;
using System.Text;
using System.Security.Principal;
using FENVELIX.Models;


namespace FENVELIX.ViewModels
{
    public partial class Presenter : ObservableObject
    {
        #region Constructor
        public Presenter()
        {
            // Must run first, because it fills the language flags that the next lines read.
            GenerateDefaultMap(); //讀取預設值
            // _Auto_IsCheck starts as true, so when DefaultValue.bin is missing or fails to load,
            // the culture comes from CheckLCID.
            if (Auto_IsCheck)
            {
                CheckLCID();
            }
            else
            {
                // The language picked from the menu, saved in DefaultValue.bin before the restart.
                CulturesHelper.ChangeCulture(new System.Globalization.CultureInfo(TW_IsCheck ? "zh-TW" : CN_IsCheck ? "zh-CN" : "en-US"));
                // Copies the resource culture onto the current thread's UI culture, so it relies
                // on ChangeCulture having already run on the line above.
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Convert.ToString(FENVELIX.Properties.Resources.Culture));
            }

            //Get Function Config Name

            SetFunctionName();
            ParameterControllerInitialize();
            UpdateMap2();

            // Appends sixteen empty time/value series to SerialCurve, one for each index from 0 to
            // 15.
            for (int i = 0; i < 16; i++)
            {
                SerialCurve.Add(new ObservableCollection<KeyValuePair<DateTime, float>>());
            }
        }
        #endregion

        #region Load Pre-Setting
        /// <summary>
        /// Loads DefaultValue.bin into DefaultMap and into the serial-port, language and
        /// special-function backing fields. It writes the fields directly, so no change events are
        /// raised. Every exception is swallowed, and the fields keep whatever they held when the
        /// failure happened. Assignments run in order, so a failure partway through leaves some
        /// fields loaded and the rest at their defaults. For example, if RS485Port is empty, the
        /// map and the serial lists are loaded but the language flags stay at their defaults.
        /// </summary>
        public void GenerateDefaultMap()
        {
            try
            {
                using FileStream fs = new FileStream(Environment.CurrentDirectory + "\\DefaultValue.bin", FileMode.Open);
                Device d = new Device();
                //將文件讀入buffer位元組陣列中
                int n = 0;
                // fsLen counts the bytes still to read, and n is the write offset into heByte.
                int fsLen = (int)fs.Length;
                byte[] heByte = new byte[fs.Length];
                // Reads until Read returns 0. For a 10000-byte file read in pieces of 4096, 4096
                // and 1808 bytes, n reaches 10000 and fsLen reaches 0. The next Read asks for 0
                // bytes, returns 0, and the loop ends. An empty file skips the loop.
                while (fs.Length > 0)
                {
                    int i = fs.Read(heByte, n, fsLen);
                    if (i == 0)
                    {
                        break;
                    }
                    n += i;
                    fsLen -= i;

                }
                // A zero-length file leaves heByte empty. Nothing is deserialized, and every field
                // keeps its initializer.
                if (heByte.Length != 0)
                {
                    // The cast throws InvalidCastException if the file holds something other than
                    // a Device. The catch then leaves every field below untouched.
                    d = (Device)Presenter.DeserializeFromBytes(heByte);

                    // Copies exactly 4096 entries. If d.map is shorter, Array.Copy throws before
                    // copying, and nothing after this line is applied.
                    Array.Copy(d.map, 0, DefaultMap, 0, 4096);
                    // Each list replaces the whole default array, so the loaded arrays may differ
                    // in length from the field initializers.
                    _baudrate = d.Baudrate_List;
                    _bitlength = d.BitLength_List;
                    _parity = d.Parity_List;
                    _stopbit = d.Stopbit_List;
                    _datamode = d.DataMode_List;
                    // Only the first entry of RS485Port is used as the RS-485 port.
                    _485comport = d.RS485Port[0];

                    // These four flags decide, back in the constructor, between CheckLCID and a
                    // fixed culture.
                    _Auto_IsCheck = d.Auto_IsCheck;
                    _US_IsCheck = d.US_IsCheck;
                    _TW_IsCheck = d.TW_IsCheck;
                    _CN_IsCheck = d.CN_IsCheck;
                    // The special-function list from the file replaces the empty default list
                    // outright.
                    _SpecialCount = d.dt_Function;

                }
                fs.Close();

            }
            catch (Exception)
            {
            }

        }
        #endregion

        #region Byte Convert<->Bin file
        /// <summary>
        /// Turns any object into a byte array with BinaryFormatter. It is the inverse of
        /// DeserializeFromBytes, and the runtime type of the object must be marked serializable or
        /// Serialize throws.
        /// </summary>
        public static byte[] SerializeToBytes<T>(T item)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream block = new MemoryStream())
            {
                formatter.Serialize(block, item);
                block.Seek(0, SeekOrigin.Begin);
                return block.ToArray();
            }
        }

        /// <summary>
        /// Rebuilds an object from bytes made by SerializeToBytes. Type resolution goes through
        /// ProjectBinder. It returns object, so the caller casts, as GenerateDefaultMap does with
        /// Device.
        /// </summary>
        public static object DeserializeFromBytes(byte[] bytes)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new ProjectBinder();
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                return formatter.Deserialize(stream);
            }
        }
        #endregion

        #region 屬性
        //讀寫進度百分比
        public string _ProgressMsg = " ";
        /// <summary>
        /// Like most properties here, the setter raises the event even when the new value equals
        /// the old one.
        /// </summary>
        public string ProgressMsg
        {
            get { return _ProgressMsg; }
            set
            {
                _ProgressMsg = value;
                RaisePropertyChangedEvent("ProgressMsg");
            }
        }
        public string _ProgressBtnContent = " ";
        public string ProgressBtnContent
        {
            get { return _ProgressBtnContent; }
            set
            {
                _ProgressBtnContent = value;
                RaisePropertyChangedEvent("ProgressBtnContent");
            }
        }

        /// <summary>
        /// An outer collection of chart series. Each inner series holds timestamp and value pairs;
        /// the constructor adds sixteen of them.
        /// </summary>
        private ObservableCollection<ObservableCollection<KeyValuePair<DateTime, float>>> _serialCurve = new ObservableCollection<ObservableCollection<KeyValuePair<DateTime, float>>>();
        //儀表
        public Device _device = new Device();
        /// <summary>
        /// Receives the same default map block as _device.map whenever a station is added manually.
        /// </summary>
        public DtmGenApiDotNet.DtmGenCollection myPort = new DtmGenApiDotNet.DtmGenCollection();

        //Multi-language support
        public ResourceManager Rm = new ResourceManager("FENVELIX.Properties.Resources", Assembly.GetExecutingAssembly());

        //Default設定值
        public short[] DefaultMap = new short[4096];

        //控制相關
        public bool ReviseCanbusRequest = false;
        public int DTMN_originalCanbus = 0;
        public int DTMIO_originalCanbus = 0;
        public string DTMIO_originalType;

        //Change TipMsg
        public string _tipMsg = " ";
        public string TipMsg
        {
            get { return _tipMsg; }
            set
            {
                _tipMsg = value;
                RaisePropertyChangedEvent("TipMsg");
            }
        }
        //Change ErrMsg
        public string _ErrMsg = " ";
        public string ErrMsg
        {
            get { return _ErrMsg; }
            set
            {
                _ErrMsg = value;
                RaisePropertyChangedEvent("ErrMsg");
            }
        }

        //For Modbus Setting自訂模組
        //基本欄位
        private string _485comport;
        public string RS485_ComPort
        {
            get { return _485comport; }
            set
            {
                _485comport = value;
                RaisePropertyChangedEvent("RS485_ComPort");
            }
        }
        private string _usbcomport;
        public string USB_ComPort
        {
            get { return _usbcomport; }
            set
            {
                _usbcomport = value;
                RaisePropertyChangedEvent("USB_ComPort");
            }
        }
        private string _Ethernet = "192.168.1.5";
        public string Ethernet
        {
            get { return _Ethernet; }
            set
            {
                _Ethernet = value;
                RaisePropertyChangedEvent("Ethernet");
            }
        }
        private string _Ethernet_Station = "";
        public string Ethernet_Station
        {
            get { return _Ethernet_Station; }
            set
            {
                _Ethernet_Station = value;
                RaisePropertyChangedEvent("Ethernet_Station");
            }
        }

        /// <summary>
        /// The default marks the fourth entry as chosen. The same array-of-flags pattern is used
        /// for BitLength, Parity, Stopbit and DataMode. Changing one element in place raises no
        /// event; only assigning a new array does.
        /// </summary>
        private bool[] _baudrate = { false, false, false, true, false, false };
        public bool[] Baudrate
        {
            get { return _baudrate; }
            set
            {
                _baudrate = value;
                RaisePropertyChangedEvent("Baudrate");
            }
        }
        private bool[] _bitlength = { true, false };
        public bool[] BitLength
        {
            get { return _bitlength; }
            set
            {
                _bitlength = value;
                RaisePropertyChangedEvent("BitLength");
            }
        }
        private bool[] _parity = { false, true, false };
        public bool[] Parity
        {
            get { return _parity; }
            set
            {
                _parity = value;
                RaisePropertyChangedEvent("Parity");
            }
        }
        private bool[] _stopbit = { true, false };
        public bool[] Stopbit
        {
            get { return _stopbit; }
            set
            {
                _stopbit = value;
                RaisePropertyChangedEvent("Stopbit");
            }
        }
        private bool[] _datamode = { true, false };
        public bool[] DataMode
        {
            get { return _datamode; }
            set
            {
                _datamode = value;
                RaisePropertyChangedEvent("DataMode");
            }
        }
        /// <summary>
        /// Plain text shown for the station range. ManualAddDevice does its own 1–247 check and
        /// does not read this value.
        /// </summary>
        private string _485modbusrange = "01H~10H";
        public string RS485_ModbusRange
        {
            get { return _485modbusrange; }
            set
            {
                _485modbusrange = value;
                RaisePropertyChangedEvent("RS485_ModbusRange");
            }
        }
        private string _usbmodbusrange = "01H~10H";
        public string USB_ModbusRange
        {
            get { return _usbmodbusrange; }
            set
            {
                _usbmodbusrange = value;
                RaisePropertyChangedEvent("USB_ModbusRange");
            }
        }
        /// <summary>
        /// The initial true value is the fallback that selects CheckLCID when no settings file is
        /// loaded.
        /// </summary>
        private bool _Auto_IsCheck = true;
        public bool Auto_IsCheck
        {
            get { return _Auto_IsCheck; }
            set
            {
                _Auto_IsCheck = value;
                RaisePropertyChangedEvent("Auto_IsCheck");
            }
        }
        /// <summary>
        /// The constructor tests TW_IsCheck first, then CN_IsCheck, and otherwise uses en-US. If
        /// several flags are true, zh-TW wins.
        /// </summary>
        private bool _US_IsCheck;
        public bool US_IsCheck
        {
            get { return _US_IsCheck; }
            set
            {
                _US_IsCheck = value;
                RaisePropertyChangedEvent("US_IsCheck");
            }
        }
        private bool _TW_IsCheck;
        public bool TW_IsCheck
        {
            get { return _TW_IsCheck; }
            set
            {
                _TW_IsCheck = value;
                RaisePropertyChangedEvent("TW_IsCheck");
            }
        }
        private bool _CN_IsCheck;
        public bool CN_IsCheck
        {
            get { return _CN_IsCheck; }
            set
            {
                _CN_IsCheck = value;
                RaisePropertyChangedEvent("CN_IsCheck");
            }
        }


        private string _projectName;
        public string ProjectName
        {
            get { return _projectName; }
            set
            {
                _projectName = value;
                RaisePropertyChangedEvent("ProjectName");
            }
        }
        private string _projectPath;
        public string ProjectPath
        {
            get { return _projectPath; }
            set
            {
                _projectPath = value;
                RaisePropertyChangedEvent("ProjectPath");
            }
        }


        //For Creating Device
        private string _stationNumber = "1";
        public string StationNumber
        {
            get { return _stationNumber; }
            set
            {
                _stationNumber = value;
                RaisePropertyChangedEvent("StationNumber");
            }
        }
        private int _modelType;
        public int ModelType
        {
            get { return _modelType; }
            set
            {
                _modelType = value;
                RaisePropertyChangedEvent("ModelType");
            }
        }
        /// <summary>
        /// The description passed both to the new DTM entry and to ConfigureDeviceNodes when a
        /// station is added.
        /// </summary>
        private string _stationDescription = "#";
        public string StationDescription
        {
            get { return _stationDescription; }
            set
            {
                _stationDescription = value;
                RaisePropertyChangedEvent("StationDescription");
            }
        }
        /// <summary>
        /// The station number, compared with ModBusID, that the delete and edit commands act on.
        /// </summary>
        private int _selectedStation;
        public int SelectedStation
        {
            get { return _selectedStation; }
            set
            {
                _selectedStation = value;
                RaisePropertyChangedEvent("SelectedStation");
            }
        }
        private int _selectedStation2;
        /// <summary>
        /// Unlike its neighbours, this setter raises no change event, so bindings do not see
        /// updates made in code.
        /// </summary>
        public int SelectedStation2
        {
            get { return _selectedStation2; }
            set
            {
                _selectedStation2 = value;
            }
        }
        private string _modelcodesetting_modbus;
        public string Modelcodesetting_modbus
        {
            get { return _modelcodesetting_modbus; }
            set
            {
                _modelcodesetting_modbus = value;
                RaisePropertyChangedEvent("Modelcodesetting_modbus");
            }
        }
        /// <summary>
        /// The default matches the model code that ManualAddDevice gives each new DTM entry.
        /// </summary>
        private string _dtmR_ModelCode = "DTM R 08";
        public string DtmR_ModelCode
        {
            get { return _dtmR_ModelCode; }
            set
            {
                _dtmR_ModelCode = value;
                RaisePropertyChangedEvent("DtmR_ModelCode");
            }
        }
        /// <summary>
        /// Filled from the selected DTM entry by Edit_DTM_R, along with the type and the two extend
        /// values below.
        /// </summary>
        private int _modelcodesetting_channel = 1;
        public int Modelcodesetting_channel
        {
            get { return _modelcodesetting_channel; }
            set
            {
                _modelcodesetting_channel = value;
                RaisePropertyChangedEvent("Modelcodesetting_channel");
            }
        }
        private int _modelcodesetting_type;
        public int Modelcodesetting_type
        {
            get { return _modelcodesetting_type; }
            set
            {
                _modelcodesetting_type = value;
                RaisePropertyChangedEvent("Modelcodesetting_type");
            }
        }
        private int _modelcodesetting_extendA;
        public int Modelcodesetting_extendA
        {
            get { return _modelcodesetting_extendA; }
            set
            {
                _modelcodesetting_extendA = value;
                RaisePropertyChangedEvent("Modelcodesetting_extendA");
            }
        }
        private int _modelcodesetting_extendB;
        public int Modelcodesetting_extendB
        {
            get { return _modelcodesetting_extendB; }
            set
            {
                _modelcodesetting_extendB = value;
                RaisePropertyChangedEvent("Modelcodesetting_extendB");
            }
        }
        private ObservableCollection<DTM_N> _DTCollection2 = new ObservableCollection<DTM_N>();
        private string _modelcodesetting2_canbus = "1";
        public string Modelcodesetting2_canbus
        {
            get { return _modelcodesetting2_canbus; }
            set
            {
                _modelcodesetting2_canbus = value;
                RaisePropertyChangedEvent("Modelcodesetting2_canbus");
            }
        }
        private int _modelcodesetting2_channel = 1;
        public int Modelcodesetting2_channel
        {
            get { return _modelcodesetting2_channel; }
            set
            {
                _modelcodesetting2_channel = value;
                RaisePropertyChangedEvent("Modelcodesetting2_channel");
            }
        }
        private int _modelcodesetting2_extendA;
        public int Modelcodesetting2_extendA
        {
            get { return _modelcodesetting2_extendA; }
            set
            {
                _modelcodesetting2_extendA = value;
                RaisePropertyChangedEvent("Modelcodesetting2_extendA");
            }
        }
        private int _modelcodesetting2_extendB;
        public int Modelcodesetting2_extendB
        {
            get { return _modelcodesetting2_extendB; }
            set
            {
                _modelcodesetting2_extendB = value;
                RaisePropertyChangedEvent("Modelcodesetting2_extendB");
            }
        }
        private ObservableCollection<DTM_IO> _DTCollection3 = new ObservableCollection<DTM_IO>();
        private string _modelcodesetting3_canbus = "1";
        public string Modelcodesetting3_canbus
        {
            get { return _modelcodesetting3_canbus; }
            set
            {
                _modelcodesetting3_canbus = value;
                RaisePropertyChangedEvent("Modelcodesetting3_canbus");
            }
        }
        private int _modelcodesetting3_modelcode;
        public int Modelcodesetting3_modelcode
        {
            get { return _modelcodesetting3_modelcode; }
            set
            {
                _modelcodesetting3_modelcode = value;
                RaisePropertyChangedEvent("Modelcodesetting3_modelcode");
            }
        }

        //For Management Node TV
        public ObservableCollection<MyNodeViewModel> MyNodeList { get; set; } = new ObservableCollection<MyNodeViewModel>();
        private ObservableCollection<MonitorParameterItemBase> _monitorparameterItems = new ObservableCollection<MonitorParameterItemBase>();

        //CT
        private int[] _selectedCTStation = new int[8];
        private int[] _selectedCT2Station = new int[8];
        /// <summary>
        /// Both CT arrays hold eight entries. Writing one element raises no event; only replacing
        /// the array does.
        /// </summary>
        public int[] SelectedCTStation
        {
            get { return _selectedCTStation; }
            set
            {
                _selectedCTStation = value;
                RaisePropertyChangedEvent("SelectedCTStation");
            }
        }
        public int[] SelectedCT2Station
        {
            get { return _selectedCT2Station; }
            set
            {
                _selectedCT2Station = value;
                RaisePropertyChangedEvent("SelectedCT2Station");
            }
        }

        //Address
        public List<string> CopyList { get; set; } = new List<string>();
        public List<string> TypeList { get; set; } = new List<string>();

        //MonitorPage
        public List<string> OnlineConfig_List { get; set; } = new List<string>();
        private ObservableCollection<string> _failurelist = new ObservableCollection<string>();
        public List<string> Selected_UpLoad_List { get; set; } = new List<string>();
        public List<string> Selected_DownLoad_List { get; set; } = new List<string>();
        public List<string> Selected_Reset_List { get; set; } = new List<string>();
        public List<string> Selected_MultiLoopSet_List { get; set; } = new List<string>();

        //Channel Config
        private bool _channelVisibility;
        private bool _channelVisibility2;
        /// <summary>
        /// Raises the event only when the value actually changes. ChannelVisibility2 follows the
        /// same rule.
        /// </summary>
        public bool ChannelVisibility
        {
            get { return _channelVisibility; }
            set
            {
                if (_channelVisibility != value)
                {
                    _channelVisibility = value;
                    RaisePropertyChangedEvent("ChannelVisibility");
                }
            }
        }
        public bool ChannelVisibility2
        {
            get { return _channelVisibility2; }
            set
            {
                if (_channelVisibility2 != value)
                {
                    _channelVisibility2 = value;
                    RaisePropertyChangedEvent("ChannelVisibility2");
                }
            }
        }

        public int _ConnectMode = 0;
        public int LRC_mode = 0;
        private bool _SpecialCHK;
        public bool SpecialCHK
        {
            get { return _SpecialCHK; }
            set
            {
                _SpecialCHK = value;
                RaisePropertyChangedEvent("SpecialCHK");
            }
        }
        private bool _MonitorStatus;
        private int progressvalue;
        private int progressMax;
        private int readprogressvalue;
        private int readprogressMax;
        public int ProgressMax
        {
            get { return progressMax; }
            set
            {
                progressMax = value;
                RaisePropertyChangedEvent("ProgressMax");
            }
        }
        public int ProgressValue
        {
            get { return progressvalue; }
            set
            {
                progressvalue = value;
                RaisePropertyChangedEvent("ProgressValue");
            }
        }
        public int ReadProgressMax
        {
            get { return readprogressMax; }
            set
            {
                readprogressMax = value;
                RaisePropertyChangedEvent("ReadProgressMax");
            }
        }
        public int ReadProgressValue
        {
            get { return readprogressvalue; }
            set
            {
                readprogressvalue = value;
                RaisePropertyChangedEvent("ReadProgressValue");
            }
        }
        public bool MonitorStatus
        {
            get { return _MonitorStatus; }
            set
            {
                _MonitorStatus = value;
                RaisePropertyChangedEvent("MonitorStatus");
            }
        }

        //For List<Device> to UI
        private ObservableCollection<GeneralParameterItemBase> _inputparameterItems = new ObservableCollection<GeneralParameterItemBase>();
        private ObservableCollection<GeneralParameterItemBase> _input2parameterItems = new ObservableCollection<GeneralParameterItemBase>();
        private ObservableCollection<GeneralParameterItemBase> _outputparameterItems = new ObservableCollection<GeneralParameterItemBase>();
        private ObservableCollection<GeneralParameterItemBase> _controlparameterItems = new ObservableCollection<GeneralParameterItemBase>();
        private ObservableCollection<GeneralParameterItemBase> _control2parameterItems = new ObservableCollection<GeneralParameterItemBase>();
        private ObservableCollection<GeneralParameterItemBase> _alarmparameterItems = new ObservableCollection<GeneralParameterItemBase>();
        private ObservableCollection<GeneralParameterItemBase> _programParameterItems = new ObservableCollection<GeneralParameterItemBase>();
        private ObservableCollection<GeneralParameterItemBase> _program2ParameterItems = new ObservableCollection<GeneralParameterItemBase>();
        private ObservableCollection<GeneralParameterItemBase> _PIDGroup0ParameterItems = new ObservableCollection<GeneralParameterItemBase>();
        private ObservableCollection<GeneralParameterItemBase> _PIDGroup1ParameterItems = new ObservableCollection<GeneralParameterItemBase>();
        private ObservableCollection<GeneralParameterItemBase> _PIDGroup2ParameterItems = new ObservableCollection<GeneralParameterItemBase>();
        private ObservableCollection<GeneralParameterItemBase> _PIDGroup3ParameterItems = new ObservableCollection<GeneralParameterItemBase>();
        private ObservableCollection<GeneralParameterItemBase> _positionParameterItems = new ObservableCollection<GeneralParameterItemBase>();
        private ObservableCollection<GeneralParameterItemBase> _CTModeparameterItems = new ObservableCollection<GeneralParameterItemBase>();

        //儲存參數置換中文的封包順序
        public List<string> InputListChineseName = new List<string>();
        public List<string> OutputListChineseName = new List<string>();
        public List<string> ControlListChineseName = new List<string>();
        public List<string> AlarmListChineseName = new List<string>();
        public List<string> ProgramListChineseName = new List<string>();
        public List<string> PIDGroup0ListChineseName = new List<string>();
        public List<string> PIDGroup1ListChineseName = new List<string>();
        public List<string> PIDGroup2ListChineseName = new List<string>();
        public List<string> PIDGroup3ListChineseName = new List<string>();
        public List<string> PositionListChineseName = new List<string>();
        public List<string> CTModeListChineseName = new List<string>();

        /// <summary>
        /// Both buffers start as empty arrays, not null, so reading their Length is valid before
        /// they are filled.
        /// </summary>
        public short[] AutoTune_buffer = new short[] { };   //AT常駐
        public short[] TempUnit_buffer = new short[] { };   //UnitTC常駐

        //For DTs table
        private List<SpecialFunction> _SpecialCount = new List<SpecialFunction>();
        /// <summary>
        /// Replaced wholesale by the dt_Function list when DefaultValue.bin loads.
        /// </summary>
        public List<SpecialFunction> SpecialCount
        {
            get { return _SpecialCount; }
            set
            {
                _SpecialCount = value;
                RaisePropertyChangedEvent("SpecialCount");
            }
        }

        //For TestPage
        public int ReadLength = 64;

        //For ModelSettingPage
        public bool _ModelSettingPage_IsEnabled = true;
        public bool ModelSettingPage_IsEnabled
        {
            get { return _ModelSettingPage_IsEnabled; }
            set
            {
                _ModelSettingPage_IsEnabled = value;
                RaisePropertyChangedEvent("ModelSettingPage_IsEnabled");
            }
        }

        //Background worker
        public Task MonitorTask = null;
        public CancellationTokenSource tokenSource;
        public CancellationToken token;
        public bool completed = false;

        //Custom MessageBoxControl
        public int SelectedMonitorPage = 0;
        public string _customMsgBox_Content;
        public bool shutdown = false;
        public string Temp_Unit = "℃";
        public bool EthernetFlag = false;
        public bool StopScan = false;

        //Auto scanning COM Port
        private ObservableCollection<string> existDeviceCollection = new ObservableCollection<string>();
        #endregion

        #region ICommand
        /// <summary>
        /// The expression body creates a new DelegateCommand on every read of the property.
        /// </summary>
        public ICommand ManualAddDeviceCommand => new DelegateCommand(ManualAddDevice);
        /// <summary>
        /// Adds one station chosen by StationNumber. The station must be a number from 1 to 247
        /// with no spaces, and it must not already be present. A new DTM entry and its map block
        /// are created only when ModelType is 0. The tree nodes are configured for every accepted
        /// station.
        /// </summary>
        private void ManualAddDevice()
        {
            // "5" passes. "0" and "248" fail the range check. " 5" parses but is rejected by the
            // space test. "abc" fails TryParse, and short-circuiting keeps the later int.Parse
            // calls from throwing.
            if (int.TryParse(StationNumber, out int result) && int.Parse(StationNumber) <= 247 && int.Parse(StationNumber) >= 1 && StationNumber.Contains(" ") == false)
            {
                // Duplicates are detected by ModBusID. A repeat shows a warning and changes
                // nothing.
                if (_device.dt_model.Find((x) => x.ModBusID == int.Parse(StationNumber)) == null)
                {
                    if (ModelType == 0)
                    {
                        _device.dt_model.Add(new DTM(int.Parse(StationNumber), StationDescription, 1, 0, "DTM R 08", 0, 0));
                        // For station 3, the offset is (3 − 1) × 65536 = 131072, so the template
                        // lands in words 131072 to 135167. _device.map must reach at least that
                        // far.
                        Array.Copy(DefaultMap, 0, _device.map, (int.Parse(StationNumber) - 1) * 65536, 4096);
                        // Passes the same offset as the line above, so the two copies of the map
                        // stay aligned by station.
                        myPort.SetMapMember((int.Parse(StationNumber) - 1) * 65536, DefaultMap);
                    }
                    // Runs for any ModelType, after the optional DTM entry and map copy.
                    ConfigureDeviceNodes(int.Parse(StationNumber), StationDescription);
                }
                else
                {
                    // The message is built from localized pieces, with the station number in the
                    // middle.
                    MessageBox.Show(Rm.GetString("Station") + " " + int.Parse(StationNumber) + " " + Rm.GetString("Msg_Repeat"), Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            else
            {
                // Shown for anything that fails the number, range or space test.
                MessageBox.Show(Rm.GetString("Msg_ValidStation1"), Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// The command parameter is ignored, and the station comes from SelectedStation. The index
        /// is looked up before the prompt.
        /// </summary>
        public ICommand DeleteDeviceCommand => new DelegateCommand2(path =>
        {
            int deletethiscontrol = _device.dt_model.FindIndex((x) => x.ModBusID == SelectedStation);
            // The question is built from the localized prompt text followed by the station number.
            if (MessageBox.Show(Rm.GetString("Msg_RemoveStation") + SelectedStation + " ?",
                                        Rm.GetString("Prompt"), MessageBoxButton.YesNo, MessageBoxImage.Question)
                                            == MessageBoxResult.Yes)
                {
                    // Removes the entry from dt_model first, then the matching child of
                    // PROJECT_ROOT_NODE, keyed by the station number as a string.
                    _device.dt_model.Remove(_device.dt_model[deletethiscontrol]);
                    Remove("PROJECT_ROOT_NODE", SelectedStation.ToString());
                }
        });

        //For EditModelCode
        public ICommand Edit_DTM_R_Command => new DelegateCommand(Edit_DTM_R);
        /// <summary>
        /// Copies the selected station's settings into the Modelcodesetting_* properties so the
        /// edit view shows them. The entry is cast to DTM, so an entry of another type throws
        /// InvalidCastException.
        /// </summary>
        public void Edit_DTM_R()
        {
            int selectedDevice = _device.dt_model.FindIndex((x) => x.ModBusID == SelectedStation);
            // ModBusID is stored here as text, while the channel, type and extend values below
            // stay integers.
            Modelcodesetting_modbus = _device.dt_model[selectedDevice].ModBusID.ToString();
            Modelcodesetting_channel = ((DTM)_device.dt_model[selectedDevice]).ChannelNumber;
            Modelcodesetting_type = ((DTM)_device.dt_model[selectedDevice]).TransmitType;
            Modelcodesetting_extendA = ((DTM)_device.dt_model[selectedDevice]).ExtendTypeA;
            Modelcodesetting_extendB = ((DTM)_device.dt_model[selectedDevice]).ExtendTypeB;

        }
        #endregion
    }
}
