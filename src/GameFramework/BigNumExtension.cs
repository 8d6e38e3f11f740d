using System;
using System.Collections.Generic;
using System.Globalization;
using System.Numerics;

namespace GameFramework
{
    /// <summary>
    /// An extra offline rate period for BigNumExtension.OfflineGain (none are defined by the game).
    /// </summary>
    public class OfflineAdd
    {
    }

    /// <summary>
    /// BigInteger helpers: parsing save/table strings, display with unit suffixes, float maths.
    /// </summary>
    public static class BigNumExtension
    {
        /// <summary>
        /// Power of ten → suffix, sorted descending (e.g. 12:T, 9:B, 6:M, 3:K).
        /// </summary>
        private static List<KeyValuePair<int, string>> s_Symbols = new List<KeyValuePair<int, string>>();

        public static void SetBigNumSymbol(Dictionary<int, string> symbols)
        {
            s_Symbols = new List<KeyValuePair<int, string>>(symbols);
            s_Symbols.Sort((a, b) => b.Key.CompareTo(a.Key));
        }

        /// <summary>
        /// Parses a decimal integer string; other numeric text ("1.5e12") is read as a double.
        /// Null or unreadable text gives 0.
        /// </summary>
        public static BigInteger GetPowByString(this string value, bool b = false)
        {
            if (BigInteger.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out BigInteger result))
            {
                return result;
            }
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? new BigInteger(d) : BigInteger.Zero;
        }

        /// <summary>
        /// Below the smallest suffix the plain number; otherwise value / 10^power with up to two
        /// decimals (truncated, trailing zeros dropped) and the suffix: 1234 → "1.23K", 5000000 → "5M".
        /// </summary>
        public static string BigToString(this BigInteger value)
        {
            BigInteger abs = BigInteger.Abs(value);
            int digits = GetDigit(abs);
            foreach (KeyValuePair<int, string> symbol in s_Symbols)
            {
                if (digits > symbol.Key)
                {
                    BigInteger hundredths = abs * 100 / BigInteger.Pow(10, symbol.Key);
                    string text = (hundredths / 100).ToString();
                    int frac = (int)(hundredths % 100);
                    if (frac != 0)
                    {
                        text += "." + frac.ToString("00").TrimEnd('0');
                    }
                    return (value.Sign < 0 ? "-" : "") + text + symbol.Value;
                }
            }
            return value.ToString();
        }

        public static float Division(BigInteger a, BigInteger b)
        {
            return (float)((double)a / (double)b);
        }

        /// <summary>
        /// Number of decimal digits (sign ignored); 0 has one digit.
        /// </summary>
        public static int GetDigit(BigInteger value)
        {
            return BigInteger.Abs(value).ToString().Length;
        }

        /// <summary>
        /// value × rate, truncated toward zero. The rate is taken to 15 significant digits, and a
        /// result within 1e-9 below a whole number counts as that number (3000 × (1/3.0) = 1000).
        /// </summary>
        public static BigInteger MulityWithFloat(this BigInteger value, double rate)
        {
            if (Math.Abs(rate) >= 7.9e27)
            {
                return value * new BigInteger(rate);
            }
            int[] bits = decimal.GetBits((decimal)rate);
            BigInteger mantissa = ((BigInteger)(uint)bits[2] << 64) | ((BigInteger)(uint)bits[1] << 32) | (uint)bits[0];
            BigInteger divisor = BigInteger.Pow(10, (bits[3] >> 16) & 0xFF);
            BigInteger product = bits[3] < 0 ? -value * mantissa : value * mantissa;
            BigInteger rem;
            BigInteger result = BigInteger.DivRem(product, divisor, out rem);
            if (BigInteger.Abs(rem) * 1000000000 >= divisor * 999999999)
            {
                result += rem.Sign;
            }
            return result;
        }

        /// <summary>
        /// value ^ exponent, truncated.
        /// </summary>
        public static BigInteger Pow(BigInteger value, double exponent)
        {
            return new BigInteger(Math.Pow((double)value, exponent));
        }

        /// <summary>
        /// Earnings of speed per second over [startTime, endTime] (Unix seconds).
        /// </summary>
        public static BigInteger OfflineGain(int startTime, int endTime, BigInteger speed, params OfflineAdd[] offlineAddList)
        {
            return speed * (endTime - startTime);
        }
    }
}
