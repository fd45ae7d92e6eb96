// Stand-in for XBee radio hardware, not the real thing: one radio of the emulated network (addresses, AT registers).
using System;
using System.Collections.Generic;
using System.Text;

namespace XBeeStandIn
{
    public class AtResult
    {
        public const byte Ok = 0, Error = 1, InvalidCommand = 2, InvalidParameter = 3;
        public byte Status;
        public byte[] Data = new byte[0];
        public AtResult(byte status) { Status = status; }
        public AtResult(byte[] data) { Data = data; }
    }

    /* A node; LocalModule adds a serial link, remote-only kinds (router, sensor...) subclass it and override ReceiveData. */
    public partial class Node
    {
        public readonly Network Network;
        public readonly NodeSpec Spec;
        public readonly int Index;
        public readonly ulong Address64;
        public readonly Dictionary<string, byte[]> Values = new Dictionary<string, byte[]>();
        private readonly Dictionary<string, byte[]> pending = new Dictionary<string, byte[]>();   // 0x09 sets held until AC

        public Node(Network network, NodeSpec spec, int index, string defaultName)
        {
            Network = network;
            Spec = spec;
            Index = index;
            Address64 = 0x0013A20040A00000UL + (ulong)(index + 1);
            foreach (Register r in Registers.Table.Values)
                Values[r.Name] = r.Width == 0 ? Encoding.ASCII.GetBytes(r.Default) : Registers.Hex(r.Default);
            Values["SH"] = Registers.Hex((Address64 >> 32).ToString("X8"));
            Values["SL"] = Registers.Hex((Address64 & 0xFFFFFFFF).ToString("X8"));
            Values["MY"] = Registers.Hex(Address16.ToString("X4"));
            Values["NI"] = Encoding.ASCII.GetBytes(defaultName);
            foreach (KeyValuePair<string, string> s in spec.Settings)
                if (!Registers.Table.ContainsKey(s.Key))
                    Inputs[s.Key] = s.Value;
                else
                    Values[s.Key] = Registers.Table[s.Key].Width == 0 ? Encoding.ASCII.GetBytes(s.Value) : Fit(Registers.Hex(s.Value), Registers.Table[s.Key].Width);
        }

        /* The first node is the coordinator (16-bit address 0000), the others routers. */
        public virtual ushort Address16 { get { return (ushort)(Index == 0 ? 0 : 0x7A00 + Index); } }
        public virtual byte DeviceType { get { return (byte)(Index == 0 ? 0 : Value("SM") == 0 ? 1 : 2); } }
        public string Identifier { get { return Encoding.ASCII.GetString(Values["NI"]); } }
        public byte Value(string reg) { byte[] v = Values[reg]; return v[v.Length - 1]; }
        /* The 64-bit address DH/DL name (where data, samples and passed-on updates go). */
        public ulong Destination { get { return Frames.Get(Values["DH"], 0, 4) << 32 | Frames.Get(Values["DL"], 0, 4); } }

        public virtual string Describe()
        {
            return string.Format("{0} {1:X16} MY {2:X4} NI {3}", Spec.Kind, Address64, Address16, Identifier);
        }

        /* Every AT command, local (0x08/0x09) or remote (0x17): apply=false holds a set until AC. ND is NodeDiscover. */
        public virtual AtResult AtCommand(string cmd, byte[] param, bool apply)
        {
            if (cmd == "AC")
            {
                foreach (KeyValuePair<string, byte[]> p in pending)
                    Values[p.Key] = p.Value;
                pending.Clear();
                return new AtResult(AtResult.Ok);
            }
            if (cmd == "IS" || cmd == "%V")
                return Measure(cmd);
            if (cmd == "%P")
                return InvokeBootloader(param);
            AtResult done = Execute(cmd, param);
            if (done != null)
                return done;
            Register r;
            if (!Registers.Table.TryGetValue(cmd, out r))
                return new AtResult(AtResult.InvalidCommand);
            if (param.Length == 0)
                return new AtResult(Values[cmd]);
            if (!r.Allows(param))
                return new AtResult(AtResult.InvalidParameter);
            byte[] value = r.Width == 0 ? param : Fit(param, r.Width);
            if (apply)
                Values[cmd] = value;
            else
                pending[cmd] = value;
            return new AtResult(AtResult.Ok);
        }

        /* ND data of every answering node (this one first when its NO has bit 0x02); name = NI filter or empty. */
        public List<byte[]> NodeDiscover(byte[] name)
        {
            List<byte[]> records = new List<byte[]>();
            string filter = Encoding.ASCII.GetString(name);
            foreach (Node n in Network.Nodes)
                if ((n != this || (Value("NO") & 0x02) != 0 || filter != "") && (filter == "" || n.Identifier == filter))
                    records.Insert(n == this ? 0 : records.Count, n.DiscoveryRecord());
            return records;
        }

        /* MY, SH, SL, NI, 00, parent, device type, status, profile, manufacturer, DD when this node's NO has bit 0x01. */
        public virtual byte[] DiscoveryRecord()
        {
            List<byte> r = new List<byte>();
            r.AddRange(Values["MY"]);
            r.AddRange(Values["SH"]);
            r.AddRange(Values["SL"]);
            r.AddRange(Values["NI"]);
            r.AddRange(new byte[] { 0x00, (byte)(Parent >> 8), (byte)Parent, DeviceType, 0x00, 0xC1, 0x05, 0x10, 0x1E });
            if ((Value("NO") & 0x01) != 0)
                r.AddRange(Values["DD"]);
            return r.ToArray();
        }

        /* RF data arriving from another node. A plain node has no host, so it drops it. */
        public virtual void ReceiveData(RfPacket packet)
        {
        }

        public virtual void Start() { StartSampling(); }
        public virtual void Stop() { StopSampling(); }

        static byte[] Fit(byte[] value, int width)
        {
            byte[] v = new byte[width];
            Array.Copy(value, Math.Max(0, value.Length - width), v, Math.Max(0, width - value.Length), Math.Min(width, value.Length));
            return v;
        }
    }
}
