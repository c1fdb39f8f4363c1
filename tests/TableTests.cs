/*
 * Checks table loading: shipped rows are read by column name, whatever the column order. Reload,
 * given tab-separated bytes, keeps the first row of a repeated Id, defaults empty cells, ignores
 * unknown columns and logs lookups of missing keys. The draw-rule table is restored from its
 * resource afterwards.
 */
using System.Text;
using SydaTia.Game;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    [Collection("game")]
    public class TableTests
    {
        [Fact]
        public void ShippedTablesReadEveryColumnWhateverItsPlace()
        {
            var rule = TDDrawRuleTable.GetData(1);
            Assert.Equal((1, "恭喜获得500金币", "Coin", "icon_coin_s", 500, 40, 0), (rule.id, rule.tips, rule.type, rule.desIcon, rule.amount, rule.weight, rule.limitCount));
            var upgrade = TDFreeUpgradeTable.GetData(2);
            Assert.Equal((2, 2, 30), (upgrade.minus_level, upgrade.added_level, upgrade.rate));
            var grade = TDPlayerGradeTable.GetData(4);
            Assert.Equal((4, "养鸡专家", "2000000", 45, 0.25f), (grade.id, grade.gradeName, grade.needExp, grade.diamondTime, grade.diamondRate));
        }

        [Fact]
        public void ReloadKeepsTheFirstOfARepeatedKeyAndMissingKeysAreNull()
        {
            try
            {
                // The header has an unknown Bogus column, Id 7 appears twice with amounts 70 and
                // 80, and row 8 has empty cells. The expected result is 7 → 70, 8 → 0, two rows,
                // and a log line for each problem.
                TDDrawRuleTable.Reload(Encoding.UTF8.GetBytes("Id\tBogus\tAmount\n7\tx\t70\n7\ty\t80\n8\t\t\n"));
                Assert.Equal(70, TDDrawRuleTable.GetData(7).amount);
                Assert.Equal(0, TDDrawRuleTable.GetData(8).amount);
                Assert.Equal(2, TDDrawRuleTable.dataList.Count);
                Assert.True(Logged("Id already exists 7"));
                Assert.Null(TDDrawRuleTable.GetData(1));
                Assert.True(Logged("Can't find key 1 in TDDrawRule"));
            }
            finally
            {
                // Reloads the shipped draw-rule table; the assert after finally checks that row 1
                // is back.
                TDDrawRuleTable.Reload(Resources.Load<TextAsset>("Config/drawRule").bytes);
            }
            Assert.Equal(500, TDDrawRuleTable.GetData(1).amount);
        }
    }
}
