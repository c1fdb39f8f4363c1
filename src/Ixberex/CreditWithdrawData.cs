/*
 * Saved withdraw exchange rate, 10000 until UpdateNetData stores the server's rate and saves.
 */
using System.Collections.Generic;

namespace Ixberex
{
    public class CreditWithdrawData
    {
        /// <summary>Points per yuan.</summary>
        public float todayRatio = 10000;

        public void UpdateNetData(float rate, List<CreditHttpPortData.Get_Withdraw_Info.Mission> missions)
        {
            todayRatio = rate;
            DataClassHandler<CreditLocalData>.data.SetDataDirty();
        }
    }
}
