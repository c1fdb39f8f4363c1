// Stand-in for the TaurusX ad SDK: no ad service; a banner shows and hides, a rewarded video is "watched to the end" on the next frame, an interstitial shows.
using System;
using UnityEngine;

namespace TaurusXAdSdk.Api
{
    public enum AdPosition
    {
        Top,
        Center,
    }

    public class MixViewAd
    {
        readonly string m_AdUnitId;

        public MixViewAd(string adUnitId)
        {
            m_AdUnitId = adUnitId;
        }

        /// <summary>Raised by a player's tap on the ad; with no ad service here, nothing taps it.</summary>
        public event Action OnAdClicked;

        public void Show(int x, int y, AdPosition position)
        {
            Debug.Log(string.Format("[Ad] {0} shown at ({1},{2}) {3}", m_AdUnitId, x, y, position));
        }

        public void Hide()
        {
            Debug.Log(string.Format("[Ad] {0} hidden", m_AdUnitId));
        }
    }

    public class RewardedVideoAd
    {
        readonly string m_Placement;

        public RewardedVideoAd(string placement)
        {
            m_Placement = placement;
        }

        public void Show(Action<bool> onFinish)
        {
            Debug.Log("[Ad] rewarded video " + m_Placement);
            Engine.Post(() => onFinish(true));
        }
    }

    public class InterstitialAd
    {
        readonly string m_Placement;

        public InterstitialAd(string placement)
        {
            m_Placement = placement;
        }

        public void Show()
        {
            Debug.Log("[Ad] interstitial " + m_Placement);
        }
    }
}
