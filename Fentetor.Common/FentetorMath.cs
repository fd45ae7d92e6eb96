/*
 * Provides float math built from plain arithmetic instead of System.Math: a bisection square root,
 * Taylor-series sine, cosine and arctangent, and angle conversion. It also has byte-order helpers
 * that pack and unpack 16- and 32-bit integers in byte arrays. The series functions divide by the
 * factorial constants and do no range reduction, so they track the true functions best near zero.
 * When the LSB flag is omitted, the buffer helpers use least-significant-byte-first order. They
 * check no bounds beyond the array's own, so index through index+3, or index+1 for shorts, must be
 * in range.
 */
namespace Fentetor.Common
{
    public static class FentetorMath
    {
        /// <summary>
        /// PI is held to five decimals and PIo2 is exactly half of it; ToDegrees, ToRadians and the
        /// angle code all use these values.
        /// </summary>
        public const float PI = 3.14159f;
        public const float PIo2 = 1.570795f;
        /// <summary>
        /// Fn holds n factorial, the Taylor-series denominators; F0 and F1 are both 1.
        /// </summary>
        public const float F0 = 1f;
        public const float F1 = 1f;
        public const float F2 = 2f;
        public const float F3 = 6f;
        public const float F4 = 24f;
        public const float F5 = 120f;
        public const float F6 = 720f;
        public const float F7 = 5040f;
        public const float F8 = 40320f;
        public const float F9 = 362880f;
        public const float F10 = 3628800f;
        public const float F11 = 39916800f;

        /// <summary>
        /// Bisection between 1 (0 for inputs below 1) and 30 for ten steps, so inputs above 900
        /// return -1. Example: x = 4 starts at 14.5, then 7.75, 4.375, 2.6875, ... ten halvings
        /// leave error up to about 0.03.
        /// </summary>
        public static float sqrt(float x)
        {
            float low = x < 1f ? 0f : 1f;
            float high = 30f;
            // midSquared is kept equal to mid * mid; each step moves low or high to mid and halves
            // the interval.
            float mid = 14.5f;
            float midSquared = 210.25f;
            if (x == 0f)
            {
                return 0.0f;
            }
            if (x == 1f)
            {
                return 1f;
            }
            // 900 is 30 squared, the top of the search range, so distance and
            // PolarCoordinate.FromCartesian also get -1 past it.
            if (x > 900f)
            {
                return -1f;
            }
            for (int index = 0; index < 10; ++index)
            {
                if (midSquared > x)
                {
                    high = mid;
                    mid = (low + high) / 2f;
                    midSquared = mid * mid;
                }
                else if (midSquared < x)
                {
                    low = mid;
                    mid = (low + high) / 2f;
                    midSquared = mid * mid;
                }
                else if (midSquared == x)
                {
                    // An exact match ends the search early; otherwise the tenth midpoint is
                    // returned.
                    return mid;
                }
            }
            return mid;
        }

        public static float abs(float x)
        {
            if (x >= 0f)
            {
                return x;
            }
            return -x;
        }

        public static int abs(int x)
        {
            if (x < 0)
            {
                return -x;
            }
            return x;
        }

