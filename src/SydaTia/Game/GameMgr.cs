using System;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The start component the player loads: the splash first, then the tables, the panels, the
    /// credit module and the play screen.
    /// </summary>
    public class GameMgr : MonoBehaviour
    {
        private void Start()
        {
            UIDataModule.RegisterStaticPanel();
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.SplashPanel, (Action)OnSplashClosed);
        }

        private void OnSplashClosed()
        {
            gameObject.AddComponent<TableModule>();
            gameObject.AddComponent<UIDataModule>();
            TMonoSingleton<CreditMgr>.S.Init();
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.GamingPanel);
        }
    }

    /// <summary>Parses every config table from Resources/Config.</summary>
    public class TableModule : AbstractModule
    {
        private static readonly TDTableMetaData[] TABLES =
        {
            TDDrawRuleTable.metaData, TDFreeUpgradeTable.metaData, TDPlayerGradeTable.metaData,
            TDLanguageTable.metaData, TDConstTable.metaData, TDUpgradeItemTable.metaData,
            TDCreditLanguageTable.metaData, TDCreditDrawItemTable.metaData, TDCreditTaskTable.metaData,
            TDCreditAchievementTable.metaData, TDCreditJPTaskTable.metaData, TDCreditPrizeTable.metaData,
            TDCreditSignTable.metaData, TDCreditWheelTable.metaData,
        };

        protected override void OnComAwake()
        {
            foreach (var table in TABLES)
            {
                var asset = Resources.Load<TextAsset>("Config/" + table.tableName);
                if (asset == null) Log.e("Can't find table " + table.tableName);
                else table.onParse(asset.bytes);
            }
        }
    }
}
