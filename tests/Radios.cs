using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Fentetor.ZigBee;
using Xunit;

/* A stand-in radio network in its own temp dir (each "--module NAME" is a port in it); the managers Open gives are closed with it. */
public class Radios : IDisposable
{
    public readonly string Dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "xbee-" + Guid.NewGuid().ToString("N"));
    public readonly XBeeStandIn.Network Network;
    readonly List<XBeeDeviceManager> managers = new List<XBeeDeviceManager>();

    public Radios(params string[] args)
    {
        Directory.CreateDirectory(Dir);
        Network = XBeeStandIn.Network.Start(args.Select((a, i) => i > 0 && args[i - 1] == "--module" ? Path(a) : a).ToArray());
    }

    public string Path(string name) { return System.IO.Path.Combine(Dir, name); }

    public XBeeDeviceManager Open(string name)
    {
        XBeeDeviceManager m = new XBeeDeviceManager(Path(name), XBeeSerialPort.BaudRateEnum._9600);
        managers.Add(m);
        m.OpenSerialPort();
        return m;
    }

    public void Dispose()
    {
        foreach (XBeeDeviceManager m in managers)
            m.CloseSerialPort();
        Network.Stop();
        Directory.Delete(Dir, true);
    }

    public static void WaitFor(Func<bool> done, int ms)
    {
        for (int i = 0; i < ms / 20 && !done(); i++)
            Thread.Sleep(20);
        Assert.True(done());
    }
}
