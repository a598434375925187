/*
 * Outgoing dispinterface the engine calls to report progress, error text and status. Because it is
 * InterfaceIsIDispatch, calls arrive through IDispatch::Invoke and are routed by DispId 1, 2 or 3
 * to the matching method, which IShredderEvt_SinkHelper implements.
 */
namespace ShredderCOM.net
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("D50762C2-D5DE-4956-A87A-0B5172F25BFE"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IShredderEvt
    {
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1)]
        void OnProgress([In, MarshalAs(UnmanagedType.Interface)] ProgressInfo progress);
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(2)]
        void OnErrorReport([In, MarshalAs(UnmanagedType.BStr)] string report);
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(3)]
        void OnStatus([In, MarshalAs(UnmanagedType.Interface)] statusInfo statusInfo);
    }
}
