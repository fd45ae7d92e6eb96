// Stand-in for XBee radio hardware, not the real thing: the AT register table (reply widths and defaults).
using System.Collections.Generic;

namespace XBeeStandIn
{
    public class Register
    {
        public string Name;
        public int Width;          // reply width in bytes; 0 = text (NI)
        public string Default;     // hex (or the text for width 0); SH/SL/MY are filled per node
        public bool ReadOnly;
    }

    public static class Registers
    {
        /* One line per register: name, width, default, read-only. Widths as the library parses them. */
        public static readonly Dictionary<string, Register> Table = Build(
            "AP 1 01", "AO 1 00", "BD 1 03", "NB 1 00", "RO 1 03",
            "D0 1 01", "D1 1 00", "D2 1 00", "D3 1 00", "D4 1 00", "D5 1 01", "D6 1 00", "D7 1 01",
            "P0 1 01", "P1 1 00", "P2 1 00", "LT 1 00", "RP 1 28", "CC 1 2B", "SM 1 00", "SO 1 00",
            "SE 1 E8", "DE 1 E8", "CH 1 0C R", "NH 1 1E", "BH 1 00", "NT 1 0A", "NO 1 00",
            "IR 2 0000", "IC 2 0000", "PR 2 1FFF", "V+ 2 0000", "VR 2 21A7 R", "HV 2 1E46 R",
            "CT 2 0064", "GT 2 03E8", "SN 2 0001", "SP 2 0020", "ST 2 1388", "WH 2 0000", "CI 2 0011",
            "NP 2 0054 R", "OI 2 1234 R", "MY 2 0000 R",
            "DD 4 00030000", "SH 4 00000000 R", "SL 4 00000000 R", "DH 4 00000000", "DL 4 00000000",
            "ID 8 0000000000000000", "OP 8 0000000000001234 R",
            "NI 0 _");

        static Dictionary<string, Register> Build(params string[] lines)
        {
            Dictionary<string, Register> t = new Dictionary<string, Register>();
            foreach (string line in lines)
            {
                string[] p = line.Split(' ');
                t[p[0]] = new Register { Name = p[0], Width = int.Parse(p[1]), Default = p[2], ReadOnly = p.Length > 3 };
            }
            return t;
        }

        public static byte[] Hex(string hex)
        {
            if (hex.Length % 2 == 1)
                hex = "0" + hex;
            byte[] b = new byte[hex.Length / 2];
            for (int i = 0; i < b.Length; i++)
                b[i] = System.Convert.ToByte(hex.Substring(2 * i, 2), 16);
            return b;
        }
    }
}
