/*
 * IUnknown-based interface, so it cannot be late-bound, with one method that hands back a native
 * handle as an IntPtr. Since PreserveSig is absent, a failing HRESULT is thrown instead of being
 * returned.
 */
namespace ShredderCOM.net
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("00000031-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport]
    public interface ISynchronizeHandle
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetHandle(out IntPtr ph);
    }
}
