/*
 * Builds and parses decimal text by hand, digit by digit, for ints, floats and doubles, and widens
 * a string by following each character with a NUL. The number formatters scale by ten per decimal
 * place and truncate to int. They then emit digits from least to most significant, inserting the
 * point after DecimalPlaces digits. TryParseFloat reverses this by accumulating digits and
 * dividing by a power of ten.
 */
namespace Fentetor.Common
{
    public static class FentetorStrings
    {
        /// <summary>
        /// Each char is followed by a '\0' char, which doubles the length. Example: "AB" becomes A,
        /// NUL, B, NUL.
        /// </summary>
        public static string ToUniCode(string str)
        {
            string text = "";
            for (int i = 0; i < str.Length; i++)
            {
                text = string.Concat(new object[]
                {
                    text,
                    str[i],
                    '\0'
                });
            }
            return text;
        }

        public static string FloatToString(float j, int DecimalPlaces)
        {
            string text = "";
            bool negative = j < 0f;
            for (int i = 0; i < DecimalPlaces; i++)
            {
                j *= 10f;
            }
            // The cast truncates toward zero, so digits past DecimalPlaces are dropped, not
            // rounded, and the scaled value must fit in an int. Example: 1.57 with 1 place gives
            // 15.
            int scaled = (int) j;
            if (negative)
            {
                text = "-";
                scaled = -scaled;
            }
            if (scaled == 0)
            {
                return text + "0";
            }
            text = "";
            int index = 0;
            do
            {
                // The point is inserted once DecimalPlaces digits have been placed, before the
                // next digit. Example: 15 with 1 place gives 5, then '.', then 1, for 1.5.
                if (index == DecimalPlaces && index > 0)
                {
                    text = "." + text;
                }
                int digit = scaled % 10;
                text = (char) (48 + digit) + text;
                scaled /= 10;
                index++;
            }
            while (scaled != 0 || index < DecimalPlaces);
            // The fractional digits are padded with leading zeros; when all digits are fractional,
            // a leading "0." is added. Example: 0.05 with 2 places gives 5, printed "0.05".
            if (index == DecimalPlaces)
            {
                text = "0." + text;
            }
            if (negative)
            {
                text = "-" + text;
            }
            return text;
        }

        /// <summary>
        /// Same steps as FloatToString but in double arithmetic; the scaled value still passes
        /// through int.
        /// </summary>
        public static string DoubleToString(double j, int DecimalPlaces)
        {
            string text = "";
            bool negative = j < 0.0;
            for (int i = 0; i < DecimalPlaces; i++)
            {
                j *= 10.0;
            }
            int scaled = (int) j;
            if (negative)
            {
                text = "-";
                scaled = -scaled;
            }
            if (scaled == 0)
            {
                return text + "0";
            }
            text = "";
            int index = 0;
            do
            {
                if (index == DecimalPlaces && index > 0)
                {
                    text = "." + text;
                }
                int digit = scaled % 10;
                text = (char) (48 + digit) + text;
                scaled /= 10;
                index++;
            }
            while (scaled != 0 || index < DecimalPlaces);
            if (index == DecimalPlaces)
            {
                text = "0." + text;
            }
            if (negative)
            {
                text = "-" + text;
            }
            return text;
        }

        /// <summary>
        /// Digits are built from the least significant end; the sign is stripped first and
        /// prepended at the end, and zero returns "0" with no sign.
        /// </summary>
        public static string IntToString(int i)
        {
            string text = "";
            bool negative = i < 0;
            if (negative)
            {
                text = "-";
                i = -i;
            }
            if (i == 10)
            {
                return text + "10";
            }
            if (i == 0)
            {
                return "0";
            }
            text = "";
            do
            {
                int digit = i % 10;
                text = (char) (48 + digit) + text;
                i /= 10;
            }
            while (i != 0);
            if (negative)
            {
                text = "-" + text;
            }
            return text;
        }

        /// <summary>
        /// An empty or null string returns false, because the exception from indexing is caught.
        /// Any character other than digits, a leading '-' and one '.' also gives false, but parsing
        /// continues, so result holds the value of the digits read.
        /// </summary>
        public static bool TryParseFloat(string s, out float result)
        {
            bool valid = true;
            bool negative = false;
            int divisor = 0;
            int start = 0;
            result = 0f;
            try
            {
                // '-' is accepted only as the first character and is invalid anywhere else.
                if (s[0] == '-')
                {
                    negative = true;
                    start = 1;
                }

                for (int i = start; i < s.Length; i++)
                {
                    // divisor becomes 1 at the first '.', then grows by 10 per digit after it, so
                    // dividing by it places the decimal point. Example: "12.34" gives 1234 / 100.
                    // A second '.' is treated as an invalid character.
                    if (s[i] == '.' && divisor == 0)
                    {
                        divisor = 1;
                    }
                    else if (s[i] < '0' || s[i] > '9')
                    {
                        valid = false;
                    }
                    else
                    {
                        result *= 10f;
                        divisor *= 10;
                        result += s[i] - '0';
                    }
                }

                if (divisor != 0)
                {
                    result = result / divisor;
                }

                if (negative)
                {
                    result *= -1f;
                }
            }
            catch
            {
                valid = false;
            }
            return valid;
        }
    }
}
