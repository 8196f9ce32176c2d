// A plain stand-in for DTM_UPDATE.exe, the separate firmware updater that the program's Firmware Update menu starts from
// its working folder (not part of this source): it writes no firmware.
using System;

namespace DTM_UPDATE
{
    public static class Program
    {
        public static void Main()
        {
            Console.WriteLine("DTM_UPDATE stand-in: the real firmware updater is a separate program; no firmware is written.");
        }
    }
}
