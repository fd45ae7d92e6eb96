// Stand-in for an XBee LCD display node, not the real thing: a remote-only node that obeys the display protocol carried
// in RF data (command byte, 0x80 = answer with the status) and keeps the 128x64 screen written by its tile writes.
using System.Drawing;
using System.Drawing.Imaging;

namespace XBeeStandIn
{
    /* "--display [NI=LCD] [firmware=HEX4] [switches=HEX2] [screen=PATH.png]": screen= writes the panel as a PNG after
       every command. Replies go as RF data to the sender only for queries and commands carrying 0x80. */
    [Kind("display")]
    public class Display : Node
    {
        const byte PowerControl = 0x01, Inverted = 0x04, BacklightOn = 0x08, DisplayOn = 0x10, LastCmdError = 0x80;
        public readonly byte[] Screen = new byte[1024];   // tile layout: page*128 + tileColumn*8 + rowInTile, MSB = leftmost pixel
        public byte Status, Contrast, Leds, Blink;
        int cursor;                                        // index in Screen of the next tile byte

        public Display(Network network, NodeSpec spec, int index) : base(network, spec, index, "LCD") { Reset(); }

        byte[] Setting(string key, string otherwise)
        {
            return Registers.Hex(Spec.Settings.ContainsKey(key) ? Spec.Settings[key] : otherwise);
        }

        /* Power-up state: display on, backlight off, LEDs off, mid contrast, blank screen, cursor at the top left. */
        void Reset()
        {
            Status = DisplayOn;
            Contrast = 0x20;
            Leds = Blink = 0;
            cursor = 0;
            System.Array.Clear(Screen, 0, Screen.Length);
        }

        public override void ReceiveData(RfPacket p)
        {
            if (p.Data.Length == 0)
                return;
            byte[] reply;
            lock (Screen)
            {
                reply = Obey(p.Data);
                if (Spec.Settings.ContainsKey("screen"))
                    using (Bitmap b = Image())
                        b.Save(Spec.Settings["screen"], ImageFormat.Png);
            }
            byte delivery;
            if (reply != null)
                Network.Transmit(new RfPacket { Source = this, Data = reply }, p.Source.Address64, 0xFFFE, out delivery);
        }

        /* Queries answer [code+1, data..., (status if 0x80)]; other commands answer [05, status] only with 0x80. */
        byte[] Obey(byte[] d)
        {
            byte code = (byte)(d[0] & 0x7F);
            Status &= unchecked((byte)~LastCmdError);
            if (code == 0x01)
                return Answer(d[0], 0x02, Setting("firmware", "0100"));
            if (code == 0x04)
                return new byte[] { 0x05, Status };
            if (code == 0x07)
                return Answer(d[0], 0x08, new byte[] { Leds, Blink });
            if (code == 0x0A)
                return Answer(d[0], 0x0B, Setting("switches", "00"));
            if (code == 0x16)
                return Answer(d[0], 0x17, new byte[] { Contrast });
            if (code == 0x03)
                Reset();
            else if (d.Length < 2 || !Apply(code, d))
                Status |= LastCmdError;
            return (d[0] & 0x80) != 0 ? new byte[] { 0x05, Status } : null;
        }

        byte[] Answer(byte command, byte code, byte[] data)
        {
            bool ask = (command & 0x80) != 0;
            byte[] a = new byte[data.Length + (ask ? 2 : 1)];
            a[0] = code;
            data.CopyTo(a, 1);
            if (ask)
                a[a.Length - 1] = Status;
            return a;
        }

        bool Apply(byte code, byte[] d)
        {
            switch (code)
            {
                case 0x06:   // set (1) or clear (0) every pixel
                    for (int i = 0; i < Screen.Length; i++)
                        Screen[i] = (byte)(d[1] != 0 ? 0xFF : 0x00);
                    return true;
                case 0x09:
                    Leds = d[1];
                    Blink = d.Length > 2 ? d[2] : Blink;
                    return true;
                case 0x0C: return Flag(BacklightOn, d[1] != 0);
                case 0x0D: return Flag(PowerControl, (d[1] & 0x01) != 0) && Flag(DisplayOn, (d[1] & 0x02) == 0);   // bit 1 = sleep
                case 0x0E: return Flag(Inverted, d[1] != 0);
                case 0x10: return Flag(DisplayOn, d[1] != 0);
                case 0x13:   // [x, row, tiles...]: each tile is 8 bytes, the cursor moves 8 pixels per tile and wraps to the next row
                    if (d.Length < 3 || d[1] >= 128 || d[2] >= 8 || (d.Length - 3) % 8 != 0)
                        return false;
                    cursor = d[2] * 128 + d[1] / 8 * 8;
                    for (int i = 3; i < d.Length; i++, cursor = (cursor + 1) % Screen.Length)
                        Screen[cursor] = d[i];
                    return true;
                case 0x18:
                    if (d[1] > 0x3F)
                        return false;
                    Contrast = d[1];
                    return true;
            }
            return false;
        }

        bool Flag(byte bit, bool on)
        {
            Status = (byte)(on ? Status | bit : Status & ~bit);
            return true;
        }

        /* The panel as seen: black where a pixel is set (swapped when inverted), all white while the display is off. */
        public Bitmap Image()
        {
            Bitmap b = new Bitmap(128, 64);
            for (int y = 0; y < 64; y++)
                for (int x = 0; x < 128; x++)
                {
                    bool set = (Screen[y / 8 * 128 + x / 8 * 8 + y % 8] & (0x80 >> (x % 8))) != 0;
                    b.SetPixel(x, y, (Status & DisplayOn) != 0 && set != ((Status & Inverted) != 0) ? Color.Black : Color.White);
                }
            return b;
        }
    }
}
