using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Fentetor.ZigBee;
using Xunit;

/* Three stand-in radios: xbee0 the coordinator (C), xbee1 a router (R) with a host each, xbee2 a router with none. */
public class RadioFixture : Radios
{
    public readonly XBeeDeviceManager C, R;

    public RadioFixture() : base("--module", "xbee0", "ad2=300", "--module", "xbee1", "dio0=1", "ad1=512", "--module", "xbee2")
    {
        C = Open("xbee0");
        R = Open("xbee1");
    }
}

public class ManagerTests : IClassFixture<RadioFixture>
{
    const ulong C64 = 0x0013A20040A00001, R64 = 0x0013A20040A00002, X64 = 0x0013A20040A00003;
    readonly RadioFixture net;
    readonly XBeeDeviceManager C, R;

    public ManagerTests(RadioFixture f) { net = f; C = f.C; R = f.R; }

    [Fact]
    public void SettingsReadBackWhatWasSetAndComputedOnesFollowTheModule()
    {
        // Pins, sampling and I/O.
        Assert.True(R.AD0DIO0Configuration(AD0DIO0Enum.Digital_Input));
        Assert.True(R.AD1DIO1Configuration(AD1DIO1Enum.Analog_Input));
        Assert.True(R.DIO7Configuration(DIO7Enum.RS485_High));
        Assert.Equal(DIO7Enum.RS485_High, R.DIO7Configuration());
        Samples s = R.ForceSample();
        Assert.Equal((ushort?)0x0001, s.DigitalMask);
        Assert.Equal((ushort?)0x0001, s.DigitalSamples);
        Assert.Equal((byte?)0x02, s.AnalogMask);
        Assert.Equal(new ushort[] { 512 }, s.AnalogSamples);
        Assert.True(R.PWM0Configuration(PWM0Enum.Digital_Output_Low) && R.AD2DIO2Configuration(AD2DIO2Enum.Digital_Output_High)
            && R.AD3DIO3Configuration(AD3DIO3Enum.Disabled) && R.DIO4Configuration(DIO4Enum.Digital_Input) && R.DIO5Configuration(DIO5Enum.Disabled)
            && R.DIO6Configuration(DIO6Enum.RTS_Flow_Control) && R.DIO11Configuration(DIO11Enum.Digital_Output_High) && R.DIO12Configuration(DIO12Enum.Digital_Input_Monitored));
        Assert.Equal(new object[] { PWM0Enum.Digital_Output_Low, AD2DIO2Enum.Digital_Output_High, AD3DIO3Enum.Disabled, DIO4Enum.Digital_Input, DIO5Enum.Disabled,
            DIO6Enum.RTS_Flow_Control, DIO11Enum.Digital_Output_High, DIO12Enum.Digital_Input_Monitored, AD0DIO0Enum.Digital_Input, AD1DIO1Enum.Analog_Input },
            new object[] { R.PWM0Configuration(), R.AD2DIO2Configuration(), R.AD3DIO3Configuration(), R.DIO4Configuration(), R.DIO5Configuration(),
            R.DIO6Configuration(), R.DIO11Configuration(), R.DIO12Configuration(), R.AD0DIO0Configuration(), R.AD1DIO1Configuration() });
        Assert.True(R.IOSampleRate(0x0032) && R.IOSampleRate(0));
        Assert.Equal(0, R.IOSampleRate());
        Assert.True(R.IODigitalChangeDetection(0x0018));
        Assert.Equal(0x0018, R.IODigitalChangeDetection());
        Assert.True(R.AssociateLEDBlinkTime(250));
        Assert.Equal(250, R.AssociateLEDBlinkTime());
        Assert.True(R.RSSIPWMTimer(1000));
        Assert.Equal(1000, R.RSSIPWMTimer());
        Assert.True(R.PullUpResistor(0x0ABC));
        Assert.Equal(0x0ABC, R.PullUpResistor());
        Assert.True(R.SupplyVoltageThreshold(0x0900));
        Assert.Equal(0x0900, R.SupplyVoltageThreshold());
        Assert.Equal(3299, R.SupplyVoltage());
        Assert.True(R.InterfaceDataRate(XBeeDeviceManager.BaudRateEnum._9600));
        Assert.Equal(XBeeDeviceManager.ParityEnum.None, R.SerialParity());
        Assert.Equal(XBeeDeviceManager.APIModeEnum.Enabled, R.APIMode());
        // Network, security and RF.
        Assert.True(R.ScanChannels(0x00FF));
        Assert.Equal(0x00FF, R.ScanChannels());
        Assert.True(R.ScanDuration(ScanTimesEnum._61_44ms));
        Assert.Equal(ScanTimesEnum._61_44ms, R.ScanDuration());
        Assert.True(R.ZigBeeStackProfile(2) && R.NodeJoinTime(0x3C) && R.ChannelVerification(true) && R.AggregateRoutingNotification(5));
        Assert.Equal(new object[] { (byte)2, (byte)0x3C, true, (byte)5 }, new object[] { R.ZigBeeStackProfile(), R.NodeJoinTime(), R.ChannelVerification(), R.AggregateRoutingNotification() });
        Assert.True(R.EncryptionEnable(true) && R.EncryptionOptions(2) && R.LinkKey(new byte[16]) && R.PowerLevel(2) && R.PowerMode(false));
        Assert.Equal(new object[] { true, (byte)2, (byte)2, false }, new object[] { R.EncryptionEnable(), R.EncryptionOptions(), R.PowerLevel(), R.PowerMode() });
        Assert.True(R.ClearSignalStrength());
        Assert.Equal(0, R.ReceivedSignalStrength());
        Assert.True(R.MaxUnicastHops(300) && R.ExtendedPANID(0x1234567890ABCDEF));
        Assert.Equal(300, R.MaxUnicastHops());
        Assert.Equal(0x1234567890ABCDEFUL, R.ExtendedPANID());
        Assert.Equal(AssociationIndicationsEnum.Successful_completion, R.AssociationIndication());
        Assert.Equal(new object[] { (ushort)0x21A7, (byte)0x0C, (ushort)84, (ushort)0x7A01, (ushort)0xFFFE, (byte)12, R64 },
            new object[] { R.FirmwareVersion(), R.OperatingChannel(), R.MaxRFPayloadBytes(), R.NetworkAddress(), R.ParentNetworkAddress(), R.NumberOfChildren(), R.SerialNumber() });
        // Addressing and command mode settings.
        Assert.True(R.DeviceTypeIdentifier(0x00030005) && R.NodeIdentifier("ROUTER"));
        Assert.Equal(0x00030005u, R.DeviceTypeIdentifier());
        Assert.Equal("ROUTER", R.NodeIdentifier());
        Assert.True(R.NodeIdentifier("XBEE1"));
        Assert.True(R.CommandModeTimeout(5000) && R.GuardTimes(500) && R.CommandSequenceCharacter('-'));
        Assert.Equal(new object[] { (ushort)5000, (ushort)500, '-' }, new object[] { R.CommandModeTimeout(), R.GuardTimes(), R.CommandSequenceCharacter() });
        // A change queued with ApplyChangesEnable off takes effect at ApplyChanges.
        Assert.True(R.MaxBroadcastHops(5));
        R.ApplyChangesEnable = false;
        Assert.True(R.MaxBroadcastHops(7));
        Assert.Equal(5, R.MaxBroadcastHops());
        Assert.True(R.ApplyChanges());
        R.ApplyChangesEnable = true;
        Assert.Equal(7, R.MaxBroadcastHops());
    }

