/*
 * Returns the id of a draw-item table row picked by RandomHelper.Range over the row indices.
 */
using SydaTia.Game;

namespace Ixberex
{
    public class CreditDrawMgr : TSingleton<CreditDrawMgr>
    {
        public int GetRandomDrawId()
        {
            return TDCreditDrawItemTable.dataList[RandomHelper.Range(0, TDCreditDrawItemTable.count)].id;
        }
    }
}
