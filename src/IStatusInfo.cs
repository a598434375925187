/*
 * Dual COM interface for a status record: Setup takes a WipeStatus, a source name, a process name
 * and a text description, and one getter returns each. Strings cross as BSTRs, and WipeStatus
 * keeps its enum type through ComAliasName.
 */
namespace ShredderCOM.net
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("7F83DAD3-F264-4A00-A9BC-1A50D8D09D9A")]
    public interface IStatusInfo
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1)]
        [return: ComAliasName("ShredderCOM.net.WipeStatus")]
        WipeStatus GetStatus();
        /// <summary>
        /// Declaration order, not DispId, fixes the vtable slot, so GetDescription sits second even
        /// though its DispId is 5 and Setup's is 4.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDescription();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetSourceName();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)][DispId(3)]
        string GetProcessName();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(4)]
        void Setup([In, ComAliasName("ShredderCOM.net.WipeStatus")] WipeStatus status, [In, MarshalAs(UnmanagedType.BStr)] string sourceName, [In, MarshalAs(UnmanagedType.BStr)] string processName, [In, MarshalAs(UnmanagedType.BStr)] string textDescription);
    }
}
