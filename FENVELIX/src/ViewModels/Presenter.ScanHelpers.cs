using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Text.RegularExpressions;
using System.Windows;
using FENVELIX.Models;
using FENVELIX.Views;

namespace FENVELIX.ViewModels
{
    /// <summary>What the scan (StartScanning, ScanConfiguration) calls besides the port.</summary>
    public partial class Presenter : ObservableObject
    {
        // The stations StartScanning walks, set by ConnectToDevice.
        private int scan_start, scan_end;
        public bool ProjectEnable;
        public List<string> GetValue = new List<string>();
        public List<string> ValueInfo_User = new List<string>();
        public List<string> ComPortSource => new List<string>(SerialPort.GetPortNames());

        /// <summary>Empties the monitor list and removes the station nodes after the first two.</summary>
        private void ClearTreeNode()
        {
            MyNodeList[0].Nodes[0].Nodes.Clear();
            while (MyNodeList[0].Nodes.Count > 2)
                MyNodeList[0].Nodes.RemoveAt(2);
        }

        // A unit found by ScanConfiguration is listed as "station-unit" at the port's current address; a DTM is unit 0
        // alone, a GW or a DTM+N lists the units its DTM mask has.
        public void AddToDevice_DTM(int scan_modbus) => AddOnlineConfig(1);
        public void AddToDevice_GW(int scan_modbus) => AddOnlineConfig(myPort.Integer["DTM"].ValueInt16);
        public void AddToDevice_DTM_N(int scan_modbus) => AddOnlineConfig(myPort.Integer["DTM"].ValueInt16);

        private void AddOnlineConfig(short units)
        {
            int station = int.Parse(myPort.ModbusAddress, NumberStyles.HexNumber);
            for (int can_bus = 0; can_bus < 16; can_bus++)
                if ((units & (1 << can_bus)) != 0 && !OnlineConfig_List.Contains(station + "-" + can_bus))
                    OnlineConfig_List.Add(station + "-" + can_bus);
        }

        private static string ExtractInt(string text) => Regex.Match(text ?? "", @"\d+").Value;

        /// <summary>"Hide" closes the scan's progress window (its Closing handler hides it for reuse).</summary>
        private void VisibilitySwitch(string state)
        {
            foreach (Window w in Application.Current.Windows)
                if (w is ScanModbusProgress && w.IsVisible && state == "Hide")
                    w.Close();
        }

        private void GlobalGenerateExceptionPrint()
        {
            foreach (string failure in myPort.FailureList)
                Console.WriteLine(failure);
        }

        /// <summary>Marks each station found whose register 0x0F88 reports the special-function firmware (as RestScan does).</summary>
        public void SpecialChkFunction()
        {
            foreach (string unit in OnlineConfig_List)
            {
                if (!unit.EndsWith("-0"))
                    continue;
                string modbus = unit.Substring(0, unit.IndexOf("-"));
                string test = myPort.SingleCommand(string.Format("{0:X2}", int.Parse(modbus)) + "030F880001");
                if ((test.Length == 10 && LRC_mode == 2 && test[9] == '1') || (test.Length > 11 && ((LRC_mode == 0 && test[10] == '1') || (LRC_mode == 1 && test[9] == '1'))))
                {
                    SpecialCount.Add(new SpecialFunction { Name = modbus });
                    SpecialCHK = true;
                }
            }
        }

        // This program has no GATT (Bluetooth) link: Constant.GATT_connected stays false, so there is nothing to connect or scan.
        private void GATT_connect() { }
        private void SentryScan() { }
    }
}
