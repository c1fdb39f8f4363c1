/*
 * A reward whose GetProperty sends missionId and recordId to
 * CreditServerMgr.MissionSubmitMultiple; GetPropertyMgr.SetHolder queues it.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class GetCoinPropertyHolder : IGetPropertyHolder
    {
        public BigInteger reward;
        public string missionId;
        public string recordId;

        public void GetProperty()
        {
            TSingleton<CreditServerMgr>.S.MissionSubmitMultiple(missionId, recordId);
        }
    }
}
