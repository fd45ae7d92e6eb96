// Stand-in for XBee radio hardware, not the real thing: a local radio module in API mode on a pseudo-terminal.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;

namespace XBeeStandIn
{
    /* Handles the API frames of one type (the frame data, eF[0] = type). LocalModule finds these methods by reflection,
       so a new frame type is a new method, e.g. in a new partial file LocalModule.RemoteAt.cs. */
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class FrameTypeAttribute : Attribute
    {
        public readonly byte Type;
        public FrameTypeAttribute(byte type) { Type = type; }
    }

    /* "--module PATH": a radio whose serial side is a pseudo-terminal linked at PATH. */
    [Kind("module")]
    public partial class LocalModule : Node
    {
        public Pty Pty;
        private readonly Dictionary<byte, MethodInfo> handlers = new Dictionary<byte, MethodInfo>();
        private readonly MemoryStream frame = new MemoryStream();
        private bool escapeNext;

        public LocalModule(Network network, NodeSpec spec, int index)
            : base(network, spec, index, spec.Args.Count > 0 ? System.IO.Path.GetFileName(spec.Args[0]).ToUpperInvariant() : "")
        {
            if (spec.Args.Count != 1)
                throw new ArgumentException("--module needs one path.");
            foreach (MethodInfo m in typeof(LocalModule).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                foreach (FrameTypeAttribute a in m.GetCustomAttributes<FrameTypeAttribute>())
                    handlers[a.Type] = m;
        }

        public string Path { get { return Spec.Args[0]; } }
        public bool Escaped { get { return Value("AP") == 2; } }

        public override void Start() { Pty = new Pty(Path, OnSerialBytes); base.Start(); }
        public override void Stop() { base.Stop(); if (Pty != null) Pty.Close(); }

        public override string Describe()
        {
            return base.Describe() + " on " + Path + " (" + Pty.SlaveName + ")";
        }

        /* Bytes from the host. API mode: reassemble 7E/length/data/checksum (un-escaping when AP=2); a bad checksum drops the frame. */
        protected virtual void OnBytes(byte[] buf, int count)
        {
            for (int i = 0; i < count; i++)
            {
                byte b = buf[i];
                if (b == 0x7E && (frame.Length == 0 || Escaped))   // unescaped, a 7E inside a frame is data
                {
                    frame.SetLength(0);
                    escapeNext = false;
                }
                else if (frame.Length == 0)
                    continue;   // bytes before a delimiter
                else if (Escaped && b == 0x7D)
                {
                    escapeNext = true;
                    continue;
                }
                else if (escapeNext)
                {
                    b ^= 0x20;
                    escapeNext = false;
                }
                frame.WriteByte(b);
                byte[] head = frame.GetBuffer();
                if (frame.Length < 4 || frame.Length < (head[1] << 8 | head[2]) + 4)
                    continue;
                byte[] f = frame.ToArray();
                frame.SetLength(0);
                byte[] data = new byte[f.Length - 4];
                Array.Copy(f, 3, data, 0, data.Length);
                byte sum = 0;
                foreach (byte d in data)
                    sum += d;
                if ((byte)(sum + f[f.Length - 1]) == 0xFF && data.Length > 0)
                    OnFrame(data);
            }
        }

        /* Dispatch by frame type; types with no handler are ignored. */
        protected virtual void OnFrame(byte[] data)
        {
            MethodInfo m;
            if (handlers.TryGetValue(data[0], out m))
                m.Invoke(this, new object[] { data });
        }

        /* Sends one API frame (frame data without delimiter, length and checksum) to the host. */
        public void SendFrame(byte[] data)
        {
            Pty.Write(Frames.Build(data, Escaped));
        }

        /* 0x08 AT command (applied now) and 0x09 AT command queued until AC: one 0x88 reply, none for frame id 0.
           ND gets one 0x88 per node, spaced so the host's single reply slot takes each. */
        [FrameType(0x08), FrameType(0x09)]
        void OnAtCommand(byte[] f)
        {
            if (f.Length < 4)
                return;
            string cmd = Encoding.ASCII.GetString(f, 2, 2);
            byte[] param = new byte[f.Length - 4];
            Array.Copy(f, 4, param, 0, param.Length);
            if (cmd == "ND")
            {
                List<byte[]> records = NodeDiscover(param);
                for (int i = 0; i < records.Count && f[1] != 0; i++)
                {
                    if (i > 0)
                        Thread.Sleep(60);
                    SendAtResponse(f, new AtResult(records[i]));
                }
                return;
            }
            AtResult r = AtCommand(cmd, param, f[0] == 0x08);
            if (f[1] != 0)
                SendAtResponse(f, r);
        }

        void SendAtResponse(byte[] request, AtResult r)
        {
            byte[] rsp = new byte[5 + r.Data.Length];
            rsp[0] = 0x88;
            rsp[1] = request[1];
            rsp[2] = request[2];
            rsp[3] = request[3];
            rsp[4] = r.Status;
            r.Data.CopyTo(rsp, 5);
            SendFrame(rsp);
        }

        /* 0x10 transmit request: [10, fid, dest64, dest16, radius, options, data]. */
        [FrameType(0x10)]
        void OnTransmit(byte[] f)
        {
            if (f.Length < 14)
                return;
            RfPacket p = new RfPacket { Source = this, Data = Tail(f, 14) };
            SendTransmitStatus(f[1], p, Frames.Get(f, 2, 8), (ushort)Frames.Get(f, 10, 2));
        }

        /* 0x11 explicit transmit: [11, fid, dest64, dest16, srcEP, dstEP, cluster, profile, radius, options, data]. */
        [FrameType(0x11)]
        void OnExplicitTransmit(byte[] f)
        {
            if (f.Length < 20)
                return;
            RfPacket p = new RfPacket
            {
                Source = this, SourceEndpoint = f[12], DestinationEndpoint = f[13],
                Cluster = (ushort)Frames.Get(f, 14, 2), Profile = (ushort)Frames.Get(f, 16, 2), Data = Tail(f, 20)
            };
            SendTransmitStatus(f[1], p, Frames.Get(f, 2, 8), (ushort)Frames.Get(f, 10, 2));
        }

        /* Delivers, then answers 0x8B [8B, fid, dest16, retries, delivery status, discovery status] unless fid is 0. */
        void SendTransmitStatus(byte fid, RfPacket p, ulong dest64, ushort dest16)
        {
            byte delivery;
            p.Route = RouteTo(dest64, dest16);
            ushort to = Network.Transmit(p, dest64, dest16, out delivery);
            if (fid != 0)
                SendFrame(new byte[] { 0x8B, fid, (byte)(to >> 8), (byte)to, 0x00, delivery, 0x00 });
        }

        /* RF data from another node: 0x90 when AO is 0, 0x91 (with endpoints, cluster, profile) otherwise. */
        public override void ReceiveData(RfPacket p)
        {
            SendRouteRecord(p);
            byte[] head;
            if (Value("AO") == 0)
                head = new byte[12];
            else
            {
                head = new byte[18];
                head[11] = p.SourceEndpoint;
                head[12] = p.DestinationEndpoint;
                Frames.Put(head, 13, p.Cluster, 2);
                Frames.Put(head, 15, p.Profile, 2);
            }
            head[0] = (byte)(Value("AO") == 0 ? 0x90 : 0x91);
            Frames.Put(head, 1, p.Source.Address64, 8);
            Frames.Put(head, 9, p.Source.Address16, 2);
            head[head.Length - 1] = p.Options;
            byte[] f = new byte[head.Length + p.Data.Length];
            head.CopyTo(f, 0);
            p.Data.CopyTo(f, head.Length);
            SendFrame(f);
        }

        /* An IO sample from another node goes to the host as 0x92 [92, src64, src16, options, sample]. */
        public override void ReceiveSample(Node from, byte[] sample)
        {
            SendFrom(0x92, from, 0x01, sample);
        }

        /* [type, from64, from16, options, body]: the head of the frames that pass on what came from another node. */
        void SendFrom(byte type, Node from, byte options, byte[] body)
        {
            byte[] f = new byte[12 + body.Length];
            f[0] = type;
            Frames.Put(f, 1, from.Address64, 8);
            Frames.Put(f, 9, from.Address16, 2);
            f[11] = options;
            body.CopyTo(f, 12);
            SendFrame(f);
        }

        static byte[] Tail(byte[] f, int from)
        {
            byte[] t = new byte[f.Length - from];
            Array.Copy(f, from, t, 0, t.Length);
            return t;
        }
    }
}
