// Stand-in for XBee radio hardware, not the real thing: the module's bootloader, put in charge by AT %P, taking a new
// firmware image over the serial port (menu and XMODEM-CRC) or over the air (clusters 0x71FE/0x71FF, answered by 0xA0).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace XBeeStandIn
{
    public partial class Node
    {
        public Bootloader Boot;   // the bootloader while it is in charge (after %P), else null
        public byte[] Image;      // the last firmware image received in full

        /* %P with the key 0x5441 ("TA") hands the node to its bootloader. */
        AtResult InvokeBootloader(byte[] param)
        {
            if (param.Length != 2 || param[0] != 0x54 || param[1] != 0x41)
                return new AtResult(AtResult.InvalidParameter);
            Boot = new Bootloader(this);
            return new AtResult(AtResult.Ok);
        }

        /* The new firmware starts (the bootloader leaves): a module's serial side starts afresh. */
        public virtual void Restart()
        {
        }
    }

    public class Bootloader
    {
        const byte SOH = 0x01, EOT = 0x04, ACK = 0x06, NAK = 0x15, CAN = 0x18;
        private readonly Node node;
        private readonly MemoryStream image = new MemoryStream();
        private readonly MemoryStream block = new MemoryStream();   // serial bytes of the XMODEM block on its way
        private bool uploading;                                      // serial: from menu '1' to EOT
        private byte next = 1;                                       // number of the next block
        private int blocks;

        public Bootloader(Node node) { this.node = node; }

        /* Serial side (115200 8N1 on a real module; a pty has no speed). Menu: CR shows the menu and the "BL >" prompt
           (ending in 0), '1' starts an XMODEM-CRC upload (one 'C'), '2' runs the firmware. Upload: each 133-byte block
           [01, n, ~n, 128 data, CRC hi, CRC lo] is ACKed when whole and next (or a resend of the last), NAKed when
           its CRC or complement is wrong, cancelled (CAN, back to the menu) when out of order; EOT ends it. Returns what to write, as one write. */
        public byte[] OnSerial(byte[] buf, int count)
        {
            MemoryStream answer = new MemoryStream();
            lock (this)
                for (int i = 0; i < count; i++)
                {
                    byte b = buf[i];
                    if (uploading && block.Length == 0 && b == EOT)
                    {
                        uploading = false;
                        Finish();
                        Write(answer, "\x06\r\nSerial upload complete\r\n");
                    }
                    else if (uploading && (block.Length > 0 || b == SOH))
                    {
                        block.WriteByte(b);
                        if (block.Length == 133)
                            answer.WriteByte(CheckBlock());
                    }
                    else if (!uploading && b == 0x0D)
                        Write(answer, "\r\n1. upload ebl\r\n2. run\r\nBL > \0");
                    else if (!uploading && b == '1')
                    {
                        uploading = true;
                        next = 1;
                        blocks = 0;
                        image.SetLength(0);
                        Write(answer, "1\r\nbegin upload\r\nC");
                    }
                    else if (!uploading && b == '2')
                    {
                        Write(answer, "2");
                        Leave();
                    }
                }
            return answer.ToArray();
        }

        byte CheckBlock()
        {
            byte[] b = block.ToArray();
            block.SetLength(0);
            if ((byte)~b[2] != b[1] || Crc(b, 3, 128) != (b[131] << 8 | b[132]))
                return NAK;
            if (b[1] == (byte)(next - 1) && blocks > 0)
                return ACK;   // a resend of the block already kept
            if (b[1] != next)
            {
                uploading = false;   // out of step: the upload is cancelled, back to the menu
                return CAN;
            }
            image.Write(b, 3, 128);
            next++;
            blocks++;
            return ACK;
        }

        /* Over the air (data of cluster 0x71FE/0x71FF passed on to this node): [01, 51] query → 52; [01, n, 64 data] →
           06 n when n is the next block (or a resend of the last), else 15 with the block expected; [01, 04] ends the image
           → 06 04, and the firmware runs. Returns the 0xA0 message type and block number. */
        public byte[] OnAir(byte[] data)
        {
            lock (this)
            {
                if (data.Length == 2 && data[0] == SOH && data[1] == 0x51)
                    return new byte[] { 0x52, 0x00 };
                if (data.Length == 2 && data[0] == SOH && data[1] == EOT)
                {
                    Finish();
                    Leave();
                    return new byte[] { ACK, EOT };
                }
                if (data.Length == 66 && data[0] == SOH && data[1] == (byte)(next - 1) && blocks > 0)
                    return new byte[] { ACK, data[1] };
                if (data.Length != 66 || data[0] != SOH || data[1] != next)
                    return new byte[] { NAK, next };
                image.Write(data, 2, 64);
                next++;
                blocks++;
                return new byte[] { ACK, data[1] };
            }
        }

        /* Keeps the image (padding included, as received) and logs its size and MD5. */
        void Finish()
        {
            node.Image = image.ToArray();
            Console.WriteLine("{0}: bootloader received an image of {1} bytes in {2} blocks, MD5 {3}", node.Identifier, node.Image.Length,
                blocks, BitConverter.ToString(MD5.Create().ComputeHash(node.Image)).Replace("-", "").ToLowerInvariant());
        }

        void Leave()
        {
            node.Boot = null;
            node.Restart();
        }

        static void Write(MemoryStream m, string text)
        {
            byte[] b = Encoding.ASCII.GetBytes(text);
            m.Write(b, 0, b.Length);
        }

        /* CRC-16/XMODEM: polynomial 0x1021, start 0, most significant bit first. */
        static int Crc(byte[] b, int from, int count)
        {
            int crc = 0;
            for (int i = from; i < from + count; i++)
            {
                crc ^= b[i] << 8;
                for (int j = 0; j < 8; j++)
                    crc = (crc & 0x8000) != 0 ? (crc << 1 ^ 0x1021) & 0xFFFF : crc << 1 & 0xFFFF;
            }
            return crc;
        }
    }
}
