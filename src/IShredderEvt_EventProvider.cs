/*
 * Turns .NET event subscriptions into COM connection-point advisories on the event source. Every
 * add, for any of the three events, finds the connection point on first use, creates a fresh
 * IShredderEvt_SinkHelper, advises it to get a cookie and stores it with the one delegate. Every
 * remove finds the first helper whose delegate equals the one given, unadvises its cookie and
 * drops it. All three events share one helper list and one connection point, guarded by a lock on
 * the provider itself, and the connection point is released once the last helper goes.
 */
namespace ShredderCOM.net
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    internal sealed partial class IShredderEvt_EventProvider : IShredderEvt_Event, IDisposable
    {
        
        /// <summary>
        /// Held weakly so the provider does not keep the event source alive; its Target is read
        /// only in Init.
        /// </summary>
        private WeakReference m_wkConnectionPointContainer;
        
        /// <summary>
        /// One entry per subscribed handler across all three events; null before the first add and
        /// again after the last remove.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null until the first add and again after the last remove, which is how add knows it must
        /// call Init.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Called only under the lock from an add: asks the container for the connection point of
        /// the sink interface and starts an empty helper list.
        /// </summary>
        private void Init()
        {
            // The IID requested from the container has to name the interface the sink helper
            // implements, because Advise queries the sink for it.
            Guid gIIDSink = typeof(IShredderEvt).GUID;
            ((IConnectionPointContainer) this.m_wkConnectionPointContainer.Target).FindConnectionPoint(ref gIIDSink, out this.m_ConnectionPoint);
            this.m_aEventSinkHelpers = new ArrayList();
        }
        
        public event IShredderEvt_OnProgressEventHandler OnProgress
        {
            add
            {
                bool lockTaken = false;
                try
                {
                    // lockTaken is set only if the lock is really acquired, so the finally block
                    // never exits a monitor it does not hold.
                    Monitor.Enter(this, ref lockTaken);
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    IShredderEvt_SinkHelper item = new IShredderEvt_SinkHelper();
                    // Advise runs before the delegate is attached, so an event that arrives in
                    // between reaches a helper with a null delegate and is dropped.
                    this.m_ConnectionPoint.Advise(item, out item.m_dwCookie);
                    // Combining null with value yields value, so the helper holds exactly this one
                    // handler; subscribing two handlers gives two helpers and two cookies.
                    item.m_OnProgressDelegate = (IShredderEvt_OnProgressEventHandler) Delegate.Combine(item.m_OnProgressDelegate, value);
                    this.m_aEventSinkHelpers.Add(item);
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
            remove
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    if (this.m_aEventSinkHelpers != null)
                    {
                        // Count is taken before RemoveAt, but the loop breaks right after
                        // removing, so the stale count never indexes past the end.
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            IShredderEvt_SinkHelper helper = (IShredderEvt_SinkHelper) this.m_aEventSinkHelpers[i];
                            // Delegate equality compares target and method, so a handler added
                            // twice needs two removes, each dropping the first matching helper; a
                            // handler never added leaves everything unchanged.
                            if ((helper.m_OnProgressDelegate != null) && helper.m_OnProgressDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // A count of 1 means this was the last helper. For example, with
                                // one OnProgress and one OnStatus handler, removing either one
                                // leaves the connection point open, while removing the second
                                // releases it and nulls both fields, so the next add runs Init
                                // again.
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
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

        
        /// <summary>
        /// Same add and remove scheme as OnProgress, matching helpers on m_OnErrorReportDelegate;
        /// it shares the list and connection point with the other events.
        /// </summary>
        public event IShredderEvt_OnErrorReportEventHandler OnErrorReport
        {
            add
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    IShredderEvt_SinkHelper item = new IShredderEvt_SinkHelper();
                    this.m_ConnectionPoint.Advise(item, out item.m_dwCookie);
                    item.m_OnErrorReportDelegate = (IShredderEvt_OnErrorReportEventHandler) Delegate.Combine(item.m_OnErrorReportDelegate, value);
                    this.m_aEventSinkHelpers.Add(item);
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
            remove
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            IShredderEvt_SinkHelper helper = (IShredderEvt_SinkHelper) this.m_aEventSinkHelpers[i];
                            if ((helper.m_OnErrorReportDelegate != null) && helper.m_OnErrorReportDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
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

        
        /// <summary>
        /// Same scheme again, matching helpers on m_OnStatusDelegate.
        /// </summary>
        public event IShredderEvt_OnStatusEventHandler OnStatus
        {
            add
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    IShredderEvt_SinkHelper item = new IShredderEvt_SinkHelper();
                    this.m_ConnectionPoint.Advise(item, out item.m_dwCookie);
                    item.m_OnStatusDelegate = (IShredderEvt_OnStatusEventHandler) Delegate.Combine(item.m_OnStatusDelegate, value);
                    this.m_aEventSinkHelpers.Add(item);
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
            remove
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            IShredderEvt_SinkHelper helper = (IShredderEvt_SinkHelper) this.m_aEventSinkHelpers[i];
                            if ((helper.m_OnStatusDelegate != null) && helper.m_OnStatusDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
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

        
        public IShredderEvt_EventProvider(object container)
        {
            // The cast fails at once if container is not an IConnectionPointContainer, so a wrong
            // source is caught at construction rather than at the first subscription.
            this.m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer) container);
        }

        
        public void Dispose()
        {
            this.Finalize();
            // Suppressing finalization afterwards keeps the finalizer from running a second time
            // for this object.
            GC.SuppressFinalize(this);
        }
    }
}
