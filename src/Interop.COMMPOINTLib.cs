/*
 * Lets .NET code call a COM control and subscribe to its events. CommPointClass forwards each
 * method to the COM object by dispatch ID. The event provider turns event subscriptions into COM
 * connection-point advisories. On each add, the provider finds the connection point if it does not
 * hold one, advises a new sink helper and records the sink's cookie. The COM source then calls
 * every advised sink, and each sink forwards only the one event whose delegate it holds. Remove
 * unadvises the first matching sink, and the last remove or Dispose releases the connection point
 * so that a later add starts over.
 */
namespace COMMPOINTLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    /// <summary>
    ///An event sink helper class that enables a rich object interface over the event handlers (delegates)
    ///for the _DCommPointEvents event interface.
    ///</summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _DCommPointEvents_SinkHelper : _DCommPointEvents
    {
        /// <summary>
        /// The provider's add accessor sets exactly one of these six delegates on each new sink,
        /// and the constructor leaves the other five null. Each sink therefore answers only one
        /// event, even though the COM source calls all six methods on every advised sink.
        /// </summary>
        public _DCommPointEvents_StackerEmptyEventHandler m_StackerEmptyDelegate;

        public _DCommPointEvents_StautsUpdateEventHandler m_StautsUpdateDelegate;

        public _DCommPointEvents_HopperOnEventHandler m_HopperOnDelegate;

        public _DCommPointEvents_CountEndEventHandler m_CountEndDelegate;

        public _DCommPointEvents_DblClickEventHandler m_DblClickDelegate;

        public _DCommPointEvents_AlarmEventHandler m_AlarmDelegate;

        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise for this sink. Remove and Dispose pass it to
        /// Unadvise to detach exactly this sink and no other. It stays 0 until the add accessor
        /// stores the real value.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// The COM source calls this on every advised sink, and the null check lets sinks made for
        /// other events ignore it. With one StackerEmpty handler and two Alarm handlers there are
        /// three sinks, and a StackerEmpty callback reaches only the first.
        /// </summary>
        public void StackerEmpty(short status)
        {
            if ((m_StackerEmptyDelegate != null))
            {
                m_StackerEmptyDelegate(status);
                return;
            }
        }

        /// <summary>
        /// Same forwarding as StackerEmpty, but for the StautsUpdate delegate. The status value
        /// passes through unchanged.
        /// </summary>
        public void StautsUpdate(short status)
        {
            if ((m_StautsUpdateDelegate != null))
            {
                m_StautsUpdateDelegate(status);
                return;
            }
        }

        public void HopperOn(short status)
        {
            if ((m_HopperOnDelegate != null))
            {
                m_HopperOnDelegate(status);
                return;
            }
        }

        /// <summary>
        /// The parameter here is named state rather than status, but it is forwarded unchanged in
        /// the same way.
        /// </summary>
        public void CountEnd(short state)
        {
            if ((m_CountEndDelegate != null))
            {
                m_CountEndDelegate(state);
                return;
            }
        }

        /// <summary>
        /// The only callback without an argument, so the delegate is invoked with nothing to pass
        /// on.
        /// </summary>
        public void DblClick()
        {
            if ((m_DblClickDelegate != null))
            {
                m_DblClickDelegate();
                return;
            }
        }

        /// <summary>
        /// The error code from the COM source reaches the Alarm handler as is. Sinks for the other
        /// five events skip it.
        /// </summary>
        public void Alarm(short error)
        {
            if ((m_AlarmDelegate != null))
            {
                m_AlarmDelegate(error);
                return;
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly creates sinks. Every delegate starts null and
        /// the cookie starts at 0, which makes a new sink inert until the add accessor fills in one
        /// delegate and the cookie.
        /// </summary>
        internal _DCommPointEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_StackerEmptyDelegate = null;
            m_StautsUpdateDelegate = null;
            m_HopperOnDelegate = null;
            m_CountEndDelegate = null;
            m_DblClickDelegate = null;
            m_AlarmDelegate = null;
        }
    }
    
    /// <summary>
    ///An event provider class that enables clients to more easily manage event handlers
    ///for the _DCommPointEvents event interface.
    ///</summary>
    internal sealed class _DCommPointEvents_EventProvider : _DCommPointEvents_Event, IDisposable
    {
        /// <summary>
        /// The COM object given to the constructor, viewed as a connection-point container. Only
        /// Init uses it, to look up the event connection point.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Every sink currently advised, in the order they were added, across all six events
        /// together. It is null before the first add and again after the last remove or Dispose.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// The connection point for the event interface. Null means it has not been looked up yet
        /// or was already released, and each add calls Init whenever it is null.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point and starts an empty sink list. Callers hold the lock. It
        /// runs again after each release, so one provider can attach and detach many times over its
        /// life.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmpConnectionPoint = null;
            // The interface identifier is built from a fixed 16-byte array and must match an event
            // interface the COM object exposes. Otherwise FindConnectionPoint fails with an
            // exception and neither field changes.
            Guid tmpIID = new Guid(new byte[] { 196, 233, 62, 8, 234, 188, 219, 70, 161, 124, 133, 233, 100, 203, 78, 83 });
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);
            m_ConnectionPoint = tmpConnectionPoint;
            // The list is created only after the lookup succeeds, so a failed Init leaves the
            // provider as it was and the next add tries again.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Every add makes its own sink and advisory, even for a handler already subscribed. Adding
        /// the same handler twice advises two sinks, and each remove detaches one of them.
        /// </summary>
        public event _DCommPointEvents_StackerEmptyEventHandler StackerEmpty
        {
            add
            {
                // Locking on the provider serializes add, remove and Dispose across all six
                // events, so the sink list and the connection point always change together.
                System.Threading.Monitor.Enter(this);
                try
                {
                    // True on the first add, and on the first add after the last remove or Dispose
                    // released the connection point.
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _DCommPointEvents_SinkHelper tmpSink = new _DCommPointEvents_SinkHelper();
                    int tmpCookie = 0;
                    // Advise hands the sink to the COM source and returns the cookie that Unadvise
                    // needs later. If Advise throws, the sink is never added to the list.
                    m_ConnectionPoint.Advise(tmpSink, out tmpCookie);
                    tmpSink.m_dwCookie = tmpCookie;
                    // Setting only this delegate ties the sink to StackerEmpty. The remove loop
                    // finds it later by comparing this same field.
                    tmpSink.m_StackerEmptyDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSink);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    // Null when nothing was ever added, or when the last sink was already removed
                    // or disposed. A remove then does nothing.
                    if ((m_aEventSinkHelpers != null))
                    {
                        // Scans in add order and acts only on the first sink whose StackerEmpty
                        // delegate equals the handler, so duplicates go one per remove. A handler
                        // that was never added changes nothing.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        for (int i = 0; (i < tmpCount); i = (i + 1))
                        {
                            _DCommPointEvents_SinkHelper tmpSink = ((_DCommPointEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if (((tmpSink.m_StackerEmptyDelegate != null) 
                                        && tmpSink.m_StackerEmptyDelegate.Equals(value)))
                            {
                                // The sink leaves the list and is detached from the COM source by
                                // its own cookie.
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tmpSink.m_dwCookie);
                                // tmpCount is the list size before this removal, counting sinks of
                                // every event. More than one means other sinks remain and the
                                // connection point stays in use. For example, with two sinks
                                // tmpCount is 2 and the loop stops here. A later remove of the
                                // other sink sees 1 and falls through to the release.
                                if ((tmpCount > 1))
                                {
                                    break;
                                }
                                // That was the last sink of any kind. The connection point is
                                // released and both fields are reset, so the next add runs Init
                                // again.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same add and remove logic as StackerEmpty, keyed on the StautsUpdate delegate. Its sinks
        /// share the one list and connection point with the other events.
        /// </summary>
        public event _DCommPointEvents_StautsUpdateEventHandler StautsUpdate
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _DCommPointEvents_SinkHelper tmpSink = new _DCommPointEvents_SinkHelper();
                    int tmpCookie = 0;
                    m_ConnectionPoint.Advise(tmpSink, out tmpCookie);
                    tmpSink.m_dwCookie = tmpCookie;
                    tmpSink.m_StautsUpdateDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSink);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((m_aEventSinkHelpers != null))
                    {
                        int tmpCount = m_aEventSinkHelpers.Count;
                        for (int i = 0; (i < tmpCount); i = (i + 1))
                        {
                            _DCommPointEvents_SinkHelper tmpSink = ((_DCommPointEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            // Only sinks created by a StautsUpdate add hold a value in this field,
                            // so handlers of other events are never matched here, even if they are
                            // equal delegates.
                            if (((tmpSink.m_StautsUpdateDelegate != null) 
                                        && tmpSink.m_StautsUpdateDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tmpSink.m_dwCookie);
                                // The count includes sinks of all events, so removing the last
                                // StautsUpdate handler keeps the connection point while any other
                                // handler remains.
                                if ((tmpCount > 1))
                                {
                                    break;
                                }
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same pattern for HopperOn: one new sink and advisory per add, and the first matching
        /// sink removed per remove.
        /// </summary>
        public event _DCommPointEvents_HopperOnEventHandler HopperOn
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _DCommPointEvents_SinkHelper tmpSink = new _DCommPointEvents_SinkHelper();
                    int tmpCookie = 0;
                    m_ConnectionPoint.Advise(tmpSink, out tmpCookie);
                    tmpSink.m_dwCookie = tmpCookie;
                    tmpSink.m_HopperOnDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSink);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((m_aEventSinkHelpers != null))
                    {
                        int tmpCount = m_aEventSinkHelpers.Count;
                        for (int i = 0; (i < tmpCount); i = (i + 1))
                        {
                            _DCommPointEvents_SinkHelper tmpSink = ((_DCommPointEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if (((tmpSink.m_HopperOnDelegate != null) 
                                        && tmpSink.m_HopperOnDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tmpSink.m_dwCookie);
                                // Release happens only when this HopperOn sink was the sole
                                // remaining sink of any event.
                                if ((tmpCount > 1))
                                {
                                    break;
                                }
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same pattern for CountEnd, keyed on the CountEnd delegate field.
        /// </summary>
        public event _DCommPointEvents_CountEndEventHandler CountEnd
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _DCommPointEvents_SinkHelper tmpSink = new _DCommPointEvents_SinkHelper();
                    int tmpCookie = 0;
                    m_ConnectionPoint.Advise(tmpSink, out tmpCookie);
                    tmpSink.m_dwCookie = tmpCookie;
                    tmpSink.m_CountEndDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSink);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((m_aEventSinkHelpers != null))
                    {
                        int tmpCount = m_aEventSinkHelpers.Count;
                        for (int i = 0; (i < tmpCount); i = (i + 1))
                        {
                            _DCommPointEvents_SinkHelper tmpSink = ((_DCommPointEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            // The null check skips sinks made for other events before Equals is
                            // called on this field.
                            if (((tmpSink.m_CountEndDelegate != null) 
                                        && tmpSink.m_CountEndDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tmpSink.m_dwCookie);
                                if ((tmpCount > 1))
                                {
                                    break;
                                }
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same pattern for DblClick. The delegate takes no arguments, but subscription works the
        /// same way.
        /// </summary>
        public event _DCommPointEvents_DblClickEventHandler DblClick
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _DCommPointEvents_SinkHelper tmpSink = new _DCommPointEvents_SinkHelper();
                    int tmpCookie = 0;
                    m_ConnectionPoint.Advise(tmpSink, out tmpCookie);
                    tmpSink.m_dwCookie = tmpCookie;
                    tmpSink.m_DblClickDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSink);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((m_aEventSinkHelpers != null))
                    {
                        int tmpCount = m_aEventSinkHelpers.Count;
                        for (int i = 0; (i < tmpCount); i = (i + 1))
                        {
                            _DCommPointEvents_SinkHelper tmpSink = ((_DCommPointEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if (((tmpSink.m_DblClickDelegate != null) 
                                        && tmpSink.m_DblClickDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tmpSink.m_dwCookie);
                                if ((tmpCount > 1))
                                {
                                    break;
                                }
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same pattern for Alarm, the last of the six events sharing the list and the connection
        /// point.
        /// </summary>
        public event _DCommPointEvents_AlarmEventHandler Alarm
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((m_ConnectionPoint == null))
                    {
                        Init();
                    }
                    _DCommPointEvents_SinkHelper tmpSink = new _DCommPointEvents_SinkHelper();
                    int tmpCookie = 0;
                    m_ConnectionPoint.Advise(tmpSink, out tmpCookie);
                    tmpSink.m_dwCookie = tmpCookie;
                    tmpSink.m_AlarmDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSink);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((m_aEventSinkHelpers != null))
                    {
                        int tmpCount = m_aEventSinkHelpers.Count;
                        for (int i = 0; (i < tmpCount); i = (i + 1))
                        {
                            _DCommPointEvents_SinkHelper tmpSink = ((_DCommPointEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if (((tmpSink.m_AlarmDelegate != null) 
                                        && tmpSink.m_AlarmDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tmpSink.m_dwCookie);
                                if ((tmpCount > 1))
                                {
                                    break;
                                }
                                // As in the other five remove accessors, clearing both fields here
                                // is what lets a later add of any event call Init again.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Only stores the container, and nothing is looked up until the first add. The cast throws
        /// InvalidCastException if the object does not support IConnectionPointContainer.
        /// </summary>
        public _DCommPointEvents_EventProvider(object container)
        {
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }

        /// <summary>
        /// Dispose unadvises every sink still advised and releases the connection point, as the
        /// last remove does; a later add finds the connection point again.
        /// </summary>
        public void Dispose()
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // When no connection point is held there is nothing to unadvise, and Dispose only
                // suppresses finalization.
                if ((m_ConnectionPoint != null))
                {
                    // Every remaining sink, whatever its event, is unadvised by its cookie before
                    // the connection point is released.
                    int tmpCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmpCount); i = (i + 1))
                    {
                        m_ConnectionPoint.Unadvise(((_DCommPointEvents_SinkHelper)(m_aEventSinkHelpers[i])).m_dwCookie);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
            // Runs outside the lock and after the sinks are detached, whether or not anything was
            // advised.
            System.GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    ///CommPoint Class
    ///</summary>
    [TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
    [Guid("D717DA44-ECC4-4EDD-A057-7FE2806865C4")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(_DCommPointEvents))]
    [ComImport()]
    public class CommPointClass : _DCommPoint, CommPoint, _DCommPointEvents_Event
    {
        /// <summary>
        /// Every member of this class is extern, and the runtime forwards each call to the COM
        /// object's member with the given DispId. The port name goes out as a BSTR, and the machine
        /// state is passed by reference so the COM side can write a value back next to the int
        /// result.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(33)]
        public virtual extern int OpenDevice([MarshalAs(UnmanagedType.BStr)] string bsCommPort, ref int lpMachineState);
        
        /// <summary>
        /// Like most methods below, it takes an lHandle value and returns an int, with the machine
        /// state written back through the ref argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(34)]
        public virtual extern int CloseDevice(int lHandle, ref int lpMachineState);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(35)]
        public virtual extern int StartTransaction(int lHandle, ref int lpMachineState);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(36)]
        public virtual extern int DispPropaty();
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(37)]
        public virtual extern int GetStackerConfigs(int lHandle, ref int lpMachineState);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(38)]
        public virtual extern int SetStackerConfig(int lHandle, int lConfigNo, ref int lpMachineState);
        
        /// <summary>
        /// The batch argument is marshaled as a VARIANT, so the caller passes whatever object the
        /// COM method accepts.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(39)]
        public virtual extern int SetBatchSize(int lHandle, [MarshalAs(UnmanagedType.Struct)] object lsaryBatchNum, ref int lpMachineState);
        
        /// <summary>
        /// The ref object is marshaled as a VARIANT in both directions. The caller's value goes in,
        /// and whatever the COM method stores comes back in the same variable.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(40)]
        public virtual extern int GetCounts(int lHandle, [MarshalAs(UnmanagedType.Struct)] ref object lpsaryDnmCount, ref int lpMachineState);
        
        /// <summary>
        /// Same VARIANT in-out pattern as GetCounts, plus the machine state.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(41)]
        public virtual extern int EndTransaction(int lHandle, [MarshalAs(UnmanagedType.Struct)] ref object lpsaryDnmCount, ref int lpMachineState);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(42)]
        public virtual extern int CancelTransaction(int lHandle, ref int lpMachineState);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(43)]
        public virtual extern int GetEndTransCounts(int lHandle, [MarshalAs(UnmanagedType.Struct)] ref object lpsaryDnmCount, ref int lpMachineState);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(44)]
        public virtual extern int GetCancelCounts(int lHandle, [MarshalAs(UnmanagedType.Struct)] ref object lpsaryDnmCount, ref int lpMachineState);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(45)]
        public virtual extern int StopCount(int lHandle, ref int lpMachineState);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(46)]
        public virtual extern int StartCount(int lHandle, ref int lpMachineState);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(47)]
        public virtual extern int IsHopperEmpty(int lHandle, ref int lpMachineState);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(48)]
        public virtual extern int IsSuspectEmpty(int lHandle, ref int lpMachineState);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(49)]
        public virtual extern int IsRejectEmpty(int lHandle, ref int lpMachineState);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(50)]
        public virtual extern int GetCountingState(int lHandle, ref int lpMachineState);
        
        /// <summary>
        /// Uses the standard dispatch ID -551 that OLE controls use for DoClick. AboutBox below
        /// uses -552.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-551)]
        public virtual extern void DoClick();
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(51)]
        public virtual extern int CurrencyUpdate(int lHandle, ref int lpMachineState);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(52)]
        public virtual extern int OpenSubDevice([MarshalAs(UnmanagedType.BStr)] string bsCommPort, ref int lpMachineState);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(53)]
        public virtual extern int CloseSubDevice(int lHandle, ref int lpMachineState);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(54)]
        public virtual extern int ResetDevice(int lHandle, ref int lpMachineState);
        
        /// <summary>
        /// Takes no handle and no machine state. The int result is the only output.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(55)]
        public virtual extern int GetTicketCount();
        
        /// <summary>
        /// Returns bool rather than an int. The availability flag, serial number and bar-code
        /// string for the given index come back through the ref parameters, and the string is
        /// marshaled as a BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(56)]
        public virtual extern bool GetTicketInfo(int lIndex, 
                        ref short sAvailable, 
                        ref int lSerialNumber, 
                        [MarshalAs(UnmanagedType.BStr)] ref string bstrBarCode);
        
        /// <summary>
        /// The file path is passed as a BSTR, and the int result is the only output.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(57)]
        public virtual extern int InitialFileRead([MarshalAs(UnmanagedType.BStr)] string pstrFileAddress);
        
        /// <summary>
        /// Same VARIANT in-out pattern as GetCounts, which GetCountsATM, GetCountsTLR and
        /// GetCountsUNFIT below also follow.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(58)]
        public virtual extern int GetCountsWithCorrect(int lHandle, [MarshalAs(UnmanagedType.Struct)] ref object lpsaryDnmCount, ref int lpMachineState);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(59)]
        public virtual extern int GetSettingData(int lHandle, [MarshalAs(UnmanagedType.Struct)] ref object lpsaryMachineSetting, ref int lpMachineState);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(60)]
        public virtual extern int GetCountsATM(int lHandle, [MarshalAs(UnmanagedType.Struct)] ref object lpsaryDnmCount, ref int lpMachineState);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(61)]
        public virtual extern int GetCountsTLR(int lHandle, [MarshalAs(UnmanagedType.Struct)] ref object lpsaryDnmCount, ref int lpMachineState);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(62)]
        public virtual extern int GetCountsUNFIT(int lHandle, [MarshalAs(UnmanagedType.Struct)] ref object lpsaryDnmCount, ref int lpMachineState);
        
        /// <summary>
        /// Three VARIANT parameters go in and come back out in one call, along with the machine
        /// state.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(63)]
        public virtual extern int GetRemainBatch(int lHandle, 
                        [MarshalAs(UnmanagedType.Struct)] ref object lpsaryDnmCount, 
                        [MarshalAs(UnmanagedType.Struct)] ref object lpsaryDenomi, 
                        [MarshalAs(UnmanagedType.Struct)] ref object lpsaryBillKind, 
                        ref int lpMachineState);
        
        /// <summary>
        /// Two plain int values come back by reference: the remaining stacker value and the machine
        /// state.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(64)]
        public virtual extern int GetRemainStacker(int lHandle, ref int lpRemainStacker, ref int lpMachineState);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-552)]
        public virtual extern void AboutBox();
        
        /// <summary>
        /// The six events use the same delegate types that the event provider and the sink helper
        /// handle. Like the methods, they are extern and have no accessor bodies here.
        /// </summary>
        public virtual extern event _DCommPointEvents_StackerEmptyEventHandler StackerEmpty;
        
        public virtual extern event _DCommPointEvents_StautsUpdateEventHandler StautsUpdate;
        
        public virtual extern event _DCommPointEvents_HopperOnEventHandler HopperOn;
        
        public virtual extern event _DCommPointEvents_CountEndEventHandler CountEnd;
        
        public virtual extern event _DCommPointEvents_DblClickEventHandler DblClick;
        
        public virtual extern event _DCommPointEvents_AlarmEventHandler Alarm;
    }
}
