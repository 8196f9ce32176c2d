using System.Collections.Generic;
using FENVELIX.Models;

namespace FENVELIX.Models
{
    /// <summary>What a scan leaves behind: the project file, the Map, the port's system configuration, the mode
    /// (1 once the port is in DTMMultiplePoint, else 0) and the units read.</summary>
    public record FlashInfo(string Path, short[] Map, short[] SystemConfiguration, int Mode, List<string> Values);

    public static class Constant
    {
        /// <summary>Whether a GATT (Bluetooth) link is up; this program has none.</summary>
        public static bool GATT_connected;
    }
}

namespace hMTLogger
{
    public static class Forms
    {
        /// <summary>Keeps in values only the "station-unit" entries of stations the models hold.</summary>
        public static void ConfigureGetValueData(ref List<DT_Model> models, ref List<string> values)
        {
            List<DT_Model> m = models;
            values.RemoveAll(v => !m.Exists(x => v.StartsWith(x.ModBusID + "-")));
        }
    }
}
