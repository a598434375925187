/*
 * Managed handler shape for OnErrorReport; ComVisible(false) keeps it out of COM exports.
 */
namespace ShredderCOM.net
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void IShredderEvt_OnErrorReportEventHandler([In, MarshalAs(UnmanagedType.BStr)] string report);
}
