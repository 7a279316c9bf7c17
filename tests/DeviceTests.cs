using System;
using System.IO;
using System.Runtime.InteropServices;
using COMMPOINTLib;
using CommPointStub;
using Xunit;

// One test a device job, each through CommPointClass over the stand-in in stubs/.
public class DeviceTests
{
    /// <summary>
    /// Two denominations, so every counts array checked below has two entries: index 0 for 1000 and
    /// index 1 for 5000.
    /// </summary>
    private readonly CommPointControl control = new CommPointControl(1000, 5000);
    private readonly CommPoint commPoint;
    /// <summary>
    /// Receives the machine state from every call, including the calls made inside Counts.
    /// </summary>
    private int state;

    public DeviceTests()
    {
        commPoint = (CommPoint)Marshal.GetTypedObjectForIUnknown(Marshal.GetIUnknownForObject(control), typeof(CommPointClass));
    }

    [Fact]
    public void Connect()
    {
        Assert.Equal(CommPointControl.Refused, commPoint.OpenDevice("", ref state));
        Assert.Equal(CommPointControl.Closed, state);
        int handle = commPoint.OpenDevice("COM1", ref state);
        Assert.Equal(CommPointControl.Ready, state);
        int sub = commPoint.OpenSubDevice("COM2", ref state);
        // Sub handles share the main counter, so sub is 2 after handle 1.
        Assert.NotEqual(handle, sub);
        Assert.Equal(CommPointControl.Ok, commPoint.CloseSubDevice(sub, ref state));
        Assert.Equal(CommPointControl.Ok, commPoint.StartTransaction(handle, ref state));
        // Reset ends the transaction started just before, taking the state from InTransaction back
        // to Ready.
        Assert.Equal(CommPointControl.Ok, commPoint.ResetDevice(handle, ref state));
        Assert.Equal(CommPointControl.Ready, state);
        Assert.Equal(CommPointControl.Ok, commPoint.CloseDevice(handle, ref state));
        Assert.Equal(CommPointControl.Closed, state);
    }

    [Fact]
    public void CountInATransaction()
    {
        int handle = commPoint.OpenDevice("COM1", ref state);
        control.PutNotes(0, CommPointControl.Atm, 3);
        control.PutNotes(1, CommPointControl.Teller, 2);
        control.PutNotes(1, CommPointControl.Suspect, 1);
        // Counting needs an open transaction, so this call is refused.
        Assert.Equal(CommPointControl.Refused, commPoint.StartCount(handle, ref state));
        commPoint.StartTransaction(handle, ref state);
        // All batch sizes are 0, so all six notes leave the hopper; with none left, counting stays
        // on.
        Assert.Equal(CommPointControl.Ok, commPoint.StartCount(handle, ref state));
        Assert.Equal(1, commPoint.GetCountingState(handle, ref state));
        // While counting, a new note is counted as soon as it is put in, so this unfit 5000 is
        // already in the counts before StopCount.
        control.PutNotes(1, CommPointControl.Unfit, 1);
        commPoint.StopCount(handle, ref state);
        Assert.Equal(0, commPoint.GetCountingState(handle, ref state));
        // At index 1, the 2 teller notes and 1 unfit note make 3. The correction adds the suspect
        // note, which makes 4.
        Assert.Equal(new[] { 3, 3 }, Counts(commPoint.GetCounts, handle));
        Assert.Equal(new[] { 3, 4 }, Counts(commPoint.GetCountsWithCorrect, handle));
        Assert.Equal(new[] { 3, 0 }, Counts(commPoint.GetCountsATM, handle));
        Assert.Equal(new[] { 0, 2 }, Counts(commPoint.GetCountsTLR, handle));
        Assert.Equal(new[] { 0, 1 }, Counts(commPoint.GetCountsUNFIT, handle));
        // EndTransaction fits the Counts helper's signature, so it is checked there. Afterwards
        // the live counts read zero, while GetEndTransCounts keeps 3 3.
        Assert.Equal(new[] { 3, 3 }, Counts(commPoint.EndTransaction, handle));
        Assert.Equal(CommPointControl.Ready, state);
        Assert.Equal(new[] { 0, 0 }, Counts(commPoint.GetCounts, handle));
        Assert.Equal(new[] { 3, 3 }, Counts(commPoint.GetEndTransCounts, handle));

        control.PutNotes(0, CommPointControl.Atm, 2);
        commPoint.StartTransaction(handle, ref state);
        commPoint.StartCount(handle, ref state);
        Assert.Equal(CommPointControl.Ok, commPoint.CancelTransaction(handle, ref state));
        // Cancelling stores its own counts, 2 0 here, and leaves the previous end counts
        // untouched.
        Assert.Equal(new[] { 2, 0 }, Counts(commPoint.GetCancelCounts, handle));
        Assert.Equal(new[] { 3, 3 }, Counts(commPoint.GetEndTransCounts, handle));
    }

