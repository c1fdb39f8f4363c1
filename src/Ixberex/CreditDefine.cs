/*
 * Coin-damping tables: three coin thresholds and four factors falling from 1 to 0.4.
 */
namespace Ixberex
{
    public static class CreditDefine
    {
        public static readonly int[] CREDIT_COIN_DAMPINGS = { 20000, 100000, 300000 };
        public static readonly float[] CREDIT_COINRANDOM_DAMPINGS = { 1f, 0.8f, 0.6f, 0.4f };
    }
}
