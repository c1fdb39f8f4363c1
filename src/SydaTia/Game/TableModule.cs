/*
 * Loads every table listed in m_Tables from Resources when the module wakes, in list order.
 * GameMgr adds this component only after the splash panel closes, so table lookups before then
 * find empty tables.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>Parses every config table from Resources/Config.</summary>
    public class TableModule : AbstractModule
    {
        private static readonly TDTableMetaData[] m_Tables =
        {
            TDDrawRuleTable.metaData, TDFreeUpgradeTable.metaData, TDPlayerGradeTable.metaData,
            TDLanguageTable.metaData, TDConstTable.metaData, TDUpgradeItemTable.metaData,
            TDCreditLanguageTable.metaData, TDCreditDrawItemTable.metaData, TDCreditTaskTable.metaData,
            TDCreditAchievementTable.metaData, TDCreditJPTaskTable.metaData, TDCreditPrizeTable.metaData,
            TDCreditSignTable.metaData, TDCreditWheelTable.metaData,
        };

        protected override void OnComAwake()
        {
            foreach (TDTableMetaData table in m_Tables)
            {
                TextAsset asset = Resources.Load<TextAsset>("Config/" + table.tableName);
                if (asset == null)
                {
                    // A missing asset is logged and skipped; the other tables still load, and this
                    // one keeps whatever it held.
                    Log.e("Can't find table " + table.tableName);
                }
                else
                {
                    table.onParse(asset.bytes);
                }
            }
        }
    }
}
