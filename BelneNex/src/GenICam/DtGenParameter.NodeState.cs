/*
 * Answers the IGenParameter members of a wrapper from the GenNode that its pointer ptr holds a
 * handle to. Each call looks the node up again through GenNode.Of, so the wrapper keeps no copy of
 * names or values. Some members are fixed: the namespace is always Custom, and the parameter is
 * always available and never persistent, streamable or cached.
 */
using System.Collections.Generic;
using LandeTixSDK.GenICam;

namespace BelneNex.GenICam
{
    /// <summary>The IGenParameter members, read from the native node state.</summary>
    public sealed partial class DtGenParameter
    {
        /// <summary>
        /// Both lists start empty and nothing here fills them. IsSelector turns true only once
        /// selected holds an entry, and the two properties hand out these same list objects.
        /// </summary>
        private readonly List<IGenParameter> selected = new List<IGenParameter>(), selecting = new List<IGenParameter>();

        private unsafe GenNode Node => GenNode.Of(ptr);

        public string Category => Node.Category;
        public string Tooltip => Node.Tooltip;
        public string Description => Node.Description;
        public string DisplayName => Node.DisplayName;
        public string Name => Node.Name;
        public DtGenNameSpace NameSpace => DtGenNameSpace.Custom;
        public DtGenType Type => Node.Type;
        public DtGenVisibility Visibility => Node.Visibility;
        public bool IsAvailable => true;
        public bool IsPersistent => false;
        /// <summary>
        /// Access has three modes, so a ReadWrite node is both readable and writable. Only
        /// WriteOnly blocks reading, and only ReadOnly blocks writing.
        /// </summary>
        public bool IsReadable => Node.Access != DtGenAccessMode.WriteOnly;
        public bool IsSelector => selected.Count > 0;
        public bool IsStreamable => false;
        public bool IsValueCached => false;
        public bool IsWritable => Node.Access != DtGenAccessMode.ReadOnly;
        /// <summary>
        /// Levels compare as enum values, so a node is visible when its level is at or below the
        /// one asked for.
        /// </summary>
        public bool IsVisible(DtGenVisibility _VbLevel) => Node.Visibility <= _VbLevel;
        public List<IGenParameter> SelectedParameters => selected;
        public List<IGenParameter> SelectingParameters => selecting;
        public void FromString(string _Str) => Node.FromString(_Str);
        public override string ToString() => Node.Name;
    }
}
