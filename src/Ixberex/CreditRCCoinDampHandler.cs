/*
 * Works out a coin damping level from the player's points and a list of point thresholds. Init
 * sets the level from CreditDefine's built-in thresholds right away. It then fetches a
 * "|"-separated threshold list from remote config under "coin_damp". On success, the fetched list
 * replaces the cached one and the level is worked out again. Each calculation sends an event so
 * listeners can re-read coinDampingLvl.
 */
using LitJson;
using Proyecto26;
using UnityEngine;

namespace Ixberex
{
    public class CreditRCCoinDampHandler : CreditRCHandler
    {
        private int m_CoinDampingLvl;
        /// <summary>
        /// Replaced as a whole by the fetched list; this array is never edited in place.
        /// </summary>
        private int[] m_CachedCoinDampings;

        public int coinDampingLvl { get { return m_CoinDampingLvl; } }

        public override void Init(string channelId)
        {
            base.Init(channelId);

            m_CachedCoinDampings = CreditDefine.CREDIT_COIN_DAMPINGS;

            // Computing the level now means a valid value exists before the remote reply, or even
            // when no reply arrives.
            GetCoinDampingLvl(true);

            FetchCoinDampings(channelId);
        }

        private void FetchCoinDampings(string channelId = "all")
        {
            var req = TSingleton<CreditRemoteConfMgr>.S.GetRequestHelper_Get("coin_damp", channelId);

            RestClient.Request(req)
                .Then(response =>
                {
                    if (response.StatusCode == 200 && string.IsNullOrEmpty(response.Error))
                    {
                        var parseRes = JsonMapper.ToObject<RemoteConfResponse>(response.Text);
                        if (parseRes != null && parseRes.success)
                        {
                            m_CachedCoinDampings = Helper.String2IntArray(parseRes.data.v, "|");

                            GetCoinDampingLvl(true);
                        }
                    }
                    else
                        Debug.LogError($"{response.StatusCode} >>> {response.Error}");
                }, (reject) =>
                {
                    Debug.LogError(reject.Message);
                }).Catch((ex) =>
                {
                    Debug.LogError(ex);
                });
        }

        /// <summary>
        /// Stores its result in m_CoinDampingLvl and returns nothing. The level is the index of the
        /// first threshold above the current points. Example: thresholds [100, 500, 2000] with 300
        /// points gives 1. With 5000 points no threshold is higher, so the level is 3, the array
        /// length.
        /// </summary>
        public void GetCoinDampingLvl(bool sendEvt = true)
        {
            // With a null or empty list, the earlier level stays and no event is sent.
            if (m_CachedCoinDampings == null || m_CachedCoinDampings.Length == 0)
                return;

            bool isFind = false;

            for (int i = 0; i < m_CachedCoinDampings.Length; ++i)
            {
                if (DataClassHandler<CreditLocalData>.data.GetPts() < m_CachedCoinDampings[i])
                {
                    m_CoinDampingLvl = i;
                    isFind = true;
                    break;
                }
            }

            if (!isFind)
                m_CoinDampingLvl = m_CachedCoinDampings.Length;

            if (sendEvt)
                TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditRemoteConfFetched_CoinDamp);
        }
    }
}