    [Fact]
    public void ModuleStatusesBecomeExceptionsOrFalse()
    {
        // Invalid parameter (3): outside the register's range.
        Assert.Throws<Exception>(() => R.NodeDiscoveryTimeout(500));
        Assert.Throws<Exception>(() => R.AssociateLEDBlinkTime(50));
        Assert.Throws<Exception>(() => R.ScanChannels(0));
        Assert.Throws<Exception>(() => R.NetworkReset(2));
        Assert.Throws<Exception>(() => R.CommissioningPushbutton(3));
        Assert.Throws<Exception>(() => R.NodeIdentifier(new string('N', 21)));
        Assert.Throws<NotSupportedException>(() => R.GuardTimes(0));
        Assert.False(C.SleepMode(SleepModeEnum.Cyclic_Sleep));
        // Invalid command (2): ZNet-only commands, end-device or coordinator-only ones.
        Assert.Throws<NotSupportedException>(() => R.ZigBeeApplicationLayerAddressing());
        Assert.Throws<NotSupportedException>(() => R.WriteBindingTable());
        Assert.Throws<NotSupportedException>(() => R.WakeHost());
        Assert.Throws<NotSupportedException>(() => R.SleepImmediately());
        Assert.Throws<NotSupportedException>(() => R.NetworkEncryptionKey(new byte[16]));
        Assert.True(C.NetworkEncryptionKey(new byte[16]));
        // Refused before anything is sent.
        Assert.Throws<NotSupportedException>(() => R.PANID());
        Assert.Throws<NotSupportedException>(() => R.PacketizationTimeout());
        Assert.Throws<Exception>(() => R.TimeSleep(100));
        Assert.Throws<Exception>(() => R.DestinationNode("NOSUCH"));
    }

