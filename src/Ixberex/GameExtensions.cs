/*
 * Logs a PlayAd analytics event with the caller's tag, then shows a rewarded video for the
 * placement and passes its result to onFinish.
 */
using System;
using TaurusXAdSdk.Api;

namespace Ixberex
{
    public static class GameExtensions
    {
        public static void PlayAd(string tag, Action<bool> onFinish, string placement)
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("PlayAd", tag);
            new RewardedVideoAd(placement).Show(onFinish);
        }
    }
}
