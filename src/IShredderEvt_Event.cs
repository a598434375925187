/*
 * Managed face of the outgoing IShredderEvt interface: one .NET event per event method. The runtime
 * serves these events on a COM object through IShredderEvt_EventProvider, named by
 * ComEventInterface.
 */
namespace ShredderCOM.net
{
    using System.Runtime.InteropServices;

    [ComEventInterface(typeof(IShredderEvt), typeof(IShredderEvt_EventProvider)), ComVisible(false)]
    public interface IShredderEvt_Event
    {
        event IShredderEvt_OnProgressEventHandler OnProgress;
        event IShredderEvt_OnErrorReportEventHandler OnErrorReport;
        event IShredderEvt_OnStatusEventHandler OnStatus;
    }
}
