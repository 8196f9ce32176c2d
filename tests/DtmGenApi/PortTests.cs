using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DtmGenApiDotNet;
using Xunit;

namespace Tests.DtmGenApi
{
    /// <summary>The port against the controller stand-in over Modbus TCP.</summary>
    [Collection("DTM_MODBUS_TCP_PORT")]
    public class PortTests : StandInTest
    {
        const int ChannelNumber = 0x790, InputType = 0x008;
        readonly DtmGenCollection port = new DtmGenCollection();

        public override void Dispose()
        {
            port.Dispose();
            base.Dispose();
        }

        void Connect(string station = "01")
        {
            // The loopback address's four bytes are read as one Int32 in machine byte order.
            port.Connect(0, BitConverter.ToInt32(IPAddress.Loopback.GetAddressBytes(), 0));
            port.ModbusAddress = station;
            port.RetryFlag = true;
        }

        /// <summary>As the program's UpdateMap2 does at start: node reads with RecordMap2Flag set, named per channel.</summary>
        void RecordInputType()
        {
            port.RecordMap2Flag = true;
            for (short ch = 0; ch < 8; ch++)
            {
                // Each channel's read is recorded under the name set just before it, which is why
                // RegisterName changes inside the loop; FailureList later reports these exact
                // names, with two spaces before "Ch".
                port.Enum["Channel_Selector"].ValueInt16 = ch;
                port.RegisterName = "Input_type  Ch" + (ch + 1);
                _ = port.Enum["Input_type"].ValueInt16;
            }
            port.RecordMap2Flag = false;
        }

        [Fact]
        public void TcpTreeAndSingleCommandReachTheController()
        {
            store.Set(1, 0x2000 + ChannelNumber, 6);
            Connect();
            Assert.Equal(ModbusStatus.OK, port.ModbusStatus);
            port.Enum["DTM_Selector"].ValueInt16 = 2;
            Assert.Equal(6, port.Integer["Channel_Number"].ValueInt16);
            port.Enum["Channel_Selector"].ValueInt16 = 3;
            port.Enum["Input_type"].ValueInt16 = 5;
            Assert.Equal(5, store.Get(1, 0x2000 + InputType + 3));

            // Station 01, function 03, register 0x2790 (unit 2, Channel_Number), one register; the
            // reply is station, function, byte count 02 and the value 0006.
            Assert.Equal("0103020006", port.SingleCommand("010327900001"));
            // A write-single echoes the request; 0x2008 is unit 2's Input_type at channel 0.
            Assert.Equal("010620080009", port.SingleCommand("010620080009"));
            Assert.Equal(9, store.Get(1, 0x2008));
            Assert.Equal("018302", port.SingleCommand("010350800001"));
        }

        [Fact]
        public void BufferedModesServeNodeReadsFromTheMap()
        {
            store.Set(1, ChannelNumber, 4);
            Connect();
            // The second register was never set, so it reads 0; these values are what Buffered
            // mode serves below even after the store changes to 8.
            Assert.Equal(new short[] { 4, 0 }, port.MultiRead(ChannelNumber, 2));
            store.Set(1, ChannelNumber, 8);
            port.ConnectMode = ConnectMode.Buffered;
            Assert.Equal(4, port.Integer["Channel_Number"].ValueInt16);
            port.ConnectMode = ConnectMode.Online;
            Assert.Equal(8, port.Integer["Channel_Number"].ValueInt16);
        }

        [Fact]
        public void UpLoadAndDownLoadMoveTheRecordedParametersOfAUnit()
        {
            RecordInputType();
            for (int ch = 0; ch < 8; ch++) store.Set(1, 0x2000 + InputType + ch, (short)(ch + 1));
            Connect();
            // Reads back every parameter recorded for unit 2, here Input_type for channels 1 to 8,
            // into the Map at the unit's offsets.
            port.UpLoadSubProcess(2);
            Assert.Equal(new short[] { 1, 2, 3, 4, 5, 6, 7, 8 }, port.Map.Skip(0x2000 + InputType).Take(8));
            port.SetMapMember(0x2000 + InputType, new short[] { 9, 9, 9, 9, 9, 9, 9, 10 });
            // Only the last channel changes from 8 to 10, so the store's channel 7 register shows
            // that the Map went down.
            port.DownLoad(2);
            Assert.Equal(10, store.Get(1, 0x2000 + InputType + 7));
            Assert.Empty(port.FailureList);
        }

