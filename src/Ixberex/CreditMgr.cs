/*
 * Sets up the credit feature. It registers the popup panels, starts the server, remote-config,
 * task and wheel singletons, and then asks for the user's info, whose arrival starts the remaining
 * fetches.
 */
using System;

namespace Ixberex
{
    public class CreditMgr : TMonoSingleton<CreditMgr>
    {
        public void RegisterPanels()
        {
            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditJackpotPopPanel, null, "CreditPanel/CreditJackpotPopPanel", true, 1);
            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditPrizeAddressPanel, null, "CreditPanel/CreditPrizeAddressPanel", true, 1);
            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditCommonPopPanel, null, "CreditPanel/CreditCommonPopPanel", true, 1);
        }

        /// <summary>The channel comes from the setting CREDIT_CHANNEL (default all).</summary>
        public void Init()
        {
            TSingleton<CreditServerMgr>.S.Init();
            TSingleton<CreditRemoteConfMgr>.S.Init(Environment.GetEnvironmentVariable("CREDIT_CHANNEL") ?? "all");
            TSingleton<CreditTaskMgr>.S.Init();
            TSingleton<CreditWheelMgr>.S.Init();
            // Registered before InitUserInfo so that the fetched event finds its handler even if
            // it is sent right away.
            TSingleton<EventSystem>.S.Register(CreditEventID.OnCreditUserInfoFetched, OnCreditUserInfoFetched);
            TSingleton<CreditServerMgr>.S.InitUserInfo(null);
        }

        /// <summary>The damping level, which the mission info waits for, is worked out for this user first.</summary>
        private void OnCreditUserInfoFetched(int key, params object[] args)
        {
            TSingleton<CreditRemoteConfMgr>.S.coinDampingHandler.GetCoinDampingLvl();
            // The mission info, withdraw info and global completion query each start as their own
            // request, and only after the user info has arrived.
            TSingleton<CreditServerMgr>.S.GetMissionInfo();
            TSingleton<CreditServerMgr>.S.GetWithdrawInfos();
            TSingleton<CreditServerMgr>.S.QueryGlobalMissionCompletion();
        }
    }
}
