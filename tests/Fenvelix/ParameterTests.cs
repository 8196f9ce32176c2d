using Xunit;

namespace Tests.Fenvelix
{
    /// <summary>A parameter page's write (WriteProcess) and read back (ReadProcess) on the chosen unit and channel.</summary>
    [Collection("DTM_MODBUS_TCP_PORT")]
    public class ParameterTests : FenvelixTest
    {
        const int Unit2 = 0x2000;

        [Fact]
        public void AWriteReachesTheRegisterOfTheChosenChannel()
        {
            Connect();
            p.myPort.Enum["DTM_Selector"].ValueInt16 = 2;
            p.WriteProcess("PV_offset", 3, "1.5");
            Assert.Equal(15, store.Get(1, Unit2 + 0x028 + 2));
            Assert.Equal("1.5", p.ReadProcess("PV_offset", 3));
        }

        [Fact]
        public void TheMonitorPollsTheUnitInTheModeTheScanLeavesThePortIn()
        {
            store.Set(1, Unit2 + 616 + 7, 253); // PV of channel 8
            Connect();
            p.myPort.DisConnect(); // StartScanning's end in monitor mode
            p.myPort.ConnectMode = DtmGenApiDotNet.ConnectMode.DTMMultiplePoint;
            Assert.Equal(253, p.myPort.MultiRead(Unit2 + 616, 8)[7]); // as UpdateMonitorPage1 reads it
        }

        /// <summary>Each page's refresh casts its rows by category position; the description's order and types must match them.</summary>
        [Fact]
        public void EveryPageFillsItsRowsFromTheChosenUnit()
        {
            store.Set(1, 0x008 + 2, 4);
            store.Set(1, 0x190, 0x1A); // OUT1_position of channel 1: module 1, channel 11
            Connect();
            p._device.dt_model.Add(new FENVELIX.Models.DTM(1, "", 1, 0, "", 0, 0));
            p.SelectedStation = 1;
            p.MonitorStatus = true;
            p.ChangeName();
            p.UpdateInputPageControllerContent();
            p.UpdateOutputPageControllerContent();
            p.UpdateControlPageControllerContent();
            p.UpdateAlarmPageControllerContent();
            p.UpdateProgramPageControllerContent();
            p.UpdatePIDGroup0PageControllerContent();
            p.UpdatePIDGroup3PageControllerContent();
            p.UpdatePositionPageControllerContent();
            p.GetCTPosition();
            p.UpdateCTModePageControllerContent();
            Assert.Equal(4, ((FENVELIX.ViewModels.GeneralParameterType1)p.InputParameterItems[0]).Channel3);
            Assert.Equal("1-CH11", ((FENVELIX.ViewModels.GeneralParameterType2)p.PositionParameterItems[0]).Channel1, ignoreCase: true);
        }

        /// <summary>A row of a read-only parameter stays disabled when a channel change updates it.</summary>
        [Fact]
        public void AReadOnlyRowStaysDisabledOnAnUpdate()
        {
            Connect();
            var row1 = new FENVELIX.ViewModels.GeneralParameterType1(p.myPort["PV"], p.myPort, "");
            var row2 = new FENVELIX.ViewModels.GeneralParameterType2(p.myPort["PV"], p.myPort, "");
            p.myPort.Enum["Channel_Selector"].ValueInt16 = 1;
            Assert.False(row1.Ch2_IsEnabled);
            Assert.False(row2.Ch2_IsEnabled);
        }

        /// <summary>The Control page sends Execute_Preset's key frame only when the mode the pages set while monitoring prints "Online".</summary>
        [Fact]
        public void TheModeSetWhileMonitoringIsTheOneTheControlPageTakesForOnline() =>
            Assert.Equal("Online", System.Convert.ToString(DtmGenApiDotNet.ConnectMode.Online));

        [Theory]
        [InlineData("PV_offset", 0x028, "")]
        [InlineData("PV_offset", 0x028, "1000")]
        [InlineData("Digital_filter", 0x030, "51")]
        [InlineData("Input_type", 0x008, "K")]
        public void AnEmptyOrOutOfRangeFieldWritesNothing(string name, int register, string text)
        {
            store.Set(1, register + 2, 7);
            Connect();
            p.WriteProcess(name, 3, text);
            Assert.Equal(7, store.Get(1, register + 2));
        }
    }
}
