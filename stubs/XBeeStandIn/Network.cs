// Stand-in for XBee radio hardware, not the real thing: the emulated ZigBee network (node list, delivery between nodes).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace XBeeStandIn
{
    public partial class Network
    {
        public readonly List<Node> Nodes = new List<Node>();

        /* Builds and starts the nodes of a command line (see Program.Usage). */
        public static Network Start(string[] args)
        {
            Dictionary<Type, KindAttribute> kinds = typeof(Network).Assembly.GetTypes().Where(t => t.GetCustomAttribute<KindAttribute>() != null)
                .ToDictionary(t => t, t => t.GetCustomAttribute<KindAttribute>());
            Network network = new Network();
            foreach (NodeSpec spec in NodeSpec.Parse(args, kinds.Values.Select(k => k.Name).ToList()))
            {
                // The kind whose flag is given wins over the plain one, e.g. "--module PATH --transparent".
                Type type = kinds.Where(k => k.Value.Name == spec.Kind && (k.Value.Flag == null || spec.Flags.Contains(k.Value.Flag)))
                    .OrderBy(k => k.Value.Flag == null).First().Key;
                try
                {
                    network.Nodes.Add((Node)Activator.CreateInstance(type, network, spec, network.Nodes.Count));
                }
                catch (TargetInvocationException e)
                {
                    throw e.InnerException;
                }
            }
            try
            {
                foreach (Node node in network.Nodes)
                    node.Start();
            }
            catch
            {
                network.Stop();
                throw;
            }
            return network;
        }

        public void Stop()
        {
            foreach (Node node in Nodes)
                node.Stop();
        }

        /* The node a 64-bit address (0 = the coordinator, all ones = by 16-bit address) names, or null. */
        public Node Find(ulong dest64, ushort dest16)
        {
            return Nodes.FirstOrDefault(n => dest64 == 0xFFFFFFFFFFFFFFFFUL ? n.Address16 == dest16 : dest64 == 0 ? n.Index == 0 : n.Address64 == dest64);
        }

        /* Delivers RF data as a transmit request addressed it. Returns the 0x8B fields: 16-bit address and delivery status. */
        public ushort Transmit(RfPacket packet, ulong dest64, ushort dest16, out byte deliveryStatus)
        {
            deliveryStatus = 0x00;
            if (dest64 == 0xFFFF)
            {
                packet.Options = 0x02;
                foreach (Node n in Nodes.Where(n => n != packet.Source).ToList())
                    n.ReceiveData(packet);
                return 0xFFFE;
            }
            Node to = Find(dest64, dest16);
            if (to != null && Serve(to, packet))   // loopback, firmware update (Network.Services.cs)
                return to.Address16;
            deliveryStatus = (byte)(to == null ? 0x24 : to == packet.Source ? 0x23   // address not found, self-addressed
                : packet.Data.Length > (int)Frames.Get(packet.Source.Values["NP"], 0, 2) ? 0x74   // data too large
                : packet.Route != null && packet.Route.Any(hop => Find(0xFFFFFFFFFFFFFFFFUL, hop) == null) ? 0x21 : 0x00);   // a source route hop does not answer
            if (deliveryStatus != 0x00)
                return 0xFFFD;
            packet.Options = 0x01;
            to.ReceiveData(packet);
            return to.Address16;
        }
    }
}
