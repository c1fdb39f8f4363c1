using System;
using System.Globalization;

namespace Ixberex
{
    public struct BigInteger : IComparable<BigInteger>
    {
        private readonly System.Numerics.BigInteger m_Value;

        private BigInteger(System.Numerics.BigInteger value)
        {
            m_Value = value;
        }

        public BigInteger(string value)
        {
            m_Value = System.Numerics.BigInteger.Parse(value, CultureInfo.InvariantCulture);
        }

        public static implicit operator BigInteger(int v) { return new BigInteger(v); }
        public static implicit operator BigInteger(long v) { return new BigInteger(v); }
        public static explicit operator double(BigInteger v) { return (double)v.m_Value; }
        public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.m_Value + b.m_Value); }
        public static bool operator <(BigInteger a, BigInteger b) { return a.m_Value < b.m_Value; }
        public static bool operator >(BigInteger a, BigInteger b) { return a.m_Value > b.m_Value; }
        public int CompareTo(BigInteger other) { return m_Value.CompareTo(other.m_Value); }
        public override string ToString() { return m_Value.ToString(CultureInfo.InvariantCulture); }
    }

    public static class BigIntToShortHelper
    {
        private static readonly string[] UNITS = { "", "K", "M", "B", "T" };

        /// <summary>1500 gives 1.5K, 25000 gives 25K, 1234567 gives 1.23M; below 1000 the number itself.</summary>
        public static string BigToShortString(BigInteger value)
        {
            string digits = value.ToString().TrimStart('-');
            int unit = Math.Min((digits.Length - 1) / 3, UNITS.Length - 1);
            if (unit == 0) return value.ToString();
            double shortValue = Math.Floor((double)value / Math.Pow(1000, unit) * 100) / 100;
            return shortValue.ToString("0.##", CultureInfo.InvariantCulture) + UNITS[unit];
        }
    }
}
