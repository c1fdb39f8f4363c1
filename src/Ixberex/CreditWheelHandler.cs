/*
 * Submits the "daily_roulette" mission through CreditServerMgr with the amount given to Handle.
 */
using UnityEngine;

namespace Ixberex
{
    public class CreditWheelHandler
    {
        public void Handle(int amount, params object[] param)
        {
            TSingleton<CreditServerMgr>.S.MissionSubmit("daily_roulette", amount, 0, 1);
        }
    }
}
