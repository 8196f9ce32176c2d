using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

// The native half of the wrappers, written in C#: each struct is a native block holding a GCHandle to the node's state.
namespace LandeTixSDK
{
    internal enum DtStatusCode
    {
        IS_SUCCESS = (int)BelneNex.DtStatusCode.OK,
        IS_INVALID_INSTANCE = (int)BelneNex.DtStatusCode.NOT_INITIALIZED
    }
}

namespace LandeTixSDK.GenICam
{
    /// <summary>The register port the tree reads and writes node values through; DtmGenApiDotNet's _IPort serves it.</summary>
    public interface IRegisterPort
    {
        short ReadRegister(long address);
        void WriteRegister(long address, short value);
    }

    internal struct IGenParameter { internal IntPtr Node; }
    internal struct IGenCategory { internal IntPtr Node; }
    internal struct IGenCollection { internal IntPtr Node; }
    internal struct DtGenBoolean { internal IntPtr Node; }
    internal struct DtGenCommand { internal IntPtr Node; }
    internal struct DtGenEnumEntry { internal IntPtr Node; }
    internal struct DtGenEnum { internal IntPtr Node; }
    internal struct DtGenFloat { internal IntPtr Node; }

    /// <summary>A 4-byte status: the code alone.</summary>
    internal unsafe struct DtStatus
    {
        private static readonly Dictionary<int, IntPtr> texts = new Dictionary<int, IntPtr>();
        private int code;

        public int* get_Code() { fixed (int* c = &code) return c; }
        public bool get_IsSuccess() => code == (int)DtStatusCode.IS_SUCCESS;
        public bool get_IsPending() => code == (int)BelneNex.DtStatusCode.PENDING;
        public bool get_IsFailure() => !get_IsSuccess() && !get_IsPending();
        public void Destruct() { }

        /// <summary>The code's name as a native string, made once per code.</summary>
        public DtString* get_Description()
        {
            lock (texts)
            {
                if (!texts.TryGetValue(code, out IntPtr t))
                {
                    DtString* s = (DtString*)NativeMemory.Alloc((nuint)sizeof(DtString));
                    s->s = (sbyte*)Marshal.StringToHGlobalAnsi(((DtStatusCode)code).ToString());
                    texts[code] = t = (IntPtr)s;
                }
                return (DtString*)t;
            }
        }
    }

    internal unsafe struct DtString
    {
        internal sbyte* s;
        public sbyte* c_str() => s;
    }
}

namespace CynoVia.GenICam
{
    internal struct DtGenInteger { internal IntPtr Node; }
    internal struct DtGenRegister { internal IntPtr Node; }
    internal struct DtGenString { internal IntPtr Node; }
}
