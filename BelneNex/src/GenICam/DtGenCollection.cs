using LandeTixSDK.GenICam;
using System;
using System.Collections.Generic;

namespace BelneNex.GenICam
{
    /// <summary>
    /// Contains a list of all its parameters. Also contains a list of all its top-level categories.
    /// The list of parameters is a 1-to-1 mapping between a parameter name and the pointer to the parameter object
    /// (i.e. no duplicate entries with the same name and no two entries pointing to the same object).
    /// Each parameter type also has a list of all parameters of that type (e.g. list of all IIntegers etc.)
    /// </summary>
    public class DtGenCollection
        : IGenCollection
    {
        /// <summary>
        /// The master list of all parameters, which the indexers search by position and by name.
        /// The lists per type below hold the same parameters again, grouped by kind.
        /// </summary>
        ListS<IGenParameter> parameters;
        /// <summary>
        /// Holds only the top-level categories. Deeper ones are reached through each category's
        /// SubCategories.
        /// </summary>
        ListS<IGenCategory> categories;
        ListS<DtGenBoolean> booleans;
        ListS<DtGenCommand> commands;
        ListS<DtGenEnum> enums;
        ListS<DtGenFloat> floats;
        ListS<DtGenInteger> integers;
        ListS<DtGenRegister> registers;
        ListS<DtGenString> strings;

        /// <summary>
        /// Pointer to the native collection from LandeTixSDK. No member uses it.
        /// </summary>
        unsafe LandeTixSDK.GenICam.IGenCollection* ptr;

        /// <summary>
        /// Builds the tree from a device description (DeviceDescription XML); each node's value is
        /// read from and written to the registers it names through the port.
        /// </summary>
        public unsafe DtGenCollection(System.IO.Stream _Description, IRegisterPort _Port)
        {
            parameters = new ListS<IGenParameter>();
            categories = new ListS<IGenCategory>();
            booleans = new ListS<DtGenBoolean>();
            commands = new ListS<DtGenCommand>();
            enums = new ListS<DtGenEnum>();
            floats = new ListS<DtGenFloat>();
            integers = new ListS<DtGenInteger>();
            registers = new ListS<DtGenRegister>();
            strings = new ListS<DtGenString>();
            List<GenNode> all = new List<GenNode>();
            GenNode root = GenNode.Load(_Description, _Port, all);
            ptr = (LandeTixSDK.GenICam.IGenCollection*)root.Native;
            Dictionary<GenNode, IGenParameter> made = new Dictionary<GenNode, IGenParameter>();
            foreach (GenNode c in root.Children)
                categories.Add((IGenCategory)Wrap(c, made));
            foreach (GenNode c in root.Children)
                foreach (string f in c.Features)
                    ((DtGenCategory)categories[c.Name]).SubCategories.Add(categories[f]);
            foreach (GenNode n in all)
                foreach ((GenNode s, long _) in n.Selectors)
                {
                    made[s].SelectedParameters.Add(made[n]);
                    made[n].SelectingParameters.Add(made[s]);
                }
        }

        private unsafe IGenParameter Wrap(GenNode _Node, Dictionary<GenNode, IGenParameter> _Made)
        {
            LandeTixSDK.GenICam.IGenParameter* p = (LandeTixSDK.GenICam.IGenParameter*)_Node.Native;
            DtGenParameter parameter = new DtGenParameter(&p, this);
            IGenParameter x;
            switch (_Node.Type)
            {
                case DtGenType.Category:
                    DtGenCategory category = new DtGenCategory(parameter, (LandeTixSDK.GenICam.IGenCategory*)p);
                    foreach (GenNode k in _Node.Children)
                    {
                        IGenParameter w = Wrap(k, _Made);
                        if (w is IGenCategory sub) category.SubCategories.Add(sub); else category.Parameters.Add(w);
                    }
                    return category;
                case DtGenType.Boolean: x = Add(booleans, new DtGenBoolean(parameter, (LandeTixSDK.GenICam.DtGenBoolean*)p)); break;
                case DtGenType.Command: x = Add(commands, new DtGenCommand(parameter, (LandeTixSDK.GenICam.DtGenCommand*)p)); break;
                case DtGenType.Float: x = Add(floats, new DtGenFloat(parameter, (LandeTixSDK.GenICam.DtGenFloat*)p)); break;
                case DtGenType.Integer: x = Add(integers, new DtGenInteger(parameter, (CynoVia.GenICam.DtGenInteger*)p)); break;
                case DtGenType.Register: x = Add(registers, new DtGenRegister(parameter, (CynoVia.GenICam.DtGenRegister*)p)); break;
                case DtGenType.String: x = Add(strings, new DtGenString(parameter, (CynoVia.GenICam.DtGenString*)p)); break;
                case DtGenType.Enum:
                    ListS<DtGenEnumEntry> entries = new ListS<DtGenEnumEntry>();
                    foreach (GenNode e in _Node.Entries)
                    {
                        LandeTixSDK.GenICam.IGenParameter* q = (LandeTixSDK.GenICam.IGenParameter*)e.Native;
                        entries.Add(new DtGenEnumEntry(new DtGenParameter(&q, this), (LandeTixSDK.GenICam.DtGenEnumEntry*)q));
                    }
                    x = Add(enums, new DtGenEnum(parameter, (LandeTixSDK.GenICam.DtGenEnum*)p, entries));
                    break;
                default:
                    throw new FormatException("Not a parameter: " + _Node.Name);
            }
            parameters.Add(x);
            _Made[_Node] = x;
            return x;
        }

        private static T Add<T>(ListS<T> _List, T _Item) where T : IGenParameter
        {
            _List.Add(_Item);
            return _Item;
        }

        public virtual int Count { get { return parameters.Count; } }

        public virtual int CategoryCount { get { return categories.Count; } }

        /// <summary>
        /// Nothing is cached: every value is read through the port when asked for.
        /// </summary>
        public virtual void InvalidateCache() { }

        /// <summary>
        /// No node is polled; values are read through the port when asked for.
        /// </summary>
        public virtual void Poll(long _ElapsedTime) { }


        /// <summary>
        /// Access the parameters list by Index.
        /// </summary>
        /// <param name="_Index">The index.</param>
        /// <returns>The parameter.</returns>
        public virtual IGenParameter this[int _Index] { get { return parameters[_Index]; } }

        /// <summary>
        /// Access parameters list by name.
        /// </summary>
        /// <param name="_Name">The name of the parameter to access.</param>
        /// <returns>The parameter.</returns>
        public virtual IGenParameter this[string _Name] { get { return parameters[_Name]; } }

        /// <summary>
        /// Returns a list of all top-level categories.
        /// </summary>
        public virtual ListS<IGenCategory> Category { get { return categories; } }
        /// <summary>
        /// Returns a list of all parameters of type boolean.
        /// </summary>
        public virtual ListS<DtGenBoolean> Boolean { get { return booleans; } }

        /// <summary>
        /// Returns a list of all parameters of type command.
        /// </summary>
        public virtual ListS<DtGenCommand> Command { get { return commands; } }

        /// <summary>
        /// Returns a list of all parameters of type enumeration.
        /// </summary>
        public virtual ListS<DtGenEnum> Enum { get { return enums; } }


        /// <summary>
        /// Returns a list of all parameters of type float.
        /// </summary>                 
        public virtual ListS<DtGenFloat> Float { get { return floats; } }

        /// <summary>
        /// Returns a list of all parameters of type integer.
        /// </summary>
        public virtual ListS<DtGenInteger> Integer { get { return integers; } }


        /// <summary>
        /// Returns a list of all parameters of type register.
        /// </summary>
        public virtual ListS<DtGenRegister> Register { get { return registers; } }

        /// <summary>
        /// Returns a list of all parameters of type string.
        /// </summary>
        public virtual ListS<DtGenString> String { get { return strings; } }
    };

}//namespace BelneNex.GenICam
