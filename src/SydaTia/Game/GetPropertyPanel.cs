/*
 * Shows a reward popup for one PropertyType and can offer to double the reward through a video ad.
 * Opening parses the type and picks one of two mixed ad views. DealWithArgs then fills the icon,
 * text, formula line, double button and close countdown from positional args. The double button
 * hands a reward holder to the property manager and plays an ad whose success callback belongs to
 * that manager. The close button hides the panel with animation and may show a fullscreen ad. The
 * static count and a PlayerPrefs flag decide which ad view each opening uses, and the undouble
 * state shared with the manager is set on open and cleared on double and on close.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class GetPropertyPanel : AbstractAnimPanel
    {
        [SerializeField] private Image[] m_ImgIcons;
        [SerializeField] private Button m_BtnDouble;
        [SerializeField] private Text m_TxtMainValue;
        [SerializeField] private Text m_TxtFormula;
        [SerializeField] private Text m_TxtBtnWord;
        [SerializeField] private Text m_TxtClose;
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private AdMixViewView m_AdView;
        [SerializeField] private AdMixViewView m_AdViewFake;

        private PropertyType m_Type;
        private BigInteger m_Reward;
        private double m_RewardDouble;
        private string m_IconName;
        private string m_MissionId;
        private string m_DoubleId;
        private bool m_ShowDouble;
        /// <summary>
        /// Main-text format strings keyed by the integer value of PropertyType; the same index
        /// picks the visible icon in m_ImgIcons and the caption in m_BtnWords.
        /// </summary>
        private Dictionary<int, string> m_MainWords;
        private Dictionary<int, string> m_BtnWords;
        /// <summary>
        /// Counts openings across all instances; it is read before being incremented, so the first
        /// opening sees 0.
        /// </summary>
        public static int count = 0;
        
        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_BtnClose.onClick.AddListener(OnClickClose);
            m_BtnDouble.onClick.AddListener(OnClickDouble);
            m_MainWords = new Dictionary<int, string>();
            m_MainWords.Add(0, "恭喜升级!获得<color=#E65D27FF>{0}</color>金币");
            m_MainWords.Add(1, "恭喜获得奖励<color=#E65D27FF>{0}</color>金币");
            m_MainWords.Add(2, "看视频+<color=#E65D27FF>{0}</color>鸡蛋");
            m_MainWords.Add(3, "恭喜获得iphone碎片<color=#E65D27FF>*{0}</color>");
            m_MainWords.Add(4, "恭喜获得iphone碎片<color=#E65D27FF>*{0}</color>");
            m_MainWords.Add(5, "恭喜获得金币礼包碎片<color=#E65D27FF>*{0}</color>");
            m_MainWords.Add(6, "恭喜获得电视碎片<color=#E65D27FF>*{0}</color>");
            m_MainWords.Add(7, "恭喜获得电视碎片<color=#E65D27FF>*{0}</color>");
            m_BtnWords = new Dictionary<int, string>();
            m_BtnWords.Add(0, "看视频金币X2");
            m_BtnWords.Add(1, "看视频金币X2");
            m_BtnWords.Add(2, "看视频领取鸡蛋");
            m_BtnWords.Add(3, "看视频奖励翻倍");
            m_BtnWords.Add(4, "看视频奖励翻倍");
            m_BtnWords.Add(5, "看视频奖励翻倍");
            m_BtnWords.Add(6, "看视频奖励翻倍");
            m_BtnWords.Add(7, "看视频奖励翻倍");
            
            m_AdView.BindAdInterface("MainMixView");
            m_AdViewFake.BindAdInterface("FakeMixView");
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
            RegisterEvent<EventID>(EventID.OnOfflineBack, OnOfflineBack);
            RegisterEvent<CreditEventID>(CreditEventID.OnCreditPtUpdate, UpdateFormula);
            RegisterEvent<SDKEventID>(SDKEventID.OnMixViewViewClicked, OnClick);

            // The type is parsed here, ahead of DealWithArgs, because IsGasTaken needs it to
            // choose the ad view.
            m_Type = args[0].ToString().GetStringEnum<PropertyType>();
            // The fake view is used only when IsGasTaken holds, ctrUpDuration is positive (which
            // also guards the modulo), and count mod ctrUpDuration equals ctrUpStart. With
            // duration 3 and start 1, openings with count 1, 4 and 7 use it; with a start of 3 or
            // more, no opening does.
            if (IsGasTaken() && TSingleton<CreditRemoteConfMgr>.S.coinCtrHandler.ctrUpDuration > 0 &&
                count % TSingleton<CreditRemoteConfMgr>.S.coinCtrHandler.ctrUpDuration == TSingleton<CreditRemoteConfMgr>.S.coinCtrHandler.ctrUpStart)
            {
                m_CurrentView = m_AdViewFake;
                // The view's anchored y, made positive, is passed to the ad as its offset.
                int bottomHeight = Mathf.Abs((int)m_AdViewFake.GetComponent<RectTransform>().anchoredPosition.y);
                m_AdViewFake.ShowAd(0, bottomHeight, TaurusXAdSdk.Api.AdPosition.Top);
            }
            else
            {
                m_CurrentView = m_AdView;
                int bottomHeight = Mathf.Abs((int)m_AdView.GetComponent<RectTransform>().anchoredPosition.y);
                m_AdView.ShowAd(0, bottomHeight, TaurusXAdSdk.Api.AdPosition.Top);
            }

            count++;
            // Reset on each opening so the previous reward's button and ids do not carry over;
            // DealWithArgs sets them again from args.
            m_ShowDouble = false;
            m_BtnDouble.gameObject.SetActive(false);
            m_IconName = m_MissionId = m_DoubleId = null;

            DealWithArgs(args);

            // Reports whether the double offer is shown, after DealWithArgs has read it from
            // args[2].
            TSingleton<GetPropertyMgr>.S.SetUnDoubleState(m_ShowDouble);
        }

        private void OnClick(int key, params object[] param)
        {
            // Clicks are ignored while the top panel's id equals 400020.
            if (TMonoSingleton<UIMgr>.S.FindTopPanel<int>() == 400020)
            {
                return;
            }
            // Only a click while the fake view is current has an effect: both views are hidden.
            if (m_CurrentView != null && m_AdViewFake != null && m_CurrentView == m_AdViewFake)
            {
                m_CurrentView.HideAd();
                if (m_AdView != null)
                {
                    m_AdView.HideAd();
                }
            }
        }
        
        /// <summary>
        /// Args by position: [0] PropertyType name, [1] reward amount, [2] boxed bool for the
        /// double button, [3] mission id and [4] record id (read only together), [5] icon sprite
        /// name for item, coin and piece types.
        /// </summary>
        private void DealWithArgs(params object[] args)
        {
            // With no reward given, only the close button is set. Called from OnPanelOpen, the
            // double button is already hidden, so this makes close usable with "X"; the countdown
            // below runs only if the double button is active.
            if (args == null || args.Length <= 1)
            {
                m_BtnClose.interactable = !m_BtnDouble.gameObject.activeSelf;
                
                if (m_BtnClose.interactable)
                {   
                    m_TxtClose.text = "X";
                    return;
                }
                
                m_TxtClose.text = m_CloseDuration.ToString();

                // A live timer from an earlier opening is cancelled first so only one countdown
                // updates the label.
                if (m_CloseTimer > 0)
                {
                    TMonoSingleton<Timer>.S.Cancel(m_CloseTimer);
                    m_CloseTimer = -1;
                }

                m_CloseTimer = TMonoSingleton<Timer>.S.Post2Really(OnCloseTick, 1, m_CloseDuration);

                return;
            }
            
            
            m_Type = args[0].ToString().GetStringEnum<PropertyType>();
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("GetProperty",m_Type.ToString());

            int index = (int)m_Type;
                
            // Only the icon whose position equals the type's integer value stays visible.
            for (int i = 0; i < m_ImgIcons.Length; i++)
            {
                m_ImgIcons[i].gameObject.SetActive(i == index);
            }

            // Piece types carry fractional amounts, parsed as double and shown as is; other types
            // parse a BigInteger and show its short form. A format string wraps the number when
            // one exists for the index; otherwise the bare number is shown.
            if (m_Type == PropertyType.IphonePiece || m_Type == PropertyType.IphoneSuperPiece || m_Type == PropertyType.TvPiece || m_Type == PropertyType.TvSuperPiece
                || m_Type == PropertyType.CoinBagPiece)
            {
                m_RewardDouble = Double.Parse(args[1].ToString());
                m_TxtMainValue.text = m_MainWords.ContainsKey(index) ? string.Format(m_MainWords[index],m_RewardDouble.ToString()) : m_RewardDouble.ToString();
            }
            else
            {
                m_Reward = new BigInteger(args[1].ToString());
                string strShort = BigIntToShortHelper.BigToShortString(m_Reward);
                m_TxtMainValue.text = m_MainWords.ContainsKey(index) ? string.Format(m_MainWords[index],strShort) : strShort;
            }
            
            if (m_BtnWords.ContainsKey(index))
            {
                m_TxtBtnWord.text = m_BtnWords[index];
            }

            // Gas rewards hide the points-to-money line. Other types show it and fill it now, and
            // OnCreditPtUpdate refreshes it later.
            if (m_Type != PropertyType.Gas)
            {
                m_TxtFormula.gameObject.SetActive(true);
                UpdateFormula();
            }
            else
            {
                m_TxtFormula.gameObject.SetActive(false);
            }

            // args[2] must be a boxed bool; the double button shows only when it is true.
            if (args.Length > 2)
            {
                m_ShowDouble = (bool) args[2];
                m_BtnDouble.gameObject.SetActive(m_ShowDouble);
            }
            
            // With exactly four args, args[3] is ignored, because both ids are read together.
            if (args.Length > 4)
            {
                m_MissionId = args[3].ToString();
                m_DoubleId = args[4].ToString();
            }
            
            if (args.Length > 5)
            {
                // Gas has no case, so a sixth arg for it leaves the icon's sprite unchanged.
                switch (m_Type)
                {
                    case PropertyType.Item:
                    case PropertyType.Coin:
                    case PropertyType.IphonePiece:
                    case PropertyType.IphoneSuperPiece:
                    case PropertyType.CoinBagPiece:
                    case PropertyType.TvPiece:
                    case PropertyType.TvSuperPiece:
                        m_IconName = args[5].ToString();
                        m_ImgIcons[index].sprite = FindSprite(m_IconName);
                        m_ImgIcons[index].SetNativeSize();
                        break;
                }
            }
            
            // While the double offer is visible, the close button is locked and counts down from
            // m_CloseDuration; otherwise it can be used at once.
            m_BtnClose.interactable = !m_BtnDouble.gameObject.activeSelf;
                
            if (m_BtnClose.interactable)
            {   
                m_TxtClose.text = "X";
            }
            else
            {
                if (m_CloseTimer > 0)
                {
                    TMonoSingleton<Timer>.S.Cancel(m_CloseTimer);
                    m_CloseTimer = -1;
                }
                
                m_CloseTimer = TMonoSingleton<Timer>.S.Post2Really(OnCloseTick, 1, m_CloseDuration);
                m_TxtClose.text = m_CloseDuration.ToString();
            }
        }

        protected override void OnClose()
        {
            base.OnClose();

            // Stops the countdown so it no longer ticks for a closed panel, then sends the closed
            // event and clears the undouble state.
            if (m_CloseTimer > 0)
            {
                TMonoSingleton<Timer>.S.Cancel(m_CloseTimer);
                m_CloseTimer = -1;
            }
            
            TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditGetPropClosed);
            TSingleton<GetPropertyMgr>.S.SetUnDoubleState(false);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            
            CloseSelfPanel();
        }
        
        private void OnClickClose()
        {
            HideSelfWithAnim();

            // If the fake view is current, closing only hides it and skips the fullscreen ad; in
            // every other case, including no view set, the manager shows a fullscreen ad.
            if (m_CurrentView != null)
            {
                m_CurrentView.HideAd();

                if (m_CurrentView == m_AdViewFake)
                {
                    return;
                }
            }
            TSingleton<GetPropertyMgr>.S.ShowFullscreenViewAd();
        }
        
        private void OnClickDouble()
        {
            if (m_CurrentView != null)
            {
                m_CurrentView.HideAd();
            }
            // Iphone, IphoneSuper, CoinBag and Tv pieces use the double-typed holder and its ad
            // callback. Other types use the BigInteger holder.
            if (m_Type == PropertyType.IphonePiece || m_Type == PropertyType.IphoneSuperPiece || m_Type == PropertyType.CoinBagPiece
                || m_Type == PropertyType.TvPiece || m_Type == PropertyType.TvSuperPiece)
            {
                TSingleton<GetPropertyMgr>.S.SetHolderDouble(SetPropertyHolderOfDouble());
                GameExtensions.PlayAd("DoubleProperty_" + m_Type.ToString(), TSingleton<GetPropertyMgr>.S.OnDoublePropertyAdFinishSuccess, "Reward0");
            }
            else
            {
                TSingleton<GetPropertyMgr>.S.SetHolder(SetPropertyHolder());
                GameExtensions.PlayAd("DoubleProperty_" + m_Type.ToString(), TSingleton<GetPropertyMgr>.S.OnPropertyAdFinishSuccess, "Reward0");
            }
            
            // Once the offer is taken, the undouble state is cleared, a Gas claim sets the flag
            // read by IsGasTaken, and the panel closes at once without the hide animation; what
            // follows the ad is left to the manager callback passed to PlayAd.
            TSingleton<GetPropertyMgr>.S.SetUnDoubleState(false);

            JudgeTakeGas();
            
            CloseSelfPanel();
        }

        /// <summary>
        /// Builds the holder for a BigInteger reward: Coin and Item carry the mission and record
        /// ids, Item also carries its icon, and Gas carries only the amount; any other type gives
        /// null.
        /// </summary>
        private IGetPropertyHolder SetPropertyHolder()
        {
            switch (m_Type)
            {
                case PropertyType.Coin:
                    return new GetCoinPropertyHolder()
                    {
                        reward = m_Reward,
                        missionId = m_MissionId,
                        recordId = m_DoubleId,
                    };    
                case PropertyType.Item:
                    return new GetItemPropertyHolder()
                    {
                        reward = m_Reward,
                        missionId = m_MissionId,
                        recordId = m_DoubleId,
                        icon = m_IconName,
                    };                                
                case PropertyType.Gas:
                    return new GetGasPropertyHolder()
                    {
                        reward = m_Reward,
                    };
                default:
                    return null;    
            }
        }

        /// <summary>
        /// Tv pieces reuse the Iphone holder classes, normal and super respectively, while CoinBag
        /// has its own; non-piece types give null.
        /// </summary>
        private IGetPropertyHolderOfDouble SetPropertyHolderOfDouble()
        {
            switch (m_Type)
            {
                case PropertyType.IphonePiece:
                case PropertyType.TvPiece:
                    return new GetIphonePiecePropertyHolder()
                    {
                        reward = m_RewardDouble
                    };
                case PropertyType.IphoneSuperPiece:
                case PropertyType.TvSuperPiece:
                    return new GetIphoneSuperPiecePropertyHolder()
                    {
                        reward = m_RewardDouble
                    };
                case PropertyType.CoinBagPiece:
                    return new GetCoinBagPiecePropertyHolder()
                    {
                        reward = m_RewardDouble
                    };   
                default:
                    return null;    
            }
        }
        
        /// <summary>
        /// -1 means no countdown is running; the checks treat any id above 0 as live.
        /// </summary>
        int m_CloseTimer = -1;
        int m_CloseDuration = 3;
        /// <summary>
        /// count is the tick number from the timer. With duration 3, tick 1 shows "2" and tick 2
        /// shows "1"; tick 3 reaches 0, unlocks the close button and cancels the timer. Mathf.Max
        /// stops any later tick from going negative.
        /// </summary>
        private void OnCloseTick(int count)
        {
            int remain = Mathf.Max(0, m_CloseDuration - count);

            if (remain <= 0)
            {   
                m_TxtClose.text = "X";
                m_BtnClose.interactable = true;
                
                TMonoSingleton<Timer>.S.Cancel(m_CloseTimer);
                m_CloseTimer = -1;
                return;
            }

            m_TxtClose.text = remain.ToString();
        }
        
        private void OnAdFinishSuccess(bool isClick)
        {
        }
        
        /// <summary>
        /// The default parameters let this serve both as an event handler and as a direct call. It
        /// does nothing while the line is hidden. It shows the points in short form and strPt
        /// divided by today's ratio to two decimals; for example, strPt "1500" with ratio 10000
        /// shows 0.15.
        /// </summary>
        private void UpdateFormula(int key = 0, params object[] args)
        {
            if (m_TxtFormula.gameObject.activeSelf)
            {
                m_TxtFormula.text = string.Format("{0} ≈ {1:N2}元",
                    BigIntToShortHelper.BigToShortString(DataClassHandler<CreditLocalData>.data.GetPts()),
                    float.Parse(DataClassHandler<CreditLocalData>.data.strPt) / DataClassHandler<CreditLocalData>.data.withdrawData.todayRatio);
            }
        }

        private AdMixViewView m_CurrentView;

        /// <summary>
        /// Returning from offline hides whichever ad view this opening chose.
        /// </summary>
        private void OnOfflineBack(int key, params object[] args)
        {
            if (m_CurrentView != null)
            {
                m_CurrentView.HideAd();
            }
        }
        
        /// <summary>
        /// True for every non-Gas type, and for Gas once JudgeTakeGas has set the flag, so a Gas
        /// popup never uses the fake view before the first claimed double.
        /// </summary>
        private bool IsGasTaken()
        {
            if (m_Type != PropertyType.Gas || PlayerPrefs.GetInt("player_ad_take_gas",0) > 0)
            {
                return true;
            }
        
            return false;
        }

        /// <summary>
        /// Sets the persistent flag that IsGasTaken reads; nothing shown here clears it.
        /// </summary>
        private void JudgeTakeGas()
        {
            if (m_Type == PropertyType.Gas)
            {
                PlayerPrefs.SetInt("player_ad_take_gas", 1);
            }
        }
    }                          
}
