/*
 * Draws one day of the 7-day sign-in strip. SetView compares the 0-based index with the saved
 * signId to mark the day as signed, signable today or still locked. Clicking sign submits the
 * matching sign mission to the server and logs the check-in.
 */
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class CreditSignItemBase : MonoBehaviour
    {
        [SerializeField]
        private Image m_ImgCheck;

        [SerializeField]
        private Button m_BtnSign;

        [SerializeField]
        private Text m_TxtPrize;

        [SerializeField]
        private Text m_TxtDays;

        [SerializeField]
        private Image m_ImgDoSign;

        [SerializeField]
        private Text m_TxtDoPrize;

        private int m_Day;
        private TDCreditSign m_Conf;

        private void OnEnable()
        {
            // Listener added on enable and removed on disable, so it is attached only while the
            // row is shown.
            m_BtnSign.onClick.AddListener(OnBtnSignClick);
        }

        private void OnDisable()
        {
            m_BtnSign.onClick.RemoveAllListeners();
        }

        public void SetView(int index)
        {
            // The index is 0-based and days are 1-based, so index 0 is day 1.
            m_Day = index + 1;

            // The config is loaded only on the first call. Later calls with another index keep the
            // first day's config.
            if (m_Conf == null)
            {
                m_Conf = TDCreditSignTable.GetData(m_Day);
            }

            // Day 7 shows a chest label instead of a coin count.
            m_TxtPrize.text = m_Day == 7 ? "宝箱" : string.Format("+{0}", m_Conf.coinsCount);
            m_TxtDoPrize.text = m_Day == 7 ? "宝箱" : string.Format("+{0}金币", m_Conf.coinsCount);

            // signId counts the days already signed. With signId 2, indexes 0 and 1 are signed,
            // index 2 is current and the rest are locked.
            if (index < DataClassHandler<CreditLocalData>.data.signData.signId)
            {
                SetSignState(true, false);
            }
            else if (index == DataClassHandler<CreditLocalData>.data.signData.signId)
            {
                // The current day can be signed only if today's reward has not been taken. That
                // state is broadcast with the index.
                var flag = !DataClassHandler<CreditLocalData>.data.signData.isGetDaily();
                TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditSignChecked, flag, index);
                SetSignState(false, flag);
            }
            else
            {
                SetSignState(false, false);
            }
        }

        private void OnBtnSignClick()
        {
            // The mission key comes from the saved signId rather than m_Day. For example, signId 2
            // submits sign_3.
            TSingleton<CreditServerMgr>
                .S
                .MissionSubmit($"sign_{DataClassHandler<CreditLocalData>.data.signData.signId + 1}");

            TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_CheckIn(m_Day.ToString());
        }

        private void SetSignState(bool isSigned, bool isSignAble)
        {
            // Only a signable day enables the button and shows the sign prompt instead of the
            // prize text.
            if (isSignAble)
            {
                m_BtnSign.enabled = true;
                m_ImgDoSign.gameObject.SetActive(true);
                m_TxtPrize.gameObject.SetActive(false);
            }
            else
            {
                m_BtnSign.enabled = false;
                m_ImgDoSign.gameObject.SetActive(false);
                m_TxtPrize.gameObject.SetActive(true);
            }

            // Signed days stay non-interactable. Locked days are already unclickable, because the
            // button was disabled above.
            m_BtnSign.interactable = !isSigned;
            m_ImgCheck.gameObject.SetActive(isSigned);
            // Signed takes precedence over signable. Otherwise the label shows the day number.
            m_TxtDays.text = isSigned ? "已签" : isSignAble ? "可签" : string.Format("{0}天", m_Day);
            // Signed days show the prize text at half opacity.
            m_TxtPrize.color = new Color(m_TxtPrize.color.r, m_TxtPrize.color.g, m_TxtPrize.color.b, isSigned ? 0.5f : 1);
        }
    }
}
