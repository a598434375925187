/*
 * Creatable COM class that exposes the progress record through IProgressInfo and ProgressInfo. Its
 * members are extern with runtime-provided bodies, so every call is forwarded to the underlying
 * COM object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ShredderCOM.net
{
    /// <summary>
    /// ComImport with this class GUID makes new ProgressInfoClass() ask COM to create the object,
    /// which throws a COMException if the class is not registered.
    /// </summary>
    [ComImport, Guid("274F5AFD-6BBD-4937-A470-16A9434AC330"), 
        TypeLibType(TypeLibTypeFlags.FCanCreate), 
        ClassInterface(ClassInterfaceType.None)]
    public class ProgressInfoClass : IProgressInfo, ProgressInfo
    {

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1)]
        public virtual extern int GetStepNumber();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(2)]
        public virtual extern int GetStepCount();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(3)]
        public virtual extern double GetStepProgress();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(4)]
        public virtual extern void Setup([In] int stepNumber, [In] int stepCount, [In] double stepProgress, double cumulativeProgress);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(5)]
        public virtual extern double GetCumulativeProgress();
    }
}
