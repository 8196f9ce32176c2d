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

        [Theory]
        [InlineData("PV_offset", 0x028, "")]
        [InlineData("PV_offset", 0x028, "1000")]
        [InlineData("Digital_filter", 0x030, "51")]
        public void AnEmptyOrOutOfRangeFieldWritesNothing(string name, int register, string text)
        {
            store.Set(1, register + 2, 7);
            Connect();
            p.WriteProcess(name, 3, text);
            Assert.Equal(7, store.Get(1, register + 2));
        }
    }
}