    [Fact]
    public void WriteRestoreDefaultsAndResetsActOnTheModule()
    {
        List<ModemStatusEnum> r = new List<ModemStatusEnum>(), c = new List<ModemStatusEnum>();
        R.ModemStatus += (m, st) => { lock (r) r.Add(st); };
        C.ModemStatus += (m, st) => { lock (c) c.Add(st); };
        Assert.True(R.NodeDiscoveryTimeout(3200));
        Assert.Equal(3200, R.NodeDiscoveryTimeout());
        Assert.True(R.RestoreDefaults());
        Assert.Equal(1000, R.NodeDiscoveryTimeout());

        Assert.True(R.NodeIdentifier("SAVED") && R.Write() && R.NodeIdentifier("UNSAVED"));
        Assert.True(R.SoftwareReset());
        Assert.Equal("SAVED", R.NodeIdentifier());
        Radios.WaitFor(() => { lock (r) return r.SequenceEqual(new[] { ModemStatusEnum.Hardware_Reset, ModemStatusEnum.Associated }); }, 3000);
        Assert.True(R.NodeIdentifier("XBEE1") && R.Write());

        Assert.True(C.NetworkReset(1));
        Radios.WaitFor(() => { lock (c) return c.SequenceEqual(new[] { ModemStatusEnum.Coordinator_Started }); }, 3000);
        Radios.WaitFor(() => { lock (r) return r.Count == 3 && r[2] == ModemStatusEnum.Associated; }, 3000);
    }

