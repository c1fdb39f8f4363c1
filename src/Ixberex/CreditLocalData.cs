/*
 * The player's saved credit state: one DataClass kept in PlayerPrefs that groups the user id, the
 * points and the task, sign, achievement and withdraw data.
 */
namespace Ixberex
{
    public class CreditLocalData : DataClass
    {
        public string userId;
        public int pt;
        public CreditTaskData taskData = new CreditTaskData();
        public CreditSignData signData = new CreditSignData();
        public CreditAchievementData achievementData = new CreditAchievementData();
        public CreditWithdrawData withdrawData = new CreditWithdrawData();

        public string strPt
        {
            get { return pt.ToString(); }
        }

        public BigInteger GetPts()
        {
            return pt;
        }

        public void UpdateNetData(CreditHttpPortData.UserData user)
        {
            userId = user.id;
            SetPtCount(user.current_coin);
        }

        public void SetPtCount(int count)
        {
            // Setting the points saves at once and sends OnCreditPtUpdate to listeners, even when
            // the count is unchanged.
            pt = count;
            SetDataDirty();
            TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditPtUpdate);
        }
    }
}
