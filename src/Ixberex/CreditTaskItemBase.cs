/*
 * Shows one task row: points, a localized title, progress and a finish button. The first
 * UpdateItem overload stores the recorder, and the second redraws from it when group events fire.
 * Clicking finish asks the recorder to request its reward.
 */
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Ixberex
{
    public class CreditTaskItemBase : MonoBehaviour
    {
        [SerializeField]
        private Button m_BtnBg;

        [SerializeField]
        private Text m_TxtPt;

        [SerializeField]
        private Text m_TxtTitle;

        [SerializeField]
        private Button m_BtnUnfinish;

        [SerializeField]
        private Button m_BtnFinish;

        [SerializeField]
        private Text m_TxtBtnFinish;

        [SerializeField]
        private Text m_TxtProgress;

        [SerializeField]
        private Image m_ImgProgressFill;

        private CreditTaskRecorder m_Recorder;

        public void UpdateItem(AbstractPanel panel,CreditTaskRecorder recorder, int index)
        {
            m_Recorder = recorder;
            SetItemInfo(panel, recorder, index);
        }

        /// <summary>
        /// Does nothing until the first overload has stored a recorder.
        /// </summary>
        public void UpdateItem(AbstractPanel panel,int index)
        {
            if (m_Recorder == null)
            {
                return;
            }

            SetItemInfo(panel, m_Recorder, index);
        }

        private void SetItemInfo(AbstractPanel panel, CreditTaskRecorder recorder,int index)
        {
            m_TxtPt.text = recorder.GetPtNum().ToString();
            m_TxtTitle.text = TDCreditLanguageTable.GetFormat(recorder.GetDes(), recorder.goal);

            // A completed task shows a claim or claimed label and a full bar. Its button stays
            // clickable only until the reward is taken.
            if (recorder.completed)
            {
                m_TxtBtnFinish.text = recorder.rewarded ? "已领取" : "领取";
                m_ImgProgressFill.fillAmount = 1f;
                // A completed task shows goal/goal whatever the current count is.
                m_TxtProgress.text = string.Format("{0}/{1}", recorder.goal, recorder.goal);
                m_BtnFinish.interactable = !recorder.rewarded;
                m_BtnFinish.gameObject.SetActive(true);
                m_BtnUnfinish.gameObject.SetActive(false);
                // The background row stops responding once the reward is taken.
                m_BtnBg.interactable =!recorder.rewarded;
            }
            else
            {
                m_TxtBtnFinish.text = "未完成";
                // The bar is capped at full. For example, current 7 and goal 5 fill the bar, while
                // the text still reads 7/5.
                m_ImgProgressFill.fillAmount = Mathf.Clamp01(recorder.current * 1f / recorder.goal);
                m_TxtProgress.text = string.Format("{0}/{1}", recorder.current, recorder.goal);
                m_BtnUnfinish.gameObject.SetActive(true);
                m_BtnFinish.gameObject.SetActive(false);
                m_BtnBg.interactable =true;
            }
        }

        private void OnEnable()
        {
            m_BtnFinish.onClick.AddListener(OnClickFinish);
        }

        private void OnDisable()
        {
            m_BtnFinish.onClick.RemoveAllListeners();
        }

        void OnDestroy()
        {
            // Drops the recorder reference so a late click finds null.
            m_Recorder = null;
        }

        private void OnClickFinish()
        {
            if (m_Recorder == null)
            {
                return;
            }

            // The row is not redrawn here. It updates when the group receives the reward verified
            // event.
            m_Recorder.RequestReward();
        }

    }
}
