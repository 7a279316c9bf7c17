/*
 * Declares the managed view of a COM control reached only through IDispatch. _DCommPoint lists the
 * methods callers invoke, _DCommPointEvents lists the callbacks the control raises, and CommPoint
 * joins both so one reference can call methods and subscribe to events. Writing new CommPoint()
 * creates CommPointClass through the CoClass attribute. Most methods take an int lHandle first and
 * a ref int lpMachineState last; OpenDevice and OpenSubDevice take a port name instead of a
 * handle.
 */
namespace COMMPOINTLib
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Dispatch-only COM interface (InterfaceIsIDispatch), so every call goes
    /// through IDispatch::Invoke by DispId. The DispId values, not the member order or names, bind
    /// each method; changing one silently calls a different device operation.
    /// </summary>
    [ComImport, Guid("773AEEB7-610B-4F52-AF96-7564CCBA9F06"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DCommPoint
    {
        /// <summary>
        /// PreserveSig keeps the declared int as the value the caller gets back, so callers read it
        /// directly instead of relying on an exception. [In, Out] on lpMachineState sends the
        /// caller's current value to the control and copies any value the control sets back into
        /// the same variable. The same attribute pair repeats on every member below.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(33)]
        int OpenDevice([In, MarshalAs(UnmanagedType.BStr)] string bsCommPort, [In, Out] ref int lpMachineState);
        /// <summary>
        /// Takes an int lHandle where OpenDevice took a port string, so the caller must keep that
        /// int value between the two calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(34)]
        int CloseDevice([In] int lHandle, [In, Out] ref int lpMachineState);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(35)]
        int StartTransaction([In] int lHandle, [In, Out] ref int lpMachineState);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(36)]
        int DispPropaty();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(37)]
        int GetStackerConfigs([In] int lHandle, [In, Out] ref int lpMachineState);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(38)]
        int SetStackerConfig([In] int lHandle, [In] int lConfigNo, [In, Out] ref int lpMachineState);
        /// <summary>
        /// The [In] object is marshaled as a VARIANT and passed one way only, so the control can
        /// read an array or scalar but changes it makes never reach the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(39)]
        int SetBatchSize([In] int lHandle, [In, MarshalAs(UnmanagedType.Struct)] object lsaryBatchNum, [In, Out] ref int lpMachineState);
        /// <summary>
        /// The ref object is a VARIANT sent in and returned, so a caller can pass null and then
        /// cast whatever the control stored, for example an array, after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(40)]
        int GetCounts([In] int lHandle, [MarshalAs(UnmanagedType.Struct)] ref object lpsaryDnmCount, [In, Out] ref int lpMachineState);
        /// <summary>
        /// Returns data through the same ref VARIANT pattern as GetCounts, so callers handle its
        /// output the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(41)]
        int EndTransaction([In] int lHandle, [MarshalAs(UnmanagedType.Struct)] ref object lpsaryDnmCount, [In, Out] ref int lpMachineState);
        /// <summary>
        /// Unlike EndTransaction, this call carries no VARIANT, so it returns nothing beyond the
        /// int result and the machine state.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(42)]
        int CancelTransaction([In] int lHandle, [In, Out] ref int lpMachineState);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(43)]
        int GetEndTransCounts([In] int lHandle, [MarshalAs(UnmanagedType.Struct)] ref object lpsaryDnmCount, [In, Out] ref int lpMachineState);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(44)]
        int GetCancelCounts([In] int lHandle, [MarshalAs(UnmanagedType.Struct)] ref object lpsaryDnmCount, [In, Out] ref int lpMachineState);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(45)]
        int StopCount([In] int lHandle, [In, Out] ref int lpMachineState);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(46)]
        int StartCount([In] int lHandle, [In, Out] ref int lpMachineState);
        /// <summary>
        /// This call and the two after it share one signature, so only the DispId tells the control
        /// which check to run.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(47)]
        int IsHopperEmpty([In] int lHandle, [In, Out] ref int lpMachineState);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(48)]
        int IsSuspectEmpty([In] int lHandle, [In, Out] ref int lpMachineState);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(49)]
        int IsRejectEmpty([In] int lHandle, [In, Out] ref int lpMachineState);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(50)]
        int GetCountingState([In] int lHandle, [In, Out] ref int lpMachineState);
        /// <summary>
        /// A negative DispId is one of the reserved stock values OLE defines rather than one
        /// numbered by the control; this member has no result and no handle.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-551)]
        void DoClick();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(51)]
        int CurrencyUpdate([In] int lHandle, [In, Out] ref int lpMachineState);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(52)]
        int OpenSubDevice([In, MarshalAs(UnmanagedType.BStr)] string bsCommPort, [In, Out] ref int lpMachineState);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(53)]
        int CloseSubDevice([In] int lHandle, [In, Out] ref int lpMachineState);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(54)]
        int ResetDevice([In] int lHandle, [In, Out] ref int lpMachineState);
        /// <summary>
        /// Needs neither a handle nor a state argument, so it can be called with no open device
        /// handle.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(55)]
        int GetTicketCount();
        /// <summary>
        /// Returns a bool, marshaled as a VARIANT_BOOL, instead of an int, and takes an index
        /// rather than a handle. The three ref arguments are all written back, and the string
        /// travels as a BSTR in both directions.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(56)]
        bool GetTicketInfo(int lIndex, ref short sAvailable, ref int lSerialNumber, [MarshalAs(UnmanagedType.BStr)] ref string bstrBarCode);
        /// <summary>
        /// The path goes in as a BSTR and no handle is passed, so this call does not depend on an
        /// earlier OpenDevice.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(57)]
        int InitialFileRead([In, MarshalAs(UnmanagedType.BStr)] string pstrFileAddress);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(58)]
        int GetCountsWithCorrect([In] int lHandle, [MarshalAs(UnmanagedType.Struct)] ref object lpsaryDnmCount, [In, Out] ref int lpMachineState);
        /// <summary>
        /// Uses the same ref VARIANT pattern as the count methods, but the value is filled with the
        /// machine's settings rather than counts.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(59)]
        int GetSettingData([In] int lHandle, [MarshalAs(UnmanagedType.Struct)] ref object lpsaryMachineSetting, [In, Out] ref int lpMachineState);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(60)]
        int GetCountsATM([In] int lHandle, [MarshalAs(UnmanagedType.Struct)] ref object lpsaryDnmCount, [In, Out] ref int lpMachineState);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(61)]
        int GetCountsTLR([In] int lHandle, [MarshalAs(UnmanagedType.Struct)] ref object lpsaryDnmCount, [In, Out] ref int lpMachineState);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(62)]
        int GetCountsUNFIT([In] int lHandle, [MarshalAs(UnmanagedType.Struct)] ref object lpsaryDnmCount, [In, Out] ref int lpMachineState);
        /// <summary>
        /// Fills three separate VARIANTs in a single call, so each must be cast on its own
        /// afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(63)]
        int GetRemainBatch([In] int lHandle, [MarshalAs(UnmanagedType.Struct)] ref object lpsaryDnmCount, [MarshalAs(UnmanagedType.Struct)] ref object lpsaryDenomi, [MarshalAs(UnmanagedType.Struct)] ref object lpsaryBillKind, [In, Out] ref int lpMachineState);
        /// <summary>
        /// lpRemainStacker is a plain by-ref int rather than a VARIANT, so no cast is needed.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(64)]
        int GetRemainStacker([In] int lHandle, [In, Out] ref int lpRemainStacker, [In, Out] ref int lpMachineState);
        /// <summary>
        /// Another stock negative DispId, with no arguments and no result.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-552)]
        void AboutBox();
    }

    /// <summary>
    /// Shares its GUID with _DCommPoint, so a request for this interface resolves to the same
    /// dispatch interface. It adds no members of its own and exists to combine methods and events
    /// under one type.
    /// </summary>
    [ComImport, Guid("773AEEB7-610B-4F52-AF96-7564CCBA9F06"), CoClass(typeof(CommPointClass))]
    public interface CommPoint : _DCommPoint, _DCommPointEvents_Event
    {
    }

    /// <summary>
    /// This source interface has its own GUID. Its DispIds must match the ones the control fires,
    /// because each incoming Invoke is routed by DispId to one of these methods.
    /// </summary>
    [ComImport, Guid("083EE9C4-BCEA-46DB-A17C-85E964CB4E53"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _DCommPointEvents
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void StackerEmpty([In] short status);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        void StautsUpdate([In] short status);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(3)]
        void HopperOn([In] short status);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(4)]
        void CountEnd([In] short state);
        /// <summary>
        /// A stock negative DispId, so this callback is fired under a reserved OLE number rather
        /// than one of the control's own numbers 1 to 5.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-601)]
        void DblClick();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(5)]
        void Alarm([In] short error);
    }

    /// <summary>
    /// ComEventInterface names the provider type that the runtime uses when handlers are added or
    /// removed, and that provider connects a sink for _DCommPointEvents to the control.
    /// ComVisible(false) keeps this managed-only interface out of COM.
    /// </summary>
    [ComEventInterface(typeof(_DCommPointEvents), typeof(_DCommPointEvents_EventProvider)), ComVisible(false)]
    public interface _DCommPointEvents_Event
    {
        /// <summary>
        /// Each event's name and delegate must line up with the method of the same name in
        /// _DCommPointEvents, or that callback never reaches the handler.
        /// </summary>
        event _DCommPointEvents_StackerEmptyEventHandler StackerEmpty;
        event _DCommPointEvents_StautsUpdateEventHandler StautsUpdate;
        event _DCommPointEvents_HopperOnEventHandler HopperOn;
        event _DCommPointEvents_CountEndEventHandler CountEnd;
        event _DCommPointEvents_DblClickEventHandler DblClick;
        event _DCommPointEvents_AlarmEventHandler Alarm;
    }

    /// <summary>
    /// Each delegate's parameter list must mirror its source method, so here one short error value
    /// passes straight through to the handler.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DCommPointEvents_AlarmEventHandler(short error);

    [ComVisible(false)]
    public delegate void _DCommPointEvents_CountEndEventHandler(short state);

    /// <summary>
    /// Takes no arguments because the DblClick source method takes none.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DCommPointEvents_DblClickEventHandler();

    [ComVisible(false)]
    public delegate void _DCommPointEvents_HopperOnEventHandler(short status);

    [ComVisible(false)]
    public delegate void _DCommPointEvents_StackerEmptyEventHandler(short status);

    /// <summary>
    /// Keeps the StautsUpdate spelling used by the source method, so subscribers must use that
    /// exact name.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DCommPointEvents_StautsUpdateEventHandler(short status);
}
