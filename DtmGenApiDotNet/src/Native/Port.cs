using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using DtmGenApiDotNet;
using LandeTixSDK.GenICam;

// The native half of the wrapper, written in C#: the port block the wrapper reads by byte offset, and the calls it makes.
namespace DtmGenApi
{
    /// <summary>The native collection the wrapper declares a pointer to but never uses.</summary>
    public struct DtmGenCollection { }

    public static unsafe class std
    {
        /// <summary>A string the port owns (copied in by Module1.qv).</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct bk
        {
            public sbyte* p;
            public uint n;
            public override string ToString() => p == null ? "" : Marshal.PtrToStringAnsi((IntPtr)p, (int)n);
        }

        /// <summary>A vector of shorts: begin and end pointers.</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct bw
        {
            public short* begin, end;
            public Span<short> Span => new Span<short>(begin, (int)(end - begin));
        }
    }

    public struct bx { public ModbusStatus ModbusStatus; }

    /// <summary>The port block; managed state (link, names, failures) is reached through the GCHandle at +0.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 98386)]
    public unsafe struct _IPort
    {
        [FieldOffset(0)] public IntPtr State;
        [FieldOffset(8)] public bx Status;
        [FieldOffset(12)] public int ConnectMode;
        [FieldOffset(16)] public int SyncMode;
        [FieldOffset(20)] public std.bk ModbusAddress;
        [FieldOffset(44)] public std.bw Map;
        [FieldOffset(60)] public byte ModbusEnable;
        [FieldOffset(98360)] public std.bk RegisterName;
        [FieldOffset(98384)] public byte RecordMap2Flag;
        [FieldOffset(98385)] public byte RetryFlag;
    }

    public static unsafe class Module1
    {
        internal const int MapLength = 0xF70000;

        internal static _IPort* Create(out PortState state)
        {
            var p = (_IPort*)NativeMemory.AllocZeroed((nuint)sizeof(_IPort));
            p->Map.begin = (short*)NativeMemory.AllocZeroed(MapLength, sizeof(short));
            p->Map.end = p->Map.begin + MapLength;
            p->State = GCHandle.ToIntPtr(GCHandle.Alloc(state = new PortState(p)));
            return p;
        }

        internal static void Release(_IPort* p)
        {
            var h = GCHandle.FromIntPtr(p->State);
            ((PortState)h.Target).Close();
            h.Free();
            NativeMemory.Free(p->ModbusAddress.p);
            NativeMemory.Free(p->RegisterName.p);
            NativeMemory.Free(p->Map.begin);
            NativeMemory.Free(p);
        }

        internal static PortState State(_IPort* p) => (PortState)GCHandle.FromIntPtr(p->State).Target;

        public static void ui(_IPort* p, int conn_num, int ipaddr) => State(p).Open(new IPAddress(BitConverter.GetBytes(ipaddr)));

        public static void ui(_IPort* p, string port, int baud, int databits, string parity, string stopbits, int LRC_mode) =>
            State(p).Open(port, baud, databits, parity, stopbits, LRC_mode);

        public static void uj(_IPort* p)
        {
            State(p).Close();
            p->Status.ModbusStatus = ModbusStatus.Disconnect;
        }

        public static bx py(bx* status) => *status;

        /// <summary>Assigns a copy of the first len bytes of s.</summary>
        public static void qv(std.bk* target, sbyte* s, uint len)
        {
            NativeMemory.Free(target->p);
            target->p = (sbyte*)NativeMemory.Alloc(len + 1);
            Buffer.MemoryCopy(s, target->p, len, len);
            target->p[len] = 0;
            target->n = len;
        }

        /// <summary>Uploads every unit whose bit is set in the configuration mask.</summary>
        public static void um(_IPort* p, short OnlineDTconfig)
        {
            for (int can = 0; can < 16; can++)
                if ((OnlineDTconfig >> can & 1) != 0) un(p, can);
        }

        public static void un(_IPort* p, int can) => State(p).Move(can, false);

        public static void uo(_IPort* p, int can) => State(p).Move(can, true);

        public static short[] up(_IPort* p, long address, int length) => State(p).MultiRead(address, length);

        public static short uq(_IPort* p, long address) => State(p).ReadRegister(address, true);
    }

    /// <summary>Managed half of a port: the Modbus link (ASCII, RTU or TCP), the recorded register names and the failures; serves the tree.</summary>
    internal sealed unsafe class PortState : IRegisterPort
    {
        const int Timeout = 1000, ConnectTimeout = 3000, Block = 100;
        readonly _IPort* p;
        readonly SortedDictionary<int, string> names = new SortedDictionary<int, string>();
        internal readonly List<string> Failures = new List<string>();
        SerialPort serial;
        TcpClient tcp;
        Stream io;
        Action reopen;
        int mode;
        ushort tid;

