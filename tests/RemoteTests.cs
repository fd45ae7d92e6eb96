using System;
using System.Linq;
using System.Text;
using System.Threading;
using Fentetor.ZigBee;
using Xunit;

/* One stand-in network for the class: the host's radio, a second radio with its own host, a router, two sensors, a wall router. */
public class RemoteNetwork : Radios
{
    public readonly XBeeDeviceManager Manager, OtherHost;

    public RemoteNetwork() : base("--module", "xbee0", "--module", "xbee1",
            "--router", "NI=ROUTER1", "--sensor", "NI=SENSOR", "ad1=512", "ad2=750", "ad3=1000", "dio11=1",
            "--sensor", "NI=DRY", "DD=0003000E", "ad1=100", "ad2=600", "--wallrouter", "NI=WALL", "ad1=300", "ad2=700")
    {
        Manager = Open("xbee0");
        OtherHost = Open("xbee1");
    }

    public XBeeStandIn.Node Node(string name) { return Network.Nodes.First(n => n.Spec.Settings.ContainsKey("NI") ? n.Spec.Settings["NI"] == name : n.Identifier == name); }
}

public class RemoteTests : IClassFixture<RemoteNetwork>
{
    readonly RemoteNetwork net;
    public RemoteTests(RemoteNetwork net) { this.net = net; }

    [Fact]
    public void RemoteSettingIsSetAndReadBack()
    {
        XBeeDevice router = new XBeeDevice(net.Manager, net.Node("ROUTER1").Address64);
        Assert.True(router.NodeIdentifier("KITCHEN"));
        Assert.Equal("KITCHEN", router.NodeIdentifier());
        Assert.True(router.IOSampleRate(1500));
        Assert.Equal(1500, router.IOSampleRate());
        ulong host = net.Node("XBEE0").Address64;
        Assert.True(router.DestinationAddress(host));
        Assert.Equal(host, router.DestinationAddress());
        // A node that is no XBee sensor refuses 1S.
        Assert.Throws<NotSupportedException>(() => router.XBeeSensorSample());
    }

    [Fact]
    public void TransmitReachesTheNodeAndItsPacketsReachOnlyItsDevice()
    {
        XBeeStandIn.RemoteNode node = (XBeeStandIn.RemoteNode)net.Node("ROUTER1");
        XBeeDevice router = new XBeeDevice(net.Manager, node.Address64);
        Assert.Equal(DeliveryEnum.Success, router.Transmit("to the router").DeliveryStatus);
        lock (node.Received)
            Assert.Equal("to the router", Encoding.ASCII.GetString(node.Received.Last().Data));

        // Data from the other radio's host is raised by its device object only.
        XBeeDevice other = new XBeeDevice(net.Manager, net.Node("XBEE1").Address64);
        string got = null, wrong = null;
        other.ReceivePacket += (d, sep, dep, c, p, o, data) => got = Encoding.ASCII.GetString(data);
        router.ReceivePacket += (d, sep, dep, c, p, o, data) => wrong = Encoding.ASCII.GetString(data);
        // A device call on the other host puts its destination back to the coordinator (xbee0), its default.
        new XBeeDevice(net.OtherHost, node.Address64).NodeIdentifier();
        net.OtherHost.Transmit("from xbee1");
        Radios.WaitFor(() => got != null, 2000);
        Assert.Equal("from xbee1", got);
        Assert.Null(wrong);
    }

    [Fact]
    public void SensorStartGivesReadingsOfItsInputsAndStopEndsThem()
    {
        XBeeStandIn.Node node = net.Node("SENSOR");
        XBeeSensor sensor = new XBeeSensor(net.Manager, node.Address64, 400);
        Assert.True(sensor.Start());
        Radios.WaitFor(() => sensor.LowBattery.TimeStamp != null, 2000);
        Assert.Equal(512f, sensor.Light.Value);
        Assert.Equal(21.0f, sensor.Temperature.Value);
        Assert.Equal(79.32, sensor.Humidity.Value, 2);
        Assert.False(sensor.LowBattery.Value);

        Assert.True(sensor.Stop());
        Thread.Sleep(100);
        DateTime? last = sensor.LowBattery.TimeStamp;
        Thread.Sleep(1000);
        Assert.Equal(last, sensor.LowBattery.TimeStamp);

        // Start watches the battery input (IC): its change is sampled at once, sampling stopped or not.
        lock (node.Inputs)
            node.Inputs["dio11"] = "0";
        Radios.WaitFor(() => sensor.LowBattery.Value, 1000);
    }

    [Fact]
    public void HumidityPresentSwitchesTheHumidityChannel()
    {
        XBeeSensor sensor = new XBeeSensor(net.Manager, net.Node("DRY").Address64);
        Assert.True(sensor.HumidityPresent(true));
        Assert.Equal(0x0003000Du, sensor.DeviceTypeIdentifier());
        Assert.Equal(AD3DIO3Enum.Analog_Input, sensor.AD3DIO3Configuration());
    }

    [Fact]
    public void WallRouterStartGivesLightAndTemperature()
    {
        XBeeWallRouter wall = new XBeeWallRouter(net.Manager, net.Node("WALL").Address64, 300);
        int others = 0;
        new XBeeDevice(net.Manager, net.Node("DRY").Address64).IOSample += (d, o, n, dm, am, ds, a) => others++;
        Assert.True(wall.Start());
        Radios.WaitFor(() => wall.Temperature.TimeStamp != null, 2000);
        Assert.Equal(300f, wall.Light.Value);
        Assert.Equal(16.0f, wall.Temperature.Value);
        Assert.True(wall.Stop());
        Assert.Equal(0, others);
    }
}
