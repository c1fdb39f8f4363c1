/*
 * Plain data for one withdraw option: the cash amount, the points needed and the limit.
 */
namespace Ixberex
{
    public class CreditWithdrawItemData
    {
        public double cash;
        public int needPt;
        public int limit;
    }
}
