/*
 * Reads one ad cooldown value from remote config under a key chosen by the caller. The constructor
 * sets the key, and Init then starts the asynchronous fetch. adCD returns 40 until a successful
 * reply replaces it.
 */
using LitJson;
using Proyecto26;
using UnityEngine;

namespace Ixberex
{
    public class CreditRCAdCDHandler : CreditRCHandler
    {
        /// <summary>
        /// The constructor always overwrites this initial key.
        /// </summary>
        private string m_CdKey = "fullad_cd";
        private int m_AdCD = 40;

        public int adCD { get { return m_AdCD; } }

        public CreditRCAdCDHandler(string key)
        {
            m_CdKey = key;
        }

        public override void Init(string channelId)
        {
            base.Init(channelId);

            // No event is sent when the value arrives, so readers get whatever adCD holds at the
            // moment they read it.
            FetchAdCD(channelId);
        }

        private void FetchAdCD(string channelId = "all")
        {
            var req = TSingleton<CreditRemoteConfMgr>.S.GetRequestHelper_Get(m_CdKey, channelId);

            RestClient.Request(req)
                .Then(response =>
                {
                    if (response.StatusCode == 200 && string.IsNullOrEmpty(response.Error))
                    {
                        var parseRes = JsonMapper.ToObject<RemoteConfResponse>(response.Text);
                        if (parseRes != null && parseRes.success)
                            m_AdCD = int.Parse(parseRes.data.v);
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
