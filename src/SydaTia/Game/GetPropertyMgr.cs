/*
 * Holds one pending reward of each kind until its rewarded-ad result arrives, and limits
 * interstitial ads by a cooldown. Callers set a holder first; the matching On…AdFinishSuccess runs
 * it only if the ad was watched and clears it either way, so a holder set once runs at most once.
 * Setting a new holder replaces one that is still waiting.
 */
using Ixberex;
using TaurusXAdSdk.Api;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Grants a reward popup's doubled reward once its video was watched.
    /// </summary>
    public class GetPropertyMgr : TSingleton<GetPropertyMgr>
    {
        private IGetPropertyHolder m_Holder;
        private IGetPropertyHolderOfDouble m_HolderDouble;
        private float m_LastFullAdTime = float.MinValue;

        public void SetUnDoubleState(bool unDouble)
        {
        }

        public void SetHolder(IGetPropertyHolder holder)
        {
            m_Holder = holder;
        }

        public void SetHolderDouble(IGetPropertyHolderOfDouble holder)
        {
            m_HolderDouble = holder;
        }

        public void OnPropertyAdFinishSuccess(bool watched)
        {
            if (watched && m_Holder != null)
            {
                m_Holder.GetProperty();
            }
            m_Holder = null;
        }

        public void OnDoublePropertyAdFinishSuccess(bool watched)
        {
            if (watched && m_HolderDouble != null)
            {
                m_HolderDouble.GetProperty();
            }
            m_HolderDouble = null;
        }

        /// <summary>At most once per fullad_cd seconds.</summary>
        public void ShowFullscreenViewAd()
        {
            // m_LastFullAdTime starts at float.MinValue, so the first call passes; with adCD 30
            // and a show at 100, a call at 120 returns here and one at 131 shows.
            if (Time.realtimeSinceStartup - m_LastFullAdTime < TSingleton<CreditRemoteConfMgr>.S.adCDHandler.adCD)
            {
                return;
            }
            // Stamped before Show, so the cooldown starts even if the ad does not appear.
            m_LastFullAdTime = Time.realtimeSinceStartup;
            new InterstitialAd("FullscreenView").Show();
        }
    }
}
