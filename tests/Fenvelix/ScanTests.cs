using DtmGenApiDotNet;
using Xunit;

namespace Tests.Fenvelix
{
    /// <summary>Scan (connect and ScanConfiguration's per-station steps), then upload and download over the units it listed.</summary>
    [Collection("DTM_MODBUS_TCP_PORT")]
    public class ScanTests : FenvelixTest
    {
        const int Unit2 = 0x2000, InputType = 0x008, PvOffset = 0x028;

        [Fact]
        public void ScanOverTcpListsTheUnitsOfTheStationsThatAnswer()
        {
            store.Set(1, 4089, 1);
            store.Set(1, 0xFF0, 0b101); // DTM mask: units 0 and 2
            store.Set(1, 0xFF4, 3);     // General_computer_unit: DTM+N
            p.myPort.ConnectMode = ConnectMode.Offline; // as a disconnect or a settings page leaves it
            Connect();
            Assert.Equal(ModbusStatus.OK, p.myPort.ModbusStatus);
            Assert.Equal(1, p.myPort.SingleRead(4089));

            p.myPort.Enum["DTM_Selector"].ValueInt16 = 0;
            var unit = p.myPort.Enum["General_computer_unit"];
            Assert.Equal("DTM+N", unit.GetEntryFromValue(unit.ValueInt16).SymbolicValue);
            // Each set bit of the 0b101 mask adds a "station-unit" entry, which gives units 0 and
            // 2 of station 1.
            p.AddToDevice_DTM_N(1);
            Assert.Equal(new[] { "1-0", "1-2" }, p.OnlineConfig_List);

            p.myPort.ModbusAddress = "05";
            p.myPort.RetryFlag = false;
            _ = p.myPort.Integer["DTM"].ValueInt16;
            Assert.Equal(ModbusStatus.TimeOut, p.myPort.ModbusStatus);
        }

        [Fact]
        public void UploadReadsEachListedUnitIntoTheMapAndNamesWhatFailed()
        {
            store.Set(1, Unit2 + InputType + 3, 5);
            Connect();
            // The store has no unit 3, so its reads fail. Substring(2) drops the "1-" prefix to
            // get the unit number.
            p.OnlineConfig_List.AddRange(new[] { "1-2", "1-3" });
            foreach (string unit in p.OnlineConfig_List)
                p.myPort.UpLoadSubProcess(int.Parse(unit.Substring(2)));
            Assert.Equal(5, p.myPort.Map[Unit2 + InputType + 3]);
            Assert.Contains("Input_type  Ch4", p.myPort.FailureList);
        }

        [Fact]
        public void DownloadWritesTheMapOfAUnitIntoTheController()
        {
            Connect();
            p.myPort.SetMapMember(Unit2 + PvOffset + 2, new short[] { 15 });
            p.myPort.DownLoad(2);
            Assert.Equal(15, store.Get(1, Unit2 + PvOffset + 2));
            Assert.Empty(p.myPort.FailureList);
        }

        /// <summary>ScanConfiguration's online DTM_Selector write makes the page rows read their channel; the Map keeps the edit.</summary>
        [Fact]
        public void DownloadAfterTheScanSendsTheProjectsEditOfTheChannelTheRowsReadLast()
        {
            store.Set(1, PvOffset + 5, 3);
            // Before Connect, the write only edits the Map, storing 1.5 as 15 for channel 6 of
            // unit 0.
            p.WriteProcess("PV_offset", 6, "1.5"); // offline
            Connect();
            p.myPort.Enum["DTM_Selector"].ValueInt16 = 0;
            p.myPort.DownLoad(0);
            // The download replaced the controller's 3 with the Map's 15.
            Assert.Equal(15, store.Get(1, PvOffset + 5));
        }
    }
}
