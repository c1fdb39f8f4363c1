using System.Linq;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Holds the play screen's container; the merge gameplay itself is not part of this code.
    /// </summary>
    public class MergeMgr : TSingleton<MergeMgr>
    {
        private DragnDropContainer m_Container;

        public string strCurProfit { get; private set; } = "0";

        public void RegisterDragnDrop(DragnDropContainer container, DragnDropItem itemBase)
        {
            m_Container = container;
            CalcProfit();
        }

        /// <summary>The summed profit of the items on the container's slots, in short form.</summary>
        private void CalcProfit()
        {
            BigInteger profit = 0;
            foreach (DragnDropSlot slot in m_Container.dictAllSlots.Values.Where(s => s.item != null))
            {
                profit = profit + new BigInteger(TDUpgradeItemTable.GetLvlItem(slot.item.level).profit);
            }
            strCurProfit = BigIntToShortHelper.BigToShortString(profit);
            TSingleton<EventSystem>.S.Send(EventID.OnProfitCalced);
        }
    }
}
