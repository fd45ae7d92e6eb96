// Stand-in for XBee radio hardware, not the real thing: API frame building and the RF packet passed between nodes.
using System.IO;

namespace XBeeStandIn
{
    public static class Frames
    {
        /* 7E, length, frame data, checksum; with escaping every byte after the 7E in {7E,7D,11,13} becomes 7D, b^20. */
        public static byte[] Build(byte[] data, bool escaped)
        {
            MemoryStream m = new MemoryStream();
            m.WriteByte(0x7E);
            byte sum = 0;
            foreach (byte b in data)
                sum += b;
            byte[] body = new byte[data.Length + 3];
            body[0] = (byte)(data.Length >> 8);
            body[1] = (byte)data.Length;
            data.CopyTo(body, 2);
            body[body.Length - 1] = (byte)(0xFF - sum);
            foreach (byte b in body)
            {
                if (escaped && (b == 0x7E || b == 0x7D || b == 0x11 || b == 0x13))
                {
                    m.WriteByte(0x7D);
                    m.WriteByte((byte)(b ^ 0x20));
                }
                else
                    m.WriteByte(b);
            }
            return m.ToArray();
        }

        public static void Put(byte[] buf, int at, ulong value, int width)
        {
            for (int i = 0; i < width; i++)
                buf[at + i] = (byte)(value >> (8 * (width - 1 - i)));
        }

        public static ulong Get(byte[] buf, int at, int width)
        {
            ulong v = 0;
            for (int i = 0; i < width; i++)
                v = (v << 8) | buf[at + i];
            return v;
        }
    }

    /* Data sent over the air from one node to another. */
    public class RfPacket
    {
        public Node Source;
        public byte SourceEndpoint = 0xE8, DestinationEndpoint = 0xE8;
        public ushort Cluster = 0x0011, Profile = 0xC105;
        public byte Options;       // receive options: 0x01 acknowledged, 0x02 broadcast
        public byte[] Data;
        public ushort[] Route;     // source route hops (closest to the destination first), null when direct
    }
}
