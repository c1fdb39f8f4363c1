using System;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;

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
            TSingleton<EventSystem>.S.Register(CreditEventID.OnCreditUserInfoFetched, OnCreditUserInfoFetched);
            TSingleton<CreditServerMgr>.S.InitUserInfo(null);
        }

        private void OnCreditUserInfoFetched(int key, params object[] args)
        {
            TSingleton<CreditServerMgr>.S.GetMissionInfo();
            TSingleton<CreditServerMgr>.S.GetWithdrawInfos();
            TSingleton<CreditServerMgr>.S.QueryGlobalMissionCompletion();
        }
    }

    public class CreditDrawMgr : TSingleton<CreditDrawMgr>
    {
        public int GetRandomDrawId()
        {
            return TDCreditDrawItemTable.dataList[RandomHelper.Range(0, TDCreditDrawItemTable.count)].id;
        }
    }

    public class CreditActPrizeItemBase : MonoBehaviour
    {
        [SerializeField] private Image m_ImgIcon;
        [SerializeField] private Text m_TxtName;

        public void InitItem(int id)
        {
            var conf = TDCreditPrizeTable.GetData(id);
            m_ImgIcon.sprite = Resources.Load<Sprite>(conf.icon);
            m_TxtName.text = conf.name;
        }
    }
}
