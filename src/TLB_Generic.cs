/*
 * Declares managed classes that stand in for COM classes, so creating one and calling its members
 * is routed by the runtime to the registered COM object identified by that class's Guid. RndClass
 * fills a byte buffer. ShredderClass is configured through setter calls, runs wipe operations that
 * give back integer results, and raises progress, error and status events through its source
 * interface. statusInfoClass stores a status code along with source, process and description
 * strings. Every method is extern with InternalCall, so none has a managed body and all data
 * crossing the boundary follows the parameter marshaling attributes.
 */
namespace ShredderCOM.net
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// FCanCreate together with ComImport lets `new RndClass()` create the COM object.
    /// ClassInterfaceType.None means no class interface is generated, so members are reached
    /// through IRnd or Rnd.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), Guid("AF5A099E-A210-453B-A27B-39C433D1997A")]
    public class RndClass : IRnd, Rnd
    {
        /// <summary>
        /// The buffer is marshaled as a SAFEARRAY of unsigned bytes. Because it is marked both In
        /// and Out, whatever the COM object writes is copied back into the caller's array. The
        /// caller chooses the array's length.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern void Generate([In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI1)] byte[] buffer);
    }

    /// <summary>
    /// ComSourceInterfaces names IShredderEvt as the outgoing event interface. Its argument is a
    /// list separated by null characters and ended by them, which is why the string ends in two of
    /// them.
    /// </summary>
    [ComImport, Guid("1786535D-E2A2-46C3-91B9-B1D3F97229B6"), ComSourceInterfaces("ShredderCOM.net.IShredderEvt\0\0"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class ShredderClass : IShredder, Shredder, IShredderEvt_Event, IWipeMethods, ISynchronizeHandle
    {
        /// <summary>
        /// Dispatch IDs run from 1 to 26 (0x10 is 16 and 0x1a is 26), and late-bound callers invoke
        /// members by these numbers. Renumbering any of them would send IDispatch calls to the
        /// wrong member.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern void SetBufferSize([In] uint size);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        public virtual extern void SetRepeatCount([In] uint count);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        public virtual extern void SetZeroAfterWipe([In] int enabled);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        public virtual extern void SetDeleteAfterWipe([In] int enabled);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        public virtual extern void SetWipeName([In] int enabled);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        public virtual extern void SetUnlockFile([In] int enabled);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        public virtual extern void Wipe([In, MarshalAs(UnmanagedType.BStr)] string files, out int errorCode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        public virtual extern void WipeDisk([In, MarshalAs(UnmanagedType.BStr)] string disk, out int errorCode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        public virtual extern void Reset();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        public virtual extern void AddRandomSequenceStep();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        public virtual extern int AddPatternStep([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI1)] byte[] pattern);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        public virtual extern void GetLicenseState(out int counts, out DateTime expirationDate);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        public virtual extern int GetLicenseRequest([MarshalAs(UnmanagedType.BStr)] out string installKey, [MarshalAs(UnmanagedType.BStr)] out string licenseKey, [MarshalAs(UnmanagedType.BStr)] out string sign, [MarshalAs(UnmanagedType.BStr)] out string email);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        public virtual extern int SetLicense([In, MarshalAs(UnmanagedType.BStr)] string license);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern int WipeFullDisk([In, MarshalAs(UnmanagedType.BStr)] string disk);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        public virtual extern void Stop();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        public virtual extern void Pause();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x12)]
        public virtual extern void Resume();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x13)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetEventName();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(20)]
        public virtual extern int WipeRecycle([In, MarshalAs(UnmanagedType.BStr)] string fakeParam);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x15)]
        public virtual extern int WipeBrowserFiles([In, MarshalAs(UnmanagedType.BStr)] string fakeParam);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x16)]
        public virtual extern int WipeTempFiles([In, MarshalAs(UnmanagedType.BStr)] string fakeParam);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x17)]
        public virtual extern int WipeOutlookData([In, MarshalAs(UnmanagedType.BStr)] string itemId);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x18)]
        public virtual extern void SetLicenseNumber([In, MarshalAs(UnmanagedType.BStr)] string license, [In, MarshalAs(UnmanagedType.BStr)] string email);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x19)]
        public virtual extern int IsTrialSupported();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1a)]
        public virtual extern void SetFormatDiskAfterFullWipe([In] int enabled);
        /// <summary>
        /// These members, which come from IWipeMethods, have no DispId attribute. Each takes no
        /// arguments and returns nothing, so the caller gives no input and receives no result
        /// through the call itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void BruceSchneier();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GermanVSITR();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ITSG2006();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void PeterGutmann();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void RussianGOST_P50739_95();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void USAirForce5020();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void USArmyAR380_19();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void USDoD5200_28_STD_7();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void USDoD5220_22_M_3();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void USDoD5220_22_M_E();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void USDoD5220_22_M_ECE();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void WipeWithRandom();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void WipeWithZero();
        /// <summary>
        /// The handle comes back as a plain IntPtr, with no SafeHandle or other wrapper around it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetHandle(out IntPtr ph);
        /// <summary>
        /// The three events are extern too. Adding or removing a handler goes through the event
        /// interface's connection point rather than a managed delegate field.
        /// </summary>
        public virtual extern event IShredderEvt_OnProgressEventHandler OnProgress;
        public virtual extern event IShredderEvt_OnErrorReportEventHandler OnErrorReport;
        public virtual extern event IShredderEvt_OnStatusEventHandler OnStatus;
    }

    /// <summary>
    /// NotCompleted is the only negative code. NoError is zero, and the remaining codes run from 1
    /// to 10 with no gaps.
    /// </summary>
    public enum WipeStatus
    {
        NotCompleted = -1,
        NoError = 0,
        FileNotFound = 1,
        FileLocked = 2,
        CannotOpenFile = 3,
        SeekFileError = 4,
        PauseShredding = 5,
        ResumeShredding = 6,
        StopShredding = 7,
        FileSystemNotSupport = 8,
        UnmountDrive = 9,
        NotEmpty = 10
    }

    /// <summary>
    /// This enum has the same twelve names and values as WipeStatus, so converting between them
    /// keeps the meaning; for example, 2 is FileLocked in both.
    /// </summary>
    public enum __MIDL___MIDL_itf_ShredderCOM_0000_0000_0001
    {
        NotCompleted = -1,
        NoError = 0,
        FileNotFound = 1,
        FileLocked = 2,
        CannotOpenFile = 3,
        SeekFileError = 4,
        PauseShredding = 5,
        ResumeShredding = 6,
        StopShredding = 7,
        FileSystemNotSupport = 8,
        UnmountDrive = 9,
        NotEmpty = 10
    }

    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("73B3D041-2142-4171-98E6-57D13EC6C8E8"), ClassInterface(ClassInterfaceType.None)]
    public class statusInfoClass : IStatusInfo, statusInfo
    {
        /// <summary>
        /// ComAliasName links this return value to WipeStatus. An integer from the COM side that
        /// matches no declared member still converts into a WipeStatus value without error.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        [return: ComAliasName("ShredderCOM.net.WipeStatus")]
        public virtual extern WipeStatus GetStatus();
        /// <summary>
        /// The declaration order here differs from the dispatch IDs: GetDescription is 5 and Setup
        /// is 4. Late-bound callers depend on the IDs, not on the order in this source.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetDescription();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetSourceName();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetProcessName();
        /// <summary>
        /// Setup supplies the status and all three strings in a single call. Those are the same
        /// values that GetStatus, GetSourceName, GetProcessName and GetDescription return.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        public virtual extern void Setup([In, ComAliasName("ShredderCOM.net.WipeStatus")] WipeStatus status, [In, MarshalAs(UnmanagedType.BStr)] string sourceName, [In, MarshalAs(UnmanagedType.BStr)] string processName, [In, MarshalAs(UnmanagedType.BStr)] string textDescription);
    }
}
