/*
 * Turns int and BigInteger values into decimal text and puts a comma before each group of three
 * digits counted from the right, keeping a leading minus sign outside the grouping. It also
 * divides two BigIntegers into a float cut to a chosen number of decimals. The global using alias
 * lets every file of the project use the class by its short name.
 */
global using csStringNumberConverter = Assets.Scripts.Lib.csStringNumberConverter;

using System.Text;
using Valvivel;

namespace Assets.Scripts.Lib
{
    // Number text for the UI: digits grouped by three with commas ("1234567" -> "1,234,567").
    public static class csStringNumberConverter
    {
        public static string CreateDigitString(BigInteger _value)
        {
            return CreateDigitString(_value.ToString());
        }

        public static string CreateDigitString(int _value)
        {
            return CreateDigitString(_value.ToString());
        }

        public static string CreateDigitString(string _value)
        {
            string digits = _value.Trim();
            string sign = string.Empty;
            // The minus sign is taken off before grouping so it is not counted as a digit. Without
            // this, "-123" has length 4 and would get a comma after the sign ("-,123"); with it,
            // "-1234" gives "-1,234".
            if (digits.StartsWith("-"))
            {
                sign = "-";
                digits = digits.Substring(1);
            }
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < digits.Length; i++)
            {
                // A comma goes before position i when the digits left from i on are a multiple of
                // three. For "1234567" (length 7) that is i = 1 (6 left) and i = 4 (3 left),
                // giving "1,234,567". The i > 0 test keeps lengths 3 and 6 from starting with a
                // comma.
                if (i > 0 && (digits.Length - i) % 3 == 0)
                    builder.Append(',');
                builder.Append(digits[i]);
            }
            return sign + builder.ToString();
        }

        // _numerator / _denominator as a float cut to _digits decimals, e.g. (1, 3, 2) gives 0.33.
        public static float GetDevideBigInteger(BigInteger _numerator, BigInteger _denominator, int _digits)
        {
            // A zero denominator gives 0 rather than dividing.
            if (_denominator == 0)
                return 0f;
            int scale = 1;
            for (int i = 0; i < _digits; i++)
                scale *= 10;
            // The numerator is scaled by 10^_digits before the integer division, so the truncated
            // quotient keeps that many decimals. For example, (1, 3, 2) gives 100 / 3 = 33, and 33
            // / 100f = 0.33.
            BigInteger scaled = _numerator * scale / _denominator;
            return scaled.IntValue() / (float)scale;
        }
    }
}
