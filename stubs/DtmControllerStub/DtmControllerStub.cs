// A plain stand-in for the DTM temperature controller, the device the program talks to (not a rebuild of it): a Modbus
// slave whose holding registers start at zero and hold what a user or a test sets, served over Modbus TCP and over
// Modbus RTU or ASCII on a serial port. Every reply is computed from the request and the register store.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DtmControllerStub
{
    /// Holding registers per station; register = unit*4096 + offset (0..65535).
    public sealed class RegisterStore
    {
        readonly Dictionary<int, short[]> regs = new Dictionary<int, short[]>();
        readonly Dictionary<int, HashSet<int>> units = new Dictionary<int, HashSet<int>>();

        public short Get(int station, int register) { lock (this) return regs.TryGetValue(station, out var r) ? r[register] : (short)0; }

        public void Set(int station, int register, short value)
        {
            lock (this) { if (!regs.TryGetValue(station, out var r)) regs[station] = r = new short[65536]; r[register] = value; }
        }

        public void AddUnit(int station, int unit)
        {
            lock (this) { if (!units.TryGetValue(station, out var u)) units[station] = u = new HashSet<int>(); u.Add(unit); }
        }

        internal bool HasStation(int station) { lock (this) return units.ContainsKey(station); }
        internal bool HasUnit(int station, int unit) { lock (this) return units.TryGetValue(station, out var u) && u.Contains(unit); }
    }

    /// Answers function codes 03, 06 and 0x10 from the store over TCP (MBAP, unit id = station) and serial (RTU or ASCII).
    public sealed class ModbusSlave : IDisposable
    {
        readonly List<IDisposable> open = new List<IDisposable>();

        public ModbusSlave(RegisterStore store) { Store = store; }

        public RegisterStore Store { get; }

        public int StartTcp(IPAddress address, int port)
        {
            var listener = new TcpListener(address, port);
            listener.Start();
            Keep(listener);
            Run(() => { while (true) { var c = listener.AcceptTcpClient(); Keep(c); Run(() => ServeTcp(c)); } });
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        public void StartSerial(string devicePath, int baudRate, bool ascii)
        {
            var port = new SerialPort(devicePath, baudRate, Parity.None, 8, StopBits.One) { ReadTimeout = 50 };
            port.Open();
            Keep(port);
            Run(() => { while (true) { var reply = ServeSerial(ReadFrame(port, ascii), ascii); if (reply != null) port.Write(reply, 0, reply.Length); } });
        }

        public void Dispose() { lock (open) { foreach (var d in open) d.Dispose(); open.Clear(); } }

        void Keep(IDisposable d) { lock (open) open.Add(d); }

        static void Run(Action a) => new Thread(() => { try { a(); } catch (Exception) { } }) { IsBackground = true }.Start();

        void ServeTcp(TcpClient client)
        {
            using (client)
            {
                var s = client.GetStream();
                var head = new byte[7];
                while (true)
                {
                    s.ReadExactly(head);
                    var pdu = new byte[(head[4] << 8 | head[5]) - 1];
                    s.ReadExactly(pdu);
                    var reply = Answer(head[6], pdu);
                    if (reply == null) continue;
                    head[4] = (byte)((reply.Length + 1) >> 8);
                    head[5] = (byte)(reply.Length + 1);
                    s.Write(head.Concat(reply).ToArray());
                }
            }
        }

        // An RTU frame ends with a pause in the line; an ASCII frame with LF.
        static byte[] ReadFrame(SerialPort port, bool ascii)
        {
            // An RTU frame is taken to end after a 50 ms read timeout rather than the
            // 3.5-character silence Modbus RTU defines, so requests sent closer together than that
            // are read as one frame and fail the CRC check.
            var buf = new List<byte>();
            while (true)
                try { int b = port.ReadByte(); buf.Add((byte)b); if (ascii && b == '\n') return buf.ToArray(); }
                catch (TimeoutException) { if (!ascii && buf.Count > 0) return buf.ToArray(); }
        }

        byte[] ServeSerial(byte[] frame, bool ascii)
        {
            byte[] adu;
            if (ascii)
            {
                var text = Encoding.ASCII.GetString(frame).Trim();
                try { adu = Convert.FromHexString(text.Substring(1)); } catch (Exception) { return null; }
                if (text[0] != ':' || adu.Length < 3 || adu.Sum(b => b) % 256 != 0) return null;   // LRC
                adu = adu[..^1];
            }
            else
            {
                if (frame.Length < 4 || Crc(frame, frame.Length - 2) != (frame[^2] | frame[^1] << 8)) return null;
                adu = frame[..^2];
            }
            var pdu = Answer(adu[0], adu[1..]);
            if (pdu == null) return null;
            var reply = adu.Take(1).Concat(pdu).ToArray();
            if (ascii) return Encoding.ASCII.GetBytes(":" + Convert.ToHexString(reply.Append((byte)-reply.Sum(b => b)).ToArray()) + "\r\n");
            int crc = Crc(reply, reply.Length);
            return reply.Append((byte)crc).Append((byte)(crc >> 8)).ToArray();
        }

        static int Crc(byte[] b, int n)
        {
            int c = 0xFFFF;
            for (int i = 0; i < n; i++) { c ^= b[i]; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? c >> 1 ^ 0xA001 : c >> 1; }
            return c;
        }

        /// The reply PDU to a request PDU, or null where a station with no unit stays silent.
        byte[] Answer(int station, byte[] p)
        {
            if (!Store.HasStation(station) || p.Length == 0) return null;
            int fc = p[0], n = p.Length;
            if (fc != 3 && fc != 6 && fc != 16) return Fault(fc, 1);
            if (n < 5) return Fault(fc, 3);
            int addr = p[1] << 8 | p[2], qty = fc == 6 ? 1 : p[3] << 8 | p[4];
            if (fc == 3 && (qty < 1 || qty > 125) || fc == 16 && (qty < 1 || qty > 123 || n < 6 || p[5] != 2 * qty || n < 6 + 2 * qty))
                return Fault(fc, 3);
            for (int r = addr; r < addr + qty; r++)
                if (r > 0xFFFF || !Store.HasUnit(station, r >> 12)) return Fault(fc, 2);
            if (fc == 6) Store.Set(station, addr, (short)(p[3] << 8 | p[4]));
            if (fc != 3)
            {
                for (int i = 0; fc == 16 && i < qty; i++) Store.Set(station, addr + i, (short)(p[6 + 2 * i] << 8 | p[7 + 2 * i]));
                return p[..5];
            }
            var reply = new byte[2 + 2 * qty];
            reply[0] = 3;
            reply[1] = (byte)(2 * qty);
            for (int i = 0; i < qty; i++) { short v = Store.Get(station, addr + i); reply[2 + 2 * i] = (byte)(v >> 8); reply[3 + 2 * i] = (byte)v; }
            return reply;
        }

        static byte[] Fault(int fc, int code) => new[] { (byte)(fc | 0x80), (byte)code };
    }

    public static class Program
    {
        const string Usage = "DtmControllerStub [--tcp address:port] [--serial device [--baud n] [--ascii]] [--unit station:unit]... [--set station:register=value]...";

        public static void Main(string[] args)
        {
            var store = new RegisterStore();
            string tcp = null, serial = null;
            int baud = 9600;
            bool ascii = false;
            for (int i = 0; i < args.Length; i++)
            {
                string v = i + 1 < args.Length ? args[i + 1] : "";
                var part = v.Split(':', '=');
                switch (args[i])
                {
                    case "--tcp": tcp = v; i++; break;
                    case "--serial": serial = v; i++; break;
                    case "--baud": baud = int.Parse(v); i++; break;
                    case "--ascii": ascii = true; break;
                    case "--unit": store.AddUnit(int.Parse(part[0]), int.Parse(part[1])); i++; break;
                    case "--set":   // the register's unit is present too
                        int station = int.Parse(part[0]), register = Number(part[1]);
                        store.Set(station, register, (short)Number(part[2]));
                        store.AddUnit(station, register >> 12);
                        i++;
                        break;
                    default: Console.Error.WriteLine(Usage); Environment.Exit(2); break;
                }
            }
            var slave = new ModbusSlave(store);
            if (tcp != null || serial == null)
            {
                var ep = IPEndPoint.Parse(tcp ?? "127.0.0.1:502");
                Console.WriteLine($"Modbus TCP on {ep.Address}:{slave.StartTcp(ep.Address, ep.Port)}");
            }
            if (serial != null)
            {
                slave.StartSerial(serial, baud, ascii);
                Console.WriteLine($"Modbus {(ascii ? "ASCII" : "RTU")} on {serial} at {baud} 8N1");
            }
            Console.WriteLine("DTM controller stand-in running; Ctrl+C ends it.");
            Thread.Sleep(Timeout.Infinite);
        }

        static int Number(string s) => s.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? Convert.ToInt32(s.Substring(2), 16) : int.Parse(s);
    }
}
