/*
 * Managed handler shape for OnStatus; ComVisible(false) keeps it out of COM exports.
 */
namespace ShredderCOM.net
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void IShredderEvt_OnStatusEventHandler([In, MarshalAs(UnmanagedType.Interface)] statusInfo statusInfo);
}
