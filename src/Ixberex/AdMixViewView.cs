/*
 * Wraps one mix-view ad. BindAdInterface must run first to create it; after that, ShowAd and
 * HideAd drive it, and each click is sent as an OnMixViewViewClicked event.
 */
using TaurusXAdSdk.Api;
using UnityEngine;

namespace Ixberex
{
    public class AdMixViewView : MonoBehaviour
    {
        private MixViewAd m_Ad;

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
}
