/*
 * Stand-in side of the COM boundary: the engine stand-in's own views of IShredder and IRnd, with the
 * same GUIDs and method order, taking the DATE as a double and the byte arrays as pointers to
 * their data, as Mono hands them over (DESIGN.md, fact 3), and the IClassFactory it registers.
 */
namespace ShredderCOM.net
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("5438407B-6963-4562-9978-1CD3C19243F8"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    internal interface IShredderView
    {
        void SetBufferSize(uint size);
        void SetRepeatCount(uint count);
        void SetZeroAfterWipe(int enabled);
        void SetDeleteAfterWipe(int enabled);
        void SetWipeName(int enabled);
        void SetUnlockFile(int enabled);
        void Wipe([MarshalAs(UnmanagedType.BStr)] string files, out int errorCode);
        void WipeDisk([MarshalAs(UnmanagedType.BStr)] string disk, out int errorCode);
        void Reset();
        void AddRandomSequenceStep();
        int AddPatternStep(IntPtr pattern);
        void GetLicenseState(out int counts, out double expirationDate);
        int GetLicenseRequest([MarshalAs(UnmanagedType.BStr)] out string installKey, [MarshalAs(UnmanagedType.BStr)] out string licenseKey, [MarshalAs(UnmanagedType.BStr)] out string sign, [MarshalAs(UnmanagedType.BStr)] out string email);
        int SetLicense([MarshalAs(UnmanagedType.BStr)] string license);
        int WipeFullDisk([MarshalAs(UnmanagedType.BStr)] string disk);
        void Stop();
        void Pause();
        void Resume();
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetEventName();
        int WipeRecycle([MarshalAs(UnmanagedType.BStr)] string fakeParam);
        int WipeBrowserFiles([MarshalAs(UnmanagedType.BStr)] string fakeParam);
        int WipeTempFiles([MarshalAs(UnmanagedType.BStr)] string fakeParam);
        int WipeOutlookData([MarshalAs(UnmanagedType.BStr)] string itemId);
        void SetLicenseNumber([MarshalAs(UnmanagedType.BStr)] string license, [MarshalAs(UnmanagedType.BStr)] string email);
        int IsTrialSupported();
        void SetFormatDiskAfterFullWipe(int enabled);
    }

    [Guid("6F61FBEB-5087-4C7B-98A8-290F9C65D301"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    internal interface IRndView
    {
        void Generate(IntPtr buffer);
    }

    [ComImport, Guid("00000001-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IClassFactory
    {
        void CreateInstance([MarshalAs(UnmanagedType.IUnknown)] object outer, ref Guid riid, out IntPtr ppv);
        void LockServer(int lockServer);
    }
}
