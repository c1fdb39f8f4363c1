/*
 * Client-side front for the credit and coin backend. Each public request method except
 * InitUserInfo, the two registration calls and GetServerTime first returns early when no local
 * userId is stored, then hands the call to a CreditHttpHandler along with a callback. The
 * callbacks share one pattern: IsResponseCodeOk plus a non-null payload gates success, then
 * CreditLocalData is updated and an EventSystem event is sent so other managers such as
 * CreditTaskMgr can react. Init must run first because it creates the handler, and responses that
 * change the coin count also re-request the coin damping level.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Security.Cryptography;
using DG.Tweening;

namespace Ixberex
{
    public class CreditServerMgr : TSingleton<CreditServerMgr>  {
        /// <summary>
        /// Holds the device id and stays empty until Init fills it.
        /// </summary>
        private string m_UUID = "";

        public string uuId
        {
            get
            {
                return m_UUID;
            }
        }

        /// <summary>
        /// Stays null until the first GetServerTime response arrives, and is then stored as the raw
        /// string from the health check.
        /// </summary>
        private string m_ServerTimestamp;

        public string ServerTimestamp
        {
            get
            {
                return m_ServerTimestamp;
            }
        }

        /// <summary>
        /// Must be called before any request that reaches m_HttpHandler, because the handler is
        /// only created here and would otherwise be null.
        /// </summary>
        public void Init()
        {
            m_UUID = DeviceID.Get();
            Log.i(">>>>>>" + m_UUID);
            m_HttpHandler = new CreditHttpHandler();
        }

        /// <summary>
        /// A code of 0 is the only success value. Any other code is logged together with the
        /// URL-unescaped server message, and the method returns false so callers skip their success
        /// path.
        /// </summary>
        bool IsResponseCodeOk(int code, string msg)
        {
            if (code == 0)
            {
                return true;
            }
            else
            {
                Debug.LogError(code + " - " + Uri.UnescapeDataString(msg));
                return false;
            }
        }

        /// <summary>
        /// 访客注册
        /// </summary>
        public void InitUserInfo(string wechatCode)
        {
            // When no userId is stored the user is registered, through WeChat if a code was passed
            // and as a guest otherwise. When a userId already exists, only the profile is
            // refreshed.
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
            {
                if (!string.IsNullOrEmpty(wechatCode))
                {
                    RegisterWechat(CreditHttpConfig.wxAppid, wechatCode);
                }
                else
                {
                    RegisterGuest();
                }
            }
            else
            {
                GetUserInfo();
            }
        }

        CreditHttpHandler m_HttpHandler;

		/// <summary>
		/// 获取用户某个(类)任务完成记录
		/// missionId : 为空时,查询这几天的总记录次数
		/// 返回统计数据(data.total)
		/// </summary>
		public void QueryCompletionRecordCount(string missionId = null, int days = 1)
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
                return;
            // Requests a fixed page of size 30 at index 1, and HandleCompletionCountQuery forwards
            // only data.total from the reply.
            m_HttpHandler.QueryMissionRecord(
                DataClassHandler<CreditLocalData>.data.userId,
                HandleCompletionCountQuery, missionId, days, 30, 1);
        }

        /// <summary>
        /// 单纯的查mission接口，不处理 玩家同球的数据
        /// </summary>
        public void QueryGlobalMissionCompletion(int size = 30, int index = 1)
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
                return;
            // Sends a null missionId with days 0, and the returned records are written into
            // achievementData instead of being sent as an event.
            m_HttpHandler.QueryMissionRecord(DataClassHandler<CreditLocalData>.data.userId, HandleGlobalMissionQuery, null, 0, size, index);
        }

        /// <summary>
        /// 获取服务器当前时间戳
        /// </summary>
        public void GetServerTime(Action _callback = null)
        {
            // The timestamp is stored before the callback runs, so the callback can already read
            // ServerTimestamp.
            m_HttpHandler.HealthCheck((str) =>
            {
                m_ServerTimestamp = str;
                if (_callback != null)
                {
                    _callback();
                }
            });
        }

        /// <summary>
        /// 注册游客
        /// </summary>
        public void RegisterGuest()
        {
            m_HttpHandler.RegisterGuest(HandleUserData);
        }



        /// <summary>
        /// 游客绑定微信
        /// openid替换guest
        /// </summary>
        public void RegisterWechat(string appId, string code)
        {
            // The success path matches HandleUserData. On failure, however, this method falls back
            // to guest registration so the user still ends up with an id; that includes a reply
            // with code 0 but no data.
            m_HttpHandler.RegisterGuest(appId, code, "wechat", delegate(CreditHttpPortData.UserDataReceive data)
            {
                if (IsResponseCodeOk(data.code, data.msg) && data.data != null)
                {
                    // 刷新本地用户数据
                    DataClassHandler<CreditLocalData>.data.UpdateNetData(data.data);
                    // 通知事件
                    TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditUserInfoFetched);

                    if (!string.IsNullOrEmpty(data.data.id))
                    {
                        TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("user", data.data.id);
                    }
                }
                else
                {
                    TSingleton<FloatMessage>.S.ShowMsg("微信绑定失败");

                    RegisterGuest();
                }
            });
        }

        /// <summary>
        /// 用户绑定微信
        /// openid替换oldOpenid
        /// </summary>
        public void BindUserWechat(string appId, string code)
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
                return;
            // The reply goes through HandleUserData, so a failed bind is only logged and local
            // user data is left unchanged.
            m_HttpHandler.BindSocial(appId, DataClassHandler<CreditLocalData>.data.userId, code, "wechat", HandleUserData);
        }

        /// <summary>
        /// 获取用户信息
        /// </summary>
        public void GetUserInfo()
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
                return;
            m_HttpHandler.GetUserInfo(DataClassHandler<CreditLocalData>.data.userId, HandleUserData);
        }

        /// <summary>
        /// Shared callback for guest registration, social binding and profile fetches. Local data
        /// is overwritten from the reply, OnCreditUserInfoFetched is sent, and the analytics user
        /// event fires only when the returned id is non-empty.
        /// </summary>
        void HandleUserData(CreditHttpPortData.UserDataReceive data)
        {
            if (IsResponseCodeOk(data.code, data.msg) && data.data != null)
            {
                // 刷新本地用户数据
                DataClassHandler<CreditLocalData>.data.UpdateNetData(data.data);
                // 通知事件
                TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditUserInfoFetched);

                if(!string.IsNullOrEmpty(data.data.id))
                {
                    TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("user", data.data.id);
                }
            }
        }

        /// <summary>
        /// 获取可进行的任务
        /// </summary>
        public void GetMissionInfo()
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
                return;
            m_HttpHandler.GetMissionInfo(DataClassHandler<CreditLocalData>.data.userId, UpdateMissions);
        }

        /// <summary>
        /// 提交任务完成记录
        /// 注意:与后台约定,没有bonus配的任务必须发 bonus=0,cost=0(有cost的时候), 
        /// 防止有服务器没有配的任务, missionid相同 但bonus没发0 , 一样按配置结算,造成漏洞
        /// </summary>
		public void MissionSubmit(string missionId, int bonus = 0, int cost = 0, int multiple = 1)
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
                return;
            // On success the coin count is set to the server's current_coin, an absolute value
            // rather than a delta. The SubData payload is then sent with OnCreditMissionVerified,
            // where CreditTaskMgr casts args[0] back to SubData. Every other outcome, including
            // code 0 with null data, passes the code to CreditTaskMgr.HandleMissionFailed.
            m_HttpHandler.MissionSubmit(DataClassHandler<CreditLocalData>.data.userId, missionId, delegate(CreditHttpPortData.Mission_Submit.DataReceive data)
            {
                if (IsResponseCodeOk(data.code, data.msg) && data.data != null)
                {
                    // 修改客户端数据
                    DataClassHandler<CreditLocalData>.data.SetPtCount(data.data.current_coin);
                    // 通知操作成功
                    TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditMissionVerified, data.data);
                    // 重拉贬值数据
                    TSingleton<CreditRemoteConfMgr>.S.coinDampingHandler.GetCoinDampingLvl();
                }
                else
                {
                    // 特殊处理: 任务达到每日上限时, 内容更新
                    TSingleton<CreditTaskMgr>.S.HandleMissionFailed(data.code, missionId);
                }
            }, bonus, cost, multiple);
        }

        /// <summary>
        /// 提交Double请求
        /// </summary>
        public void MissionSubmitMultiple(string missionId, string recordId)
        {
            // Returns early when the user id, mission id or record id is empty, since the request
            // identifies an earlier submission by its record id.
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId) || string.IsNullOrEmpty(missionId) || string.IsNullOrEmpty(recordId))
                return;
            // The multiplier is fixed at 2 here, whatever multiple the original submission used.
            m_HttpHandler.MissionSubmitMultiple(DataClassHandler<CreditLocalData>.data.userId, missionId, recordId, HandleMissionRewardMultiple, 2);
        }

        /// <summary>
        /// 获取用户某个(类)任务完成记录
        /// 完成记录通过 返回的 board_id、record_id 与排行榜数据匹配, 有玩家头像、昵称
        /// missionId : 为空时,查询这几天的全部任务完成记录
        /// </summary>
        public void QueryMissionCompletion(Action<CreditHttpPortData.Mission_Query.DataReceive> handler,
            string missionId = null, int days = 1, int size = 30, int index = 1)
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
                return;
            // The caller's handler gets the raw reply with no response-code check, so it must
            // check code itself.
            m_HttpHandler.QueryMissionRecord(DataClassHandler<CreditLocalData>.data.userId, handler, missionId, days, size, index);
        }

        void UpdateMissions(CreditHttpPortData.Get_Mission_Info.DataReceive data)
        {
            if (IsResponseCodeOk(data.code, data.msg) && data.data != null)
            {
                // Sends the whole response object rather than data.data, because
                // CreditTaskMgr.UpdateMissionInfo casts args[0] to Get_Mission_Info.DataReceive.
                TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditMissionInfoFetched, data);
            }
        }

        void HandleMissionRewardMultiple(CreditHttpPortData.Mission_Submit_Multi.DataReceive data)
        {
            if (IsResponseCodeOk(data.code, data.msg) && data.data != null)
            {
                // 更新红包币数量
                DataClassHandler<CreditLocalData>.data.SetPtCount(data.data.current_coin);
                // 通知双倍任务成功
                TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditMissionDoubled, data.data);
                // 重拉贬值数据
                TSingleton<CreditRemoteConfMgr>.S.coinDampingHandler.GetCoinDampingLvl();
            }
        }

        void HandleCompletionCountQuery(CreditHttpPortData.Mission_Query.DataReceive data)
        {
            if (IsResponseCodeOk(data.code, data.msg) && data.data != null)
            {
                TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditMissionCompletionQueried,
                    data.data.total);
            }
        }

        void HandleGlobalMissionQuery(CreditHttpPortData.Mission_Query.DataReceive data)
        {
            if (IsResponseCodeOk(data.code, data.msg) && data.data != null)
            {
                DataClassHandler<CreditLocalData>.data.achievementData.UpdateNetData(data.data.records);
            }
        }
        
        /// <summary>
        /// 提现请求
        /// </summary>
		public void WithdrawRequest(string missionId, string realName, string cardId, string payRemark = "", string comment = "")
        {
            // Only the user id and missionId are checked here; realName and cardId are passed on
            // as given.
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId) || string.IsNullOrEmpty(missionId))
                return;
            m_HttpHandler.WithdrawRequest(DataClassHandler<CreditLocalData>.data.userId, missionId, realName, cardId, HandleWithdraw, payRemark, comment);
        }

        /// <summary>
        /// 获取转换比例和兑换任务进度(提现信息)
        /// </summary>
        public void GetWithdrawInfos()
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
                return;
			m_HttpHandler.GetWithdrawInfo(DataClassHandler<CreditLocalData>.data.userId, RefreshWithdrawInfo);
        }

        void HandleWithdraw(CreditHttpPortData.Withdraw_Request.DataReceive data)
        {
            // Follows the same order as a mission submit: set the absolute coin count, notify
            // listeners, then refresh the damping level.
            if (IsResponseCodeOk(data.code, data.msg) && data.data != null)
            {
                // 修改客户端数据
                DataClassHandler<CreditLocalData>.data.SetPtCount(data.data.current_coin);
                // 通知操作成功
                TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditWithdrawProgressed);
                // 重拉贬值数据
                TSingleton<CreditRemoteConfMgr>.S.coinDampingHandler.GetCoinDampingLvl();
            }
        }

        void RefreshWithdrawInfo(CreditHttpPortData.Get_Withdraw_Info.DataReceive data)
        {
            if (IsResponseCodeOk(data.code, data.msg) && data.data != null)
            {
                // 修改客户端数据
                DataClassHandler<CreditLocalData>.data.withdrawData.UpdateNetData(data.data.today_exchange_rate, data.data.missions);
            }
        }

        /// <summary>
        /// 提交邀请码
        /// </summary>
        public void BindInviteCode(string code)
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
                return;
			m_HttpHandler.BindInviteCode(DataClassHandler<CreditLocalData>.data.userId, code, HandleBindInviteCode);
        }

        /// <summary>
        /// 获取邀请流水记录
        /// </summary>
        public void GetInviteRecord()
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
                return;
            m_HttpHandler.GetInviteRecord(DataClassHandler<CreditLocalData>.data.userId, false, HandleGetInviteRecord);
        }

        void HandleBindInviteCode(CreditHttpPortData.Bind_Invitation.DataReceive data)
        {
            // Success updates the coins and shows the award amount. Failure, including code 0 with
            // null data, opens a popup that shows the server message as received, without the
            // unescaping used in the log.
            if (IsResponseCodeOk(data.code, data.msg) && data.data != null)
            {
                // 修改客户端数据
                DataClassHandler<CreditLocalData>.data.SetPtCount(data.data.current_coin);
                // 通知
                TSingleton<FloatMessage>.S.ShowMsg(string.Format("成功受邀,奖励{0}金币", data.data.award));
                // 通知邀请码绑定成功
                TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditInviteAward);
                // 重拉贬值数据
                TSingleton<CreditRemoteConfMgr>.S.coinDampingHandler.GetCoinDampingLvl();
            }
            else
            {
				TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditCommonPopPanel, null, 
					string.Format("{0}", data.msg));
            }
        }

        void HandleGetInviteRecord(CreditHttpPortData.Get_Invitation_Record.DataReceive data)
        {
            if (IsResponseCodeOk(data.code, data.msg) && data.data != null)
            {
                // Listeners get data.data, while CreditJackpotData receives the whole response
                // object.
                TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditInviteInfoFetched, data.data);

                DataClassHandler<SydaTia.Game.CreditJackpotData>.data.UpdateInviteData(data);
            }
        }
    }
}
