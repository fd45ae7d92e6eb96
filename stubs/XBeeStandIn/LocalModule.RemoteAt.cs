// Stand-in for XBee radio hardware, not the real thing: remote AT commands (0x17) sent over the air to another node.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace XBeeStandIn
{
    public partial class LocalModule
    {
        /* 0x17 [17, fid, dest64, dest16, options, cmd(2), param]: the addressed node runs the command (applied now when
           option bit 0x02 is set, else held until AC) and one 0x97 [97, fid, src64, src16, cmd(2), status, data] comes
           back; ND gets one 0x97 per node. An unreachable node gives status 4 (transmission failed). No reply for fid 0. */
        [FrameType(0x17)]
        void OnRemoteAtCommand(byte[] f)
        {
            if (f.Length < 15 || f[1] == 0)
                return;
            ulong dest64 = Frames.Get(f, 2, 8);
            ushort dest16 = (ushort)Frames.Get(f, 10, 2);
            Node to = Network.Find(dest64, dest16);
            string cmd = Encoding.ASCII.GetString(f, 13, 2);
            byte[] param = new byte[f.Length - 15];
            Array.Copy(f, 15, param, 0, param.Length);
            if (to == null || to == this)
            {
                SendRemoteResponse(f, dest64, dest16, cmd, new AtResult(4));
                return;
            }
            if (cmd == "ND")
            {
                List<byte[]> records = to.NodeDiscover(param);
                for (int i = 0; i < records.Count; i++)
                {
                    if (i > 0)
                        Thread.Sleep(60);
                    SendRemoteResponse(f, to.Address64, to.Address16, cmd, new AtResult(records[i]));
                }
                return;
            }
            SendRemoteResponse(f, to.Address64, to.Address16, cmd, to.AtCommand(cmd, param, (f[12] & 0x02) != 0));
        }

        void SendRemoteResponse(byte[] request, ulong src64, ushort src16, string cmd, AtResult r)
        {
            byte[] rsp = new byte[15 + r.Data.Length];
            rsp[0] = 0x97;
            rsp[1] = request[1];
            Frames.Put(rsp, 2, src64, 8);
            Frames.Put(rsp, 10, src16, 2);
            Encoding.ASCII.GetBytes(cmd, 0, 2, rsp, 12);
            rsp[14] = r.Status;
            r.Data.CopyTo(rsp, 15);
            SendFrame(rsp);
        }
    }
}
