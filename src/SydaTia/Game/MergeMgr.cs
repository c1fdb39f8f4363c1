using System.Collections.Generic;
using System.Linq;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Holds the play screen's container; the merge gameplay itself is not part of this code.
    /// </summary>
    public class MergeMgr : TSingleton<MergeMgr>
    {
        private DragnDropContainer m_Container;
        private DragnDropItem m_ItemBase;

        public string strCurProfit { get; private set; } = "0";

        public void RegisterDragnDrop(DragnDropContainer container, DragnDropItem itemBase)
        {
            m_Container = container;
            m_ItemBase = itemBase;
            CalcProfit();
        }

        /// <summary>The summed profit of the items on the container's slots, in short form.</summary>
        private void CalcProfit()
        {
            BigInteger profit = 0;
            foreach (var slot in m_Container.dictAllSlots.Values.Where(s => s.item != null))
            {
                profit = profit + new BigInteger(TDUpgradeItemTable.GetLvlItem(slot.item.level).profit);
            }
            strCurProfit = BigIntToShortHelper.BigToShortString(profit);
            TSingleton<EventSystem>.S.Send(EventID.OnProfitCalced);
        }
    }

    public class DragnDropContainer : MonoBehaviour
    {
        [SerializeField] private DragnDropSlot[] m_Slots;

        private AbstractPanel m_HoldingPanel;
        private Dictionary<int, DragnDropSlot> m_DictAllSlots;

        /// <summary>Slot index to slot.</summary>
        public Dictionary<int, DragnDropSlot> dictAllSlots
        {
            get { return m_DictAllSlots ?? (m_DictAllSlots = m_Slots.Select((s, i) => new { s, i }).ToDictionary(p => p.i, p => p.s)); }
        }

        public void SetHoldingPanel(AbstractPanel panel)
        {
            m_HoldingPanel = panel;
        }
    }

    public class DragnDropSlot : MonoBehaviour
    {
        public DragnDropItem item { get; set; }
    }

    public class DragnDropItem : MonoBehaviour
    {
        public int level;
    }

    public static class PlayerInfoMgr
    {
        public static UpgradeItemData GetUpgradeItemData(int level)
        {
            return new UpgradeItemData(TDUpgradeItemTable.GetLvlItem(level));
        }
    }

    public class UpgradeItemData
    {
        private readonly TDUpgradeItem m_Conf;

        public UpgradeItemData(TDUpgradeItem conf)
        {
            m_Conf = conf;
        }

        public int GetUnlockPrize()
        {
            return m_Conf.unlockPrize;
        }
    }

    /// <summary>Finds a grid slot of the open GamingPanel, for the tutorial hints.</summary>
    public class GridNodeFinder : IUINodeFinder
    {
        private readonly string m_Index;

        public GridNodeFinder(string index)
        {
            m_Index = index;
        }

        public Transform FindNode()
        {
            var panel = TMonoSingleton<UIMgr>.S.openPanels.OfType<GamingPanel>().FirstOrDefault();
            return panel == null ? null : panel.FindGrid(m_Index);
        }
    }
}
