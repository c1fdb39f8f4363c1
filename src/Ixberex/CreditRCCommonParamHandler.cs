using System;
using System.Collections.Generic;
using LitJson;
using Proyecto26;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Fetches shared tuning parameters from remote config under "common_params". The payload is
    /// parsed into CommonParamsResponse. Its "|"-separated ratio_damp string then replaces the
    /// built-in random-coin damping ratios from CreditDefine. drop_limit is read straight from the
    /// stored response. An event is sent once both have been updated.
    /// </summary>
    public class CreditRCCommonParamHandler : CreditRCHandler
    {
        public class CommonParamsResponse
        {
            public string coin_damp { get; set; }
            public string ratio_damp { get; set; }
            public int drop_limit { get; set; }
        }

        private float[] m_RatioDampings;
        private CommonParamsResponse m_Data;

        public float[] ratioDampings { get { return m_RatioDampings; } }
        /// <summary>
        /// Returns 3 until a response has been stored.
        /// </summary>
        public int dropLimit { get { return m_Data != null ? m_Data.drop_limit : 3; } }

        public override void Init(string channelId)
        {
            base.Init(channelId);

            // The built-in ratios serve until a fetch succeeds and for good if it never does.
            m_RatioDampings = CreditDefine.CREDIT_COINRANDOM_DAMPINGS;

            FetchParams(channelId);
        }

        private void FetchParams(string channelId = "all")
        {
            var req = TSingleton<CreditRemoteConfMgr>.S.GetRequestHelper_Get("common_params", channelId);

            RestClient.Request(req)
                .Then(response =>
                {
                    if (response.StatusCode == 200 && string.IsNullOrEmpty(response.Error))
                    {
                        var parseRes = JsonMapper.ToObject<RemoteConfResponse>(response.Text);
                        if (parseRes != null && parseRes.success && !string.IsNullOrEmpty(parseRes.data.v))
                        {
                            // m_Data is replaced before the ratios are parsed, so a bad ratio_damp
                            // string still leaves the new drop_limit in effect.
                            m_Data = JsonMapper.ToObject<CommonParamsResponse>(parseRes.data.v);

                            SetRatioDampings();

                            TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditRemoteConfFetched_Common);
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
        /// Parse errors are logged here and swallowed, so the event below is still sent.
        /// </summary>
        private void SetRatioDampings()
        {
            try
            {
                if (m_Data == null)
                    return;

                List<float> ratioDamp = Helper.String2ListFloat(m_Data.ratio_damp, "|");
                // An empty parsed list keeps the previous ratios rather than clearing them.
                if (ratioDamp.Count > 0)
                    m_RatioDampings = ratioDamp.ToArray();
            }
            catch (Exception ex) { Debug.LogError(ex); }
        }
    }
}
