using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Fentetor.ZigBee;
using Xunit;

/* Transparent mode, the loopback and firmware updates, each through the manager against the XBee stand-in. */
public class TransparentFirmwareTests
{
    static void WithRadios(string[] nodes, Action<string, XBeeStandIn.Network, List<XBeeDeviceManager>> run)
    {
        string dir = Path.Combine(Path.GetTempPath(), "xbee-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        XBeeStandIn.Network radios = XBeeStandIn.Network.Start(nodes.Select(a => a.StartsWith("x") ? Path.Combine(dir, a) : a).ToArray());
        List<XBeeDeviceManager> managers = new List<XBeeDeviceManager>();
        try
        {
            run(dir, radios, managers);
        }
        finally
        {
            foreach (XBeeDeviceManager m in managers)
                m.CloseSerialPort();
            radios.Stop();
            Directory.Delete(dir, true);
        }
    }

    static XBeeDeviceManager Open(string dir, string name, List<XBeeDeviceManager> managers)
    {
        XBeeDeviceManager m = new XBeeDeviceManager(Path.Combine(dir, name));
        managers.Add(m);
        m.OpenSerialPort();
        return m;
    }

    static void WaitFor(Func<bool> done)
    {
        for (int i = 0; i < 40 && !done(); i++)
            Thread.Sleep(50);
        Assert.True(done());
    }

    [Fact]
    public void TransparentModuleOpensAndTakesSettingsAndData()
    {
        WithRadios(new[] { "--module", "x0", "--module", "x1", "--transparent" }, (dir, radios, managers) =>
        {
            XBeeDeviceManager peer = Open(dir, "x0", managers);
            List<string> received = new List<string>();
            peer.ReceivePacket += (s, data) => { lock (received) received.Add(Encoding.ASCII.GetString(data)); };

            // The API probe gets no answer, so the open falls back to "+++" and AT text lines (ATVR, ATSH, ATND...).
            XBeeDeviceManager radio = Open(dir, "x1", managers);
            Assert.Equal(new[] { "X1", "X0" }, radio.Network.Select(n => n.Identifier));
            Assert.Equal("X1", radio.NodeIdentifier());
            Assert.True(radio.NodeIdentifier("TRANSPARENT"));
            Assert.Equal("TRANSPARENT", radio.NodeIdentifier());
            Assert.True(radio.DestinationAddress(radio.Network[1].IEEEAddress));
            Assert.Equal(radio.Network[1].IEEEAddress, radio.DestinationAddress());
            Assert.True(radio.ExitCommandMode());

            radio.Transmit("hello");
            WaitFor(() => { lock (received) return received.Contains("hello"); });
        });
    }

    [Fact]
    public void LoopbackClusterEchoesOnCluster11()
    {
        WithRadios(new[] { "--module", "x0", "--module", "x1" }, (dir, radios, managers) =>
        {
            XBeeDeviceManager radio = Open(dir, "x0", managers);
            Assert.True(radio.APIOptions(true));
            radio.ExplicitAddressingEnable = true;
            XBeeDevice peer = new XBeeDevice(radio, radio.Network[1].IEEEAddress);
            peer.ClusterIdentifier(0x12);
            ushort? cluster = null;
            string echo = null;
            peer.ReceivePacket += (s, srcEP, dstEP, clusterId, profile, options, data) => { cluster = clusterId; echo = Encoding.ASCII.GetString(data); };

            Assert.Equal(DeliveryEnum.Success, peer.Transmit("ping").DeliveryStatus);
            WaitFor(() => echo != null);
            Assert.Equal("ping", echo);
            Assert.Equal((ushort)0x11, cluster);
        });
    }

    [Fact]
    public void FirmwareUpdateSeriallyAndOverTheAir()
    {
        WithRadios(new[] { "--module", "x0", "--module", "x1" }, (dir, radios, managers) =>
        {
            byte[] image = new byte[300];
            new Random(7).NextBytes(image);
            string file = Path.Combine(dir, "image.ebl");
            File.WriteAllBytes(file, image);
            XBeeDeviceManager radio = Open(dir, "x0", managers);

            // Serially: %P, the bootloader's menu, XMODEM-CRC blocks of 128 (tail padded with FF), then API mode again.
            Assert.True(radio.FirmwareUpdate(file));
            Assert.Equal(image.Concat(Enumerable.Repeat((byte)0xFF, 84)), radios.Nodes[0].Image);
            Assert.Equal("X0", radio.NodeIdentifier());

            // Over the air: loopbacks, remote %P, blocks of 64 on cluster 0x71FE answered by 0xA0.
            Assert.True(new XBeeDevice(radio, radio.Network[1].IEEEAddress).FirmwareUpdate(file));
            Assert.Equal(image.Concat(Enumerable.Repeat((byte)0xFF, 20)), radios.Nodes[1].Image);
        });
    }
}
