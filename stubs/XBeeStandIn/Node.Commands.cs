// Stand-in for XBee radio hardware, not the real thing: a node's AT commands that act (WR, RE, FR, NR, CB, DN, SI) or are
// computed from the network (MP, NC), its modem status and its node identification broadcasts (0x95).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace XBeeStandIn
{
    public partial class Node
    {
        private Dictionary<string, byte[]> factory, saved;   // start values (RE) and values last written (WR), taken at the first command

        /* The parent of an end device is the coordinator; a router or coordinator has none (FFFE). */
        public ushort Parent { get { return DeviceType == 2 ? Network.Nodes[0].Address16 : (ushort)0xFFFE; } }

        /* Commands that are no plain register; null lets AtCommand use the register table. */
        AtResult Execute(string cmd, byte[] param)
        {
            if (factory == null)
            {
                factory = new Dictionary<string, byte[]>(Values);
                saved = new Dictionary<string, byte[]>(Values);
            }
            int value = param.Length == 0 ? -1 : param[param.Length - 1];
            switch (cmd)
            {
                case "WR":
                    saved = new Dictionary<string, byte[]>(Values);
                    return new AtResult(AtResult.Ok);
                case "RE":
                    Load(factory);
                    return new AtResult(AtResult.Ok);
                case "FR":   // reset: unsaved changes are lost, then the module starts again and joins
                    pending.Clear();
                    Load(saved);
                    Later(() => { ModemStatus(0x00); Join(0x03); });
                    return new AtResult(AtResult.Ok);
                case "NR":   // 0: this node leaves and rejoins; 1: every node of the network does
                    if (param.Length > 1 || value > 1)
                        return new AtResult(AtResult.InvalidParameter);
                    foreach (Node n in Network.Nodes.Where(n => n == this || value == 1))
                        Later(() => n.Join(0x02));
                    return new AtResult(AtResult.Ok);
                case "CB":   // commissioning button: 1 press identifies the node, 2 allow joining, 4 restore defaults and rejoin
                    if (value == 1)
                        Later(() => Announce(0x01));
                    else if (value == 4)
                    {
                        Load(factory);
                        Later(() => Join(0x02));
                    }
                    return new AtResult(value == 1 || value == 2 || value == 4 ? AtResult.Ok : AtResult.InvalidParameter);
                case "DN":   // the named node's MY and 64-bit address; also its destination
                    string name = Encoding.ASCII.GetString(param).TrimEnd('\0');
                    Node named = Network.Nodes.FirstOrDefault(n => n.Identifier == name);
                    if (named == null || name == "")
                        return new AtResult(AtResult.Error);
                    Values["DH"] = named.Values["SH"];
                    Values["DL"] = named.Values["SL"];
                    return new AtResult(named.Values["MY"].Concat(named.Values["SH"]).Concat(named.Values["SL"]).ToArray());
                case "MP":
                    return new AtResult(new[] { (byte)(Parent >> 8), (byte)Parent });
                case "NC":   // end-device places left: 10 on the coordinator, 12 on a router
                    if (DeviceType == 2)
                        return new AtResult(AtResult.InvalidCommand);
                    return new AtResult(new[] { (byte)((Index == 0 ? 10 : 12) - Network.Nodes.Count(n => n.DeviceType == 2 && n.Parent == Address16)) });
                case "WH":   // end devices only
                    return DeviceType == 2 ? null : new AtResult(AtResult.InvalidCommand);
                case "SI":
                    return new AtResult(DeviceType == 2 ? AtResult.Ok : AtResult.InvalidCommand);
                case "NK":   // the network key is set on the coordinator
                    return Index == 0 ? null : new AtResult(AtResult.InvalidCommand);
                case "SM":   // the coordinator does not sleep
                    return Index == 0 && value > 0 ? new AtResult(AtResult.InvalidParameter) : null;
            }
            return null;
        }

        void Load(Dictionary<string, byte[]> values)
        {
            foreach (KeyValuePair<string, byte[]> v in values)
                Values[v.Key] = v.Value;
        }

        /* Runs after the reply to the command that caused it has gone out. */
        static void Later(Action action)
        {
            new Thread(() => { Thread.Sleep(100); action(); }) { IsBackground = true }.Start();
        }

        /* Joined (again): modem status 06 (coordinator started) or 02 (joined); with JN=1 the node identifies itself. */
        void Join(byte sourceEvent)
        {
            ModemStatus((byte)(Index == 0 ? 0x06 : 0x02));
            if (Value("JN") == 1)
                Announce(sourceEvent);
        }

        /* Node identification broadcast: the ND record with the source event (1 button, 2 joining, 3 power cycle). */
        void Announce(byte sourceEvent)
        {
            byte[] record = DiscoveryRecord();
            record[10 + Values["NI"].Length + 4] = sourceEvent;
            foreach (Node n in Network.Nodes.Where(n => n != this).ToList())
                n.ReceiveIdentification(this, record);
        }

        /* A modem status (0x8A) and another node's identification (0x95); a plain node has no host to tell. */
        public virtual void ModemStatus(byte status)
        {
        }

        public virtual void ReceiveIdentification(Node from, byte[] record)
        {
        }
    }
}
