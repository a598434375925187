/*
 * Dual COM interface for a progress record: Setup takes a step number, step count, step progress
 * and cumulative progress, and four getters each return one such value. Declaration order fixes
 * the vtable slots that early-bound callers use, while DispIds serve late binding, so
 * GetCumulativeProgress keeps its place after Setup.
 */
namespace ShredderCOM.net
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("4CCA39CA-61D0-4DEC-A798-242380C2BC09")]
    public interface IProgressInfo
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1)]
        int GetStepNumber();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(2)]
        int GetStepCount();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(3)]
        double GetStepProgress();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(4)]
        void Setup([In] int stepNumber, [In] int stepCount, [In] double stepProgress, double cumulativeProgress);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(5)]
        double GetCumulativeProgress();
    }
}
