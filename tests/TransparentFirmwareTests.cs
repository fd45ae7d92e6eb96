using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Fentetor.ZigBee;
using Xunit;

/* Transparent mode, the loopback and firmware updates, each through the manager against the XBee stand-in. */
public class TransparentFirmwareTests
{
    [Fact]
    public void TransparentModuleOpensAndTakesSettingsAndData()
    {
        using (Radios radios = new Radios("--module", "x0", "--module", "x1", "--transparent"))
        {
            XBeeDeviceManager peer = radios.Open("x0");
            List<string> received = new List<string>();
            peer.ReceivePacket += (s, data) => { lock (received) received.Add(Encoding.ASCII.GetString(data)); };

            // The API probe gets no answer, so the open falls back to "+++" and AT text lines (ATVR, ATSH, ATND...).
            XBeeDeviceManager radio = radios.Open("x1");
            Assert.Equal(new[] { "X1", "X0" }, radio.Network.Select(n => n.Identifier));
            Assert.Equal("X1", radio.NodeIdentifier());
            Assert.True(radio.NodeIdentifier("TRANSPARENT"));
            Assert.Equal("TRANSPARENT", radio.NodeIdentifier());
            Assert.True(radio.DestinationAddress(radio.Network[1].IEEEAddress));
            Assert.Equal(radio.Network[1].IEEEAddress, radio.DestinationAddress());
            Assert.True(radio.ExitCommandMode());

            radio.Transmit("hello");
            Radios.WaitFor(() => { lock (received) return received.Contains("hello"); }, 2000);

            // Data sent to the transparent radio reaches its host too; it comes with no sender address.
            string got = "";
            radio.ReceivePacket += (s, data) => { lock (received) got += Encoding.ASCII.GetString(data); };
            Assert.True(peer.DestinationAddress(radio.Network[0].IEEEAddress));
            peer.Transmit("to transparent");
            Radios.WaitFor(() => { lock (received) return got == "to transparent"; }, 2000);
        }
    }

    [Fact]
    public void LoopbackClusterEchoesOnCluster11()
    {
        using (Radios radios = new Radios("--module", "x0", "--module", "x1"))
        {
            XBeeDeviceManager radio = radios.Open("x0");
            Assert.True(radio.APIOptions(true));
            radio.ExplicitAddressingEnable = true;
            XBeeDevice peer = new XBeeDevice(radio, radio.Network[1].IEEEAddress);
            peer.ClusterIdentifier(0x12);
            ushort? cluster = null;
            string echo = null;
            peer.ReceivePacket += (s, srcEP, dstEP, clusterId, profile, options, data) => { cluster = clusterId; echo = Encoding.ASCII.GetString(data); };

            Assert.Equal(DeliveryEnum.Success, peer.Transmit("ping").DeliveryStatus);
            Radios.WaitFor(() => echo != null, 2000);
            Assert.Equal("ping", echo);
            Assert.Equal((ushort)0x11, cluster);
        }
    }

    [Fact]
    public void FirmwareUpdateSeriallyAndOverTheAir()
    {
        using (Radios radios = new Radios("--module", "x0", "--module", "x1"))
        {
            byte[] image = new byte[300];
            new Random(7).NextBytes(image);
            string file = radios.Path("image.ebl");
            File.WriteAllBytes(file, image);
            XBeeDeviceManager radio = radios.Open("x0");

            // Serially: %P, the bootloader's menu, XMODEM-CRC blocks of 128 (tail padded with FF), then API mode again.
            Assert.True(radio.FirmwareUpdate(file));
            Assert.Equal(image.Concat(Enumerable.Repeat((byte)0xFF, 84)), radios.Network.Nodes[0].Image);
            Assert.Equal("X0", radio.NodeIdentifier());
            File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();   // the update closed the image

            // Over the air: loopbacks, remote %P, blocks of 64 on cluster 0x71FE answered by 0xA0.
            Assert.True(new XBeeDevice(radio, radio.Network[1].IEEEAddress).FirmwareUpdate(file));
            Assert.Equal(image.Concat(Enumerable.Repeat((byte)0xFF, 20)), radios.Network.Nodes[1].Image);
            File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
        }
    }
}
