using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using COMMPOINTLib;
using CommPointStub;
using Xunit;

// The control's events through the event provider that _DCommPointEvents_Event names, created over
// the stand-in as the runtime creates it over the control.
public class EventTests
{
    private readonly CommPointControl control = new CommPointControl(1000, 5000);
    private readonly _DCommPointEvents_Event events;
    private readonly List<string> log = new List<string>();

    public EventTests()
    {
        var attribute = (ComEventInterfaceAttribute)typeof(_DCommPointEvents_Event).GetCustomAttributes(typeof(ComEventInterfaceAttribute), false)[0];
        // The provider type comes from the ComEventInterfaceAttribute on the event interface. The
        // flags admit a public or non-public constructor, which is called with the control as the
        // event source.
        events = (_DCommPointEvents_Event)Activator.CreateInstance(attribute.EventProvider, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { control }, null);
    }

    [Fact]
    public void HandlersReceiveTheControlsEventsUntilRemoved()
    {
        var commPoint = (CommPoint)Marshal.GetTypedObjectForIUnknown(Marshal.GetIUnknownForObject(control), typeof(CommPointClass));
        _DCommPointEvents_StackerEmptyEventHandler stackerEmpty = status => log.Add("StackerEmpty " + status);
        _DCommPointEvents_StautsUpdateEventHandler stautsUpdate = status => log.Add("StautsUpdate " + status);
        _DCommPointEvents_HopperOnEventHandler hopperOn = status => log.Add("HopperOn " + status);
        _DCommPointEvents_CountEndEventHandler countEnd = state => log.Add("CountEnd " + state);
        _DCommPointEvents_DblClickEventHandler dblClick = () => log.Add("DblClick");
        _DCommPointEvents_AlarmEventHandler alarm = error => log.Add("Alarm " + error);
        events.StackerEmpty += stackerEmpty;
        events.StautsUpdate += stautsUpdate;
        events.HopperOn += hopperOn;
        events.CountEnd += countEnd;
        events.DblClick += dblClick;
        events.Alarm += alarm;
        Run(commPoint);
        // Trace of Run: opening gives StautsUpdate 1, and the two notes give HopperOn 1 and 2.
        // StartTransaction gives StautsUpdate 2. Counting takes both notes; the suspect raises
        // Alarm 3, and with the hopper empty the state becomes Counting (3). StopCount gives
        // CountEnd 0 and state 2. EndTransaction empties 2 notes and returns to Ready (1). Then
        // come DblClick and, on close, StautsUpdate 0.
        Assert.Equal(new[] { "StautsUpdate 1", "HopperOn 1", "HopperOn 2", "StautsUpdate 2", "Alarm 3", "StautsUpdate 3", "CountEnd 0", "StautsUpdate 2", "StackerEmpty 2", "StautsUpdate 1", "DblClick", "StautsUpdate 0" }, log);

        events.StackerEmpty -= stackerEmpty;
        events.StautsUpdate -= stautsUpdate;
        events.HopperOn -= hopperOn;
        events.CountEnd -= countEnd;
        events.DblClick -= dblClick;
        events.Alarm -= alarm;
        log.Clear();
        // The same session again has to log nothing once every handler is removed.
        Run(commPoint);
        Assert.Empty(log);
    }

    [Fact]
    public void ASinkForwardsOnlyItsOwnEvent()
    {
        events.HopperOn += status => log.Add("HopperOn " + status);
        // Fire calls DblClick on every advised sink, but only a HopperOn handler is attached. With
        // no device open, no StautsUpdate fires either, so the log holds only HopperOn 1.
        control.DoubleClick();
        control.PutNotes(0, CommPointControl.Atm, 1);
        Assert.Equal(new[] { "HopperOn 1" }, log);
    }

    [Fact]
    public void TheSameHandlerAddedTwiceRunsTwiceAndTakesTwoRemoves()
    {
        _DCommPointEvents_DblClickEventHandler dblClick = () => log.Add("DblClick");
        events.DblClick += dblClick;
        events.DblClick += dblClick;
        control.DoubleClick();
        Assert.Equal(2, log.Count);
        // One of the two registrations remains, so the next click logs once more (3 in all).
        events.DblClick -= dblClick;
        control.DoubleClick();
        Assert.Equal(3, log.Count);
        events.DblClick -= dblClick;
        control.DoubleClick();
        Assert.Equal(3, log.Count);
    }

    [Fact]
    public void RemovingAHandlerNeverAddedOrWhenNoneIsLeftChangesNothing()
    {
        _DCommPointEvents_DblClickEventHandler dblClick = () => log.Add("DblClick");
        events.DblClick -= dblClick;
        events.DblClick += dblClick;
        // A new lambda is a different delegate from dblClick, so this removal leaves the
        // registration as it was. The same holds for the HopperOn removal, where nothing was
        // added.
        events.DblClick -= () => log.Add("other");
        events.HopperOn -= status => log.Add("other");
        control.DoubleClick();
        Assert.Equal(new[] { "DblClick" }, log);
        events.DblClick -= dblClick;
        // The second removal finds nothing left to remove.
        events.DblClick -= dblClick;
        control.DoubleClick();
        Assert.Single(log);
    }

    [Fact]
    public void RemovingOneEventsHandlerKeepsTheOthersEventsComing()
    {
        _DCommPointEvents_HopperOnEventHandler hopperOn = status => log.Add("HopperOn " + status);
        _DCommPointEvents_DblClickEventHandler dblClick = () => log.Add("DblClick");
        events.HopperOn += hopperOn;
        events.DblClick += dblClick;
        events.DblClick -= dblClick;
        control.DoubleClick();
        control.PutNotes(0, CommPointControl.Atm, 1);
        Assert.Equal(new[] { "HopperOn 1" }, log);
        events.HopperOn -= hopperOn;
        control.PutNotes(0, CommPointControl.Atm, 1);
        Assert.Single(log);
    }

    [Fact]
    public void AfterTheLastRemoveTheNextAddFindsTheConnectionPointAgain()
    {
        _DCommPointEvents_DblClickEventHandler dblClick = () => log.Add("DblClick");
        events.DblClick += dblClick;
        // This removes the last handler, so the next add has to connect again for HopperOn to
        // arrive.
        events.DblClick -= dblClick;
        events.HopperOn += status => log.Add("HopperOn " + status);
        control.DoubleClick();
        control.PutNotes(0, CommPointControl.Atm, 1);
        Assert.Equal(new[] { "HopperOn 1" }, log);
    }

    private void Run(CommPoint commPoint)
    {
        int state = 0;
        int handle = commPoint.OpenDevice("COM1", ref state);
        control.PutNotes(0, CommPointControl.Atm, 1);
        // The suspect note makes counting raise exactly one Alarm.
        control.PutNotes(1, CommPointControl.Suspect, 1);
        object counts = null;
        commPoint.StartTransaction(handle, ref state);
        commPoint.StartCount(handle, ref state);
        commPoint.StopCount(handle, ref state);
        commPoint.EndTransaction(handle, ref counts, ref state);
        control.DoubleClick();
        commPoint.CloseDevice(handle, ref state);
    }
}
