/*
 * Checks the parameter tree that DtGenCollection builds from a small XML device description over
 * an in-memory register port. The tests cover lookups by kind, enum entries matched by value
 * width, status results, update events cascading from selectors, and how selector values shift the
 * register a parameter uses. Each test builds a fresh collection and port, so no state is shared
 * between tests. DictPort keeps every write and reads 0 for any address never written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BelneNex;
using BelneNex.GenICam;
using LandeTixSDK.GenICam;
using Xunit;

namespace Tests.BelneNex
{
    public class GenCollectionTests
    {
        private sealed class DictPort : IRegisterPort
        {
            public readonly Dictionary<long, short> R = new Dictionary<long, short>();
            public short ReadRegister(long address) => R.TryGetValue(address, out short v) ? v : (short)0;
            public void WriteRegister(long address, short value) => R[address] = value;
        }

        /// <summary>
        /// The expected addresses show each selector's value times its number added to Register:
        /// DTM_Selector 1 and Channel_Selector 2 put PV at 4096 + 0x100 + 2.
        /// </summary>
        private const string Xml = @"<DeviceDescription Name='DTM'>
  <Category Name='Setting'>
    <Enum Name='DTM_Selector'><Entry Name='U1'/><Entry Name='U2'/></Enum>
    <Enum Name='Channel_Selector' Selectors='DTM_Selector:4096'><Entry Name='Ch1'/><Entry Name='Ch2'/><Entry Name='Ch3'/></Enum>
    <Category Name='Input'>
      <Enum Name='Mode' Register='0x10' Selectors='DTM_Selector:4096 Channel_Selector:1'>
        <Entry Name='A' Value='65793'/><Entry Name='B' Value='257'/><Entry Name='C' Value='1' SymbolicValue='DTM'/>
      </Enum>
      <Float Name='PV' Register='0x100' Scale='1' Min='-199.9' Max='999.9' Selectors='DTM_Selector:4096 Channel_Selector:1'/>
    </Category>
  </Category>
</DeviceDescription>";

        private static DtGenCollection Make(DictPort port) => new DtGenCollection(new MemoryStream(Encoding.UTF8.GetBytes(Xml)), port);

        [Fact]
        public void NameLookUpMissGivesNull()
        {
            DtGenCollection c = Make(new DictPort());
            Assert.Null(c["Nope"]);
            // PV is a Float, so the Enum lookup misses; Input is nested and is reachable only
            // through Setting's SubCategories.
            Assert.Null(c.Enum["PV"]);
            Assert.Null(c.Category["Input"]);
            Assert.Equal("PV", c.Category["Setting"].SubCategories["Input"].Parameters["PV"].ToString());
        }

        [Fact]
        public void EntryByValueTruncatesAndThrowsOnNoMatch()
        {
            DtGenEnum e = Make(new DictPort()).Enum["Mode"];
            // Entry A's 65793 is 0x10101: as a byte it is 1 and as a short 257, so A, listed
            // first, wins both; as an int, 257 matches only B, and as a long, 1 matches only C.
            Assert.Equal("A", e.GetEntryByValue((byte)1).Name);
            Assert.Equal("A", e.GetEntryByValue((short)257).Name);
            Assert.Equal("B", e.GetEntryByValue(257).Name);
            Assert.Equal("C", e.GetEntryByValue(1L).Name);
            Assert.Equal("DTM", e.GetEntryFromValue(1).SymbolicValue);
            // xUnit's Throws requires exactly Exception, so a derived exception type would fail
            // this test.
            Assert.Throws<Exception>(() => e.GetEntryByValue(2L));
        }

        [Fact]
        public void TryGetEntryByValueReportsThroughStatusAndGivesTheEntry()
        {
            DtGenEnum e = Make(new DictPort()).Enum["Mode"];
            // Both statuses are disposed by the using block; a miss gives a null entry and a
            // failing status rather than throwing.
            using (DtStatus hit = e.TryGetEntryByValue(1L, out DtGenEnumEntry found), miss = e.TryGetEntryByValue(2L, out DtGenEnumEntry none))
            {
                Assert.Equal("C", found.Name);
                Assert.Null(none);
                Assert.True(hit.IsSuccess);
                Assert.Equal(DtStatusCode.OK, hit.Code);
                Assert.True(miss.IsFailure);
                Assert.Equal(DtStatusCode.NOT_INITIALIZED, miss.Code);
                Assert.Equal("IS_INVALID_INSTANCE", miss.Description);
            }
        }

        [Fact]
        public void FromStringRaisesUpdateAndCascadesToSelected()
        {
            DtGenCollection c = Make(new DictPort());
            List<IGenParameter> seen = new List<IGenParameter>();
            c.Enum["Channel_Selector"].OnParameterUpdate += seen.Add;
            c.Float["PV"].OnParameterUpdate += seen.Add;
            c.Enum["DTM_Selector"].FromString("U2");
            // PV is expected twice because DTM_Selector selects it directly and also selects
            // Channel_Selector, which selects PV as well.
            Assert.Equal(new IGenParameter[] { c.Enum["Channel_Selector"], c.Float["PV"], c.Float["PV"] }, seen);
            // U2 has no Value attribute; the test expects its position, 1.
            Assert.Equal(1, c.Enum["DTM_Selector"].ValueInt16);
        }

        [Fact]
        public void WriteThroughSelectorLandsInChannelRegister()
        {
            DictPort port = new DictPort();
            DtGenCollection c = Make(port);
            c.Enum["DTM_Selector"].ValueInt16 = 1;
            c.Enum["Channel_Selector"].ValueInt16 = 2;
            // The test expects 12.3 stored as 123 under this description, and the raw -1999 below
            // read back as -199.9, PV's Min.
            c.Float["PV"].ValueSingle = 12.3f;
            c.Enum["Mode"].ValueInt16 = 257;
            Assert.Equal(123, port.R[4096 + 0x100 + 2]);
            Assert.Equal(257, port.R[4096 + 0x10 + 2]);
            port.R[4096 + 0x100 + 1] = -1999;
            c.Enum["Channel_Selector"].ValueInt16 = 1;
            Assert.Equal(-199.9, c.Float["PV"].ValueDouble, 6);
        }
    }
}
