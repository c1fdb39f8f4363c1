using System.Collections.Generic;
using System.Linq;
using Ixberex;

namespace SydaTia.Game
{
    public class GameData : DataClass
    {
        public int maxLevel = 1;
        public string gas = "0";

        public BigInteger GetGasCount()
        {
            return new BigInteger(gas);
        }

        public void AddGas(BigInteger count)
        {
            gas = (GetGasCount() + count).ToString();
            SetDataDirty();
            TSingleton<EventSystem>.S.Send(EventID.OnGasAdd);
        }
    }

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
                foreach (var conf in TDCreditDrawItemTable.dataList.Where(c => !m_DrawItems.Exists(d => d.id == c.id)))
                {
                    m_DrawItems.Add(new DrawItemData { id = conf.id });
                }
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
                foreach (var conf in TDCreditJPTaskTable.dataList.Where(c => !m_JPTasks.Exists(d => d.id == c.id)))
                {
                    m_JPTasks.Add(new CreditJPTaskData { id = conf.id, des = conf.des });
                }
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
            m_CurrentDrawCount = System.Math.Max(0, m_CurrentDrawCount - 1);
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
            m_DrawnCount = m_DailySupply;
            m_CurrentDrawCount = 0;
            GetCreditJPTaskDatas().Values.ToList().ForEach(t => t.current = 0);
            SetDataDirty();
        }
    }

    public class DrawItemData
    {
        public int id;
        public int m_DrawNum;

        public void AddOneTime()
        {
            m_DrawNum++;
            DataClassHandler<CreditJackpotData>.data.SetDataDirty();
        }
    }

    public class CreditJPTaskData
    {
        public int id;
        public int current;
        public string des;

        public void UpdateDes(string name)
        {
            des = name;
        }
    }
}
