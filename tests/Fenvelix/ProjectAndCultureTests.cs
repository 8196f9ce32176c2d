using System.Globalization;
using System.Threading;
using FENVELIX;
using FENVELIX.Models;
using FENVELIX.Properties;
using FENVELIX.ViewModels;
using Xunit;

namespace Tests.Fenvelix
{
    public class ProjectAndCultureTests
    {
        [Fact]
        public void SavedProjectOpensWithItsUnitsMapAndSettings()
        {
            var d = new Device();
            var dtm = new DTM(3, "DTM 3-0", 8, 0, "DTM-R", 1, 2);
            dtm.m_list.Add(new DTM_N(1, "DTM-N", 4, 0, 0));
            dtm.m_list.Add(new DTM_IO(2, "DTM-IO", 5));
            d.dt_model.Add(dtm);
            d.map[2 * 65536 + 4096 + 5] = -1234;
            d.Baudrate_List[3] = true;
            d.RS485Port[0] = "COM3";
            d.TW_IsCheck = true;
            d.dt_Function.Add(new SpecialFunction { Name = "MA08" });

            var back = (Device)Presenter.DeserializeFromBytes(Presenter.SerializeToBytes(d));

            var u = Assert.IsType<DTM>(Assert.Single(back.dt_model));
            Assert.Equal((3, "DTM-R", 8), (u.ModBusID, u.ModelCode, u.ChannelNumber));
            Assert.Equal(4, Assert.IsType<DTM_N>(u.m_list[0]).ChannelNumber);
            Assert.Equal(5, Assert.IsType<DTM_IO>(u.m_list[1]).Modelcode2);
            Assert.Equal(d.map, back.map);
            Assert.Equal(d.Baudrate_List, back.Baudrate_List);
            Assert.Equal("COM3", back.RS485Port[0]);
            Assert.True(back.TW_IsCheck);
            Assert.Equal("MA08", Assert.Single(back.dt_Function).Name);
        }

        [Theory]
        [InlineData("en-US", "Not calibrated", "Station")]
        [InlineData("zh-TW", "未校正", "站號")]
        [InlineData("zh-CN", "未校正", "站号")]
        public void ChangedCultureIsTheLanguageTheTextsAreReadIn(string culture, string notCorrected, string station)
        {
            var ui = Thread.CurrentThread.CurrentUICulture;
            try
            {
                CulturesHelper.ChangeCulture(new CultureInfo(culture));
                var d = new Device(); // takes the UI culture from Resources.Culture, as the program does after a switch
                Assert.Equal(notCorrected, d.calibration[0]);
                Assert.Equal(station, Resources.ResourceManager.GetString("Station "));
            }
            finally
            {
                Resources.Culture = null;
                Thread.CurrentThread.CurrentUICulture = ui;
            }
        }
    }
}
