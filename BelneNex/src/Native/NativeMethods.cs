/*
 * Supplies the native entry points that the wrappers call. Each entry point takes a pointer to a
 * struct whose block holds a GCHandle and acts on the GenNode behind it. Value calls go through
 * Get, Set, GetFloat or SetFloat, so they reach the node's register port or its Local value. Other
 * calls read node fields, and some answer fixed values: commands always done, integer increment 1
 * and fixed increment mode.
 */
using System;
using System.Runtime.InteropServices;
using BelneNex.GenICam;
using LandeTixSDK.GenICam;
using L = LandeTixSDK.GenICam;
using C = CynoVia.GenICam;

/// <summary>The native functions the wrappers call, each on the node state its struct points at.</summary>
internal static unsafe class NativeMethods
{
    private static GenNode N(void* p) => GenNode.Of(p);

    internal static void* @new(uint size) => NativeMemory.Alloc(size);
    /// <summary>
    /// The size argument is not needed, since NativeMemory.Free takes only the pointer.
    /// </summary>
    internal static void delete(void* p, uint size) => NativeMemory.Free(p);
    /// <summary>
    /// Writes the code into the first four bytes of the status and returns the same pointer.
    /// </summary>
    internal static L.DtStatus* StatusConstruct(L.DtStatus* p, LandeTixSDK.DtStatusCode code) { *(int*)p = (int)code; return p; }

    internal static bool BooleanGetValue(L.DtGenBoolean* p) => N(p).Get() != 0;
    internal static bool CommandIsDone(L.DtGenCommand* p) => true;
    /// <summary>
    /// Executing writes 1 to the command's register or Local value.
    /// </summary>
    internal static void CommandExecute(L.DtGenCommand* p) => N(p).Set(1);
    internal static long EnumEntryGetValue(L.DtGenEnumEntry* p) => N(p).Local;
    internal static string EnumEntryGetSymbolicValue(L.DtGenEnumEntry* p) => N(p).SymbolicValue;
    internal static long EnumGetEntriesCount(L.DtGenEnum* p) => N(p).Entries.Count;
    internal static long EnumGetValue(L.DtGenEnum* p) => N(p).Get();
    internal static void EnumSetValue(L.DtGenEnum* p, long value) => N(p).Set(value);

    /// <summary>
    /// The increment is one register step: with Scale 2, it is 1/100 = 0.01.
    /// </summary>
    internal static double FloatGetIncrement(L.DtGenFloat* p) => 1 / N(p).Factor;
    internal static double FloatGetMax(L.DtGenFloat* p) => N(p).Max;
    internal static double FloatGetMin(L.DtGenFloat* p) => N(p).Min;
    internal static double FloatGetValue(L.DtGenFloat* p) => N(p).GetFloat();
    internal static void FloatSetValue(L.DtGenFloat* p, double value) => N(p).SetFloat(value);
    internal static int FloatGetRepresentation(L.DtGenFloat* p) => (int)N(p).Representation;
    internal static int FloatGetIncMode(L.DtGenFloat* p) => (int)DtGenIncMode.Fixed;
    internal static bool FloatHasInc(L.DtGenFloat* p) => true;

    internal static long GetIntegerIncrement(C.DtGenInteger* p) => 1;
    /// <summary>
    /// The casts truncate the stored double limits toward zero.
    /// </summary>
    internal static long GetIntegerMax(C.DtGenInteger* p) => (long)N(p).Max;
    internal static long GetIntegerMin(C.DtGenInteger* p) => (long)N(p).Min;
    internal static long GetIntegerValue(C.DtGenInteger* p) => N(p).Get();
    internal static void SetIntegerValue(C.DtGenInteger* p, long value) => N(p).Set(value);
    internal static int GetIntegerRepresentation(C.DtGenInteger* p) => (int)N(p).Representation;
    internal static int GetIntegerIncMode(C.DtGenInteger* p) => (int)DtGenIncMode.Fixed;

    /// <summary>
    /// Includes the selectors' current offsets, so the result can change when a selector's value
    /// changes.
    /// </summary>
    internal static long GetRegisterAddress(C.DtGenRegister* p) => N(p).Address;
    internal static long GetRegisterLength(C.DtGenRegister* p) => N(p).Length;
    /// <summary>
    /// Two characters fit in each register, matching how FromString packs a string.
    /// </summary>
    internal static long GetStringMaxLength(C.DtGenString* p) => N(p).Length * 2;
}
