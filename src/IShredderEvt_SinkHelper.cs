/*
 * Receives event calls from the COM source through IShredderEvt and forwards each call to the
 * delegate stored for that event, doing nothing when that delegate is null.
 * IShredderEvt_EventProvider builds one helper per subscription and sets exactly one of the three
 * delegates. It keeps the connection cookie in m_dwCookie so the sink can later be unadvised.
 */
namespace ShredderCOM.net
{
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class IShredderEvt_SinkHelper : IShredderEvt
    {
        
        public IShredderEvt_OnProgressEventHandler m_OnProgressDelegate;
        
        public IShredderEvt_OnErrorReportEventHandler m_OnErrorReportDelegate;
        
        public IShredderEvt_OnStatusEventHandler m_OnStatusDelegate;
        
        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise; Unadvise needs it to detach this sink.
        /// </summary>
        public int m_dwCookie;
        
        public void OnProgress(ProgressInfo progress)
        {
            if (this.m_OnProgressDelegate != null)
            {
                this.m_OnProgressDelegate(progress);
            }
        }

        
        public void OnErrorReport(string report)
        {
            if (this.m_OnErrorReportDelegate != null)
            {
                this.m_OnErrorReportDelegate(report);
            }
        }

        
        public void OnStatus(statusInfo status)
        {
            if (this.m_OnStatusDelegate != null)
            {
                this.m_OnStatusDelegate(status);
            }
        }

        
        internal IShredderEvt_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnProgressDelegate = null;
            this.m_OnErrorReportDelegate = null;
            this.m_OnStatusDelegate = null;
        }
    }
}
