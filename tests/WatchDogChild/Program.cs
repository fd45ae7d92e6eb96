using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

// Usage: WatchDogChild ACTION. Starts the test on a Test_WatchDog form (500/250 ms) with the
// given default action as a click would, refreshes for a second, then unticks Enable Refresh.
static class WatchDogChild
{
    static object Field(object o, string name)
    {
        return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }

    static void Main(string[] args)
    {
        Form form = new Test_WatchDog.WatchDog_Main();
        form.GetType().GetMethod("WatchDog_Main_Load", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
        ((ComboBox)Field(form, "cb_DfltAction")).SelectedIndex = int.Parse(args[0]);
        form.GetType().GetMethod("b_test_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
        Thread.Sleep(1000);
        Console.WriteLine("refreshed");
        object box = Field(form, "cb_EnRefresh");
        box.GetType().GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { EventArgs.Empty });
        Console.WriteLine("unticked");
        Thread.Sleep(3000);
        Console.WriteLine("survived");
        Environment.Exit(0);
    }
}
