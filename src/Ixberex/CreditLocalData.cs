using System;
using System.Collections.Generic;
using System.Linq;
using SydaTia.Game;

namespace Ixberex
{
    public class CreditLocalData : DataClass
    {
        public string userId;
        public int pt;
        public CreditTaskData taskData = new CreditTaskData();
        public CreditSignData signData = new CreditSignData();
        public CreditAchievementData achievementData = new CreditAchievementData();
        public CreditWithdrawData withdrawData = new CreditWithdrawData();

        public string strPt { get { return pt.ToString(); } }

        public BigInteger GetPts()
        {
            return pt;
        }

        public void UpdateNetData(CreditHttpPortData.UserData user)
        {
            userId = user.id;
            SetPtCount(user.current_coin);
        }

        public void SetPtCount(int count)
        {
            pt = count;
            SetDataDirty();
            TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditPtUpdate);
        }
    }

    public class CreditTaskRecorder
    {
        public int id;
        public string serverId;
        public string type;
        public int goal;
        public string des;
        public int current;
        public bool rewarded;
        public int pt;

        public bool completed { get { return current >= goal; } }

        public void SetConf(string serverId, string type, int goal, string des)
        {
            this.serverId = serverId;
            this.type = type;
            this.goal = goal;
            this.des = des;
        }

        public CreditTaskType GetTaskType()
        {
            return type.GetStringEnum<CreditTaskType>();
        }

        public string GetDes()
        {
            return des;
        }

        public int GetPtNum()
        {
            return pt;
        }

        public void UpdatePt(int num)
        {
            pt = num;
        }

        public void AddCurrent(int num)
        {
            current += num;
            DataClassHandler<CreditLocalData>.data.SetDataDirty();
        }

        public void RequestReward()
        {
            if (completed && !rewarded)
            {
                TSingleton<CreditServerMgr>.S.MissionSubmit(GetMissionId());
            }
        }

        public void GetReward()
        {
            rewarded = true;
            DataClassHandler<CreditLocalData>.data.SetDataDirty();
            TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditTaskRewardVerified, this);
        }

        protected virtual string GetMissionId()
        {
            return serverId;
        }
    }

    /// <summary>A daily task's mission is staged by the coin-damping level.</summary>
    public class CreditDailyTaskRecorder : CreditTaskRecorder
    {
        protected override string GetMissionId()
        {
            return CreditUtils.GetStagedMissionId(serverId);
        }
    }

    public class CreditTaskData
    {
        public List<CreditDailyTaskRecorder> dailyTasks = new List<CreditDailyTaskRecorder>();
        public string day;
        public bool isAttender;
        public int attenderNum;
        public string attendDay;

        private Dictionary<int, CreditDailyTaskRecorder> m_DailyMap;
        private readonly List<CreditTaskHandler> m_Handlers = new List<CreditTaskHandler>();

        public Dictionary<int, CreditDailyTaskRecorder> GetDailyMap()
        {
            return m_DailyMap ?? (m_DailyMap = dailyTasks.ToDictionary(r => r.id));
        }

        /// <summary>
        /// A recorder for each daily task and each achievement, the daily ones reset on a new day,
        /// each with a handler that moves it on OnCreditTaskTrigger.
        /// </summary>
        public void StartTasks()
        {
            bool newDay = day != CreditUtils.Today();
            day = CreditUtils.Today();
            var recorders = new List<CreditTaskRecorder>();
            foreach (var conf in TDCreditTaskTable.dataList)
            {
                var r = dailyTasks.Find(t => t.id == conf.id);
                if (r == null) dailyTasks.Add(r = new CreditDailyTaskRecorder { id = conf.id });
                if (newDay)
                {
                    r.current = 0;
                    r.rewarded = false;
                }
                r.SetConf(conf.serverId, conf.type, conf.goal, conf.des);
                recorders.Add(r);
            }
            var achievements = DataClassHandler<CreditLocalData>.data.achievementData.recorders;
            foreach (var conf in TDCreditAchievementTable.dataList)
            {
                var r = achievements.Find(t => t.id == conf.id);
                if (r == null) achievements.Add(r = new CreditTaskRecorder { id = conf.id });
                r.SetConf(conf.serverId, conf.type, conf.goal, conf.des);
                recorders.Add(r);
            }
            m_DailyMap = null;

            m_Handlers.ForEach(h => h.UnRegisterHandler());
            m_Handlers.Clear();
            foreach (var r in recorders)
            {
                var handler = r.GetTaskType() == CreditTaskType.CheckPlayTime ? new CreditTaskHandler_CheckPlayTime() : new CreditTaskHandler();
                handler.RegisterHandler(r);
                m_Handlers.Add(handler);
            }
            DataClassHandler<CreditLocalData>.data.SetDataDirty();
        }

        [Obsolete]
        public bool AttendOverDay()
        {
            return attendDay != CreditUtils.Today();
        }

        [Obsolete]
        public void ResetAttend()
        {
            isAttender = false;
            attenderNum = 0;
            DataClassHandler<CreditLocalData>.data.SetDataDirty();
        }
    }

    /// <summary>Sign-in over a 7-day cycle; a full cycle starts again on the next day.</summary>
    public class CreditSignData
    {
        private int m_SignId;
        public string signDay;

        public int signId
        {
            get { return m_SignId >= 7 && !isGetDaily() ? (m_SignId = 0) : m_SignId; }
            set { m_SignId = value; }
        }

        public bool isGetDaily()
        {
            return signDay == CreditUtils.Today();
        }

        public void DoSign()
        {
            signId++;
            signDay = CreditUtils.Today();
            DataClassHandler<CreditLocalData>.data.SetDataDirty();
        }
    }

    public class CreditAchievementData
    {
        public List<CreditTaskRecorder> recorders = new List<CreditTaskRecorder>();

        public CreditTaskRecorder GetAchieveRecorder(int id)
        {
            return recorders.Find(r => r.id == id);
        }

        /// <summary>Achievements the server has a record of are rewarded.</summary>
        public void UpdateNetData(List<CreditHttpPortData.Record> records)
        {
            foreach (var record in records)
            {
                var conf = TDCreditAchievementTable.GetAchievementConf(record.mission_id);
                var recorder = conf == null ? null : GetAchieveRecorder(conf.id);
                if (recorder != null) recorder.rewarded = true;
            }
            DataClassHandler<CreditLocalData>.data.SetDataDirty();
        }
    }

    public class CreditWithdrawItemData
    {
        public string id;
        public double cash;
        public int needPt;
        public int limit;
    }

    public class CreditWithdrawData
    {
        /// <summary>Points per yuan.</summary>
        public float todayRatio = 10000;
        public List<CreditWithdrawItemData> items = new List<CreditWithdrawItemData>();

        public void UpdateNetData(float rate, List<CreditHttpPortData.Get_Withdraw_Info.Mission> missions)
        {
            todayRatio = rate;
            items = missions.Select(m => new CreditWithdrawItemData { id = m.id, cash = m.cash, needPt = m.cost, limit = m.limit }).ToList();
            DataClassHandler<CreditLocalData>.data.SetDataDirty();
        }
    }

    public static class CreditUtils
    {
        public static string Today()
        {
            return DateTime.Now.ToString("yyyy-MM-dd");
        }

        /// <summary>The mission's id at the current coin-damping level: serverId at level 0, else serverId_d{level}.</summary>
        public static string GetStagedMissionId(string serverId)
        {
            int lvl = TSingleton<CreditRemoteConfMgr>.S.coinDampingHandler.coinDampingLvl;
            return lvl == 0 ? serverId : serverId + "_d" + lvl;
        }

        public static string GetOriginMissionId(string missionId)
        {
            int i = missionId.LastIndexOf("_d", StringComparison.Ordinal);
            return i > 0 && int.TryParse(missionId.Substring(i + 2), out _) ? missionId.Substring(0, i) : missionId;
        }
    }
}
