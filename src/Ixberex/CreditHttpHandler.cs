/*
 * Sends credit server requests as JSON POSTs through RestClient and passes each parsed answer to
 * the caller's callback. Every public method builds an anonymous body whose property names become
 * the JSON keys, then hands it to Post with a log name and a path. Post joins the path to the
 * configured server address, applies the shared timeout and maps the response text to the
 * requested answer type with LitJson. A rejected request is logged and never reaches the callback.
 */
using System;
using LitJson;
using Proyecto26;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// One method per credit server call. A request that gets no answer (timeout or no connection)
    /// sends OnCreditRequestTimeout with the request's name.
    /// </summary>
    public class CreditHttpHandler
    {
        /// <summary>
        /// name only labels the error log and the timeout event; path is appended to serverUrl as
        /// it stands, so it carries its own leading slash.
        /// </summary>
        private void Post<T>(string name, string path, object body, Action<T> callback)
        {
            var req = new RequestHelper
            {
                Uri = CreditHttpConfig.serverUrl + path,
                Method = "POST",
                BodyString = JsonMapper.ToJson(body),
                Timeout = CreditHttpConfig.timeout,
            };

            RestClient.Request(req)
                .Then(response => callback(JsonMapper.ToObject<T>(response.Text)), (reject) =>
                {
                    Debug.LogError(name + " >>> " + reject.Message);
                    // A rejection with an HTTP error status is only logged: no event is sent and
                    // the callback is not called.
                    if (reject is RequestException ex && ex.IsNetworkError)
                    {
                        TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditRequestTimeout, name);
                    }
                }).Catch((ex) =>
                {
                    Debug.LogError(ex);
                });
        }

        public void HealthCheck(Action<string> callback)
        {
            // The empty anonymous object is sent as {}, and the caller gets only the answer's data
            // string.
            Post<CreditHttpPortData.Health_Check.DataReceive>("HealthCheck", "/health", new { }, data => callback(data.data));
        }

        public void RegisterGuest(Action<CreditHttpPortData.UserDataReceive> callback)
        {
            Post("RegisterGuest", "/user/guest", new { device_id = TSingleton<CreditServerMgr>.S.uuId }, callback);
        }

        /// <summary>
        /// This overload shares its method name with guest registration, but it posts to
        /// /user/social and logs as RegisterSocial.
        /// </summary>
        public void RegisterGuest(string appId, string code, string platform, Action<CreditHttpPortData.UserDataReceive> callback)
        {
            Post("RegisterSocial", "/user/social", new { app_id = appId, code, platform, device_id = TSingleton<CreditServerMgr>.S.uuId }, callback);
        }

        public void BindSocial(string appId, string userId, string code, string platform, Action<CreditHttpPortData.UserDataReceive> callback)
        {
            Post("BindSocial", "/user/bind_social", new { app_id = appId, user_id = userId, code, platform }, callback);
        }

        public void GetUserInfo(string userId, Action<CreditHttpPortData.UserDataReceive> callback)
        {
            Post("GetUserInfo", "/user/info", new { user_id = userId }, callback);
        }

        public void GetMissionInfo(string userId, Action<CreditHttpPortData.Get_Mission_Info.DataReceive> callback)
        {
            Post("GetMissionInfo", "/mission/info", new { user_id = userId }, callback);
        }

        /// <summary>
        /// The callback comes before bonus, cost and multiple in the argument list, which differs
        /// from the order in the JSON body.
        /// </summary>
        public void MissionSubmit(string userId, string missionId, Action<CreditHttpPortData.Mission_Submit.DataReceive> callback, int bonus, int cost, int multiple)
        {
            Post("MissionSubmit", "/mission/submit", new { user_id = userId, mission_id = missionId, bonus, cost, multiple }, callback);
        }

        public void MissionSubmitMultiple(string userId, string missionId, string recordId, Action<CreditHttpPortData.Mission_Submit_Multi.DataReceive> callback, int multiple)
        {
            Post("MissionSubmitMultiple", "/mission/multiple", new { user_id = userId, mission_id = missionId, record_id = recordId, multiple }, callback);
        }

        public void QueryMissionRecord(string userId, Action<CreditHttpPortData.Mission_Query.DataReceive> callback, string missionId, int days, int size, int index)
        {
            Post("QueryMissionRecord", "/mission/query", new { user_id = userId, mission_id = missionId, days, size, index }, callback);
        }

        public void WithdrawRequest(string userId, string missionId, string realName, string cardId, Action<CreditHttpPortData.Withdraw_Request.DataReceive> callback, string payRemark, string comment)
        {
            Post("WithdrawRequest", "/withdraw/request", new { user_id = userId, mission_id = missionId, real_name = realName, card_id = cardId, pay_remark = payRemark, comment }, callback);
        }

        public void GetWithdrawInfo(string userId, Action<CreditHttpPortData.Get_Withdraw_Info.DataReceive> callback)
        {
            Post("GetWithdrawInfo", "/withdraw/info", new { user_id = userId }, callback);
        }

        public void BindInviteCode(string userId, string code, Action<CreditHttpPortData.Bind_Invitation.DataReceive> callback)
        {
            Post("BindInviteCode", "/invite/bind", new { user_id = userId, code }, callback);
        }

        public void GetInviteRecord(string userId, bool detail, Action<CreditHttpPortData.Get_Invitation_Record.DataReceive> callback)
        {
            Post("GetInviteRecord", "/invite/record", new { user_id = userId, detail }, callback);
        }
    }
}