        internal PortState(_IPort* port) { p = port; }

        ModbusStatus Status { set { p->Status.ModbusStatus = value; } }

        int Station => p->ModbusAddress.n == 0 ? 1 : Convert.ToInt32(p->ModbusAddress.ToString(), 16);

        /// <summary>The link; a port disconnected and then set to multi-point mode (a scan's end in monitor mode) reopens its last link.</summary>
        Stream Io
        {
            get
            {
                if (io == null && p->ConnectMode == (int)ConnectMode.DTMMultiplePoint) reopen?.Invoke();
                return io;
            }
        }

        bool Online => Io != null && p->ModbusEnable != 0 && p->ConnectMode != (int)ConnectMode.Offline;

        /// <summary>The Map cells of the current station from address on.</summary>
        internal Span<short> Cells(long address, int n) => p->Map.Span.Slice(checked((int)((Station - 1) * 65536L + address)), n);

        internal ref short Cell(long address) => ref Cells(address, 1)[0];

        internal void Open(string port, int baud, int databits, string parity, string stopbits, int lrc)
        {
            Close();
            reopen = () => Open(port, baud, databits, parity, stopbits, lrc);
            try
            {
                serial = new SerialPort(port, baud, Enum.Parse<Parity>(parity), databits, Enum.Parse<StopBits>(stopbits))
                { ReadTimeout = Timeout, WriteTimeout = Timeout };
                serial.Open();
                Ready(serial.BaseStream, lrc);
            }
            catch (Exception)
            {
                Close();
                Status = ModbusStatus.Fail;
            }
        }

        internal void Open(IPAddress ip)
        {
            Close();
            reopen = () => Open(ip);
            tcp = new TcpClient();
            try
            {
                if (!tcp.ConnectAsync(ip, int.TryParse(Environment.GetEnvironmentVariable("DTM_MODBUS_TCP_PORT"), out int port) ? port : 502).Wait(ConnectTimeout))
                    throw new TimeoutException();
                Ready(tcp.GetStream(), 2);
                io.ReadTimeout = Timeout;
            }
            catch (Exception)
            {
                Close();
                Status = ModbusStatus.TimeOut;
            }
        }

        void Ready(Stream s, int lrc)
        {
            io = s;
            mode = lrc;
            Failures.Clear();
            p->ModbusEnable = 1;
            // A link just opened is not offline: the station probes (SingleRead 4089/4090) run before the caller sets a mode.
            if (p->ConnectMode == (int)ConnectMode.Offline) p->ConnectMode = (int)ConnectMode.Online;
            Status = ModbusStatus.OK;
        }

        internal void Close()
        {
            io?.Dispose();
            serial?.Dispose();
            tcp?.Dispose();
            io = null;
            serial = null;
            tcp = null;
        }

        public short ReadRegister(long address) => ReadRegister(address, false);

        /// <summary>Online and not buffered, the device's value (kept in the Map only when store is set, as SingleRead does:
        /// a node read leaves the project's value there); else, or when the device does not answer, the Map's.</summary>
        internal short ReadRegister(long address, bool store)
        {
            Record(address);
            short v = Cell(address);
            if (Online && p->ConnectMode != (int)ConnectMode.Buffered && Read(address, 1, new Span<short>(&v, 1)) && store) Cell(address) = v;
            return v;
        }

        public void WriteRegister(long address, short value)
        {
            Record(address);
            if (!Online || Write(address, &value, 1)) Cell(address) = value;
        }

        void Record(long address)
        {
            if (p->RecordMap2Flag != 0) names[(int)(address & 0xFFF)] = p->RegisterName.ToString();
        }

        internal short[] MultiRead(long address, int length)
        {
            if (Online) Read(address, length, Cells(address, length));
            return Cells(address, length).ToArray();
        }

        /// <summary>Moves the recorded registers of one unit between device and Map in blocks; names of failed ones go to Failures.</summary>
        internal void Move(int can, bool down)
        {
            var regs = names.Keys.ToList();
            for (int i = 0, j; i < regs.Count; i = j)
            {
                for (j = i + 1; j < regs.Count && regs[j] == regs[j - 1] + 1 && j - i < Block; j++) { }
                long a = can * 4096L + regs[i];
                short[] v = down ? Cells(a, j - i).ToArray() : null;
                bool ok;
                fixed (short* pv = v) ok = down ? Write(a, pv, j - i) : Read(a, j - i, Cells(a, j - i));
                if (!ok) Failures.AddRange(regs.GetRange(i, j - i).Select(r => names[r]));
            }
        }

