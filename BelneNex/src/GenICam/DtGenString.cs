/*
 * Wraps a native string node. Only the maximum length is read through NativeMethods from the held
 * pointer. Everything else, including the value itself as text, goes through a shared
 * DtGenParameter, and the internal constructor must supply both before use. FromString forwards to
 * the shared parameter and then raises OnParameterUpdate with this wrapper, so all handlers
 * registered on the shared event see the change.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using CynoVia.GenICam;

namespace BelneNex.GenICam {
    public sealed class DtGenString : IGenParameter {
        /// <summary>
        /// Shared generic part; the string value is reachable only through its FromString and
        /// ToString.
        /// </summary>
        private DtGenParameter parameter;
        /*==========================================================================
        // Member variables
        ==========================================================================*/
        unsafe CynoVia.GenICam.DtGenString* ptr;

        /// <summary>
        /// Both fields are stored as given; the native pointer, used here only for the
        /// maximum-length query, is never freed by this class.
        /// </summary>
        internal unsafe DtGenString(DtGenParameter _Parameter, CynoVia.GenICam.DtGenString* _Ptr) {
            this.parameter = _Parameter;
            this.ptr = _Ptr;
        }

        /// <summary>
        /// Read anew from the native node on every access; FromString here does not compare the
        /// input against it.
        /// </summary>
        public unsafe Int64 MaxLength {
            get { return NativeMethods.GetStringMaxLength(ptr); }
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
            // Handlers are held by the shared parameter, so removal has to pass a delegate equal
            // to the one added, through this or any other wrapper.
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
            // If the shared parameter's FromString throws, this line is skipped and no event is
            // raised.
            this.parameter.FromString(_Str);
            raise_OnParameterUpdate(this);
        }

        public sealed override string ToString()
        {
            // Returns the current value as text, as produced by the shared parameter.
            return this.parameter.ToString();
        }
    }
}
