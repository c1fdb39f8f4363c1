/*
 * Owns one handler per remote setting and builds the GET request for a config key. Init passes the
 * same channel to each handler in a fixed order. GetRequestHelper_Get forms
 * serverUrl/config?k=key&ns=channel, with both values URL-escaped and the shared timeout applied.
 */
using System;
using Proyecto26;

namespace Ixberex
{
    /// <summary>
    /// The remote-config handlers. Each holds its defaults until Init fetches its value.
    /// </summary>
    public class CreditRemoteConfMgr : TSingleton<CreditRemoteConfMgr>
    {
        public readonly CreditRCActivityHandler activityHandler = new CreditRCActivityHandler();
        /// <summary>
        /// These two handlers are given their config keys here: fullad_cd and ctrup_frequency.
        /// </summary>
        public readonly CreditRCAdCDHandler adCDHandler = new CreditRCAdCDHandler("fullad_cd");
        public readonly CreditRCCoinDampHandler coinDampingHandler = new CreditRCCoinDampHandler();
        public readonly CreditRCCommonParamHandler commonParamHandler = new CreditRCCommonParamHandler();
        public readonly CreditRCCtrUpHandler coinCtrHandler = new CreditRCCtrUpHandler("ctrup_frequency");
        public readonly CreditRCInvitationHandler invitationHandler = new CreditRCInvitationHandler();
        public readonly CreditRCWithdrawHandler withdrawHandler = new CreditRCWithdrawHandler();

        public void Init(string channelId)
        {
            foreach (var handler in new CreditRCHandler[] { activityHandler, adCDHandler, coinDampingHandler, commonParamHandler, coinCtrHandler, invitationHandler, withdrawHandler })
            {
                handler.Init(channelId);
            }
        }

        public RequestHelper GetRequestHelper_Get(string key, string channelId)
        {
            return new RequestHelper
            {
                Uri = string.Format("{0}/config?k={1}&ns={2}", CreditHttpConfig.serverUrl, Uri.EscapeDataString(key), Uri.EscapeDataString(channelId)),
                Method = "GET",
                Timeout = CreditHttpConfig.timeout,
            };
        }
    }
}
