/*
 * Reacts to credit-server events by updating local task, achievement and jackpot state and opening
 * reward or notice panels. Init registers five EventSystem handlers and starts the local daily
 * tasks. Server mission info is applied only once m_FetchCount reaches 2, which mapping each
 * mission by limit_type onto achievement, daily-task or jackpot-task records. Verified submissions
 * are routed by mission id to reward panels and local updates, and CreditServerMgr calls
 * HandleMissionFailed on rejected submissions to bring local state in line with the server's daily
 * or global limits.
 */
using System;
using SydaTia.Game;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Ixberex
{
    public class CreditTaskMgr : TSingleton<CreditTaskMgr>
    {
        /// <summary>
        /// Arguments of the most recent mission-info event, kept so UpdateMissionInfo can run later
        /// once the damping config has arrived. It also gates OnCreditTaskTrigger.
        /// </summary>
        private object[] m_ArgsMissionInfo;
        /// <summary>
        /// Counts arrivals of either event and is never reset here. For example, with the damping
        /// event first and then mission info, the count reaches 2 on the info event and the info is
        /// applied. From then on, every later event of either kind re-applies the cached info.
        /// </summary>
        private int m_FetchCount;

        public void Init()
        {
            TSingleton<EventSystem>.S.Register(CreditEventID.OnCreditMissionInfoFetched, OnCreditMissionInfoFetched);
            TSingleton<EventSystem>.S.Register(CreditEventID.OnCreditRemoteConfFetched_CoinDamp, OnCreditRemoteConfFetched_CoinDamp);
            TSingleton<EventSystem>.S.Register(CreditEventID.OnCreditMissionVerified, OnCreditMissionVerified);
            TSingleton<EventSystem>.S.Register(CreditEventID.OnCreditRequestTimeout, OnCreditTimeout);
            TSingleton<EventSystem>.S.Register(CreditEventID.OnCreditTaskTrigger, OnCreditTaskTrigger);
            
            
            // Local tasks start right after the handlers are registered, so events raised while
            // they start can already be handled.
            DataClassHandler<CreditLocalData>.data.taskData.StartTasks();
        }

        /// <summary>
        /// When the stored attendance has passed its day, opens the jackpot popup with values
        /// scaled from attendNum and then resets the attendance state.
        /// </summary>
        [Obsolete]
        public void CheckAttended()
        {
            if (DataClassHandler<CreditLocalData>.data.taskData.isAttender)
            {
                if (DataClassHandler<CreditLocalData>.data.taskData.AttendOverDay())
                {
                    int attendNum = Mathf.Max(DataClassHandler<CreditLocalData>.data.taskData.attenderNum, 1440 * RandomHelper.Range(10,20));
                    TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditJackpotPopPanel, null, attendNum * 30, attendNum * RandomHelper.Range(0.5f, 0.6f));
                    
                    DataClassHandler<CreditLocalData>.data.taskData.ResetAttend();
                }
            }
        }


        private void OnCreditMissionInfoFetched(int key, params object[] args)
        {
            m_ArgsMissionInfo = args;
            m_FetchCount++;
            if (m_FetchCount >= 2)
            {
                UpdateMissionInfo();
            }
        }

        private void OnCreditRemoteConfFetched_CoinDamp(int key, params object[] args)
        {
            m_FetchCount++;
            if (m_FetchCount >= 2)
            {
                UpdateMissionInfo();
            }
        }

        private void OnCreditTimeout(int key, params object[] args)
        {
            // The timeout popup appears only when the event carries at least one argument.
            if (args == null || args.Length == 0)
            {
                return;
            }
            TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditCommonPopPanel, null, "网络请求超时，请重试");
        }
        
        private void OnCreditTaskTrigger(int key, params object[] args)
        {
            // Triggers are ignored until mission info has been received. At present only
            // CheckMaxLvlUp at maximum level lv5 has an effect, and that effect is an analytics
            // event.
            if (m_ArgsMissionInfo == null || args.Length == 0)
            {
                return;
            }

            CreditTaskType type = args[0].ToString().GetStringEnum<CreditTaskType>();
            if (type == CreditTaskType.CheckMaxLvlUp && DataClassHandler<GameData>.data.maxLevel == PlayerLevelID.lv5)
            {
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("unlock_new_lvl_5");
            }
        }

        private void UpdateMissionInfo()
        {
            if (m_ArgsMissionInfo == null || m_ArgsMissionInfo.Length == 0)
            {
                return;
            }
            
            // args[0] is the full response object sent by CreditServerMgr.UpdateMissions.
            CreditHttpPortData.Get_Mission_Info.DataReceive data = (CreditHttpPortData.Get_Mission_Info.DataReceive)m_ArgsMissionInfo[0];
            for (int i = 0; i < data.data.Count; i++)
            {
                string limitType = data.data[i].limit_type;

                // Global missions try achievements first, and a jackpot task is checked only when
                // no achievement matches, because of the continue. Daily missions update matching
                // daily tasks, and jackpot descriptions are checked for them in every case.
                if (limitType == "global")
                {
                    TDCreditAchievement achievementConf = TDCreditAchievementTable.GetAchievementConf(data.data[i].id);
               
                    if (achievementConf != null)
                    {
                        DataClassHandler<CreditLocalData>.data.achievementData.GetAchieveRecorder(achievementConf.id).UpdatePt((int)data.data[i].bonus);
                        continue;
                    }

                    TDCreditJPTask jpTaskConf = TDCreditJPTaskTable.GetAchievementConf(data.data[i].id);
                    if (jpTaskConf != null)
                    {
                        DataClassHandler<CreditJackpotData>.data.GetCreditJPTaskDatas()[jpTaskConf.id].UpdateDes(data.data[i].name);
                    }
                }
                else if (limitType == "daily")
                {
                    string missionId = data.data[i].id;
                    // Every config row is compared after converting its serverId with
                    // GetStagedMissionId, so one server mission can update several daily tasks.
                    for (int j = 0; j < TDCreditTaskTable.dataList.Count; j++)
                    {
                        string serverId = TDCreditTaskTable.dataList[j].serverId;
                        if (CreditUtils.GetStagedMissionId(serverId) == missionId)
                        {
                            TDCreditTask taskConf = TDCreditTaskTable.GetTaskConf(serverId);
                            if (taskConf != null)
                            {
                                DataClassHandler<CreditLocalData>.data.taskData.GetDailyMap()[taskConf.id].UpdatePt((int)data.data[i].bonus);
                            }
                        }
                    }

                    TDCreditJPTask jpTaskConf = TDCreditJPTaskTable.GetAchievementConf(data.data[i].id);
                    if (jpTaskConf != null)
                    {
                        DataClassHandler<CreditJackpotData>.data.GetCreditJPTaskDatas()[jpTaskConf.id].UpdateDes(data.data[i].name);
                    }
                }
            }
        }

        private void OnCreditMissionVerified(int key, params object[] args)
        {
            if (args == null || args.Length == 0)
            {
                return;
            }

            // The payload is the SubData that CreditServerMgr.MissionSubmit sends with
            // OnCreditMissionVerified.
            CreditHttpPortData.Mission_Submit.SubData data = (CreditHttpPortData.Mission_Submit.SubData)args[0];
            if (data == null)
            {
                return;
            }

            // Exact ids are matched first. In the default branch the substring checks run in
            // order, so an id containing both "sign_" and "egg" takes the sign path. Only the
            // dropcoin and sign panels get the mission and record ids, the two values
            // MissionSubmitMultiple requires.
            switch (data.record.mission_id)
            {
                case "daily_dropcoin":
                    // A zero or negative coin delta shows nothing for this mission.
                    if (data.coin_delta <= 0)
                    {
                        return;
                    }
                    TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.GetPropertyPanel, null,
                        PropertyType.Coin, data.coin_delta, true, data.record.mission_id, data.record.id);
                    break;
                case "egg":
                    if (data.coin_delta <= 0)
                    {
                        return;
                    }
                    TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.GetPropertyPanel, null,
                        PropertyType.Coin, data.coin_delta);
                    break;
                case "daily_popcoin":
                    TSingleton<FloatMessage>.S.ShowMsg($"金币+{data.coin_delta}");
                    break;
                // Unlike dropcoin and egg, this panel opens even when coin_delta is zero.
                case "act_coinsbox":
                    TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.GetPropertyPanel, null,
                        PropertyType.Coin, data.coin_delta);
                    break;
                default:
                    if (data.record.mission_id.Contains("sign_"))
                    {
                        TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.GetPropertyPanel, null,
                            PropertyType.Coin, data.coin_delta, true, data.record.mission_id, data.record.id);
                        // Marks the sign-in locally before the event is sent, so listeners already
                        // see the updated sign data.
                        DataClassHandler<CreditLocalData>.data.signData.DoSign();
                        TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditDoSign);

                        TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("DoSign", data.record.mission_id);
                    }
                    else if (data.record.mission_id.Contains("egg") && data.record.mission_id.Contains("daily") == false)
                    {
                        TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.GetPropertyPanel, null,
                            PropertyType.Coin, data.coin_delta);
                    }
                    else
                    {
                        if (data.record.mission_id.Contains("daily_dropcoin"))
                        {
                            TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.GetPropertyPanel, null,
                                PropertyType.Coin, data.coin_delta, true, data.record.mission_id, data.record.id);
                        }
                        else if (data.record.mission_id.Contains("act_"))
                        {
                            TSingleton<EventSystem>.S.Send(CreditEventID.OnJackPotActDone, new object[]{data.record.mission_id, data.record.id});
                        }
                        else
                        {
                            CheckConfTaskCompletion(data);
                        }
                    }

                    // Runs after whichever branch above was taken, so act_chancedaily first sends
                    // OnJackPotActDone and then resets the jackpot data.
                    if (data.record.mission_id.Equals("act_chancedaily"))
                    {
                        DataClassHandler<CreditJackpotData>.data.ResetData();
                    }
                    break;
            }
        }

        private void CheckConfTaskCompletion(CreditHttpPortData.Mission_Submit.SubData data)
        {
            // Upgrade items are checked before tasks. A matching item at level 2 or below shows
            // nothing and does not fall through to the task lookup.
            TDUpgradeItem itemConf = TDUpgradeItemTable.GetServerItem(data.record.mission_id);
            if (itemConf != null)
            {
                if (itemConf.level > 2)
                {
                    UpgradeItemData itemData = PlayerInfoMgr.GetUpgradeItemData(itemConf.level);
                    TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.GetPropertyPanel, null,
                        PropertyType.Item, itemData.GetUnlockPrize(), true, data.record.mission_id,
                        data.record.id, itemConf.icon);
                }
            }
            else
            {
                // Converts the server id back to the config id. Daily tasks take priority over
                // achievements, and the panel shows record.bonus rather than coin_delta.
                string missionId = CreditUtils.GetOriginMissionId(data.record.mission_id);
                
                TDCreditTask taskConf = TDCreditTaskTable.GetTaskConf(missionId);
                if (taskConf != null)
                {
                    DataClassHandler<CreditLocalData>.data.taskData.GetDailyMap()[taskConf.id].GetReward();
                    TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.GetPropertyPanel, null,
                        PropertyType.Coin, data.record.bonus, taskConf.canDouble > 0, data.record.mission_id,
                        data.record.id);
                    return;
                }

                TDCreditAchievement achievementConf = TDCreditAchievementTable.GetAchievementConf(missionId);
                if (achievementConf != null)
                {
                    DataClassHandler<CreditLocalData>.data.achievementData.GetAchieveRecorder(achievementConf.id).GetReward();
                    TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.GetPropertyPanel, null,
                        PropertyType.Coin, data.record.bonus);
                }
            }
        }

        public void HandleMissionFailed(int code, string missionId)
        {
            // Codes other than the daily and global count limits are ignored.
            CreditResponseDataCode option = (CreditResponseDataCode)code;
            switch (option)
            {
                case CreditResponseDataCode.CODE_MISSION_DAILY_COUNT:
                    HandleDailyMissionFailed(missionId);
                    return;
                case CreditResponseDataCode.CODE_MISSION_GLOBAL_COUNT:
                    HandleGlobalMissionFailed(missionId);
                    return;
            }
        }

        private void HandleGlobalMissionFailed(string missionId)
        {
            // The server reports that the sign-in was already made, so the local sign state is
            // marked too, keeping the UI consistent with the server.
            if (missionId.Contains("sign_"))
            {
                DataClassHandler<CreditLocalData>.data.signData.DoSign();
                TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditDoSign);
                TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditCommonPopPanel, null,
                    "今天已经签过到啦,请勿重复签到");
            }
            else
            {
                TDCreditAchievement achievementConf = TDCreditAchievementTable.GetAchievementConf(missionId);
        
                if (achievementConf != null)
                {
                    DataClassHandler<CreditLocalData>.data.achievementData.GetAchieveRecorder(achievementConf.id).GetReward();
                  
                    TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditCommonPopPanel, null,
                        "这个任务奖励已经领取过啦");
                }
            }
        }
        
        /// <summary>
        /// The flag controls only whether the daily-limit popup appears. The id checks follow the
        /// same routing as OnCreditMissionVerified.
        /// </summary>
        private void HandleDailyMissionFailed(string missionId)
        {
            bool flag = false;
            if (missionId == "daily_dropcoin" ||
                missionId == "daily_popcoin" || 
                missionId == "egg")
            {
                flag = true;
            }
            else if (missionId.Contains("egg") && missionId.Contains("daily") == false)
            {
                flag = true;
            }
            else if (missionId.Contains("daily_dropcoin"))
            {
                flag = true;
            }
            else if (missionId.Contains("act_"))
            {
                // act_chancedaily gets no popup. act_chancevideo gets the popup and also sets the
                // jackpot ad task's current value to 10 and marks the data dirty.
                if (!missionId.Equals("act_chancedaily"))
                {
                    flag = true;
                }
                if (missionId.Equals("act_chancevideo"))
                {
                    DataClassHandler<CreditJackpotData>.data.m_ADTask.current = 10;
                    DataClassHandler<CreditJackpotData>.data.SetDataDirty();
                }
            }
            else
            {
                // For other ids, only a configured daily task is marked as rewarded and shown the
                // popup; ids with no matching task are ignored without any message.
                TDCreditTask taskConf = TDCreditTaskTable.GetTaskConf(CreditUtils.GetOriginMissionId(missionId));
                if (taskConf != null)
                {
                    DataClassHandler<CreditLocalData>.data.taskData.GetDailyMap()[taskConf.id].GetReward();
                    flag = true;
                }
            }
            
            if (flag)
            {
                TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditCommonPopPanel, null,
                    "当前奖励超出每日领取次数上限");
            }
        }
    }
}
