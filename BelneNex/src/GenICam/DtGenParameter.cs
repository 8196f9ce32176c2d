/*
 * Wraps native GenICam parameter objects in managed classes. DtGenParameter holds the untyped
 * native pointer and the update event. DtGenBoolean, DtGenCommand, DtGenEnumEntry, DtGenEnum and
 * DtGenFloat each pair a shared DtGenParameter with their own typed native pointer. They read
 * type-specific values through NativeMethods and hand every common property, the event and
 * FromString to that shared parameter. Setters and FromString write first and then raise
 * OnParameterUpdate, and DtGenParameter passes that notification on through SelectedParameters.
 * DtGenEnum looks up entries in a ListS collection by value, either throwing when nothing matches
 * or returning a native status.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BelneNex;
using LandeTixSDK.GenICam;

namespace BelneNex.GenICam
{
    public sealed partial class DtGenParameter : IGenParameter
    {
        /// <summary>
        /// The collection passed to the constructor, kept for the lifetime of this parameter.
        /// </summary>
        private IGenCollection collection;

        /// <summary>
        /// The single multicast delegate behind OnParameterUpdate. Every typed wrapper's event
        /// forwards its add and remove here, so subscribers added through any wrapper sharing this
        /// parameter all land in this one list.
        /// </summary>
        private OnParameterUpdateHandler handler;

        /// <summary>
        /// Native parameter pointer, taken once from the constructor's pointer-to-pointer.
        /// </summary>
        private unsafe LandeTixSDK.GenICam.IGenParameter* ptr;

        /// <summary>
        /// Add and remove rebuild the delegate with Delegate.Combine and Delegate.Remove. Adding
        /// the same handler twice makes it run twice per raise, and one removal takes out only its
        /// last occurrence.
        /// </summary>
        public event OnParameterUpdateHandler OnParameterUpdate
        {
            add
            {
                handler = (OnParameterUpdateHandler)Delegate.Combine(handler, value);
            }
            remove
            {
                handler = (OnParameterUpdateHandler)Delegate.Remove(handler, value);
            }
        }

        /// <summary>
        /// Notifies this parameter's own subscribers with the given argument, then walks the
        /// selection chain. For example, if A selects B and B selects C, raising A calls A's
        /// handlers with the argument, then B's handlers with B, then C's handlers with C.
        /// </summary>
        public void raise_OnParameterUpdate(IGenParameter _Parameter)
        {
            // The delegate is read once, so that a handler removed on another thread between the
            // null check and the call cannot cause a null dereference.
            handler?.Invoke(_Parameter);
            // Each selected parameter is raised with itself as the argument, not with _Parameter.
            // Its subscribers therefore see which parameter of theirs is affected, and its own
            // selected parameters are reached by the same method.
            foreach (IGenParameter current in SelectedParameters)
            {
                current.raise_OnParameterUpdate(current);
            }
        }

        /// <summary>
        /// Dereferences _Ptr once and stores the pointer it points to. A later change to the
        /// location _Ptr refers to is not seen by this object.
        /// </summary>
        internal unsafe DtGenParameter(LandeTixSDK.GenICam.IGenParameter** _Ptr, IGenCollection _Collection)
        {
            collection = _Collection;
            ptr = *_Ptr;
        }
    }

    /// <summary>
    /// Boolean parameter whose value is read through its own native pointer. Every other member
    /// forwards to the shared DtGenParameter.
    /// </summary>
    public sealed class DtGenBoolean : IGenParameter
    {
        /// <summary>
        /// The shared untyped parameter that supplies metadata, the update event, FromString and
        /// ToString.
        /// </summary>
        private DtGenParameter parameter;

        /// <summary>
        /// Typed native pointer used only for the boolean value read.
        /// </summary>
        private unsafe LandeTixSDK.GenICam.DtGenBoolean* ptr;

        internal unsafe DtGenBoolean(DtGenParameter _Parameter, LandeTixSDK.GenICam.DtGenBoolean* _Ptr)
        {
            parameter = _Parameter;
            ptr = _Ptr;
        }

        /// <summary>
        /// Read directly from the native boolean on each access. The MarshalAs attribute describes
        /// the return as a one-byte boolean where interop is involved.
        /// </summary>
        public unsafe bool Value
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return NativeMethods.BooleanGetValue(ptr);
            }
        }

        /// <summary>
        /// This and the following metadata members up to SelectingParameters return exactly what
        /// the shared parameter returns, so their values and behaviour are those of DtGenParameter.
        /// </summary>
        public string Category
        {
            get
            {
                return parameter.Category;
            }
        }

        public string Tooltip
        {
            get
            {
                return parameter.Tooltip;
            }
        }

        public string Description
        {
            get
            {
                return parameter.Description;
            }
        }

        public string DisplayName
        {
            get
            {
                return parameter.DisplayName;
            }
        }

        public string Name
        {
            get
            {
                return parameter.Name;
            }
        }

        public DtGenNameSpace NameSpace
        {
            get
            {
                return parameter.NameSpace;
            }
        }

        public DtGenType Type
        {
            get
            {
                return parameter.Type;
            }
        }

        public DtGenVisibility Visibility
        {
            get
            {
                return parameter.Visibility;
            }
        }

        public bool IsAvailable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsAvailable;
            }
        }

        public bool IsPersistent
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsPersistent;
            }
        }

        public bool IsReadable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsReadable;
            }
        }

        public bool IsSelector
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsSelector;
            }
        }

        public bool IsStreamable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsStreamable;
            }
        }

        public bool IsValueCached
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsValueCached;
            }
        }

        public bool IsWritable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsWritable;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsVisible(DtGenVisibility _VbLevel)
        {
            return parameter.IsVisible(_VbLevel);
        }

        public List<IGenParameter> SelectedParameters
        {
            get
            {
                return parameter.SelectedParameters;
            }
        }

        public List<IGenParameter> SelectingParameters
        {
            get
            {
                return parameter.SelectingParameters;
            }
        }

        /// <summary>
        /// Subscribing here adds the handler to the shared parameter's delegate, not to a list of
        /// this wrapper's own.
        /// </summary>
        public event OnParameterUpdateHandler OnParameterUpdate
        {
            add
            {
                parameter.OnParameterUpdate += value;
            }
            remove
            {
                parameter.OnParameterUpdate -= value;
            }
        }

        public void raise_OnParameterUpdate(IGenParameter _Parameter)
        {
            parameter.raise_OnParameterUpdate(_Parameter);
        }

        /// <summary>
        /// Writes through the shared parameter, then raises the update with this wrapper as the
        /// argument so handlers receive the typed object. If the write throws, no update is raised.
        /// </summary>
        public void FromString(string _Str)
        {
            parameter.FromString(_Str);
            raise_OnParameterUpdate(this);
        }

        /// <summary>
        /// Text form comes from the shared parameter, not from Value.
        /// </summary>
        public sealed override string ToString()
        {
            return parameter.ToString();
        }
    }

    /// <summary>
    /// Command parameter: Execute starts it on the native side and IsDone queries its state.
    /// Metadata and events forward to the shared DtGenParameter.
    /// </summary>
    public sealed class DtGenCommand : IGenParameter
    {
        private DtGenParameter parameter;

        private unsafe LandeTixSDK.GenICam.DtGenCommand* ptr;

        internal unsafe DtGenCommand(DtGenParameter _Parameter, LandeTixSDK.GenICam.DtGenCommand* _Ptr)
        {
            parameter = _Parameter;
            ptr = _Ptr;
        }

        /// <summary>
        /// Queried from the native command on every access, so repeated reads can change after
        /// Execute.
        /// </summary>
        public unsafe bool IsDone
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return NativeMethods.CommandIsDone(ptr);
            }
        }

        /// <summary>
        /// Calls the native command only. Unlike FromString and the setters in this file, it does
        /// not raise OnParameterUpdate.
        /// </summary>
        public unsafe void Execute()
        {
            NativeMethods.CommandExecute(ptr);
        }

        /// <summary>
        /// This and the other metadata members down to SelectingParameters forward unchanged to the
        /// shared parameter.
        /// </summary>
        public string Category
        {
            get
            {
                return parameter.Category;
            }
        }

        public string Tooltip
        {
            get
            {
                return parameter.Tooltip;
            }
        }

        public string Description
        {
            get
            {
                return parameter.Description;
            }
        }

        public string DisplayName
        {
            get
            {
                return parameter.DisplayName;
            }
        }

        public string Name
        {
            get
            {
                return parameter.Name;
            }
        }

        public DtGenNameSpace NameSpace
        {
            get
            {
                return parameter.NameSpace;
            }
        }

        public DtGenType Type
        {
            get
            {
                return parameter.Type;
            }
        }

        public DtGenVisibility Visibility
        {
            get
            {
                return parameter.Visibility;
            }
        }

        public bool IsAvailable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsAvailable;
            }
        }

        public bool IsPersistent
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsPersistent;
            }
        }

        public bool IsReadable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsReadable;
            }
        }

        public bool IsSelector
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsSelector;
            }
        }

        public bool IsStreamable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsStreamable;
            }
        }

        public bool IsValueCached
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsValueCached;
            }
        }

        public bool IsWritable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsWritable;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsVisible(DtGenVisibility _VbLevel)
        {
            return parameter.IsVisible(_VbLevel);
        }

        public List<IGenParameter> SelectedParameters
        {
            get
            {
                return parameter.SelectedParameters;
            }
        }

        public List<IGenParameter> SelectingParameters
        {
            get
            {
                return parameter.SelectingParameters;
            }
        }

        public event OnParameterUpdateHandler OnParameterUpdate
        {
            add
            {
                parameter.OnParameterUpdate += value;
            }
            remove
            {
                parameter.OnParameterUpdate -= value;
            }
        }

        public void raise_OnParameterUpdate(IGenParameter _Parameter)
        {
            parameter.raise_OnParameterUpdate(_Parameter);
        }

        /// <summary>
        /// Same order as the other wrappers: write through the shared parameter, then raise with
        /// this command wrapper as the argument.
        /// </summary>
        public void FromString(string _Str)
        {
            parameter.FromString(_Str);
            raise_OnParameterUpdate(this);
        }

        public sealed override string ToString()
        {
            return parameter.ToString();
        }
    }

    /// <summary>
    /// One entry of an enumeration, exposing its native symbolic name and numeric value. The
    /// narrower value properties are casts of the same 64-bit value.
    /// </summary>
    public sealed class DtGenEnumEntry : IGenParameter
    {
        private DtGenParameter parameter;

        private unsafe LandeTixSDK.GenICam.DtGenEnumEntry* ptr;

        internal unsafe DtGenEnumEntry(DtGenParameter _Parameter, LandeTixSDK.GenICam.DtGenEnumEntry* _Ptr)
        {
            parameter = _Parameter;
            ptr = _Ptr;
        }

        /// <summary>
        /// Symbolic name read from the native entry on each access.
        /// </summary>
        public unsafe string SymbolicValue
        {
            get
            {
                return NativeMethods.EnumEntryGetSymbolicValue(ptr);
            }
        }

        /// <summary>
        /// Full 64-bit value. The Int32, Int16 and Byte properties below cast this value without
        /// range checks.
        /// </summary>
        public unsafe long ValueInt64
        {
            get
            {
                return NativeMethods.EnumEntryGetValue(ptr);
            }
        }

        /// <summary>
        /// In the default unchecked context the cast keeps the low 32 bits. For example, 4294967301
        /// (2^32 + 5) reads as 5.
        /// </summary>
        public unsafe int ValueInt32
        {
            get
            {
                return (int)NativeMethods.EnumEntryGetValue(ptr);
            }
        }

        /// <summary>
        /// Keeps the low 16 bits, so 70000 reads as 4464 (70000 - 65536).
        /// </summary>
        public unsafe short ValueInt16
        {
            get
            {
                return (short)NativeMethods.EnumEntryGetValue(ptr);
            }
        }

        /// <summary>
        /// Keeps the low 8 bits, so 300 reads as 44 (300 - 256). DtGenEnum's byte lookups compare
        /// against this value.
        /// </summary>
        public unsafe byte ValueByte
        {
            get
            {
                return (byte)NativeMethods.EnumEntryGetValue(ptr);
            }
        }

        public string Category
        {
            get
            {
                return parameter.Category;
            }
        }

        public string Tooltip
        {
            get
            {
                return parameter.Tooltip;
            }
        }

        public string Description
        {
            get
            {
                return parameter.Description;
            }
        }

        public string DisplayName
        {
            get
            {
                return parameter.DisplayName;
            }
        }

        public string Name
        {
            get
            {
                return parameter.Name;
            }
        }

        public DtGenNameSpace NameSpace
        {
            get
            {
                return parameter.NameSpace;
            }
        }

        public DtGenType Type
        {
            get
            {
                return parameter.Type;
            }
        }

        public DtGenVisibility Visibility
        {
            get
            {
                return parameter.Visibility;
            }
        }

        public bool IsAvailable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsAvailable;
            }
        }

        public bool IsPersistent
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsPersistent;
            }
        }

        public bool IsReadable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsReadable;
            }
        }

        public bool IsSelector
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsSelector;
            }
        }

        public bool IsStreamable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsStreamable;
            }
        }

        public bool IsValueCached
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsValueCached;
            }
        }

        public bool IsWritable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsWritable;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsVisible(DtGenVisibility _VbLevel)
        {
            return parameter.IsVisible(_VbLevel);
        }

        public List<IGenParameter> SelectedParameters
        {
            get
            {
                return parameter.SelectedParameters;
            }
        }

        public List<IGenParameter> SelectingParameters
        {
            get
            {
                return parameter.SelectingParameters;
            }
        }

        public event OnParameterUpdateHandler OnParameterUpdate
        {
            add
            {
                parameter.OnParameterUpdate += value;
            }
            remove
            {
                parameter.OnParameterUpdate -= value;
            }
        }

        public void raise_OnParameterUpdate(IGenParameter _Parameter)
        {
            parameter.raise_OnParameterUpdate(_Parameter);
        }

        /// <summary>
        /// Writes through the shared parameter, then raises with this entry as the argument.
        /// </summary>
        public void FromString(string _Str)
        {
            parameter.FromString(_Str);
            raise_OnParameterUpdate(this);
        }

        public sealed override string ToString()
        {
            return parameter.ToString();
        }
    }

    /// <summary>
    /// Collection of parameters that can be indexed by position or by Name. Items can only be added
    /// from inside this assembly.
    /// </summary>
    public class ListS<T> where T : IGenParameter
    {
        /// <summary>
        /// Backing list, kept in insertion order, which is the order both the name and the value
        /// searches scan.
        /// </summary>
        private List<T> buffer;

        /// <summary>
        /// Holds the name being searched for while the name indexer runs Find, because the
        /// predicate takes no other argument.
        /// </summary>
        private string name;

        /// <summary>
        /// Bound once to IsTarget in the constructor and reused for every name lookup.
        /// </summary>
        private Predicate<T> predicate;

        /// <summary>
        /// Sets name, then Find returns the first item whose Name matches it exactly. The
        /// comparison is ordinal and case-sensitive. If nothing matches, the result is default(T),
        /// which is null for reference types such as the wrappers in this file.
        /// </summary>
        public T this[String _Name]
        {
            get
            {
                name = _Name;
                return buffer.Find(predicate);
            }
        }

        /// <summary>
        /// Plain list indexing, so an index outside 0..Count-1 throws ArgumentOutOfRangeException.
        /// </summary>
        public T this[Int32 _Index]
        {
            get
            {
                return buffer[_Index];
            }
        }

        public int Count
        {
            get
            {
                return buffer.Count;
            }
        }

        /// <summary>
        /// Appends without checking for duplicate names. The name indexer then returns the earliest
        /// of any duplicates.
        /// </summary>
        internal void Add(T _X)
        {
            buffer.Add(_X);
        }

        /// <summary>
        /// Compares against the name field set by the name indexer immediately before Find.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool IsTarget(T _Ins)
        {
            return _Ins.Name == name;
        }

        public ListS()
        {
            buffer = new List<T>();
            predicate = new Predicate<T>(IsTarget);
        }
    }

    /// <summary>
    /// Enumeration parameter. It reads and writes its value natively and resolves values to entries
    /// by scanning the ListS passed in at construction.
    /// </summary>
    public sealed class DtGenEnum : IGenParameter
    {
        private DtGenParameter parameter;

        /// <summary>
        /// Entry list supplied by the creator. The lookups and ValueString below search only this
        /// list, not the native entries.
        /// </summary>
        private ListS<DtGenEnumEntry> entries;

        private unsafe LandeTixSDK.GenICam.DtGenEnum* ptr;

        internal unsafe DtGenEnum(DtGenParameter _Parameter, LandeTixSDK.GenICam.DtGenEnum* _Ptr, ListS<DtGenEnumEntry> _Entries)
        {
            parameter = _Parameter;
            ptr = _Ptr;
            entries = _Entries;
        }

        /// <summary>
        /// Count reported by the native enum, cast to int. It is read independently of
        /// entries.Count, which the lookups use.
        /// </summary>
        public unsafe int EntriesCount
        {
            get
            {
                return (int)NativeMethods.EnumGetEntriesCount(ptr);
            }
        }

        /// <summary>
        /// Current value read from the native enum on each access. The narrower properties cast
        /// this same value.
        /// </summary>
        public unsafe long ValueInt64
        {
            get
            {
                return NativeMethods.EnumGetValue(ptr);
            }
        }

        public unsafe int ValueInt32
        {
            get
            {
                return (int)NativeMethods.EnumGetValue(ptr);
            }
        }

        /// <summary>
        /// The getter truncates like the entry properties, for example 70000 reads as 4464.
        /// </summary>
        public unsafe short ValueInt16
        {
            get
            {
                return (short)NativeMethods.EnumGetValue(ptr);
            }
            set
            {
                // Native write first. If it throws, the raise below is skipped.
                NativeMethods.EnumSetValue(ptr, value);
                // Notifies subscribers with this enum as the argument, then the selection chain is
                // walked as described in DtGenParameter.
                raise_OnParameterUpdate(this);
            }
        }

        public unsafe byte ValueByte
        {
            get
            {
                return (byte)NativeMethods.EnumGetValue(ptr);
            }
        }

        /// <summary>
        /// Returns the shared list itself, so callers see later additions made within the assembly.
        /// </summary>
        public ListS<DtGenEnumEntry> Entry
        {
            get
            {
                return entries;
            }
        }

        /// <summary>
        /// The DisplayName of the entry holding the current value, or the value as a number when
        /// no entry holds it.
        /// </summary>
        public string ValueString
        {
            get
            {
                // The native value is read once, so every comparison in the loop uses the same
                // snapshot.
                long value = ValueInt64;
                for (int i = 0; i < entries.Count; i++)
                {
                    // Full 64-bit comparison, so truncation cannot cause a false match. With
                    // entries valued 1 and 2, a current value of 2 returns the second entry's
                    // DisplayName.
                    if (entries[i].ValueInt64 == value)
                    {
                        return entries[i].DisplayName;
                    }
                }
                // Fallback when no entry matches. For a value of 3 with entries 1 and 2, the
                // result is "3".
                return value.ToString();
            }
        }

        /// <summary>
        /// Overload resolution picks GetEntryByValue(short), so this behaves exactly like that
        /// method.
        /// </summary>
        public DtGenEnumEntry GetEntryFromValue(short _Value)
        {
            return GetEntryByValue(_Value);
        }

        /// <summary>
        /// Compares each entry's byte-truncated value, so an entry valued 263 matches 7 (263 -
        /// 256). The first match in list order wins.
        /// </summary>
        public DtGenEnumEntry GetEntryByValue(byte _Value)
        {
            for (int i = 0; i < entries.Count; i++)
            {
                if (entries[i].ValueByte == _Value)
                {
                    return entries[i];
                }
            }
            // With no match, or an empty list, a plain System.Exception is thrown. The Try
            // overloads below report the same case without throwing.
            throw new Exception("Entry not found");
        }

        /// <summary>
        /// Compares the 16-bit truncation of each entry, so 70000 matches 4464. Throws the same
        /// exception when none matches.
        /// </summary>
        public DtGenEnumEntry GetEntryByValue(short _Value)
        {
            for (int i = 0; i < entries.Count; i++)
            {
                if (entries[i].ValueInt16 == _Value)
                {
                    return entries[i];
                }
            }
            throw new Exception("Entry not found");
        }

        /// <summary>
        /// Compares 32-bit truncations. An integer literal argument such as 5 binds to this
        /// overload.
        /// </summary>
        public DtGenEnumEntry GetEntryByValue(int _Value)
        {
            for (int i = 0; i < entries.Count; i++)
            {
                if (entries[i].ValueInt32 == _Value)
                {
                    return entries[i];
                }
            }
            throw new Exception("Entry not found");
        }

        /// <summary>
        /// Exact 64-bit comparison, the only overload immune to truncation matches.
        /// </summary>
        public DtGenEnumEntry GetEntryByValue(long _Value)
        {
            for (int i = 0; i < entries.Count; i++)
            {
                if (entries[i].ValueInt64 == _Value)
                {
                    return entries[i];
                }
            }
            throw new Exception("Entry not found");
        }

        /// <summary>
        /// Searches entries in list order and stops at the first whose byte-truncated value
        /// matches; the match (or null) is given through _Entry and reported by the returned status.
        /// </summary>
        public unsafe DtStatus TryGetEntryByValue(byte _Value, out DtGenEnumEntry _Entry)
        {
            DtGenEnumEntry found = null;
            for (int i = 0; i < entries.Count; i++)
            {
                if (entries[i].ValueByte == _Value)
                {
                    found = entries[i];
                    break;
                }
            }
            _Entry = found;
            return CreateStatus(found);
        }

        /// <summary>
        /// Same scan as the byte version, but compares 16-bit truncations. _Entry is null when
        /// nothing matches.
        /// </summary>
        public unsafe DtStatus TryGetEntryByValue(short _Value, out DtGenEnumEntry _Entry)
        {
            DtGenEnumEntry found = null;
            for (int i = 0; i < entries.Count; i++)
            {
                if (entries[i].ValueInt16 == _Value)
                {
                    found = entries[i];
                    break;
                }
            }
            _Entry = found;
            return CreateStatus(found);
        }

        /// <summary>
        /// Same scan using 32-bit truncations. The status is built after _Entry is assigned.
        /// </summary>
        public unsafe DtStatus TryGetEntryByValue(int _Value, out DtGenEnumEntry _Entry)
        {
            DtGenEnumEntry found = null;
            for (int i = 0; i < entries.Count; i++)
            {
                if (entries[i].ValueInt32 == _Value)
                {
                    found = entries[i];
                    break;
                }
            }
            _Entry = found;
            return CreateStatus(found);
        }

        /// <summary>
        /// Exact 64-bit comparison. With an empty list, _Entry is null and the status carries the
        /// no-match code.
        /// </summary>
        public unsafe DtStatus TryGetEntryByValue(long _Value, out DtGenEnumEntry _Entry)
        {
            DtGenEnumEntry found = null;
            for (int i = 0; i < entries.Count; i++)
            {
                if (entries[i].ValueInt64 == _Value)
                {
                    found = entries[i];
                    break;
                }
            }
            _Entry = found;
            return CreateStatus(found);
        }

        /// <summary>
        /// Builds a managed DtStatus over a natively allocated status. Only whether _Found is null
        /// affects the result; the entry itself is not stored in it.
        /// </summary>
        private static unsafe DtStatus CreateStatus(DtGenEnumEntry _Found)
        {
            // Allocates raw native memory through NativeMethods before constructing the status in
            // it.
            LandeTixSDK.GenICam.DtStatus* native = (LandeTixSDK.GenICam.DtStatus*)NativeMethods.@new(4u);
            LandeTixSDK.GenICam.DtStatus* status;
            // Set only after construction finishes. The finally block uses it to tell success from
            // an exception thrown by StatusConstruct.
            bool constructed = false;
            try
            {
                // A null allocation skips construction, so the returned DtStatus then wraps null.
                if (native != null)
                {
                    // The status code is the only result of the lookup: a match yields IS_SUCCESS,
                    // no match yields IS_INVALID_INSTANCE; the Try methods give the entry through _Entry.
                    status = NativeMethods.StatusConstruct(native, (_Found != null) ? LandeTixSDK.DtStatusCode.IS_SUCCESS : LandeTixSDK.DtStatusCode.IS_INVALID_INSTANCE);
                }
                else
                {
                    // Reached only when allocation returned null. Nothing is constructed here, yet
                    // constructed is still set below.
                    status = null;
                }
                // From here on the block belongs to the returned DtStatus, so finally leaves it
                // alone.
                constructed = true;
            }
            finally
            {
                // Only on an exception during construction is the allocated block handed back
                // through NativeMethods.delete. The exception then keeps propagating.
                if (!constructed)
                {
                    NativeMethods.delete(native, 4u);
                }
            }
            // The wrapper is created outside the try, so a failure here does not reach the cleanup
            // above.
            return new DtStatus(status);
        }

        public string Category
        {
            get
            {
                return parameter.Category;
            }
        }

        public string Tooltip
        {
            get
            {
                return parameter.Tooltip;
            }
        }

        public string Description
        {
            get
            {
                return parameter.Description;
            }
        }

        public string DisplayName
        {
            get
            {
                return parameter.DisplayName;
            }
        }

        public string Name
        {
            get
            {
                return parameter.Name;
            }
        }

        public DtGenNameSpace NameSpace
        {
            get
            {
                return parameter.NameSpace;
            }
        }

        public DtGenType Type
        {
            get
            {
                return parameter.Type;
            }
        }

        public DtGenVisibility Visibility
        {
            get
            {
                return parameter.Visibility;
            }
        }

        public bool IsAvailable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsAvailable;
            }
        }

        public bool IsPersistent
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsPersistent;
            }
        }

        public bool IsReadable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsReadable;
            }
        }

        public bool IsSelector
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsSelector;
            }
        }

        public bool IsStreamable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsStreamable;
            }
        }

        public bool IsValueCached
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsValueCached;
            }
        }

        public bool IsWritable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsWritable;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsVisible(DtGenVisibility _VbLevel)
        {
            return parameter.IsVisible(_VbLevel);
        }

        public List<IGenParameter> SelectedParameters
        {
            get
            {
                return parameter.SelectedParameters;
            }
        }

        public List<IGenParameter> SelectingParameters
        {
            get
            {
                return parameter.SelectingParameters;
            }
        }

        /// <summary>
        /// Subscriptions go to the shared parameter's delegate. A handler added here also fires for
        /// raises that come through other wrappers of the same parameter.
        /// </summary>
        public event OnParameterUpdateHandler OnParameterUpdate
        {
            add
            {
                parameter.OnParameterUpdate += value;
            }
            remove
            {
                parameter.OnParameterUpdate -= value;
            }
        }

        public void raise_OnParameterUpdate(IGenParameter _Parameter)
        {
            parameter.raise_OnParameterUpdate(_Parameter);
        }

        /// <summary>
        /// Writes through the shared parameter, then raises with this enum as the argument.
        /// ValueString afterwards reflects the new native value.
        /// </summary>
        public void FromString(string _Str)
        {
            parameter.FromString(_Str);
            raise_OnParameterUpdate(this);
        }

        public sealed override string ToString()
        {
            return parameter.ToString();
        }
    }

    /// <summary>
    /// Floating-point parameter exposing native range, increment, representation and value. Both
    /// value setters raise OnParameterUpdate after writing.
    /// </summary>
    public sealed class DtGenFloat : IGenParameter
    {
        private DtGenParameter parameter;

        private unsafe LandeTixSDK.GenICam.DtGenFloat* ptr;

        internal unsafe DtGenFloat(DtGenParameter _Parameter, LandeTixSDK.GenICam.DtGenFloat* _Ptr)
        {
            parameter = _Parameter;
            ptr = _Ptr;
        }

        /// <summary>
        /// Read from the native float on each access. HasInc shows whether an increment applies.
        /// </summary>
        public unsafe double Increment
        {
            get
            {
                return NativeMethods.FloatGetIncrement(ptr);
            }
        }

        /// <summary>
        /// Native upper bound, read fresh on each access. Nothing in this class checks values
        /// against it.
        /// </summary>
        public unsafe double Max
        {
            get
            {
                return NativeMethods.FloatGetMax(ptr);
            }
        }

        /// <summary>
        /// Native lower bound, read fresh on each access and not applied by the setters here.
        /// </summary>
        public unsafe double Min
        {
            get
            {
                return NativeMethods.FloatGetMin(ptr);
            }
        }

        /// <summary>
        /// Native code cast straight to the managed enum with no range check, so an unknown code
        /// passes through as an unnamed enum value.
        /// </summary>
        public unsafe DtGenRepresentation Representation
        {
            get
            {
                return (DtGenRepresentation)NativeMethods.FloatGetRepresentation(ptr);
            }
        }

        /// <summary>
        /// Get and set go directly to the native value. The setter raises an update only after the
        /// native write returns.
        /// </summary>
        public unsafe double ValueDouble
        {
            get
            {
                return NativeMethods.FloatGetValue(ptr);
            }
            set
            {
                NativeMethods.FloatSetValue(ptr, value);
                raise_OnParameterUpdate(this);
            }
        }

        /// <summary>
        /// The getter narrows the native double to float. For example 0.1 becomes 0.100000001490116
        /// when widened back, so comparing against ValueDouble can differ.
        /// </summary>
        public unsafe float ValueSingle
        {
            get
            {
                return (float)NativeMethods.FloatGetValue(ptr);
            }
            // Sends the float value to the same native setter as ValueDouble, then raises with
            // this float parameter as the argument.
            set
            {
                NativeMethods.FloatSetValue(ptr, value);
                raise_OnParameterUpdate(this);
            }
        }

        /// <summary>
        /// Native flag, read on each access, telling whether Increment is meaningful.
        /// </summary>
        public unsafe bool HasInc
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return NativeMethods.FloatHasInc(ptr);
            }
        }

        /// <summary>
        /// Native code cast to DtGenIncMode without validation, in the same way as Representation.
        /// </summary>
        public unsafe DtGenIncMode IncMode
        {
            get
            {
                return (DtGenIncMode)NativeMethods.FloatGetIncMode(ptr);
            }
        }

        public string Category
        {
            get
            {
                return parameter.Category;
            }
        }

        public string Tooltip
        {
            get
            {
                return parameter.Tooltip;
            }
        }

        public string Description
        {
            get
            {
                return parameter.Description;
            }
        }

        public string DisplayName
        {
            get
            {
                return parameter.DisplayName;
            }
        }

        public string Name
        {
            get
            {
                return parameter.Name;
            }
        }

        public DtGenNameSpace NameSpace
        {
            get
            {
                return parameter.NameSpace;
            }
        }

        public DtGenType Type
        {
            get
            {
                return parameter.Type;
            }
        }

        public DtGenVisibility Visibility
        {
            get
            {
                return parameter.Visibility;
            }
        }

        public bool IsAvailable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsAvailable;
            }
        }

        public bool IsPersistent
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsPersistent;
            }
        }

        public bool IsReadable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsReadable;
            }
        }

        public bool IsSelector
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsSelector;
            }
        }

        public bool IsStreamable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsStreamable;
            }
        }

        public bool IsValueCached
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsValueCached;
            }
        }

        public bool IsWritable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return parameter.IsWritable;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsVisible(DtGenVisibility _VbLevel)
        {
            return parameter.IsVisible(_VbLevel);
        }

        public List<IGenParameter> SelectedParameters
        {
            get
            {
                return parameter.SelectedParameters;
            }
        }

        public List<IGenParameter> SelectingParameters
        {
            get
            {
                return parameter.SelectingParameters;
            }
        }

        public event OnParameterUpdateHandler OnParameterUpdate
        {
            add
            {
                parameter.OnParameterUpdate += value;
            }
            remove
            {
                parameter.OnParameterUpdate -= value;
            }
        }

        public void raise_OnParameterUpdate(IGenParameter _Parameter)
        {
            parameter.raise_OnParameterUpdate(_Parameter);
        }

        /// <summary>
        /// Writes through the shared parameter, then raises with this float wrapper as the
        /// argument.
        /// </summary>
        public void FromString(string _Str)
        {
            parameter.FromString(_Str);
            raise_OnParameterUpdate(this);
        }

        /// <summary>
        /// Text comes from the shared parameter, not from a formatted ValueDouble.
        /// </summary>
        public sealed override string ToString()
        {
            return parameter.ToString();
        }
    }
}
