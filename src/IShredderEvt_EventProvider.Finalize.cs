/*
 * The provider's teardown, run by Dispose: under the same lock as the events it unadvises every
 * helper, releases the connection point and clears both fields, as the last remove does.
 */
namespace ShredderCOM.net
{
    using System.Runtime.InteropServices;
    using System.Threading;

    internal sealed partial class IShredderEvt_EventProvider
    {
#pragma warning disable CS0465
        private void Finalize()
#pragma warning restore CS0465
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (this.m_ConnectionPoint != null)
                {
                    foreach (IShredderEvt_SinkHelper helper in this.m_aEventSinkHelpers)
                    {
                        this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }
    }
}
