/*
 * Wraps a float, converting implicitly both ways; ToString uses invariant culture, so 1.5 prints
 * as "1.5" everywhere.
 */
using System.Globalization;

namespace Ixberex
{
    public struct EFloat
    {
        private float m_Value;

        public static implicit operator EFloat(float value) { return new EFloat { m_Value = value }; }
        public static implicit operator float(EFloat value) { return value.m_Value; }
        public override string ToString() { return m_Value.ToString(CultureInfo.InvariantCulture); }
    }
}