        [Fact]
        public void FailureListNamesTheParametersOfAUnitThatDoesNotAnswer()
        {
            RecordInputType();
            Connect();
            // Unit 3 is expected not to answer, so each recorded name lands in FailureList in
            // recording order, and the status is expected to be WriteBad.
            port.UpLoadSubProcess(3);
            Assert.Equal(Enumerable.Range(1, 8).Select(ch => "Input_type  Ch" + ch), port.FailureList);
            Assert.Equal(ModbusStatus.WriteBad, port.ModbusStatus);
        }

        [Fact]
        public void LinkFailuresSetTheStatus()
        {
            Connect("07");
            Assert.Equal("timeout", port.SingleCommand("07030FFD0001"));
            Assert.Equal(ModbusStatus.TimeOut, port.ModbusStatus);

            // Binding port 0 gives a free port; stopping the listener leaves nothing there, so the
            // connect attempt below is expected to time out.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Environment.SetEnvironmentVariable("DTM_MODBUS_TCP_PORT", ((IPEndPoint)free.LocalEndpoint).Port.ToString());
            free.Stop();
            Connect();
            Assert.Equal(ModbusStatus.TimeOut, port.ModbusStatus);

            // A serial device that cannot be opened is expected to give Fail, not TimeOut.
            port.Connect("/nonexistent/tty", 9600, 8, "None", "1", 1);
            Assert.Equal(ModbusStatus.Fail, port.ModbusStatus);
        }

        [Fact]
        public void OfflineNodesWorkOnTheMap()
        {
            var map = new short[0xF70000];
            // Offline, the test expects station 02's unit 2 register at 65536 + 0x2000 + offset in
            // the Map, with no link open.
            map[65536 + 0x2000 + ChannelNumber] = 3;
            port.Map = map;
            port.ConnectMode = ConnectMode.Offline;
            port.ModbusAddress = "02";
            port.Enum["DTM_Selector"].ValueInt16 = 2;
            Assert.Equal(3, port.Integer["Channel_Number"].ValueInt16);
            port.Enum["Input_type"].ValueInt16 = 4;
            Assert.Equal(4, port.Map[65536 + 0x2000 + InputType]);
        }

        [Theory]
        [InlineData(1, 6)]
        [InlineData(0, 7)]
        public void SerialLinkSpeaksRtuAndAscii(int lrcMode, int dataAt)
        {
            string a = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")), b = a + "b";
            using var socat = Process.Start("socat", $"pty,raw,echo=0,link={a} pty,raw,echo=0,link={b}");
            try
            {
                // Waits up to 5 s (50 × 100 ms) for socat to create both links.
                for (int i = 0; i < 50 && !(File.Exists(a) && File.Exists(b)); i++) Thread.Sleep(100);
                store.Set(1, 0x0FFD, 7);
                // An lrcMode of 0 is ASCII on both ends and 1 is RTU.
                slave.StartSerial(b, 9600, lrcMode == 0);
                port.Connect(a, 9600, 8, "None", "1", lrcMode);
                port.ModbusAddress = "01";
                port.RetryFlag = true;
                // The test expects the value's four hex digits at index 6 for RTU and one
                // character further for ASCII.
                Assert.Equal("0007", port.SingleCommand("01030FFD0001").Substring(dataAt, 4));
                port.Enum["Input_type"].ValueInt16 = 2;
                // With the selectors left at 0, the write is expected at unit 0, channel 0, so at
                // InputType itself.
                Assert.Equal(2, store.Get(1, InputType));
            }
            finally
            {
                socat.Kill();
            }
        }
    }
}
