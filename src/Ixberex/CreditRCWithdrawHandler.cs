using System;
using System.Collections.Generic;
using LitJson;
using Proyecto26;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Decides whether withdrawal is switched on for this build. The "bytedance" and "local"
    /// channels turn it on at once without a request. Other channels fetch a "|"-separated list of
    /// app versions under "withdraw", and withdrawal opens only if the running Application.version
    /// is in that list. Once opened, the flag is never reset here.
    /// </summary>
    public class CreditRCWithdrawHandler : CreditRCHandler
    {
        private bool m_HasWithdraw;

        public bool hasWithdraw { get { return m_HasWithdraw; } }

        public override void Init(string channelId)
        {
            base.Init(channelId);

            if (channelId == "bytedance" || channelId == "local")
            {
                OpenWithdraw();
                // Returns early so these channels make no network request at all.
                return;
            }

            FetchWithdrawState(channelId);
        }

        private void FetchWithdrawState(string channelId = "all")
        {
            var req = TSingleton<CreditRemoteConfMgr>.S.GetRequestHelper_Get("withdraw", channelId);

            RestClient.Request(req)
                .Then(response =>
                {
                    if (response.StatusCode == 200 && string.IsNullOrEmpty(response.Error))
                    {
                        var parseRes = JsonMapper.ToObject<RemoteConfResponse>(response.Text);
                        if (parseRes != null && parseRes.success)
                        {
                            List<string> verList = Helper.String2ListString(parseRes.data.v, "|");
                            // A match must be exact: version "1.2" does not match a listed
                            // "1.2.0".
                            if (verList.Contains(Application.version))
                            {
                                OpenWithdraw();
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

        /// <summary>
        /// The flag is set before the event is sent, so listeners that read hasWithdraw see true.
        /// </summary>
        private void OpenWithdraw()
        {
            m_HasWithdraw = true;

            TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditRemoteConfFetched_Withdraw, CreditRemoteConfType.Withdraw.ToString());
        }
    }
}
