/*
 * Drives Test_WatchDog's WatchDog_Main form through reflection, calling its private load, click
 * and closing handlers and setting its controls. It then checks the watchdog handle the form
 * creates with WaitForSingleObject. NewForm runs the load handler before setting the periods, and
 * TestStarted clicks the test button and waits for hWatchDog to appear. Actions that end the
 * process run in the separate WatchDogChild process, which the test judges by its stdout markers,
 * stderr and exit code.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Fentetor.Imported;
using Xunit;

// Test_WatchDog through its own form (WatchDog, WatchDogFunc on the kernel stand-in).
[Collection("Forms")]
public class WatchDogTests
{
    const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

    static object Field(object o, string name) { return o.GetType().GetField(name, Any).GetValue(o); }
    static void Call(object o, string method, params object[] args) { o.GetType().GetMethod(method, Any).Invoke(o, args); }
    /// <summary>
    /// Calls a handler with the form as sender and empty EventArgs, matching the (object,
    /// EventArgs) signature.
    /// </summary>
    static void Call(Form f, string handler) { Call(f, handler, f, EventArgs.Empty); }

    static Form NewForm(int watchdogMs, int refreshMs)
    {
        Form f = new Test_WatchDog.WatchDog_Main();
        Call(f, "WatchDog_Main_Load");
        ((NumericUpDown)Field(f, "nud_WDPeriod")).Value = watchdogMs;
        ((NumericUpDown)Field(f, "nud_RefPeriod")).Value = refreshMs;
        return f;
    }

    static IntPtr TestStarted(Form f)
    {
        Call(f, "b_test_Click");
        object wd = null;
        // hWatchDog may be set after b_test_Click returns, so it is polled up to 100 times at 10
        // ms, about one second; if it stays null, reading hWD from it throws.
        for (int i = 0; i < 100 && wd == null; i++) { Thread.Sleep(10); wd = Field(f, "hWatchDog"); }
        return (IntPtr)Field(wd, "hWD");
    }

    [Fact]
    public void RefreshKeepsTheWatchdogFromExpiringUntilUnticked()
    {
        Form f = NewForm(500, 250);
        IntPtr h = TestStarted(f);
        EventHandling ev = new EventHandling();
        // 0x102 is WAIT_TIMEOUT; 1200 ms spans more than two 500 ms periods, so one missed refresh
        // would have signalled the handle.
        Assert.Equal(0x102u, ev.WaitForSingleObject(h, 1200));   // never expires while refreshed
        Call(Field(f, "cb_EnRefresh"), "OnClick", EventArgs.Empty);           // untick it as a click does
        Assert.Equal(0u, ev.WaitForSingleObject(h, 1000));       // expires, no default action: we live on
        Assert.False(((Button)Field(f, "b_test")).Enabled);
        f.Close();
        f.Dispose();
    }

    [Fact]
    public void ClosingTheFormStopsTheWatchdog()
    {
        Form f = NewForm(500, 250);
        IntPtr h = TestStarted(f);
        // A fresh CancelEventArgs stands in for the form's own closing event.
        Call(f, "WatchDog_Main_Closing", f, new CancelEventArgs());
        Assert.Equal(0x102u, new EventHandling().WaitForSingleObject(h, 1200));   // does not expire after the close
        f.Dispose();
    }

    /// <summary>
    /// With a 500 ms watchdog, 600 ms exceeds the period and 400 ms leaves only a 100 ms margin;
    /// both are expected to be refused.
    /// </summary>
    [Theory]
    [InlineData(600, "can't be bigger")]
    [InlineData(400, "margin to small")]
    public void BadPeriodsShowAMessageAndStartNothing(int refreshMs, string message)
    {
        Form f = NewForm(500, refreshMs);
        string shown = null;
        // While the click blocks on its message box, this WinForms timer runs on the same thread,
        // records every other open form's string fields and closes it so the click can return.
        System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 100 };
        t.Tick += delegate
        {
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(x => x != f).ToList())
            {
                shown = string.Join("|", box.GetType().GetFields(Any).Where(x => x.FieldType == typeof(string)).Select(x => (string)x.GetValue(box)));
                box.Close();
            }
        };
        t.Start();
        Call(f, "b_test_Click");
        t.Stop();
        Assert.Contains(message, shown);
        Assert.True(((Button)Field(f, "b_test")).Enabled);
        Assert.Null(Field(f, "hWatchDog"));
        f.Dispose();
    }

    [Theory]
    [InlineData(1, "killing process")]
    [InlineData(2, "device reset")]
    public void UntickedRefreshLetsTheActionEndTheProcess(int action, string logged)
    {
        string dir = Path.GetDirectoryName(typeof(WatchDogTests).Assembly.Location);
        ProcessStartInfo si = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "WatchDogChild.exe") + "\" " + action)
        { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
        using (Process p = Process.Start(si))
        {
            string err = null;
            // Stderr is drained on its own thread so a full error pipe cannot stall the child
            // while stdout is read.
            Thread reader = new Thread(() => err = p.StandardError.ReadToEnd());
            reader.Start();
            Assert.Equal("refreshed", p.StandardOutput.ReadLine());
            Assert.Equal("unticked", p.StandardOutput.ReadLine());
            Stopwatch sw = Stopwatch.StartNew();
            Assert.Null(p.StandardOutput.ReadLine());           // never reaches "survived"
            Assert.True(p.WaitForExit(5000));
            reader.Join();
            // The child sleeps 3000 ms after "unticked", so an end within 1500 ms means the 500 ms
            // watchdog action killed it.
            Assert.InRange(sw.ElapsedMilliseconds, 0, 1500);
            Assert.Equal(137, p.ExitCode);                      // SIGKILL
            Assert.Contains(logged, err);
        }
    }
}
