// Stand-in for XBee radio hardware, not the real thing: remote-only nodes (no host): a plain router, a sensor, a wall router.
using System;
using System.Collections.Generic;

namespace XBeeStandIn
{
    /* "--router [NI=TEXT] [REG=HEX] [adN=RAW dioN=0|1 ...]": a router with no host. RF data sent to it is kept in
       Received and logged, so what reached it can be seen. */
    [Kind("router")]
    public class RemoteNode : Node
    {
        public readonly List<RfPacket> Received = new List<RfPacket>();

        public RemoteNode(Network network, NodeSpec spec, int index)
            : base(network, spec, index, spec.Kind.ToUpperInvariant() + index)
        {
        }

        public override void ReceiveData(RfPacket packet)
        {
            lock (Received)
                Received.Add(packet);
            Console.WriteLine("{0} <- {1} byte(s) from {2:X16}: {3}", Identifier, packet.Data.Length, packet.Source.Address64, BitConverter.ToString(packet.Data));
        }
    }

    /* "--sensor": an end device with light (AD1), temperature (AD2), humidity (AD3) and battery (DIO11) inputs, e.g.
       ad1=512 ad2=750 ad3=1000 dio11=1. Its DD low nibble says what it is: 0x0D with humidity (ad3 given), else 0x0E. */
    [Kind("sensor")]
    public class SensorNode : RemoteNode
    {
        public SensorNode(Network network, NodeSpec spec, int index)
            : base(network, spec, index)
        {
            if (!spec.Settings.ContainsKey("DD"))
                Values["DD"] = new byte[] { 0x00, 0x03, 0x00, (byte)(Inputs.ContainsKey("ad3") ? 0x0D : 0x0E) };
            if (!spec.Settings.ContainsKey("SM"))
                Values["SM"] = new byte[] { 0x04 };   // cyclic sleep, as an end device ships
        }

        public override byte DeviceType { get { return 2; } }

        /* 1S: [sensors read: 0x01 = A/D, four A/D counts AD0-AD3 (2 each), temperature (2; 0, no 1-wire sensor)]. */
        public override AtResult AtCommand(string cmd, byte[] param, bool apply)
        {
            if (cmd != "1S")
                return base.AtCommand(cmd, param, apply);
            byte[] s = new byte[11];
            s[0] = 0x01;
            for (int i = 0; i < 4; i++)
                Frames.Put(s, 1 + 2 * i, (ulong)AnalogInput(i), 2);
            return new AtResult(s);
        }
    }

    /* "--wallrouter": a router with light (AD1) and temperature (AD2) inputs, e.g. ad1=300 ad2=700. */
    [Kind("wallrouter")]
    public class WallRouter : RemoteNode
    {
        public WallRouter(Network network, NodeSpec spec, int index)
            : base(network, spec, index)
        {
        }
    }
}
