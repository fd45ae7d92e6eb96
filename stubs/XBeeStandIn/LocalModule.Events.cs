// Stand-in for XBee radio hardware, not the real thing: frames a local module sends its host unasked (0x8A modem status,
// 0x95 node identification, 0xA1 route record) and the source routes it keeps (0x21).
using System.Collections.Generic;
using System.Linq;

namespace XBeeStandIn
{
    public partial class LocalModule
    {
        private readonly Dictionary<Node, ushort[]> routes = new Dictionary<Node, ushort[]>();

        public override void ModemStatus(byte status)
        {
            SendFrame(new byte[] { 0x8A, status });
        }

        /* 0x95 [95, sender64, sender16, options 02 (broadcast), MY, 64-bit, NI, 00, parent, type, source event, profile, manufacturer, DD?]. */
        public override void ReceiveIdentification(Node from, byte[] record)
        {
            SendFrom(0x95, from, 0x02, record);
        }

        /* 0x21 [21, fid 0, dest64, dest16, options, count, hops(2 each), closest to the destination first]: no reply; later
           transmissions to that node go along these hops. */
        [FrameType(0x21)]
        void OnCreateSourceRoute(byte[] f)
        {
            Node to = f.Length < 14 ? null : Network.Find(Frames.Get(f, 2, 8), (ushort)Frames.Get(f, 10, 2));
            if (to != null)
                routes[to] = Enumerable.Range(0, (f.Length - 14) / 2).Select(i => (ushort)Frames.Get(f, 14 + 2 * i, 2)).ToArray();
        }

        ushort[] RouteTo(ulong dest64, ushort dest16)
        {
            ushort[] hops;
            Node to = Network.Find(dest64, dest16);
            return to != null && routes.TryGetValue(to, out hops) ? hops : null;
        }

        /* Data that came over intermediate hops is announced first by 0xA1 [A1, src64, src16, options, count, hops]. */
        void SendRouteRecord(RfPacket p)
        {
            if (p.Route == null || p.Route.Length == 0)
                return;
            byte[] hops = new byte[1 + 2 * p.Route.Length];
            hops[0] = (byte)p.Route.Length;
            for (int i = 0; i < p.Route.Length; i++)
                Frames.Put(hops, 1 + 2 * i, p.Route[i], 2);
            SendFrom(0xA1, p.Source, p.Options, hops);
        }
    }
}
