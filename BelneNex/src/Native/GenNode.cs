/*
 * Builds a tree of nodes from a device description XML and reads and writes each node's value
 * through a register port. Load parses the document, and Read recurses over the elements, giving
 * each node its category, type, access and range. Selector references are resolved by name only
 * after every node exists. A node with a register reaches the port at an address shifted by its
 * selectors' current values; a node without one keeps its value in Local. Each node stores a
 * GCHandle to itself in a native block, which Of turns back into the node.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using BelneNex.GenICam;

namespace LandeTixSDK.GenICam
{
    /// <summary>The state of one node of the device description; its value lives in the registers it names.</summary>
    internal sealed unsafe class GenNode
    {
        internal string Name, DisplayName, Tooltip, Description, Category, SymbolicValue, SelectorText;
        internal DtGenType Type;
        internal DtGenVisibility Visibility;
        internal DtGenAccessMode Access;
        internal DtGenRepresentation Representation;
        internal double Min, Max, Factor;
        /// <summary>
        /// Register -1 marks a node with no register, whose value lives in Local. For an enum
        /// entry, Local holds the entry's numeric value.
        /// </summary>
        internal long Register = -1, Length, Local;
        internal IRegisterPort Port;
        /// <summary>
        /// Each selector's current value times its step is added to Register to form the address.
        /// </summary>
        internal readonly List<(GenNode Node, long Step)> Selectors = new List<(GenNode, long)>();
        internal readonly List<GenNode> Children = new List<GenNode>(), Entries = new List<GenNode>();
        /// <summary>Names of top-level categories that a category also holds (GenICam pFeature), so both paths find them.</summary>
        internal readonly List<string> Features = new List<string>();
        internal readonly void* Native;

        internal GenNode()
        {
            // The block holds one pointer-sized slot with a normal GCHandle to this node, which
            // keeps the node alive while the handle is allocated.
            IntPtr* p = (IntPtr*)NativeMemory.Alloc((nuint)sizeof(IntPtr));
            *p = GCHandle.ToIntPtr(GCHandle.Alloc(this));
            Native = p;
        }

        /// <summary>
        /// p must point at a block made by the constructor; the handle is read back from its slot.
        /// </summary>
        internal static GenNode Of(void* p) => (GenNode)GCHandle.FromIntPtr(*(IntPtr*)p).Target;

        /// <summary>Register + sum(selector value * step); a node with no register holds its value itself.</summary>
        internal long Address => Register + Selectors.Sum(s => s.Node.Get() * s.Step);
        internal long Get() => Register < 0 ? Local : Port.ReadRegister(Address);
        /// <summary>
        /// Only the low 16 bits reach the port, because of the cast to short: 70000 writes 4464.
        /// Local keeps the full long.
        /// </summary>
        internal void Set(long v) { if (Register < 0) Local = v; else Port.WriteRegister(Address, (short)v); }
        /// <summary>
        /// Factor is 10^Scale. With Scale 1, a register holding 235 reads 23.5, and SetFloat(23.47)
        /// writes round(234.7) = 235.
        /// </summary>
        internal double GetFloat() => Get() / Factor;
        internal void SetFloat(double v) => Set((long)Math.Round(v * Factor));

        internal void FromString(string s)
        {
            switch (Type)
            {
                case DtGenType.Float: SetFloat(double.Parse(s, CultureInfo.InvariantCulture)); break;
                // Accepts true or false in any case, or else a number.
                case DtGenType.Boolean: Set(bool.TryParse(s, out bool b) ? (b ? 1 : 0) : long.Parse(s)); break;
                case DtGenType.Command: Set(1); break;
                // Matches an entry by Name or DisplayName and writes its Local value. Any other
                // text must parse as a number.
                case DtGenType.Enum: Set(Entries.Find(e => e.Name == s || e.DisplayName == s)?.Local ?? long.Parse(s)); break;
                // Packs two characters per register with the first in the high byte, so "AB"
                // writes 0x4142. All Length registers are written, zero-padded past the string's
                // end, and characters beyond 2*Length are dropped.
                case DtGenType.String:
                    long a = Address;
                    for (int i = 0; i < Length; i++)
                        Port.WriteRegister(a + i, (short)((At(s, 2 * i) << 8) | At(s, 2 * i + 1)));
                    break;
                default: Set(long.Parse(s, CultureInfo.InvariantCulture)); break;
            }
        }

        /// <summary>
        /// An index past the end gives 0, and a character above 255 keeps only its low byte.
        /// </summary>
        private static int At(string s, int i) => i < s.Length ? (byte)s[i] : 0;

        /// <summary>Reads a device description (DeviceDescription XML): a root whose children are the top-level categories; every parameter goes to <paramref name="all"/>.</summary>
        internal static GenNode Load(Stream description, IRegisterPort port, List<GenNode> all)
        {
            XElement x = XDocument.Load(description).Root;
            GenNode root = new GenNode { Name = Attr(x, "Name", ""), Port = port, Type = DtGenType.Undefined };
            root.Children.AddRange(x.Elements("Category").Select(c => Read(c, "", port, all)));
            // Each entry has the form Name:Step, with Step in decimal or 0x hex. Resolving after
            // the whole tree is read lets a name refer to a node defined later. An unknown name
            // throws FormatException.
            foreach (GenNode n in all)
                foreach (string sel in n.SelectorText.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] p = sel.Split(':');
                    n.Selectors.Add((all.Find(x => x.Name == p[0]) ?? throw new FormatException("Unknown selector " + p[0]), Number(p[1])));
                }
            return root;
        }

        private static GenNode Read(XElement x, string category, IRegisterPort port, List<GenNode> all)
        {
            string A(string a, string d) => Attr(x, a, d);
            string element = x.Name.LocalName;
            GenNode n = new GenNode { Name = A("Name", null), Category = category, Port = port, SelectorText = A("Selectors", "") };
            // The element name is the type name, except that Entry becomes EnumEntry. An element
            // name that is not a DtGenType makes Enum.Parse throw.
            n.Type = Enum.Parse<DtGenType>(element == "Entry" ? "EnumEntry" : element);
            n.DisplayName = A("DisplayName", n.Name);
            n.Tooltip = A("Tooltip", "");
            n.Description = A("Description", "");
            n.SymbolicValue = A("SymbolicValue", "");
            n.Visibility = Enum.Parse<DtGenVisibility>(A("Visibility", "Beginner"));
            string access = A("Access", "RW");
            n.Access = access == "RO" ? DtGenAccessMode.ReadOnly : access == "WO" ? DtGenAccessMode.WriteOnly : DtGenAccessMode.ReadWrite;
            n.Representation = Enum.Parse<DtGenRepresentation>(A("Representation", "PureNumber"));
            n.Register = Number(A("Register", "-1"));
            n.Length = Number(A("Length", "1"));
            // Scale is a decimal exponent: Scale 2 gives Factor 100.
            n.Factor = Math.Pow(10, int.Parse(A("Scale", "0")));
            // Without Min or Max, the range is what a signed 16-bit register holds after scaling:
            // with Scale 1, -3276.8 to 3276.7.
            n.Min = double.Parse(A("Min", (short.MinValue / n.Factor).ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
            n.Max = double.Parse(A("Max", (short.MaxValue / n.Factor).ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
            // Categories and enum entries stay out of all, so they are never found as selectors.
            if (n.Type != DtGenType.Category && n.Type != DtGenType.EnumEntry)
                all.Add(n);
            foreach (XElement c in x.Elements())
            {
                if (c.Name.LocalName == "pFeature")
                {
                    n.Features.Add(c.Value);
                    continue;
                }
                // A child takes the name of its nearest Category ancestor as its category.
                GenNode k = Read(c, n.Type == DtGenType.Category ? n.Name : category, port, all);
                if (k.Type == DtGenType.EnumEntry)
                {
                    // An entry without Value gets its position among the entries, so the third
                    // entry is 2.
                    k.Local = Number(Attr(c, "Value", n.Entries.Count.ToString()));
                    n.Entries.Add(k);
                }
                else
                    n.Children.Add(k);
            }
            return n;
        }

        private static string Attr(XElement x, string a, string d) => (string)x.Attribute(a) ?? d;

        /// <summary>
        /// A 0x prefix in any case means hex; anything else is parsed as an invariant-culture
        /// decimal.
        /// </summary>
        private static long Number(string s) =>
            s.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? Convert.ToInt64(s, 16) : long.Parse(s, CultureInfo.InvariantCulture);
    }
}
