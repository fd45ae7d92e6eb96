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
        public string Accepts;     // values a set may give, e.g. "0,2-5" (hex); null = any that fits the width

        /* A set's parameter fits: not read-only, no longer than the width but for leading zeros, a value the register accepts. */
        public bool Allows(byte[] param)
        {
            if (ReadOnly || (Width == 0 && param.Length > 20))
                return false;
            ulong v = 0;
            for (int i = 0; i < param.Length; i++)
                if (Width > 0 && i < param.Length - Width && param[i] != 0)
                    return false;
                else if (param.Length - i <= 8)
                    v = v << 8 | param[i];
            if (Accepts == null)
                return true;
            foreach (string range in Accepts.Split(','))
            {
                string[] ends = range.Split('-');
                if (v >= System.Convert.ToUInt64(ends[0], 16) && v <= System.Convert.ToUInt64(ends[ends.Length - 1], 16))
                    return true;
            }
            return false;
        }
    }

    public static class Registers
    {
        /* One line per register: name, width, default, then "R" (read-only) or the values a set accepts (hex, e.g. 0,2-5).
           Widths as the library parses them. */
        public static readonly Dictionary<string, Register> Table = Build(
            "AP 1 01 1-2", "AO 1 00 0-1,3", "BD 1 03 0-7", "NB 1 00 0-3", "RO 1 03",
            "D0 1 01 0-5", "D1 1 00 0,2-5", "D2 1 00 0,2-5", "D3 1 00 0,2-5", "D4 1 00 0,3-5", "D5 1 01 0-1,3-5",
            "D6 1 00 0-1,3-5", "D7 1 01 0-1,3-7", "P0 1 01 0-1,3-5", "P1 1 00 0,3-5", "P2 1 00 0,3-5",
            "LT 1 00 0,A-FF", "RP 1 28", "CC 1 2B", "SM 1 00 0-1,4-5", "SO 1 00",
            "SE 1 E8", "DE 1 E8", "CH 1 0C R", "NH 1 1E", "BH 1 00 0-1E", "NT 1 0A 20-FF", "NO 1 00 0-3",
            "IR 2 0000 0,32-FFFF", "IC 2 0000", "PR 2 1FFF 0-3FFF", "V+ 2 0000", "VR 2 21A7 R", "HV 2 1E46 R",
            "CT 2 0064 2-1770", "GT 2 03E8 1-CE4", "SN 2 0001 1-FFFF", "SP 2 0020 20-AF0", "ST 2 1388 1-FFFE",
            "WH 2 0000", "CI 2 0011", "NP 2 0054 R", "OI 2 1234 R", "MY 2 0000 R",
            "SC 2 7FFF 1-FFFF", "SD 1 03 0-7", "ZS 1 00 0-2", "NJ 1 FF", "JV 1 00 0-1", "JN 1 00 0-1", "AR 1 FF",
            "AI 1 00 R", "EE 1 00 0-1", "EO 1 00", "NK 16 00000000000000000000000000000000", "KY 16 00000000000000000000000000000000", "PL 1 04 0-4", "PM 1 01 0-1", "DB 1 00 0",
            "DD 4 00030000", "SH 4 00000000 R", "SL 4 00000000 R", "DH 4 00000000", "DL 4 00000000",
            "ID 8 0000000000000000", "OP 8 0000000000001234 R",
            "NI 0 _");

        static Dictionary<string, Register> Build(params string[] lines)
        {
            Dictionary<string, Register> t = new Dictionary<string, Register>();
            foreach (string line in lines)
            {
                string[] p = line.Split(' ');
                t[p[0]] = new Register { Name = p[0], Width = int.Parse(p[1]), Default = p[2], ReadOnly = p.Length > 3 && p[3] == "R",
                    Accepts = p.Length > 3 && p[3] != "R" ? p[3] : null };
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
