/*
 * Formats a BigInteger as a short display string with a thousands suffix.
 */
using System;
using System.Globalization;

namespace Ixberex
{
    public static class BigIntToShortHelper
    {
        private static readonly string[] m_Units = { "", "K", "M", "B", "T" };

        /// <summary>1500 gives 1.5K, 25000 gives 25K, 1234567 gives 1.23M; below 1000 the number itself.</summary>
        public static string BigToShortString(BigInteger value)
        {
            string digits = value.ToString().TrimStart('-');
            // The unit comes from the digit count, ignoring the sign and capped at T: 1234567 has
            // 7 digits, (7-1)/3 = 2, so M.
            int unit = Math.Min((digits.Length - 1) / 3, m_Units.Length - 1);
            if (unit == 0)
            {
                return value.ToString();
            }
            // Truncates to two decimals rather than rounding: 1999 gives 1.99K.
            double shortValue = Math.Floor((double)value / Math.Pow(1000, unit) * 100) / 100;
            return shortValue.ToString("0.##", CultureInfo.InvariantCulture) + m_Units[unit];
        }
    }
}
