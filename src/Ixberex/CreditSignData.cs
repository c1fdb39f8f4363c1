namespace Ixberex
{
    /// <summary>Each sign_N mission is once per account, so the seven days are signed once.</summary>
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
