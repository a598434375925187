/*
 * Dual COM interface of the erasure engine, covering setters for buffer size, repeat count and
 * option flags, methods that add steps, the Wipe family, run control and licensing calls. None is
 * marked PreserveSig, so a failing HRESULT is thrown as a COMException, while the engine's own
 * result codes come back separately through an out errorCode or an int return. Declaration order
 * fixes the vtable slots and DispIds fix late-bound calls, so both must keep matching the native
 * interface.
 */
namespace ShredderCOM.net
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("5438407B-6963-4562-9978-1CD3C19243F8"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), ComImport]
    public interface IShredder
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1)]
        void SetBufferSize([In] uint size);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(2)]
        void SetRepeatCount([In] uint count);
        /// <summary>
        /// Option flags such as this one, the setters below it and SetFormatDiskAfterFullWipe
        /// travel as 32-bit ints rather than bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(3)]
        void SetZeroAfterWipe([In] int enabled);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(4)]
        void SetDeleteAfterWipe([In] int enabled);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(5)]
        void SetWipeName([In] int enabled);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(6)]
        void SetUnlockFile([In] int enabled);
        /// <summary>
        /// Wipe and WipeDisk report through an out errorCode, while WipeFullDisk and the later Wipe
        /// methods return an int instead; both paths exist alongside HRESULT failures.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(7)]
        void Wipe([In, MarshalAs(UnmanagedType.BStr)] string files, out int errorCode);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(8)]
        void WipeDisk([In, MarshalAs(UnmanagedType.BStr)] string disk, out int errorCode);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(9)]
        void Reset();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(10)]
        void AddRandomSequenceStep();
        /// <summary>
        /// The pattern crosses as an input-only SafeArray of unsigned bytes, so the COM side gets a
        /// copy and any change it makes does not come back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(11)]
        int AddPatternStep([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI1)] byte[] pattern);
        /// <summary>
        /// The DateTime is marshaled as a COM DATE value; both results are out parameters filled by
        /// the COM side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(12)]
        void GetLicenseState(out int counts, out DateTime expirationDate);
        /// <summary>
        /// All four strings come back as BSTRs converted to managed strings; the int return is
        /// separate from the HRESULT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(13)]
        int GetLicenseRequest([MarshalAs(UnmanagedType.BStr)] out string installKey, [MarshalAs(UnmanagedType.BStr)] out string licenseKey, [MarshalAs(UnmanagedType.BStr)] out string sign, [MarshalAs(UnmanagedType.BStr)] out string email);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(14)]
        int SetLicense([In, MarshalAs(UnmanagedType.BStr)] string license);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(15)]
        int WipeFullDisk([In, MarshalAs(UnmanagedType.BStr)] string disk);
        /// <summary>
        /// Stop, Pause and Resume take no arguments; DispIds from here on are written in hex, 0x10
        /// being 16, which continues the sequence after WipeFullDisk's 15.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x10)]
        void Stop();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x11)]
        void Pause();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x12)]
        void Resume();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x13)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetEventName();
        /// <summary>
        /// WipeRecycle, WipeBrowserFiles and WipeTempFiles each take a single BSTR named fakeParam
        /// and return an int result code.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(20)]
        int WipeRecycle([In, MarshalAs(UnmanagedType.BStr)] string fakeParam);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x15)]
        int WipeBrowserFiles([In, MarshalAs(UnmanagedType.BStr)] string fakeParam);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x16)]
        int WipeTempFiles([In, MarshalAs(UnmanagedType.BStr)] string fakeParam);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x17)]
        int WipeOutlookData([In, MarshalAs(UnmanagedType.BStr)] string itemId);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x18)]
        void SetLicenseNumber([In, MarshalAs(UnmanagedType.BStr)] string license, [In, MarshalAs(UnmanagedType.BStr)] string email);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x19)]
        int IsTrialSupported();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x1a)]
        void SetFormatDiskAfterFullWipe([In] int enabled);
    }
}
