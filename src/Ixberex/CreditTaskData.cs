/*
 * Saved daily task state. StartTasks syncs recorders with the task and achievement tables and
 * wires one trigger handler to each. Daily recorders live here and achievement recorders in
 * CreditLocalData.achievementData; both keep saved progress across starts while taking fresh goals
 * and descriptions from config. GetDailyMap caches an id lookup of the daily list, which
 * StartTasks drops so that it is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SydaTia.Game;

namespace Ixberex
{
    public class CreditTaskData
    {
        public List<CreditDailyTaskRecorder> dailyTasks = new List<CreditDailyTaskRecorder>();
        public string day;
        public bool isAttender;
        public int attenderNum;
        public string attendDay;

        /// <summary>
        /// Built lazily from dailyTasks by ToDictionary, which throws if two daily recorders share
        /// an id.
        /// </summary>
        private Dictionary<int, CreditDailyTaskRecorder> m_DailyMap;
        private readonly List<CreditTaskHandler> m_Handlers = new List<CreditTaskHandler>();

        public Dictionary<int, CreditDailyTaskRecorder> GetDailyMap()
        {
            if (m_DailyMap == null)
            {
                m_DailyMap = dailyTasks.ToDictionary(r => r.id);
            }
            return m_DailyMap;
        }

        /// <summary>
        /// A recorder for each daily task and each achievement, the daily ones reset on a new day,
        /// each with a handler that moves it on OnCreditTaskTrigger.
        /// </summary>
        public void StartTasks()
        {
            // Compared before day is overwritten. On first run day is null, so it counts as a new
            // day and every daily recorder starts from zero.
            bool newDay = day != CreditUtils.Today();
            day = CreditUtils.Today();
            List<CreditTaskRecorder> recorders = new List<CreditTaskRecorder>();
            foreach (TDCreditTask conf in TDCreditTaskTable.dataList)
            {
                CreditDailyTaskRecorder recorder = dailyTasks.Find(t => t.id == conf.id);
                if (recorder == null)
                {
                    recorder = new CreditDailyTaskRecorder { id = conf.id };
                    dailyTasks.Add(recorder);
                }
                if (newDay)
                {
                    recorder.current = 0;
                    recorder.rewarded = false;
                }
                // Config is reapplied on every start, so table edits to the goal or serverId take
                // effect on saved recorders.
                recorder.SetConf(conf.serverId, conf.type, conf.goal, conf.des);
                recorders.Add(recorder);
            }
            List<CreditTaskRecorder> achievements = DataClassHandler<CreditLocalData>.data.achievementData.recorders;
            foreach (TDCreditAchievement conf in TDCreditAchievementTable.dataList)
            {
                CreditTaskRecorder recorder = achievements.Find(t => t.id == conf.id);
                if (recorder == null)
                {
                    recorder = new CreditTaskRecorder { id = conf.id };
                    achievements.Add(recorder);
                }
                recorder.SetConf(conf.serverId, conf.type, conf.goal, conf.des);
                recorders.Add(recorder);
            }
            m_DailyMap = null;

            // The old handlers are unregistered first, so a second StartTasks does not leave two
            // handlers moving the same recorder.
            m_Handlers.ForEach(h => h.UnRegisterHandler());
            m_Handlers.Clear();
            foreach (CreditTaskRecorder recorder in recorders)
            {
                // CheckPlayTime gets its own handler class; every other type uses the base
                // handler.
                CreditTaskHandler handler = recorder.GetTaskType() == CreditTaskType.CheckPlayTime ? new CreditTaskHandler_CheckPlayTime() : new CreditTaskHandler();
                handler.RegisterHandler(recorder);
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
}
