/*
 * Exposes a native register node to managed code. Its address and length come from NativeMethods
 * calls on the held pointer and are read anew on each access, with no caching in the wrapper. All
 * generic metadata, selector lists, events and string conversion are forwarded to a shared
 * DtGenParameter set in the internal constructor. FromString writes through the shared parameter
 * but raises no update event itself, so listeners hear of such a change only if the shared
 * parameter raises one.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using CynoVia.GenICam;

namespace BelneNex.GenICam {
    public sealed class DtGenRegister : IGenParameter {
        /// <summary>
        /// Shared generic part; metadata, the event and string conversion all route through it.
        /// </summary>
        private DtGenParameter parameter;
        /*==========================================================================
        // Member variables
        ==========================================================================*/
        unsafe CynoVia.GenICam.DtGenRegister* ptr;

        /// <summary>
        /// Both fields are stored as given with no checks; the wrapper never frees the native
        /// pointer, so the native register node has to outlive it.
        /// </summary>
        internal unsafe DtGenRegister(DtGenParameter _Parameter, CynoVia.GenICam.DtGenRegister* _Ptr) {
            this.parameter = _Parameter;
            this.ptr = _Ptr;
        }

        public unsafe Int64 Address {
            get { return NativeMethods.GetRegisterAddress(ptr); }
        }

        public unsafe Int64 Length {
            get { return NativeMethods.GetRegisterLength(ptr); }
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
            // Subscribing here registers on the shared parameter, so raising through any wrapper
            // over that parameter reaches the same handlers.
            add { this.parameter.OnParameterUpdate += value; }
            remove { this.parameter.OnParameterUpdate -= value; }
        }

        public void raise_OnParameterUpdate(IGenParameter _Parameter)
        {
            // Passes the caller's argument on unchanged, so handlers receive whichever object the
            // caller names, not necessarily this wrapper.
            this.parameter.raise_OnParameterUpdate(_Parameter);
        }
        
        /*==========================================================================
        // Method of class
        ==========================================================================*/
        public void FromString(string _Str)
        {
            // Any parse or write failure comes from the shared parameter's FromString, since the
            // string is not checked here.
            this.parameter.FromString(_Str);
        }

        public sealed override string ToString()
        {
            // The text form comes wholly from the shared parameter, not from the register pointer.
            return this.parameter.ToString();
        }
    }
}
