/*
 * Wraps a native integer node so managed code can use it. Numeric facts such as bounds, step,
 * increment mode, representation and the value itself are read through NativeMethods on the held
 * pointer. Metadata, selector links, string conversion and update events are forwarded to a shared
 * DtGenParameter. The internal constructor must supply both before any member is used. Writes
 * through the ValueInt16 setter or FromString raise OnParameterUpdate with this wrapper as
 * argument, so handlers registered on the shared parameter are told of the change.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using CynoVia.GenICam;

namespace BelneNex.GenICam {
    public sealed class DtGenInteger : IGenParameter {
        /// <summary>
        /// Shared generic part of the node; every non-numeric member and the event route through
        /// it, so it has to be non-null.
        /// </summary>
        private DtGenParameter parameter;
        /*==========================================================================
        // Member variables
        ==========================================================================*/
        unsafe CynoVia.GenICam.DtGenInteger* ptr;

        /// <summary>
        /// Both fields are stored as given with no checks, and this class never frees the native
        /// pointer, so the native node has to outlive the wrapper.
        /// </summary>
        internal unsafe DtGenInteger(DtGenParameter _Parameter, CynoVia.GenICam.DtGenInteger* _Ptr) {
            this.parameter = _Parameter;
            this.ptr = _Ptr;
        }

        public unsafe Int64 Increment {
            get { return NativeMethods.GetIntegerIncrement(ptr); }
        }

        public unsafe Int64 Max {
            get { return NativeMethods.GetIntegerMax(ptr); }
        }

        public unsafe Int64 Min {
            get { return NativeMethods.GetIntegerMin(ptr); }
        }

        public unsafe DtGenRepresentation Representation {
            // Casts the native code straight to the enum; a code with no matching member yields an
            // unnamed enum value rather than an error.
            get { return (DtGenRepresentation)NativeMethods.GetIntegerRepresentation(ptr); }
        }

        public unsafe Int64 ValueInt64 {
            get { return NativeMethods.GetIntegerValue(ptr); }
        }

        public unsafe Int32 ValueInt32 {
            // Narrows the 64-bit value; in an unchecked context the high bits are dropped, so
            // 4294967297 reads as 1.
            get { return (Int32)NativeMethods.GetIntegerValue(ptr); }
        }

        public unsafe Int16 ValueInt16 {
            // Keeps only the low 16 bits when unchecked, e.g. a native 70000 reads as 4464.
            get { return (Int16)NativeMethods.GetIntegerValue(ptr); }
            set {
                // The event fires only after the native write returns, so handlers see the new
                // value; if the write throws, no event is raised.
                NativeMethods.SetIntegerValue(ptr, value);
                raise_OnParameterUpdate(this);
            }
        }

        public unsafe byte ValueByte {
            // Keeps only the low 8 bits when unchecked, e.g. a native 300 reads as 44.
            get { return (byte)NativeMethods.GetIntegerValue(ptr); }
        }

        public unsafe DtGenIncMode IncMode {
            get { return (DtGenIncMode)NativeMethods.GetIntegerIncMode(ptr); }
        }

        public string Category {
            get { return this.parameter.Category; }
        }

        public string Tooltip {
            get { return this.parameter.Tooltip; }
        }

        public string Description {
            get { return this.parameter.Description; }
        }

        public string DisplayName {
            get { return this.parameter.DisplayName; }
        }

        public string Name {
            get { return this.parameter.Name; }
        }

        public DtGenNameSpace NameSpace {
            get { return this.parameter.NameSpace; }
        }

        public DtGenType Type {
            get { return this.parameter.Type; }
        }

        public DtGenVisibility Visibility {
            get { return this.parameter.Visibility; }
        }

        public bool IsAvailable {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this.parameter.IsAvailable; }
        }

        public bool IsPersistent {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this.parameter.IsPersistent; }
        }

        public bool IsReadable {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this.parameter.IsReadable; }
        }

        public bool IsSelector {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this.parameter.IsSelector; }
        }

        public bool IsStreamable {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this.parameter.IsStreamable; }
        }

        public bool IsValueCached {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this.parameter.IsValueCached; }
        }

        public bool IsWritable {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this.parameter.IsWritable; }
        }
      
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsVisible(DtGenVisibility _VbLevel)
        {
            return this.parameter.IsVisible(_VbLevel);
        }

        public List<IGenParameter> SelectedParameters
        {
            get { return this.parameter.SelectedParameters; }
        }
        
        public List<IGenParameter> SelectingParameters
        {
            get { return this.parameter.SelectingParameters; }
        }

        public event OnParameterUpdateHandler OnParameterUpdate
        {
            // Handlers attach to the shared parameter's event, not to this wrapper, so they stay
            // registered for as long as that parameter holds them.
            add { this.parameter.OnParameterUpdate += value; }
            remove { this.parameter.OnParameterUpdate -= value; }
        }

        public void raise_OnParameterUpdate(IGenParameter _Parameter)
        {
            this.parameter.raise_OnParameterUpdate(_Parameter);
        }
        
        /*==========================================================================
        // Method of class
        ==========================================================================*/
        public void FromString(string _Str)
        {
            // Parsing and writing are done by the shared parameter; the event follows so
            // subscribers learn of the change, with this wrapper as argument.
            this.parameter.FromString(_Str);
            raise_OnParameterUpdate(this);
        }

        public sealed override string ToString()
        {
            return this.parameter.ToString();
        }
    }
}
