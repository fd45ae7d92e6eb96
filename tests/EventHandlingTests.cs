using System;
using Fentetor.Imported;
using Xunit;

// EventHandling events on the kernel stand-in.
public class EventHandlingTests
{
    const uint Signalled = 0, Timeout = 0x102, Failed = 0xFFFFFFFF;

    [Fact]
    public void ManualAndAutoResetEventsWaitAndReset()
    {
        EventHandling ev = new EventHandling();
        IntPtr manual = ev.CreateEvent(true, true, "evt-manual");
        Assert.Equal(Signalled, ev.WaitForSingleObject(manual, 0));
        Assert.Equal(Signalled, ev.WaitForSingleObject(manual, EventHandling.INFINITE));   // stays set
        Assert.Equal(manual, ev.CreateEvent(false, false, "evt-manual"));                 // same name, same event
        Assert.True(ev.ResetEvent(manual));
        Assert.Equal(Timeout, ev.WaitForSingleObject(manual, 50));

        IntPtr auto = ev.CreateEvent(false, true, "evt-auto");
        Assert.Equal(Signalled, ev.WaitForSingleObject(auto, 0));
        Assert.Equal(Timeout, ev.WaitForSingleObject(auto, 50));                           // a wait consumed it
    }

    [Fact]
    public void EmptyNameGivesNoEventAndWaitOnItFails()
    {
        EventHandling ev = new EventHandling();
        IntPtr none = ev.CreateEvent(true, true, "");
        Assert.Equal(IntPtr.Zero, none);
        Assert.False(ev.ResetEvent(none));
        Assert.Equal(Failed, ev.WaitForSingleObject(none, 10));
    }
}
