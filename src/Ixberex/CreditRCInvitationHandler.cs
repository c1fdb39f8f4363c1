using System.Collections.Generic;
using LitJson;
using Proyecto26;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Fetches the invitation requirements, an invite count and a coin amount, from remote config
    /// under "invite_need". The defaults of 5 and 50000 apply until a reply supplies at least two
    /// numbers. An event tells listeners when both have been replaced.
    /// </summary>
    public class CreditRCInvitationHandler : CreditRCHandler
    {
        private int m_InviteCountNeed = 5;
        private int m_InviteCoinNeed = 50000;

        public int inviteCountNeed { get { return m_InviteCountNeed; } }
        public int inviteCoinNeed { get { return m_InviteCoinNeed; } }

        public override void Init(string channelId)
        {
            base.Init(channelId);

            FetchInviteNeeds(channelId);
        }

        private void FetchInviteNeeds(string channelId = "all")
        {
            var req = TSingleton<CreditRemoteConfMgr>.S.GetRequestHelper_Get("invite_need", channelId);

            RestClient.Request(req)
                .Then(response =>
                {
                    if (response.StatusCode == 200 && string.IsNullOrEmpty(response.Error))
                    {
                        var parseRes = JsonMapper.ToObject<RemoteConfResponse>(response.Text);
                        if (parseRes != null && parseRes.success)
                        {
                            // The value is "count|coin", so "3|20000" needs 3 invites and 20000
                            // coins.
                            List<int> vs = Helper.String2ListInt(parseRes.data.v, "|");
                            if (vs.Count > 1)
                            {
                                m_InviteCountNeed = vs[0];
                                m_InviteCoinNeed = vs[1];

                                // Sent only when both numbers were read; a short list leaves the
                                // defaults and sends nothing.
                                TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditRemoteConfFetched_InviteNeed);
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