    [Fact]
    public void StackersAndBatches()
    {
        int handle = commPoint.OpenDevice("COM1", ref state);
        Assert.Equal(CommPointControl.Ok, commPoint.SetStackerConfig(handle, 2, ref state));
        // GetStackerConfigs returns the configuration number itself rather than Ok.
        Assert.Equal(2, commPoint.GetStackerConfigs(handle, ref state));
        commPoint.SetBatchSize(handle, new[] { 2, 0 }, ref state);
        control.PutNotes(0, CommPointControl.Atm, 3);
        control.PutNotes(1, CommPointControl.Atm, 4);
        commPoint.StartTransaction(handle, ref state);
        // With a batch of 2 for 1000, the third 1000 note stays in the hopper. The count therefore
        // ends itself, and the state is InTransaction rather than Counting.
        commPoint.StartCount(handle, ref state);
        Assert.Equal(CommPointControl.InTransaction, state);
        Assert.Equal(new[] { 2, 4 }, Counts(commPoint.GetCounts, handle));
        object room = null, denominations = null, kinds = null;
        Assert.Equal(CommPointControl.Ok, commPoint.GetRemainBatch(handle, ref room, ref denominations, ref kinds, ref state));
        // Room is 2-2 = 0 for 1000 and 0 for the unbounded 5000. The leftover note shows as one
        // Atm note still in the hopper.
        Assert.Equal(new[] { 0, 0 }, room);
        Assert.Equal(new[] { 1000, 5000 }, denominations);
        Assert.Equal(new[] { 1, 0, 0, 0, 0 }, kinds);
        int remain = 0;
        commPoint.GetRemainStacker(handle, ref remain, ref state);
        // 2 + 4 stacked notes.
        Assert.Equal(6, remain);
    }

    [Fact]
    public void Pockets()
    {
        int handle = commPoint.OpenDevice("COM1", ref state);
        control.PutNotes(0, CommPointControl.Reject, 1);
        Assert.Equal(0, commPoint.IsHopperEmpty(handle, ref state));
        commPoint.StartTransaction(handle, ref state);
        commPoint.StartCount(handle, ref state);
        // Counting moved the reject note into the reject pocket. The hopper and the suspect pocket
        // therefore read empty (1), and the reject pocket does not (0).
        Assert.Equal(1, commPoint.IsHopperEmpty(handle, ref state));
        Assert.Equal(1, commPoint.IsSuspectEmpty(handle, ref state));
        Assert.Equal(0, commPoint.IsRejectEmpty(handle, ref state));
        // handle + 1 was never opened, so the call is refused.
        Assert.Equal(CommPointControl.Refused, commPoint.IsRejectEmpty(handle + 1, ref state));
    }

    [Fact]
    public void Tickets()
    {
        control.AddTicket(1, 4711, "0042");
        short available = 0;
        int serialNumber = 0;
        string barCode = null;
        Assert.Equal(1, commPoint.GetTicketCount());
        Assert.True(commPoint.GetTicketInfo(0, ref available, ref serialNumber, ref barCode));
        Assert.Equal(1, available);
        Assert.Equal(4711, serialNumber);
        Assert.Equal("0042", barCode);
        // Index 1 is past the only ticket. The call returns false, and the ref values keep what
        // index 0 gave.
        Assert.False(commPoint.GetTicketInfo(1, ref available, ref serialNumber, ref barCode));
    }

    [Fact]
    public void Settings()
    {
        string file = Path.GetTempFileName();
        // Numbers may be parted by any white space, line breaks included, giving 3 100 7.
        File.WriteAllText(file, "3 100\n7\n");
        int handle = commPoint.OpenDevice("COM1", ref state);
        // InitialFileRead takes no handle; a missing file is refused.
        Assert.Equal(CommPointControl.Refused, commPoint.InitialFileRead(file + ".missing"));
        Assert.Equal(CommPointControl.Ok, commPoint.InitialFileRead(file));
        File.Delete(file);
        Assert.Equal(new[] { 3, 100, 7 }, Counts(commPoint.GetSettingData, handle));
        Assert.Equal(CommPointControl.Ok, commPoint.CurrencyUpdate(handle, ref state));
    }

    [Fact]
    public void ControlUserInterface()
    {
        Assert.Equal(CommPointControl.Ok, commPoint.DispPropaty());
        commPoint.DoClick();
        commPoint.AboutBox();
    }

    /// <summary>
    /// Matches the signature shared by GetCounts and the other calls that hand back one array, so
    /// their method groups can be passed to Counts.
    /// </summary>
    private delegate int CountsCall(int lHandle, ref object counts, ref int lpMachineState);

    private int[] Counts(CountsCall call, int handle)
    {
        object counts = null;
        // Asserts that the call returned Ok, then unpacks the array; the state field is updated as
        // a side effect.
        Assert.Equal(CommPointControl.Ok, call(handle, ref counts, ref state));
        return (int[])counts;
    }
}
