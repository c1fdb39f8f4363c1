/*
 * Holds the player's credit jackpot state: chip totals, draw counts, invite count and per-item and
 * per-task records. Each mutator changes a field and then calls SetDataDirty. Draw and task
 * records are matched to their tables lazily: the first call to each getter adds a record for
 * every table row the list lacks and caches a dictionary by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixberex;

namespace SydaTia.Game
{
    public class CreditJackpotData : DataClass
    {
        public float m_TotalCoinsChip;
        public float m_PhoneChip;
        public float m_SuperPhoneChip;
        public int m_DailySupply = 8;
        public int m_DrawnCount;
        public int m_CurrentDrawCount;
        public int m_InviteCount;
        public List<DrawItemData> m_DrawItems = new List<DrawItemData>();
        public List<CreditJPTaskData> m_JPTasks = new List<CreditJPTaskData>();

        private Dictionary<int, DrawItemData> m_DrawItemMap;
        private Dictionary<int, CreditJPTaskData> m_JPTaskMap;

        /// <summary>The jackpot task of the video chance.</summary>
        internal CreditJPTaskData m_ADTask
        {
            // Needs a task row with server id "act_chancevideo"; its id then picks the record from
            // the task map.
            get { return GetCreditJPTaskDatas()[TDCreditJPTaskTable.GetAchievementConf("act_chancevideo").id]; }
        }

        public void AddCoinBagPiece(float count)
        {
            m_TotalCoinsChip += count;
            SetDataDirty();
        }

        public void AddPhoneChips(float count)
        {
            m_PhoneChip += count;
            SetDataDirty();
        }

        public void AddSuperPhoneChips(float count)
        {
            m_SuperPhoneChip += count;
            SetDataDirty();
        }

        /// <summary>Draw item id to its data, an entry for every draw row.</summary>
        public Dictionary<int, DrawItemData> GetDrawItemData()
        {
            if (m_DrawItemMap == null)
            {
                // Adds records only for ids missing from the saved list, so saved progress stays
                // and new table rows get fresh records.
                foreach (TDCreditDrawItem conf in TDCreditDrawItemTable.dataList.Where(c => !m_DrawItems.Exists(d => d.id == c.id)))
                {
                    m_DrawItems.Add(new DrawItemData { id = conf.id });
                }
                // Built once and returned from then on, so rows parsed later are not added; ids in
                // m_DrawItems must be unique, as ToDictionary throws on a repeat.
                m_DrawItemMap = m_DrawItems.ToDictionary(d => d.id);
            }
            return m_DrawItemMap;
        }

        public DrawItemData GetSingleDrawItemData(int id)
        {
            return GetDrawItemData().TryGetValue(id, out var data) ? data : null;
        }

        public Dictionary<int, CreditJPTaskData> GetCreditJPTaskDatas()
        {
            if (m_JPTaskMap == null)
            {
                foreach (TDCreditJPTask conf in TDCreditJPTaskTable.dataList.Where(c => !m_JPTasks.Exists(d => d.id == c.id)))
                {
                    m_JPTasks.Add(new CreditJPTaskData { id = conf.id, des = conf.des });
                }
                // Map and list hold the same task objects, so changes through one show in the
                // other.
                m_JPTaskMap = m_JPTasks.ToDictionary(d => d.id);
            }
            return m_JPTaskMap;
        }

        /// <summary>The chances a day's jackpot starts with.</summary>
        public void SetDailySupply(int count)
        {
            m_DailySupply = count;
            SetDataDirty();
        }

        public void AddDrawnCount(int count)
        {
            m_DrawnCount += count;
            SetDataDirty();
        }

        public void SubCurrentDrawCount()
        {
            // Floors at zero: from 0 it stays 0.
            m_CurrentDrawCount = Math.Max(0, m_CurrentDrawCount - 1);
            SetDataDirty();
        }

        public void UpdateInviteData(CreditHttpPortData.Get_Invitation_Record.DataReceive record)
        {
            m_InviteCount = record.data.total;
            SetDataDirty();
        }

        /// <summary>A new day's jackpot: the daily chances and no task progress.</summary>
        public void ResetData()
        {
            // The supply becomes the drawn count: with the default 8, m_DrawnCount is 8 and
            // m_CurrentDrawCount 0.
            m_DrawnCount = m_DailySupply;
            m_CurrentDrawCount = 0;
            foreach (CreditJPTaskData task in GetCreditJPTaskDatas().Values)
            {
                task.current = 0;
            }
            SetDataDirty();
        }
    }
}
