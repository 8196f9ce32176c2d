using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using LandeTixSDK;

namespace BelneNex.GenICam
{
    /// <summary>
    /// Contains a list of all its parameters. Also contains a list of all its sub-categories.
    /// A category can be thought of as a folder in a file system. The folder can contain many files (= parameters)
    /// but it can also contain many sub-folders (= sub-categories).
    /// </summary>
    public sealed class DtGenCategory
        : IGenCategory

    {
        /// <summary>
        /// Every IGenParameter member of this category forwards to this object. It must be set
        /// before any of them is used, or each call fails on a null reference.
        /// </summary>
        DtGenParameter parameter;
        IGenCollection collection;

        /// <summary>
        /// Child categories and the parameters held directly in this category are kept in separate
        /// lists. The tree is walked through SubCategories and Parameters separately.
        /// </summary>
        ListS<IGenCategory> subCategories;
        ListS<IGenParameter> subParameters;


        /// <summary>
        /// Pointer to the native category object from LandeTixSDK. It is not read by any member.
        /// </summary>
        unsafe LandeTixSDK.GenICam.IGenCategory* ptr;

        internal unsafe DtGenCategory(DtGenParameter _Parameter, LandeTixSDK.GenICam.IGenCategory* _Ptr)
        {
            this.parameter = _Parameter;
            this.ptr = _Ptr;
            this.subCategories = new ListS<IGenCategory>();
            this.subParameters = new ListS<IGenParameter>();
        }

        /// <summary>
        /// Access the list of sub-categories
        /// </summary>
        public ListS<IGenCategory> SubCategories { get { return this.subCategories; } }

        /// <summary>
        /// Copy the list of parameters in this category. This makes it possible to traverse the list without
        /// the need for locking it.
        /// </summary>
        public ListS<IGenParameter> Parameters { get { return this.subParameters; } }

        #region  properties of IGenParameter
        //Inherited from IGenParameter
        /// <summary>
        /// The Category in which this parameter resides.
        /// </summary>
        public string Category { get { return this.parameter.Category; } }

        /// <summary>
        /// A longer description of the parameter that may be shown as tooltip text or in a help line in the GUI.
        /// </summary>
        public string Tooltip { get { return this.parameter.Tooltip; } }

        /// <summary>
        /// A longer description of the parameter that may be shown as tooltip text or in a help line in the GUI.
        /// </summary>
        public string Description { get { return this.parameter.Description; } }

        /// <summary>
        /// The name (= label) of the parameter as it should be displayed in the GUI.
        /// </summary>
        public string DisplayName { get { return this.parameter.DisplayName; } }

        /// <summary>
        /// The unique internal name of the parameter.
        /// </summary>
        public string Name { get { return this.parameter.Name; } }

        /// <summary>
        /// The name space in which this parameter resides.
        /// </summary>
        public DtGenNameSpace NameSpace { get { return this.parameter.NameSpace; } }

        /// <summary>
        /// The type of the parameter.
        /// </summary>
        public DtGenType Type { get { return this.parameter.Type; } }

        /// <summary>
        /// The visibility level of this parameter in the GUI.
        /// </summary>
        public DtGenVisibility Visibility { get { return this.parameter.Visibility; } }


        //Accessor Getter / Setter _IsAvailable
        /// <summary>
        /// True if this parameter can be read from or written to for any input settings.
        /// </summary>
        public bool IsAvailable { get { return this.parameter.IsAvailable; } }

        //Accessor Getter / Setter _IsPersistent
        /// <summary>
        /// True if setting this parameter shall be stored persistently.
        /// </summary>
        public bool IsPersistent { get { return this.parameter.IsPersistent; } }

        //Accessor Getter / Setter _IsReadable
        /// <summary>
        /// True if the value current of this parameter can be read from.
        /// </summary>
        public bool IsReadable { get { return this.parameter.IsReadable; } }

        //Accessor Getter / Setter _IsSelector
        /// <summary>
        ///True if this parameter is a selector.
        ///A selector controls other features. I.e. other features may depend on a selector.
        /// </summary>
        public bool IsSelector { get { return this.parameter.IsSelector; } }

        //Accessor Getter / Setter _IsParameterStreamable
        /// <summary>
        /// True if changing this parameter requires a stop / restart of the stream engine.
        /// </summary>
        public bool IsStreamable { get { return this.parameter.IsStreamable; } }

        //Accessor Getter / Setter _IsValueCached
        /// <summary>
        /// True if value is cached from device dynamically and can be accessed from cache.
        /// If false, reading from device is mandatory.
        /// </summary>
        public bool IsValueCached { get { return this.parameter.IsValueCached; } }

        //Accessor Getter / Setter _IsWriteable
        /// <summary>
        /// True if this parameter can be written. In other words if it can be changed remotely (controllable by user).
        /// </summary>
        public bool IsWritable { get { return this.parameter.IsWritable; } }


        /// <summary>
        ///True if the current value of this parameter is visible with the given visibility level.
        /// </summary>
        /// <param name="_VbLevel">The visibility level to check against.</param>
        /// <returns>True if this parameter is visible at the given level.</returns>
        public bool IsVisible(DtGenVisibility _VbLevel)
        {
            // Visibility is judged by the wrapped parameter. A category is therefore shown or
            // hidden by its own level, not by the levels of its children.
            return this.parameter.IsVisible(_VbLevel);
        }


        /// <summary>
        /// Accessor Getter _SelectedParameters
        /// List of parameter names that are controlled (selected) by this parameter if this parameter is a 
        /// selector, otherwise an empty list.
        /// </summary>
        public List<IGenParameter> SelectedParameters { get { return this.parameter.SelectedParameters; } }

        /// <summary>
        /// Accessor Getter _SelectingParameters
        /// List of parameter names that control (select) this parameter (control this parameter).
        /// </summary>
        public List<IGenParameter> SelectingParameters { get { return this.parameter.SelectingParameters; } }
        #endregion  properties of IGenParameter

        /// <summary>
        /// Handlers are attached to the wrapped parameter, not to this category. Removing a handler
        /// must therefore also go through this event to reach the same list.
        /// </summary>
        public event OnParameterUpdateHandler OnParameterUpdate
        {
            add
            {
                this.parameter.OnParameterUpdate += value;
            }

            remove
            {
                this.parameter.OnParameterUpdate -= value;
            }
        }

        public void raise_OnParameterUpdate(IGenParameter _Parameter)
        {
            // Raises the event of the wrapped parameter. Handlers added through OnParameterUpdate
            // are the ones that receive it.
            this.parameter.raise_OnParameterUpdate(_Parameter);
        }

        /// <summary>
        /// The value is applied first and the update is raised afterwards, so handlers read the new
        /// value. If FromString throws, no update is raised.
        /// </summary>
        public void FromString(string _Str)
        {
            this.parameter.FromString(_Str);
            // The category itself, not the wrapped parameter, is passed as the sender. Handlers
            // can compare it with the category they subscribed through.
            raise_OnParameterUpdate(this);
        }

        /// <summary>
        /// Sealed so the text form always comes from the wrapped parameter.
        /// </summary>
        public sealed override string ToString()
        {
            return this.parameter.ToString();
        }



    };  //IGenCategory




}//namespace BelneNex.GenICam