    [Fact]
    public void SleepSettingsMakeAnEndDevice()
    {
        try
        {
            Assert.True(R.SleepMode(SleepModeEnum.Cyclic_Sleep));
            Assert.Equal(SleepModeEnum.Cyclic_Sleep, R.SleepMode());
            Assert.Equal(NodeTypeEnum.End_Device, R.Network[0].NodeType);
            Assert.Equal(0x0000, R.ParentNetworkAddress());
            Assert.Throws<Exception>(() => R.NumberOfChildren());
            Assert.Equal(9, C.NumberOfChildren());
            Assert.True(R.WakeHost(100) && R.TimeBeforeSleep(2000) && R.SleepImmediately());
            Assert.Equal(new ushort[] { 100, 2000 }, new[] { R.WakeHost(), R.TimeBeforeSleep() });
            Assert.True(R.TimeSleep(5000));
            Assert.Equal(new ushort[] { 0, 1, 5000 }, new[] { R.SleepOptions(), R.NumberOfSleepPeriods(), R.SleepPeriod() });
            Assert.True(R.TimeSleep(60000));   // longer than one period (28 s): 5 periods of 12 s
            Assert.Equal(new ushort[] { 6, 5, 12000 }, new[] { R.SleepOptions(), R.NumberOfSleepPeriods(), R.SleepPeriod() });
            Assert.True(R.TimeSleep(28001));   // a prime: 2 periods of 14001 ms (SP in 10 ms units)
            Assert.Equal(new ushort[] { 6, 2, 14010 }, new[] { R.SleepOptions(), R.NumberOfSleepPeriods(), R.SleepPeriod() });
            Assert.True(R.TimeSleep(1834980000));   // the longest: 65535 periods of 28 s
            Assert.Equal(new ushort[] { 6, 65535, 28000 }, new[] { R.SleepOptions(), R.NumberOfSleepPeriods(), R.SleepPeriod() });
            Assert.Throws<Exception>(() => R.SleepPeriod(100));
        }
        finally
        {
            Assert.True(R.SleepMode(SleepModeEnum.Disabled));
        }
        Assert.Equal(NodeTypeEnum.Router, R.Network[0].NodeType);
    }

    [Fact]
    public void DiscoveryFindsTheNetworkAndSetsDestinations()
    {
        // A port closed and opened again reads the answers of its new discovery; a bare port with no listener opens too.
        R.CloseSerialPort();
        R.OpenSerialPort();
        XBeeSerialPort bare = new XBeeSerialPort(net.Path("xbee2"));
        bare.OpenSerialPort();
        bare.CloseSerialPort();
        Assert.Equal(new[] { "XBEE1", "XBEE0", "XBEE2" }, R.Network.Select(n => n.Identifier).ToArray());
        Assert.Equal(new[] { R64, C64, X64 }, R.Network.Select(n => n.IEEEAddress).ToArray());
        Assert.Equal(new[] { NodeTypeEnum.Router, NodeTypeEnum.Coordinator, NodeTypeEnum.Router }, R.Network.Select(n => n.NodeType).ToArray());
        Node x = R.NodeDiscover("XBEE2");
        Assert.Equal(X64, x.IEEEAddress);
        Assert.Equal(0x7A02, x.NetworkAddress);

        Assert.True(R.DestinationNode("XBEE2"));
        Assert.Equal(X64, R.DestinationAddress());
        Assert.True(R.DestinationAddress(0));
        Assert.Equal(0UL, R.DestinationAddress());

        Assert.True(C.NodeIdentifier("COORD"));
        R.RefreshNetwork();
        Assert.Equal("COORD", R.Network[1].Identifier);
        Assert.True(C.NodeIdentifier("XBEE0"));
        R.RefreshNetwork();
    }

