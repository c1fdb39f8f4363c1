/*
 * Wraps System.Numerics.BigInteger with only the operations the game uses: building from an int or
 * an invariant-culture string, conversion to double, addition, ordering and invariant-culture
 * text.
 */
using System.Globalization;

namespace Ixberex
{
    public struct BigInteger
    {
        private readonly System.Numerics.BigInteger m_Value;

        private BigInteger(System.Numerics.BigInteger value)
        {
            m_Value = value;
        }

        public BigInteger(string value)
        {
            // Only digits, with an optional sign and surrounding white space, parse; any other
            // text throws.
            m_Value = System.Numerics.BigInteger.Parse(value, CultureInfo.InvariantCulture);
        }

        public static implicit operator BigInteger(int value) { return new BigInteger(value); }
        public static explicit operator double(BigInteger value) { return (double)value.m_Value; }
        public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.m_Value + b.m_Value); }
        public static bool operator <(BigInteger a, BigInteger b) { return a.m_Value < b.m_Value; }
        public static bool operator >(BigInteger a, BigInteger b) { return a.m_Value > b.m_Value; }
        public override string ToString() { return m_Value.ToString(CultureInfo.InvariantCulture); }
    }
}
