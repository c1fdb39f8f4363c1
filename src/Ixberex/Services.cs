using System;
using TaurusXAdSdk.Api;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class FloatMessage : TSingleton<FloatMessage>
    {
        public void ShowMsg(string msg)
        {
            TMonoSingleton<UIMgr>.S.OpenPanel(EngineUI.FloatMessagePanel, msg);
        }
    }

    /// <summary>Analytics is an outside service: the events are logged.</summary>
    public class DataAnalysisMgr : TMonoSingleton<DataAnalysisMgr>
    {
        public void CustomEvent(string eventId, string label = null)
        {
            Log.i(string.Format("[Analytics] {0} {1}", eventId, label));
        }

        public void SatoriEvt_CheckIn(string day)
        {
            CustomEvent("CheckIn", day);
        }
    }

    /// <summary>There is no audio device: the sounds are logged.</summary>
    public class AudioMgr : TMonoSingleton<AudioMgr>
    {
        public void PlaySound(string sound, bool loop)
        {
            Log.i("[Audio] " + sound);
        }
    }

    public class AdMixViewView : MonoBehaviour
    {
        private MixViewAd m_Ad;

        public bool isShowing { get { return m_Ad != null && m_Ad.IsShowing; } }

        public void BindAdInterface(string adName)
        {
            m_Ad = new MixViewAd(adName);
            m_Ad.OnAdClicked += () => TSingleton<EventSystem>.S.Send(SDKEventID.OnMixViewViewClicked);
        }

        public void ShowAd(int x, int y, AdPosition position)
        {
            m_Ad.Show(x, y, position);
        }

        public void HideAd()
        {
            m_Ad.Hide();
        }

        /// <summary>The ad SDK stand-in always fills, so there is nothing to retry.</summary>
        public void SetRetryParams(int count, int interval)
        {
        }
    }

    public static class GameExtensions
    {
        public static void PlayAd(string tag, Action<bool> onFinish, string placement)
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("PlayAd", tag);
            new RewardedVideoAd(placement).Show(onFinish);
        }
    }

    public interface IUINodeFinder
    {
        Transform FindNode();
    }

    public class AutoTranslation : MonoBehaviour
    {
        public Text m_Text;
        public string m_Key;
        public string[] m_Value;

        private void OnEnable()
        {
            Translate();
        }

        public virtual void Translate()
        {
        }
    }

    public class WorldUIBindPos : MonoBehaviour
    {
    }

    public enum EngineUI
    {
        FloatMessagePanel = 100000,
        MsgBoxPanel,
        HighlightMaskPanel,
        GuideHandPanel,
        MaskPanel,
        ColorFadeTransition,
        RatePanel,
    }

    public enum SDKUI
    {
        AdDisplayer = 200000,
        OfficialVersionAdPanel,
    }

    public enum SDKEventID
    {
        OnMixViewViewClicked = 3000,
    }
}
