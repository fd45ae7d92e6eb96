// Stand-in for XBee radio hardware, not the real thing: a local radio module in transparent (AT command) mode.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace XBeeStandIn
{
    /* "--module PATH --transparent": bytes from the host are RF data to the DH/DL destination (cluster CI, endpoints
       SE/DE), RF data received goes to the host as it is. Three CC characters ("+++") between silences enter command
       mode ("OK\r"); there "ATCC[parameter]\r" lines run Node.AtCommand until ATCN. */
    [Kind("module", Flag = "transparent")]
    public class TransparentModule : LocalModule
    {
        // A real module answers "+++" after GT (1 s) of silence; the library waits exactly 1 s, so this guard is shorter.
        const int GuardMs = 300;
        static readonly string[] TextCommands = { "NI", "DN", "ND" };   // parameters are text, not hex
        private bool commandMode;
        private DateTime lastByte = DateTime.MinValue;
        private byte[] escape;   // "+++" waiting for the silence after it
        private Timer guard;
        private readonly MemoryStream line = new MemoryStream();

        public TransparentModule(Network network, NodeSpec spec, int index) : base(network, spec, index) { }

        public override string Describe() { return base.Describe() + ", transparent"; }

        protected override void OnBytes(byte[] buf, int count)
        {
            lock (this)
            {
                int i = 0;
                for (; i < count && commandMode; i++)
                    if (buf[i] != 0x0D)
                        line.WriteByte(buf[i]);
                    else
                    {
                        string reply = Command(Encoding.ASCII.GetString(line.ToArray()));
                        line.SetLength(0);
                        if (reply != null)
                            Pty.Write(Encoding.ASCII.GetBytes(reply));
                    }
                if (i == count)
                    return;
                byte[] data = new byte[count - i];   // after ATCN: data
                Array.Copy(buf, i, data, 0, data.Length);
                bool quiet = (DateTime.Now - lastByte).TotalMilliseconds >= GuardMs;
                lastByte = DateTime.Now;
                if (escape != null)
                {
                    data = escape.Concat(data).ToArray();   // bytes came within the guard: the "+++" was data
                    escape = null;
                }
                else if (quiet && data.Length == 3 && data.All(b => b == Value("CC")))
                {
                    byte[] waiting = escape = data;
                    guard = new Timer(s => EndGuard(waiting), null, GuardMs, Timeout.Infinite);
                    return;
                }
                SendData(data);
            }
        }

        void EndGuard(byte[] waiting)
        {
            lock (this)
            {
                if (escape != waiting)
                    return;
                escape = null;
                commandMode = true;
                Pty.Write(Encoding.ASCII.GetBytes("OK\r"));
            }
        }

        /* One command line without its CR: the reply (OK, ERROR, uppercase hex, or text for NI), or null after ND. */
        string Command(string text)
        {
            if (text == "AT")
                return "OK\r";
            if (!text.StartsWith("AT") || text.Length < 4)
                return "ERROR\r";
            string cmd = text.Substring(2, 2);
            string arg = text.Substring(4);
            byte[] param;
            if (TextCommands.Contains(cmd))
                param = Encoding.ASCII.GetBytes(arg);
            else if (arg.All(Uri.IsHexDigit))
                param = Registers.Hex(arg);
            else
                return "ERROR\r";
            if (cmd == "CN")
            {
                commandMode = false;
                return "OK\r";
            }
            if (cmd == "ND")
            {
                Discover(param);
                return null;
            }
            AtResult r = AtCommand(cmd, param, true);
            if (r.Status != AtResult.Ok)
                return "ERROR\r";
            if (r.Data.Length == 0)
                return "OK\r";
            if (cmd == "NI")
                return Encoding.ASCII.GetString(r.Data) + "\r";
            return Hex(r.Data, 0, r.Data.Length) + "\r";
        }

        /* ND as text, one line at a time: per node MY, SH, SL, NI, parent, device type, status, profile, manufacturer,
           DD (when the record has it), a blank line; one more blank line at the end. */
        void Discover(byte[] name)
        {
            List<string> lines = new List<string>();
            foreach (byte[] r in NodeDiscover(name))
            {
                int end = Array.IndexOf(r, (byte)0, 10);
                lines.AddRange(new[] { Hex(r, 0, 2), Hex(r, 2, 4), Hex(r, 6, 4), Encoding.ASCII.GetString(r, 10, end - 10),
                    Hex(r, end + 1, 2), Hex(r, end + 3, 1), Hex(r, end + 4, 1), Hex(r, end + 5, 2), Hex(r, end + 7, 2) });
                if (r.Length >= end + 13)
                    lines.Add(Hex(r, end + 9, 4));
                lines.Add("");
            }
            lines.Add("");
            foreach (string l in lines)
            {
                Pty.Write(Encoding.ASCII.GetBytes(l + "\r"));
                Thread.Sleep(20);   // the host takes one line per reply slot
            }
        }

        static string Hex(byte[] b, int from, int count)
        {
            return BitConverter.ToString(b, from, count).Replace("-", "");
        }

        /* Data mode: the bytes go over the air to DH/DL. */
        void SendData(byte[] data)
        {
            RfPacket p = new RfPacket
            {
                Source = this, SourceEndpoint = Value("SE"), DestinationEndpoint = Value("DE"),
                Cluster = (ushort)Frames.Get(Values["CI"], 0, 2), Data = data
            };
            byte status;
            Network.Transmit(p, Destination, 0xFFFE, out status);
        }

        public override void ReceiveData(RfPacket p)
        {
            Pty.Write(p.Data);
        }

        /* IO samples, modem status and node identification reach a host only in API mode. */
        public override void ReceiveSample(Node from, byte[] sample)
        {
        }

        public override void ModemStatus(byte status)
        {
        }

        public override void ReceiveIdentification(Node from, byte[] record)
        {
        }

        /* The new firmware starts in data mode. */
        public override void Restart()
        {
            lock (this)
            {
                base.Restart();
                commandMode = false;
                escape = null;
                line.SetLength(0);
            }
        }
    }
}
