/*
 * Counts draws for one id; AddOneTime adds one and flags CreditJackpotData dirty.
 */
using Ixberex;

namespace SydaTia.Game
{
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
}
