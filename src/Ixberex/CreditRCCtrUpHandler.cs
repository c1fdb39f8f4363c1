using System.Collections.Generic;
using LitJson;
using Proyecto26;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Fetches two integers for a caller-chosen key, a start value and a duration, from remote
    /// config. The constructor sets the key and Init starts the asynchronous request. Until a reply
    /// arrives, or if the reply holds fewer than two numbers, the values stay at start 4 and
    /// duration 9. No event is sent when they change.
    /// </summary>
    public class CreditRCCtrUpHandler : CreditRCHandler
    {
        private string m_CtrUpKey = "ctrup_frequency"; // maybe more than one quests
        private int m_CtrUpStart = 4;
        private int m_CtrUpDuration = 9;

        public int ctrUpStart { get { return m_CtrUpStart; } }
        public int ctrUpDuration { get { return m_CtrUpDuration; } }

        public CreditRCCtrUpHandler(string key)
        {
            m_CtrUpKey = key;
        }

        public override void Init(string channelId)
        {
            base.Init(channelId);

            FetchCTRFrequency(channelId);
        }

        private void FetchCTRFrequency(string channelId = "all")
        {
            var req = TSingleton<CreditRemoteConfMgr>.S.GetRequestHelper_Get(m_CtrUpKey, channelId);

            RestClient.Request(req)
                .Then(response =>
                {
                    if (response.StatusCode == 200 && string.IsNullOrEmpty(response.Error))
                    {
                        var parseRes = JsonMapper.ToObject<RemoteConfResponse>(response.Text);
                        if (parseRes != null && parseRes.success)
                        {
                            // The value is a "|"-separated list. The duration comes first and the
                            // start second, so "9|4" gives a duration of 9 and a start of 4.
                            List<int> vs = Helper.String2ListInt(parseRes.data.v, "|");
                            // Both numbers are needed; a single number changes nothing, and
                            // anything after the second is ignored.
                            if (vs.Count > 1)
                            {
                                m_CtrUpDuration = vs[0];
                                m_CtrUpStart = vs[1];
                            }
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
    }
}
