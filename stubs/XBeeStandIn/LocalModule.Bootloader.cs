// Stand-in for XBee radio hardware, not the real thing: a local module's serial side while its bootloader is in charge,
// and the over-the-air firmware update status (0xA0) its host gets.
namespace XBeeStandIn
{
    public partial class LocalModule
    {
        /* Bytes from the host go to the bootloader while it is in charge (after %P), else to the module (OnBytes). */
        void OnSerialBytes(byte[] buf, int count)
        {
            Bootloader boot = Boot;
            if (boot == null)
            {
                OnBytes(buf, count);
                return;
            }
            byte[] answer = boot.OnSerial(buf, count);
            if (answer.Length > 0)
                Pty.Write(answer);
        }

        /* The new firmware starts: a half-received frame is dropped. */
        public override void Restart()
        {
            frame.SetLength(0);
            escapeNext = false;
        }

        /* 0xA0 [A0, src64 (the node that passed the data on), dst16 (this module), options, message type, block, target64]. */
        public void SendUpdateStatus(Node remote, Node target, byte type, byte block)
        {
            byte[] f = new byte[22];
            f[0] = 0xA0;
            Frames.Put(f, 1, remote.Address64, 8);
            Frames.Put(f, 9, Address16, 2);
            f[11] = 0x01;
            f[12] = type;
            f[13] = block;
            Frames.Put(f, 14, target.Address64, 8);
            SendFrame(f);
        }
    }
}