    [Fact]
    public void TransmitEveryWayWithItsStatus()
    {
        List<byte> got = new List<byte>();
        XBeeDeviceManager.ReceivePacketEventHandler h = (m, data) => { lock (got) got.AddRange(data); };
        C.ReceivePacket += h;
        try
        {
            Assert.True(R.DestinationAddress(0));
            TransmitStatus s = R.Transmit("hi");
            Assert.Equal(DeliveryEnum.Success, s.DeliveryStatus);
            Assert.Equal((ushort?)0x0000, s.NetworkAddress);
            R.Transmit((byte)7);
            R.Transmit((ushort)0x0102);
            R.Transmit(0x0102030405060708UL);
            byte[] big = Enumerable.Range(0, 150).Select(i => (byte)i).ToArray();
            Assert.Equal(DeliveryEnum.Success, R.Transmit(big).DeliveryStatus);
            byte[] expected = Encoding.ASCII.GetBytes("hi").Concat(new byte[] { 7, 1, 2, 1, 2, 3, 4, 5, 6, 7, 8 }).Concat(big).ToArray();
            Radios.WaitFor(() => { lock (got) return got.Count == expected.Length; }, 3000);
            Assert.Equal(expected, got.ToArray());

            // Broadcast: no status is awaited; the coordinator gets it.
            got.Clear();
            Assert.True(R.DestinationAddress(0xFFFF));
            Assert.Null(R.Transmit("all").DeliveryStatus);
            Radios.WaitFor(() => { lock (got) return Encoding.ASCII.GetString(got.ToArray()) == "all"; }, 3000);

            Assert.True(R.DestinationAddress(R64));
            Assert.Equal(DeliveryEnum.Self_Addressed, R.Transmit("me").DeliveryStatus);

            // Explicit addressing: endpoints, cluster and profile reach the receiver (AO=1).
            object[] fields = null;
            XBeeDevice from = new XBeeDevice(C, R64);
            from.ReceivePacket += (d, se, de, cl, pr, o, data) => fields = new object[] { se, de, cl, pr, Encoding.ASCII.GetString(data) };
            Assert.True(C.APIOptions(true) && R.DestinationAddress(0));
            R.ExplicitAddressingEnable = true;
            Assert.True(R.SourceEndpoint(0x10) && R.DestinationEndpoint(0x20) && R.ClusterIdentifier(0x0030) && R.ProfileIdentifier(0x1234));
            Assert.Equal(DeliveryEnum.Success, R.Transmit("ex").DeliveryStatus);
            Radios.WaitFor(() => fields != null, 3000);
            Assert.Equal(new object[] { (byte)0x10, (byte)0x20, (ushort)0x0030, (ushort)0x1234, "ex" }, fields);
        }
        finally
        {
            C.ReceivePacket -= h;
            R.ExplicitAddressingEnable = false;
            C.APIOptions(false);
        }
    }

    [Fact]
    public void SourceRouteCarriesDataAndTheReceiverGetsARouteRecord()
    {
        ushort[] hops = null;
        bool managerRecord = false;
        XBeeDevice from = new XBeeDevice(C, R64);
        from.RouteRecord += (d, o, n, a) => hops = a;
        C.RouteRecord += (m, o, n, a) => managerRecord = true;
        Assert.True(R.DestinationAddress(0));
        try
        {
            R.CreateSourceRoute(new ushort[] { 0x7A02 });
            Assert.Equal(DeliveryEnum.Success, R.Transmit("routed").DeliveryStatus);
            Radios.WaitFor(() => hops != null, 3000);
            Assert.Equal(new ushort[] { 0x7A02 }, hops);
            Assert.False(managerRecord);   // the manager's own event passes only records whose source is its module
            R.CreateSourceRoute(new ushort[] { 0x7A55 });
            Assert.Equal(DeliveryEnum.Network_ACK_Failure, R.Transmit("lost").DeliveryStatus);
        }
        finally
        {
            R.CreateSourceRoute(new ushort[0]);
        }
    }

    [Fact]
    public void NodeIdentificationAndOwnIOSamplesReachSubscribers()
    {
        object[] ident = null;
        C.NodeIdentification += (m, o, a64, a16, ni, parent, type, ev, profile, mfr, dd) => ident = new object[] { a64, a16, ni, type, ev };
        Assert.True(R.CommissioningPushbutton(1));
        Radios.WaitFor(() => ident != null, 3000);
        Assert.Equal(new object[] { R64, (ushort)0x7A01, "XBEE1", NodeTypeEnum.Router, SourceEventEnum.Push_Button_Event }, ident);

        // The coordinator's DH/DL (0) name itself: its own samples come to its host at the IR rate.
        ushort[] analog = null;
        C.IOSample += (m, o, n, dmask, amask, dsamples, asamples) => analog = asamples;
        Assert.True(C.AD2DIO2Configuration(AD2DIO2Enum.Analog_Input) && C.IOSampleRate(100));
        try
        {
            Radios.WaitFor(() => analog != null, 3000);
            Assert.Equal(new ushort[] { 300 }, analog);
        }
        finally
        {
            C.IOSampleRate(0);
        }
    }
}
