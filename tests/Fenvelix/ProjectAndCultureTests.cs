/*
 * Round-trips a Device through Presenter's byte serializer, reads the shipped default file, and
 * checks that the language flags saved in DefaultValue.bin decide which texts a new Presenter
 * loads. The language test writes that file, then deletes it and resets the resource and thread
 * cultures afterwards, so other tests start from the default language.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using FENVELIX;
using FENVELIX.Models;
using FENVELIX.Properties;
using FENVELIX.ViewModels;
using Xunit;

namespace Tests.Fenvelix
{
    [Collection("DTM_MODBUS_TCP_PORT")] // writes the DefaultValue.bin every Presenter reads
    public class ProjectAndCultureTests
    {
        /// <summary>
        /// A DT_Model subtype that exists only in the test assembly; putting one in a Device makes
        /// deserialization throw.
        /// </summary>
        [Serializable]
        private class ForeignUnit : DT_Model
        {
            public ForeignUnit() : base(4, "foreign") { }
        }

        [Fact]
        public void SavedProjectOpensWithItsUnitsMapAndSettingsAndOneHoldingAForeignTypeIsRefused()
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

            // Serializing and then deserializing gives a second Device, which is checked field by
            // field against the one it came from.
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

            // A single foreign unit in dt_model makes the whole deserialization fail, not just
            // that entry.
            d.dt_model.Add(new ForeignUnit());
            Assert.Throws<SerializationException>(() => Presenter.DeserializeFromBytes(Presenter.SerializeToBytes(d)));
        }

        /// <summary>The DefaultValue.bin the build puts beside the program, read as start-up and New Project read it.</summary>
        [Fact]
        public void TheShippedDefaultFileGivesAUnitsMapAndTheSettings()
        {
            var d = (Device)Presenter.DeserializeFromBytes(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "DefaultValue.bin")));
            // Copying 4096 entries throws unless map holds at least that many, so this line checks
            // the map's size.
            Array.Copy(d.map, 0, new short[4096], 0, 4096);
            Assert.Contains(true, d.Baudrate_List);
        }

        [Theory]
        [InlineData(false, false, "Station")]
        [InlineData(true, false, "站號")]
        [InlineData(false, true, "站号")]
        public void TheLanguagePickedBeforeTheRestartIsTheOneTheTextsAreReadIn(bool tw, bool cn, string station)
        {
            var ui = Thread.CurrentThread.CurrentUICulture;
            // The current directory, not the build output directory, is where the Presenter
            // created below picks the file up.
            string file = Environment.CurrentDirectory + "\\DefaultValue.bin"; // where the language menu saves it
            try
            {
                // With Auto_IsCheck off, the TW and CN flags choose the language; with both off,
                // the text is English.
                File.WriteAllBytes(file, Presenter.SerializeToBytes(new Device { Auto_IsCheck = false, TW_IsCheck = tw, CN_IsCheck = cn }));
                Assert.Equal(station, new Presenter().Rm.GetString("Station "));
            }
            finally
            {
                File.Delete(file);
                Resources.Culture = null;
                Thread.CurrentThread.CurrentUICulture = ui;
            }
        }
    }
}
