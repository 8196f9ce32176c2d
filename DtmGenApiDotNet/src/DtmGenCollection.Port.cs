using System;
using System.Collections.Generic;
using BelneNex.GenICam;
using DtmGenApi;

namespace DtmGenApiDotNet
{
    public partial class DtmGenCollection
    {
        /// <summary>Creates the port and the parameter collection of the DTM device description.</summary>
        public unsafe DtmGenCollection()
        {
            iPort = Module1.Create(out PortState port);
            using (var description = typeof(DtmGenCollection).Assembly.GetManifestResourceStream("DtmGenApiDotNet.DtmDescription.xml"))
                collection = new DtGenCollection(description, port);
        }

        /// <summary>Releases the port (link, strings, Map).</summary>
        private unsafe void ace()
        {
            if (iPort == null) return;
            Module1.Release(iPort);
            iPort = null;
        }

        /// <summary>Sends a frame given as hex without checksum; returns the reply as hex or "timeout".</summary>
        public unsafe string SingleCommand(string hex)
        {
            return Module1.State(iPort).Command(hex);
        }

        public unsafe void SetMapMember(int offset, short[] data)
        {
            data.CopyTo(iPort->Map.Span.Slice(offset));
        }

        /// <summary>The system block (registers 0xFF0–0xFFF of unit 0) of the current station, from the Map.</summary>
        public unsafe short[] SystemConfiguration
        {
            get { return Module1.State(iPort).Cells(0xFF0, 16).ToArray(); }
        }

        public void RefreshAll()
        {
            collection.InvalidateCache();
        }

        /// <summary>Names of the parameters UpLoadSubProcess/DownLoad failed on since the last Connect.</summary>
        public unsafe List<string> FailureList
        {
            get { return new List<string>(Module1.State(iPort).Failures); }
        }

        public unsafe SignalSwitch ModbusEnable
        {
            set { iPort->ModbusEnable = (byte)value; }
        }
    }
}
