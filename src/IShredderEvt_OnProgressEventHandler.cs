/*
 * Managed handler shape for OnProgress; ComVisible(false) keeps it out of COM exports.
 */
namespace ShredderCOM.net
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void IShredderEvt_OnProgressEventHandler([In, MarshalAs(UnmanagedType.Interface)] ProgressInfo progress);
}
