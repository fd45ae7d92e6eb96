/*
 * Converts 64-, 32- and 16-bit unsigned integers to and from byte arrays, and formats them as
 * uppercase hex strings. The byte order for both encoding and decoding comes from one static
 * field, so a change through ByteOrderMode on any instance affects every instance. A byte array
 * produced by a ToByte method decodes back to the same value with the matching ByteTo method, as
 * long as the order is not changed in between. The ToByteString methods ignore the order setting
 * and always write the most significant byte first.
 */
using System;
using System.Text;

namespace Fentetor.ZigBee
{
    public class HelperMethods
    {
        public enum ByteOrderEnum
        {
            Big_Endian,
            Little_Endian
        }
        /// <summary>
        /// Static and shared across all HelperMethods instances, even though the property that sets
        /// it is an instance member. It starts as big-endian.
        /// </summary>
        private static ByteOrderEnum ByteOrder = ByteOrderEnum.Big_Endian;
        public ByteOrderEnum ByteOrderMode
        {
            get { return ByteOrder; }
            set
            {
                // A cast such as (ByteOrderEnum)5 compiles but names no member, so this check
                // rejects it before it can reach the shared field.
                if (Enum.IsDefined(typeof(ByteOrderEnum), value))
                {
                    ByteOrder = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("ByteOrderMode", "ByteOrderMode value was out of legal range.");
                }
            }
        }
        /// <summary>
        /// Each byte is produced by shifting the wanted byte into the lowest 8 bits, and the (byte)
        /// cast then drops everything above them.
        /// </summary>
        public byte[] UlongToByte(UInt64 UlongData)
        {
            int i;
            byte[] ReturnByteArray = new byte[8];

            if (ByteOrder == ByteOrderEnum.Big_Endian)
            {
                for (i = 0; i < 8; i++)
                {
                    // For 0x0102030405060708, big-endian gives 01 02 03 04 05 06 07 08, and
                    // little-endian gives 08 07 06 05 04 03 02 01.
                    ReturnByteArray[i] = (byte)(UlongData >> (56 - (i * 8)));
                }
            }
            else //Little Endian
            {
                for (i = 0; i < 8; i++)
                {
                    ReturnByteArray[i] = (byte)(UlongData >> (i * 8));
                }
            }
            return ReturnByteArray;
        }
        /// <summary>
        /// Always big-endian, whatever ByteOrderMode is set to. Each byte is padded to two digits,
        /// so the result is always 16 characters; for example, 0x1A becomes "000000000000001A".
        /// </summary>
        public string UlongToByteString(UInt64 UlongData)
        {
            StringBuilder ReturnString = new StringBuilder(16);
            int i;

            for (i = 0; i < 8; i++)
            {
                ReturnString.Append(Convert.ToString((byte)(UlongData >> (56 - (i * 8))), 16).PadLeft(2, '0'));
            }
            // Convert.ToString with base 16 gives lowercase digits, which this call turns into
            // uppercase.
            return ReturnString.ToString().ToUpper();
        }
        /// <summary>
        /// Arrays longer than 8 bytes throw. Shorter arrays are copied to the end (big-endian) or
        /// the start (little-endian) of a zeroed 8-byte buffer before decoding. An empty array decodes to 0.
        /// </summary>
        public UInt64 ByteToUlong(byte[] ByteArray)
        {
            if (ByteArray.Length > 8)
            {
                throw new ArgumentOutOfRangeException("ByteArray", "ByteArray exceeds 8 bytes.");
            }
            else if (ByteArray.Length < 8)
            {
                byte[] localByteArray = new byte[8];

                // In big-endian mode {0x12, 0x34} becomes 00 00 00 00 00 00 12 34, which is 0x1234;
                // in little-endian mode 12 34 00 00 00 00 00 00, which is 0x3412.
                Array.Copy(ByteArray, 0, localByteArray, ByteOrder == ByteOrderEnum.Big_Endian ? 8 - ByteArray.Length : 0, ByteArray.Length);

                ByteArray = localByteArray;
            }
            if (ByteOrder == ByteOrderEnum.Big_Endian)
            {
                // Each 32-bit half is built as an int. The (UInt32) cast on the low half stops
                // sign extension when byte 4 is 0x80 or above. The high half can sign-extend, but
                // the shift by 32 discards those extra bits.
                return (((UInt64)(ByteArray[3] | ByteArray[2] << 8 | ByteArray[1] << 16 | ByteArray[0] << 24)) << 32) | (UInt32)(ByteArray[7] | ByteArray[6] << 8 | ByteArray[5] << 16 | ByteArray[4] << 24);
            }
            else //LittleEndian
            {
                // This is the mirror of the big-endian case: bytes 0 to 3 form the low half and
                // bytes 4 to 7 form the high half.
                return (((UInt64)(ByteArray[4] | ByteArray[5] << 8 | ByteArray[6] << 16 | ByteArray[7] << 24)) << 32) | (UInt32)(ByteArray[0] | ByteArray[1] << 8 | ByteArray[2] << 16 | ByteArray[3] << 24);
            }
        }
        /// <summary>
        /// This is the same shifting scheme as UlongToByte, cut down to four bytes.
        /// </summary>
        public byte[] UintToByte(UInt32 UintData)
        {
            int i;
            byte[] ReturnByteArray = new byte[4];

            if (ByteOrder == ByteOrderEnum.Big_Endian)
            {
                for (i = 0; i < 4; i++)
                {
                    ReturnByteArray[i] = (byte)(UintData >> (24 - (i * 8)));
                }
            }
            else  //Little Endian
            {
                for (i = 0; i < 4; i++)
                {
                    ReturnByteArray[i] = (byte)(UintData >> (i * 8));
                }
            }
            return ReturnByteArray;
        }
        /// <summary>
        /// Always big-endian, and always 8 characters long; for example, 255 becomes "000000FF".
        /// </summary>
        public string UintToByteString(UInt32 UintData)
        {
            StringBuilder ReturnString = new StringBuilder(8);
            int i;

            for (i = 0; i < 4; i++)
            {
                ReturnString.Append(Convert.ToString((byte)(UintData >> (24 - (i * 8))), 16).PadLeft(2, '0'));
            }
            return ReturnString.ToString().ToUpper();
        }
        /// <summary>
        /// Arrays longer than 4 bytes throw. Shorter arrays are zero-filled at the front (big-endian)
        /// or the back (little-endian) to 4 bytes before decoding.
        /// </summary>
        public UInt32 ByteToUint(byte[] ByteArray)
        {
            if (ByteArray.Length > 4)
            {
                throw new ArgumentOutOfRangeException("ByteArray", "ByteArray exceeds 4 bytes.");
            }
            else if (ByteArray.Length < 4)
            {
                byte[] localByteArray = new byte[4];

                // With three bytes {0x01, 0x02, 0x03}, big-endian yields 00 01 02 03, which is
                // 0x010203. Little-endian yields 01 02 03 00, which is 0x030201.
                Array.Copy(ByteArray, 0, localByteArray, ByteOrder == ByteOrderEnum.Big_Endian ? 4 - ByteArray.Length : 0, ByteArray.Length);
                ByteArray = localByteArray;
            }
            if (ByteOrder == ByteOrderEnum.Big_Endian)
            {
                return (UInt32)(ByteArray[3] | (ByteArray[2] << 8) | (ByteArray[1] << 16) | (ByteArray[0] << 24));
            }
            else //LittleEndian
            {
                return (UInt32)(ByteArray[0] | (ByteArray[1] << 8) | (ByteArray[2] << 16) | (ByteArray[3] << 24));
            }
        }
        /// <summary>
        /// Shifts of 8 and then 0 put the high byte first in big-endian mode. For example, 0x1234
        /// gives 12 34 in big-endian mode and 34 12 in little-endian mode.
        /// </summary>
        public byte[] UshortToByte(UInt16 UshortData)
        {
            int i;
            byte[] ReturnByteArray = new byte[2];

            if (ByteOrder == ByteOrderEnum.Big_Endian)
            {
                for (i = 0; i < 2; i++)
                {
                    ReturnByteArray[i] = (byte)(UshortData >> (8 - (i * 8)));
                }
            }
            else  //Little Endian
            {
                for (i = 0; i < 2; i++)
                {
                    ReturnByteArray[i] = (byte)(UshortData >> (i * 8));
                }
            }
            return ReturnByteArray;
        }
        /// <summary>
        /// Always big-endian, and always 4 characters long; for example, 0x00AB becomes "00AB".
        /// </summary>
        public string UshortToByteString(UInt16 UshortData)
        {
            StringBuilder ReturnString = new StringBuilder(4);
            int i;

            for (i = 0; i < 2; i++)
            {
                ReturnString.Append(Convert.ToString((byte)(UshortData >> (8 - (i * 8))), 16).PadLeft(2, '0'));
            }

            return ReturnString.ToString().ToUpper();
        }
        /// <summary>
        /// Arrays longer than 2 bytes throw. A single byte is placed in the second (big-endian) or
        /// first (little-endian) position of a zeroed 2-byte buffer.
        /// </summary>
        public UInt16 ByteToUshort(byte[] ByteArray)
        {
            if (ByteArray.Length > 2)
            {
                throw new ArgumentOutOfRangeException("ByteArray", "ByteArray exceeds 2 bytes.");
            }
            else if (ByteArray.Length < 2)
            {
                byte[] localByteArray = new byte[2];

                // A single byte such as 0x7F decodes to 0x007F in either mode, and an empty array
                // decodes to 0.
                Array.Copy(ByteArray, 0, localByteArray, ByteOrder == ByteOrderEnum.Big_Endian ? 2 - ByteArray.Length : 0, ByteArray.Length);

                ByteArray = localByteArray;
            }
            if (ByteOrder == ByteOrderEnum.Big_Endian)
            {
                // In big-endian mode, index 0 holds the high byte.
                return (UInt16)(ByteArray[1] | ByteArray[0] << 8);
            }
            else //LittleEndian
            {
                return (UInt16)(ByteArray[0] | ByteArray[1] << 8);
            }
        }
    }
}
