/*
 * Daily sign-in record: DoSign raises the count, stamps today's date and saves, and isGetDaily is
 * true once the player has signed today.
 */
namespace Ixberex
{
    public class CreditSignData
    {
        /// <summary>The days signed, 0 to 7.</summary>
        public int signId;
        public string signDay;

        public bool isGetDaily()
        {
            return signDay == CreditUtils.Today();
        }

        public void DoSign()
        {
            signId++;
            signDay = CreditUtils.Today();
            DataClassHandler<CreditLocalData>.data.SetDataDirty();
        }
    }
}
