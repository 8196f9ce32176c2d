using Xunit;

namespace Tests.Fenvelix
{
    /// <summary>The frames the firmware-version, error-code, special-function, reset and multi-loop jobs send (SingleCommand), and what they read back.</summary>
    [Collection("DTM_MODBUS_TCP_PORT")]
    public class DeviceCommandTests : FenvelixTest
    {
        [Theory]
        [InlineData("0302670001", 0x267, 0x0123)] // firmware version: "1.23"
        [InlineData("0309B80001", 0x9B8, 0x0011)] // error code
        [InlineData("0322690001", 0x2269, 0x00FA)] // monitor curve: PV of unit 2, channel 2 (25.0)
        public void AReadAnswersTheRegisterInTheDataDigits(string frame, int register, short value)
        {
            store.Set(1, register, value);
            Connect();
            Assert.Equal(value.ToString("X4"), p.myPort.SingleCommand("01" + frame).Substring(6, 4));
        }

        [Fact]
        public void TheSpecialFunctionCheckMarksAStationWhoseFlagIsSet()
        {
            store.Set(1, 0xF88, 1);
            Connect();
            // Entries are "station-unit". Both entries belong to station 1, and the flag check
            // must still yield a single SpecialCount entry named "1".
            p.OnlineConfig_List.AddRange(new[] { "1-0", "1-2" });
            p.SpecialChkFunction();
            Assert.True(p.SpecialCHK);
            Assert.Equal("1", Assert.Single(p.SpecialCount).Name);
        }

        [Fact]
        public void SpecialFunctionReadsBackTheOutputMapOfAnIoModuleItWrote()
        {
            Connect();
            // Function 10 writes 8 registers from 0x0D10, a byte count of 0x10 being 16 bytes.
            // Channel 2 is the block's second word, 0x0023.
            p.myPort.SingleCommand("01100D10000810" + "00FF002300FF00FF00FF00FF00FF00FF"); // IO module 3: channel 2 -> "2-CH4"
            // The second word, 0x007D, is 125, which ReadProcess returns as 12.5.
            p.myPort.SingleCommand("01100D90000810" + "0000007D000000000000000000000000"); // factor 12.5
            p.myPort.Enum["DTM_Selector"].ValueInt16 = 0;
            Assert.Equal("23", short.Parse(p.ReadProcess("OutFunction_CanBus3", 2)).ToString("X2"));
            Assert.Equal(12.5f, float.Parse(p.ReadProcess("Factor_CanBus3", 2)));
        }

        [Fact]
        public void ResetAndMultiLoopSetWriteTheRegistersOfTheUnit()
        {
            Connect();
            Assert.Equal('0', p.myPort.SingleCommand("01030FFD0001")[9]); // ready
            // 0x225C is written twice, and only the later 0x1234 may remain.
            foreach (string frame in new[] { "0106225C746C", "010621E60002", "0106225C1234", "0106225A1357" })
                p.myPort.SingleCommand(frame);
            Assert.Equal(2, store.Get(1, 0x21E6));
            Assert.Equal(0x1234, store.Get(1, 0x225C));
            Assert.Equal(0x1357, store.Get(1, 0x225A));
        }
    }
}
