using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using COMMPOINTLib;
using CommPointStub;

// Drives the counting machine through CommPoint. Where Windows creates the registered control,
// this creates the stand-in of stubs/ and takes a COM object of type CommPointClass over it.
internal static class Program
{
    private static void Main()
    {
        // Three denominations give three entries in every counts array printed below: index 0 is
        // 1000, index 1 is 5000 and index 2 is 10000.
        var control = new CommPointControl(1000, 5000, 10000);
        var commPoint = (CommPoint)Marshal.GetTypedObjectForIUnknown(Marshal.GetIUnknownForObject(control), typeof(CommPointClass));
        int state = 0;

        // Where Windows' runtime creates the event provider on the first handler added to
        // CommPointClass, this creates the one that _DCommPointEvents_Event names, over the stand-in.
        var attribute = (ComEventInterfaceAttribute)typeof(_DCommPointEvents_Event).GetCustomAttributes(typeof(ComEventInterfaceAttribute), false)[0];
        // The provider type comes from the attribute on the event interface. The flags admit
        // either a public or a non-public constructor, and the control is passed as its one
        // argument, the event source.
        var events = (_DCommPointEvents_Event)Activator.CreateInstance(attribute.EventProvider, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { control }, null);
        _DCommPointEvents_StackerEmptyEventHandler stackerEmpty = status => Console.WriteLine("  event StackerEmpty({0})", status);
        _DCommPointEvents_StautsUpdateEventHandler stautsUpdate = status => Console.WriteLine("  event StautsUpdate({0})", status);
        _DCommPointEvents_HopperOnEventHandler hopperOn = status => Console.WriteLine("  event HopperOn({0})", status);
        _DCommPointEvents_CountEndEventHandler countEnd = countState => Console.WriteLine("  event CountEnd({0})", countState);
        _DCommPointEvents_DblClickEventHandler dblClick = () => Console.WriteLine("  event DblClick");
        _DCommPointEvents_AlarmEventHandler alarm = error => Console.WriteLine("  event Alarm({0})", error);
        events.StackerEmpty += stackerEmpty;
        events.StautsUpdate += stautsUpdate;
        events.HopperOn += hopperOn;
        events.CountEnd += countEnd;
        events.DblClick += dblClick;
        events.Alarm += alarm;

        // The hopper is filled before the device is open. Each PutNotes raises HopperOn with the
        // running total (4, 7, 9, then 10), but the state stays Closed, so no StautsUpdate comes
        // yet. Count later walks the notes in this order.
        control.PutNotes(0, CommPointControl.Atm, 4);
        control.PutNotes(1, CommPointControl.Teller, 3);
        control.PutNotes(2, CommPointControl.Unfit, 2);
        control.PutNotes(1, CommPointControl.Suspect, 1);
        control.AddTicket(1, 1001, "4900000010017");

        // C# evaluates arguments left to right, so state is printed after the call has set it. An
        // empty port is refused with -1, and state stays Closed (0).
        Console.WriteLine("OpenDevice(\"\") = {0}, state {1}", commPoint.OpenDevice("", ref state), state);
        int handle = commPoint.OpenDevice("COM1", ref state);
        Console.WriteLine("OpenDevice(\"COM1\") = {0}, state {1}", handle, state);
        // Main and sub devices draw handles from one counter, so sub is 2 after handle 1. Closing
        // it returns Ok (0).
        int sub = commPoint.OpenSubDevice("COM2", ref state);
        Console.WriteLine("OpenSubDevice(\"COM2\") = {0}, CloseSubDevice = {1}", sub, commPoint.CloseSubDevice(sub, ref state));
        Console.WriteLine("ResetDevice = {0}, state {1}", commPoint.ResetDevice(handle, ref state), state);

        Console.WriteLine("SetStackerConfig(1) = {0}, GetStackerConfigs = {1}", commPoint.SetStackerConfig(handle, 1, ref state), commPoint.GetStackerConfigs(handle, ref state));
        // Caps 1000 notes at 3 per batch; the zeros leave 5000 and 10000 unbounded.
        Console.WriteLine("SetBatchSize(3, 0, 0) = {0}", commPoint.SetBatchSize(handle, new[] { 3, 0, 0 }, ref state));
        Console.WriteLine("StartTransaction = {0}, state {1}", commPoint.StartTransaction(handle, ref state), state);
        // Trace of Count: three of the four 1000 notes fit the batch, and the fourth stays in the
        // hopper. The 3 teller 5000s, the 2 unfit 10000s and the suspect 5000 are taken, and the
        // suspect raises Alarm(3). Because a note is left, the count ends at once with
        // CountEnd(1), so state reads 2, not Counting.
        Console.WriteLine("StartCount = {0}, state {1}", commPoint.StartCount(handle, ref state), state);
        // For that reason GetCountingState gives 0 and StopCount is refused with -1.
        Console.WriteLine("GetCountingState = {0}, StopCount = {1}", commPoint.GetCountingState(handle, ref state), commPoint.StopCount(handle, ref state));
        object counts = null, denominations = null, kinds = null;
        // One object is reused for every query, and each call replaces it with a new array.
        // Expected: 3 3 2 for the stacked kinds, 3 4 2 with the suspect note, then 3 0 0, 0 3 0
        // and 0 0 2 for the single kinds.
        commPoint.GetCounts(handle, ref counts, ref state);
        Console.WriteLine("GetCounts: {0}", Show(counts));
        commPoint.GetCountsWithCorrect(handle, ref counts, ref state);
        Console.WriteLine("GetCountsWithCorrect: {0}", Show(counts));
        commPoint.GetCountsATM(handle, ref counts, ref state);
        Console.WriteLine("GetCountsATM: {0}", Show(counts));
        commPoint.GetCountsTLR(handle, ref counts, ref state);
        Console.WriteLine("GetCountsTLR: {0}", Show(counts));
        commPoint.GetCountsUNFIT(handle, ref counts, ref state);
        Console.WriteLine("GetCountsUNFIT: {0}", Show(counts));
        // Room is 3-3 = 0 for the capped 1000, and 0 for the unbounded denominations. The hopper
        // holds one Atm note, which gives 1 0 0 0 0.
        commPoint.GetRemainBatch(handle, ref counts, ref denominations, ref kinds, ref state);
        Console.WriteLine("GetRemainBatch: room {0}, denominations {1}, hopper by kind {2}", Show(counts), Show(denominations), Show(kinds));
        int remain = 0;
        // 3+3+2 = 8 notes stacked; the suspect note sits in its own pocket and is left out.
        commPoint.GetRemainStacker(handle, ref remain, ref state);
        Console.WriteLine("GetRemainStacker: {0}", remain);
        Console.WriteLine("IsHopperEmpty = {0}, IsSuspectEmpty = {1}, IsRejectEmpty = {2}", commPoint.IsHopperEmpty(handle, ref state), commPoint.IsSuspectEmpty(handle, ref state), commPoint.IsRejectEmpty(handle, ref state));
        // Returns counts 3 3 2 and raises StackerEmpty(9), which includes the suspect note. It
        // then raises StautsUpdate(1) as the machine returns to Ready.
        commPoint.EndTransaction(handle, ref counts, ref state);
        Console.WriteLine("EndTransaction: {0}, state {1}", Show(counts), state);
        commPoint.GetEndTransCounts(handle, ref counts, ref state);
        Console.WriteLine("GetEndTransCounts: {0}", Show(counts));
        // The second transaction counts the leftover 1000 note, which now fits the emptied batch.
        // With the hopper empty, counting stays on (state 3). The cancel then takes it, so
        // GetCancelCounts prints 1 0 0, and no CountEnd is raised.
        commPoint.StartTransaction(handle, ref state);
        commPoint.StartCount(handle, ref state);
        Console.WriteLine("CancelTransaction = {0}", commPoint.CancelTransaction(handle, ref state));
        commPoint.GetCancelCounts(handle, ref counts, ref state);
        Console.WriteLine("GetCancelCounts: {0}", Show(counts));

        short available = 0;
        int serialNumber = 0;
        string barCode = null;
        bool found = commPoint.GetTicketInfo(0, ref available, ref serialNumber, ref barCode);
        Console.WriteLine("GetTicketCount = {0}, GetTicketInfo(0) = {1}: {2} {3} {4}", commPoint.GetTicketCount(), found, available, serialNumber, barCode);

        string settings = Path.GetTempFileName();
        File.WriteAllText(settings, "1 200 3\n");
        Console.WriteLine("InitialFileRead = {0}", commPoint.InitialFileRead(settings));
        File.Delete(settings);
        commPoint.GetSettingData(handle, ref counts, ref state);
        Console.WriteLine("GetSettingData: {0}", Show(counts));
        Console.WriteLine("CurrencyUpdate = {0}", commPoint.CurrencyUpdate(handle, ref state));

        Console.WriteLine("DispPropaty = {0}", commPoint.DispPropaty());
        commPoint.DoClick();
        commPoint.AboutBox();
        control.DoubleClick();
        // Closing the only open handle ends any transaction and sets state to Closed (0), which
        // raises StautsUpdate(0).
        Console.WriteLine("CloseDevice = {0}, state {1}", commPoint.CloseDevice(handle, ref state), state);

        // Each removal has to pass the same delegate instance that was added, which is why the
        // handlers were kept in locals.
        events.StackerEmpty -= stackerEmpty;
        events.StautsUpdate -= stautsUpdate;
        events.HopperOn -= hopperOn;
        events.CountEnd -= countEnd;
        events.DblClick -= dblClick;
        events.Alarm -= alarm;
    }

    private static string Show(object values)
    {
        return string.Join(" ", (int[])values);
    }
}
