/*
 * Reads activity parameters from remote config and keeps them for the jackpot data and other
 * readers. Init starts one asynchronous request for the "act_params" key on the given channel. On
 * a successful reply, the JSON payload in data.v is parsed into ActParamsResponse and the jackpot
 * daily supply is set from it. An event then tells listeners that the values are ready.
 */
using LitJson;
using Proyecto26;
using SydaTia.Game;
using UnityEngine;

namespace Ixberex
{
    public class CreditRCActivityHandler : CreditRCHandler
    {
        public class ActParamsResponse
        {
            public int entry_lvl { get; set; }
            public int init_chance { get; set; }
        }

        private ActParamsResponse m_Data;

        /// <summary>
        /// Stays -1 until a fetch has stored m_Data.
        /// </summary>
        public int entryLvl { get { return m_Data != null ? m_Data.entry_lvl : -1; } }
        /// <summary>
        /// Falls back to 8 before a fetch, which is the same default SetInitActChance uses.
        /// </summary>
        public int initChance { get { return m_Data != null ? m_Data.init_chance : 8; } }

        public override void Init(string channelId)
        {
            base.Init(channelId);

            FetchActParams(channelId);
        }

        private void FetchActParams(string channelId = "all")
        {
            var req = TSingleton<CreditRemoteConfMgr>.S.GetRequestHelper_Get("act_params", channelId);

            RestClient.Request(req)
                .Then(response =>
                {
                    // Only a 200 status with no error string counts as success; anything else is
                    // logged and the defaults stay.
                    if (response.StatusCode == 200 && string.IsNullOrEmpty(response.Error))
                    {
                        var parseRes = JsonMapper.ToObject<RemoteConfResponse>(response.Text);
                        // An empty payload is skipped silently, so m_Data and the getters keep
                        // their earlier values and no event is sent.
                        if (parseRes != null && parseRes.success && !string.IsNullOrEmpty(parseRes.data.v))
                        {
                            // If this parse throws, m_Data keeps its earlier value and no event is
                            // sent.
                            m_Data = JsonMapper.ToObject<ActParamsResponse>(parseRes.data.v);

                            // The supply is set before the event so that listeners see the new
                            // value.
                            SetInitActChance(m_Data);

                            TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditRemoteConfFetched_Act);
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

        private void SetInitActChance(ActParamsResponse data)
        {
            // A null argument gives a daily supply of 8, matching the initChance default.
            DataClassHandler<CreditJackpotData>.data.SetDailySupply(data == null ? 8 : data.init_chance);
        }
    }
}
