using System.Collections.Generic;
using System.Resources;
using System.Threading;
using FENVELIX.Models;

namespace FENVELIX.ViewModels
{
    /// <summary>
    /// This type is marked serializable, so renaming or retyping its public fields changes the
    /// serialized layout.
    /// </summary>
    [System.Serializable]
    public class Device
    {
        public List<DT_Model> dt_model;

        /// <summary>
        /// 映射10M
        /// </summary>
        public short[] map;

        /// <summary>
        /// 自定義參數
        /// </summary>
        public string[] userdefine;

        /// <summary>
        /// 校正
        /// </summary>
        public string[] calibration;

        /// <summary>
        /// RS485 Baudrate
        /// </summary>
        public bool[] Baudrate_List;

        /// <summary>
        /// RS485 Data Bit Length
        /// </summary>
        public bool[] BitLength_List;

        /// <summary>
        /// RS485 Parity
        /// </summary>
        public bool[] Parity_List;

        /// <summary>
        /// RS485 Stop Bit
        /// </summary>
        public bool[] Stopbit_List;

        /// <summary>
        /// RS485 Data Mode
        /// </summary>
        public bool[] DataMode_List;

        /// <summary>
        /// RS485 Port
        /// </summary>
        public string[] RS485Port;

        /// <summary>
        /// Auto Check
        /// </summary>
        public bool Auto_IsCheck;

        /// <summary>
        /// US Check
        /// </summary>
        public bool US_IsCheck;

        /// <summary>
        ///  TW Check
        /// </summary>
        public bool TW_IsCheck;

        /// <summary>
        ///  CN Check
        /// </summary>
        public bool CN_IsCheck;

        /// <summary>
        ///  special Function
        /// </summary>
        public List<SpecialFunction> dt_Function;


        /// <summary>The units of dt_model as "station-unit", the main unit as unit 0.</summary>
        public List<string> GetDataInformation()
        {
            List<string> units = new List<string>();
            foreach (DT_Model m in dt_model)
            {
                units.Add(m.ModBusID + "-0");
                if (m is DTM dtm)
                    foreach (DTM_M n in dtm.m_list)
                        if (n is DTM_N)
                            units.Add(m.ModBusID + "-" + n.CanBusID);
            }
            return units;
        }

        public Device()
        {

            dt_model = new List<DT_Model>();
            // 0xF70000 shorts is 16,187,392 elements, about 32 MB, allocated every time a Device
            // is constructed.
            map = new short[0xF70000];
            userdefine = new string[512];
            calibration = new string[32];
            // Each bool array holds one flag per selectable option. The array length is the number
            // of options: 6 baud rates, 2 data bit lengths, 3 parities, 2 stop bit settings and 2
            // data modes.
            Baudrate_List = new bool[6];
            BitLength_List = new bool[2];
            Parity_List = new bool[3];
            Stopbit_List = new bool[2];
            DataMode_List = new bool[2];
            RS485Port = new string[3];
            Auto_IsCheck = false;
            US_IsCheck = false;
            TW_IsCheck = false;
            CN_IsCheck = false;
            dt_Function = new List<SpecialFunction>();
            // This sets the UI culture of the constructing thread. The resource lookups below use
            // that culture, so the default texts come out in the configured language. The setting
            // stays on the thread after construction.
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(System.Convert.ToString(Properties.Resources.Culture));
            ResourceManager resourceManager = new ResourceManager("FENVELIX.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly());
            for (int i = 0; i < calibration.Length; i++)
                calibration[i] = resourceManager.GetString("NotCorrected");
            for (int i = 0; i < userdefine.Length; i++)
                userdefine[i] = resourceManager.GetString("Unspecified");
        }
    }
}