        public static float distance(float x1, float y1, float x2, float y2)
        {
            // Euclidean distance through sqrt, so it shares that range: points more than 30 apart
            // give -1.
            float dx = x2 - x1;
            float dy = y2 - y1;
            return FentetorMath.sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Taylor series of sine through the r^11 term, with no reduction of r into -PI..PI.
        /// </summary>
        public static float sin(float r)
        {
            float r2 = r * r;
            float r3 = r * r2;
            float r5 = r3 * r2;
            float r7 = r5 * r2;
            float r9 = r7 * r2;
            float r11 = r9 * r2;
            return r - r3 / F3 + r5 / F5 - r7 / F7 + r9 / F9 - r11 / F11;
        }

        /// <summary>
        /// Cosine series through the r^10 term in the same form; tan divides the two series.
        /// </summary>
        public static float cos(float r)
        {
            float r2 = r * r;
            float r4 = r2 * r2;
            float r6 = r4 * r2;
            float r8 = r6 * r2;
            float r10 = r8 * r2;
            return 1f - r2 / F2 + r4 / F4 - r6 / F6 + r8 / F8 - r10 / F10;
        }

        public static float tan(float r)
        {
            return FentetorMath.sin(r) / FentetorMath.cos(r);
        }

        /// <summary>
        /// For |r| &gt;= 1 uses arctan(r) = +/-PI/2 - arctan(1/r), with the sign of r, keeping the
        /// series argument within 1. Example: r = 2 uses 1/r = 0.5.
        /// </summary>
        public static float arctan(float r)
        {
            bool inverted = false;
            if (FentetorMath.abs(r) >= 1f)
            {
                r = 1f / r;
                inverted = true;
            }
            float r2 = r * r;
            float r3 = r * r2;
            float r5 = r3 * r2;
            float r7 = r5 * r2;
            float r9 = r7 * r2;
            float r11 = r9 * r2;
            // Taylor series of arctan through r^11, with |r| at most 1 here. Example: r = 0.5
            // gives 0.46364, so arctan(2) returns PIo2 - 0.46364 = 1.10716.
            float angle = r - r3 / 3f + r5 / 5f - r7 / 7f + r9 / 9f - r11 / 11f;
            if (inverted)
            {
                // After inversion, r keeps the sign of the original input, so this test picks
                // +PIo2 or -PIo2 for the input's side.
                angle = (r < 0f ? -PIo2 : PIo2) - angle;
            }
            return angle;
        }

        public static float ToDegrees(float radians)
        {
            return radians * 180f / PI;
        }

        public static float ToRadians(float degrees)
        {
            return degrees * PI / 180f;
        }

        /// <summary>
        /// Reverses the bit order by swapping neighbouring bits (masks 0x55 and 0xAA), then bit
        /// pairs (0x33 and 0xCC), then nibbles (0x0F and 0xF0). Example: 1 becomes 2, then 8, then
        /// 128.
        /// </summary>
        public static byte ReverseByte(byte b)
        {
            b = (byte) ((b >> 1 & 85) | (b << 1 & 170));
            b = (byte) ((b >> 2 & 51) | (b << 2 & 204));
            b = (byte) ((b >> 4 & 15) | (b << 4 & 240));
            return b;
        }

        public static int BuffToInt(byte[] buff, int index)
        {
            return FentetorMath.BuffToInt(buff, index, true);
        }

        /// <summary>
        /// With LSB true, buff[index] is the lowest byte. Example: bytes 01 02 03 04 give
        /// 0x04030201 with LSB true and 0x01020304 with false. A top byte of 0x80 or more gives a
        /// negative int.
        /// </summary>
        public static int BuffToInt(byte[] buff, int index, bool LSB)
        {
            int value;
            if (LSB)
            {
                value = buff[index];
                value |= buff[index + 1] << 8;
                value |= buff[index + 2] << 16;
                value |= buff[index + 3] << 24;
            }
            else
            {
                value = buff[index] << 24;
                value |= buff[index + 1] << 16;
                value |= buff[index + 2] << 8;
                value |= buff[index + 3];
            }
            return value;
        }

        public static uint BuffToUint(byte[] buff, int index)
        {
            return FentetorMath.BuffToUint(buff, index, true);
        }

        /// <summary>
        /// Same layout as BuffToInt but built in uint, so a high top byte gives a value above
        /// int.MaxValue instead of a negative one.
        /// </summary>
        public static uint BuffToUint(byte[] buff, int index, bool LSB)
        {
            uint value;
            if (LSB)
            {
                value = (uint) buff[index];
                value |= (uint) buff[index + 1] << 8;
                value |= (uint) buff[index + 2] << 16;
                value |= (uint) buff[index + 3] << 24;
            }
            else
            {
                value = (uint) buff[index] << 24;
                value |= (uint) buff[index + 1] << 16;
                value |= (uint) buff[index + 2] << 8;
                value |= (uint) buff[index + 3];
            }
            return value;
        }

        public static short BuffToShort(byte[] buff, int index)
        {
            return FentetorMath.BuffToShort(buff, index, true);
        }

        /// <summary>
        /// Assembled in an int and cast to short, so bytes FF FF give -1.
        /// </summary>
        public static short BuffToShort(byte[] buff, int index, bool LSB)
        {
            int value;
            if (LSB)
            {
                value = buff[index];
                value |= buff[index + 1] << 8;
            }
            else
            {
                value = buff[index] << 8;
                value |= buff[index + 1];
            }
            return (short) value;
        }

        public static void IntToBuff(byte[] buff, int index, int Value)
        {
            FentetorMath.IntToBuff(buff, index, Value, true);
        }

        /// <summary>
        /// Inverse of BuffToInt: with LSB true the lowest byte goes to buff[index]. Each long mask
        /// picks one byte, so negative values store their two's-complement bytes; -1 writes FF FF
        /// FF FF.
        /// </summary>
        public static void IntToBuff(byte[] buff, int index, int Value, bool LSB)
        {
            if (LSB)
            {
                buff[index] = (byte) ((uint) Value & (uint) byte.MaxValue);
                buff[index + 1] = (byte) (((long) Value & 65280L) >> 8);
                buff[index + 2] = (byte) (((long) Value & 16711680L) >> 16);
                buff[index + 3] = (byte) ((ulong) (((long) Value & 4278190080L) >> 24));
            }
            else
            {
                buff[index + 3] = (byte) ((uint) Value & (uint) byte.MaxValue);
                buff[index + 2] = (byte) (((long) Value & 65280L) >> 8);
                buff[index + 1] = (byte) (((long) Value & 16711680L) >> 16);
                buff[index] = (byte) ((ulong) (((long) Value & 4278190080L) >> 24));
            }
        }

        /// <summary>
        /// Same byte layout as IntToBuff, so both write identical bytes for the same bit pattern.
        /// </summary>
        public static void UintToBuff(byte[] buff, int index, uint Value, bool LSB)
        {
            if (LSB)
            {
                buff[index] = (byte) (255UL & (ulong) Value);
                buff[index + 1] = (byte) (((long) Value & 65280L) >> 8);
                buff[index + 2] = (byte) (((long) Value & 16711680L) >> 16);
                buff[index + 3] = (byte) ((ulong) (((long) Value & 4278190080L) >> 24));
            }
            else
            {
                buff[index + 3] = (byte) (255UL & (ulong) Value);
                buff[index + 2] = (byte) (((long) Value & 65280L) >> 8);
                buff[index + 1] = (byte) (((long) Value & 16711680L) >> 16);
                buff[index] = (byte) ((ulong) (((long) Value & 4278190080L) >> 24));
            }
        }

        public static void ShortToBuff(byte[] buff, int index, short Value)
        {
            FentetorMath.ShortToBuff(buff, index, Value, true);
        }

        /// <summary>
        /// With LSB true the low byte goes first. Example: 0x1234 writes 34 12, or 12 34 with LSB
        /// false.
        /// </summary>
        public static void ShortToBuff(byte[] buff, int index, short Value, bool LSB)
        {
            if (LSB)
            {
                buff[index] = (byte) ((uint) Value & (uint) byte.MaxValue);
                buff[index + 1] = (byte) (((long) Value & 65280L) >> 8);
            }
            else
            {
                buff[index + 1] = (byte) ((uint) Value & (uint) byte.MaxValue);
                buff[index] = (byte) (((long) Value & 65280L) >> 8);
            }
        }
    }
}