        /// <summary>Reads registers from the device into cells (the Map's, or a caller's).</summary>
        bool Read(long address, int n, Span<short> cells)
        {
            for (int i = 0; i < n; i += Block)
            {
                int k = Math.Min(Block, n - i);
                byte[] r = Transact(Pdu(3, address + i, k, 0), out _);
                if (r == null || r[1] != 3 || r.Length < 3 + 2 * k) return false;
                for (int j = 0; j < k; j++) cells[i + j] = (short)(r[3 + 2 * j] << 8 | r[4 + 2 * j]);
            }
            return true;
        }

        /// <summary>Writes registers to the device: 06 for one, 0x10 for more.</summary>
        bool Write(long address, short* v, int n)
        {
            for (int i = 0; i < n; i += Block)
            {
                int k = Math.Min(Block, n - i);
                byte[] q = n == 1 ? Pdu(6, address, (ushort)v[0], 0) : Pdu(0x10, address + i, k, 1 + 2 * k);
                if (n > 1)
                {
                    q[6] = (byte)(2 * k);
                    for (int j = 0; j < k; j++) { q[7 + 2 * j] = (byte)(v[i + j] >> 8); q[8 + 2 * j] = (byte)v[i + j]; }
                }
                byte[] r = Transact(q, out _);
                if (r == null || r[1] != q[1]) return false;
            }
            return true;
        }

        byte[] Pdu(byte function, long address, int value, int extra) =>
            new byte[] { (byte)Station, function, (byte)(address >> 8), (byte)address, (byte)(value >> 8), (byte)value }
                .Concat(new byte[extra]).ToArray();

        /// <summary>Sends a caller's frame (hex, no checksum); answers the reply as hex (TCP: unit and PDU; RTU: with CRC; ASCII: the ':' line with LRC) or "timeout".</summary>
        internal string Command(string hex)
        {
            Transact(Convert.FromHexString(hex), out string raw);
            return raw;
        }

        /// <summary>One request (unit id + PDU), retried when RetryFlag is set; returns the reply's unit id + PDU or null, and sets the status.</summary>
        byte[] Transact(byte[] request, out string raw)
        {
            raw = "timeout";
            Status = ModbusStatus.TimeOut;
            for (int tries = p->RetryFlag != 0 ? 3 : 1; Io != null && tries > 0; tries--)
            lock (this)
            {
                try
                {
                    byte[] r = Exchange(request, out raw);
                    if (r != null)
                    {
                        Status = (r[1] & 0x80) != 0 ? ModbusStatus.WriteBad : ModbusStatus.OK;
                        return r;
                    }
                    Status = ModbusStatus.CRCOrLRCError;
                }
                catch (Exception e) when (e is TimeoutException || e is IOException)
                {
                    raw = "timeout";
                    Status = ModbusStatus.TimeOut;
                }
                catch (FormatException)
                {
                    Status = ModbusStatus.CRCOrLRCError;
                }
            }
            return null;
        }

        byte[] Exchange(byte[] q, out string raw)
        {
            if (serial != null) serial.DiscardInBuffer();
            else while (tcp.Available > 0) io.ReadByte();
            if (mode == 0)
            {
                io.Write(Encoding.ASCII.GetBytes(":" + Convert.ToHexString(q) + Lrc(q).ToString("X2") + "\r\n"));
                var line = new StringBuilder();
                for (int c; (c = io.ReadByte()) != '\n';) if (c < 0) throw new IOException(); else line.Append((char)c);
                raw = line.ToString().TrimEnd('\r');
                byte[] f = Convert.FromHexString(raw.Substring(1));
                return Lrc(f) == 0 ? f[..^1] : null;
            }
            if (mode == 1)
            {
                io.Write(q.Concat(BitConverter.GetBytes(Crc(q, q.Length))).ToArray());
                byte[] h = ReadN(3);
                int more = (h[1] & 0x80) != 0 ? 0 : h[1] == 3 || h[1] == 4 ? h[2] : 3;
                byte[] f = h.Concat(ReadN(more + 2)).ToArray();
                raw = Convert.ToHexString(f);
                return Crc(f, f.Length) == 0 ? f[..^2] : null;
            }
            tid++;
            io.Write(new byte[] { (byte)(tid >> 8), (byte)tid, 0, 0, (byte)(q.Length >> 8), (byte)q.Length }.Concat(q).ToArray());
            byte[] mbap = ReadN(6);
            byte[] body = ReadN(mbap[4] << 8 | mbap[5]);
            raw = Convert.ToHexString(body);
            return body;
        }

        byte[] ReadN(int n)
        {
            var b = new byte[n];
            for (int got = 0, k; got < n; got += k)
                if ((k = io.Read(b, got, n - got)) == 0) throw new IOException();
            return b;
        }

        static byte Lrc(byte[] b) => (byte)-b.Aggregate(0, (s, x) => s + x);

        static ushort Crc(byte[] b, int n)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < n; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (ushort)(crc >> 1 ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }
    }
}
