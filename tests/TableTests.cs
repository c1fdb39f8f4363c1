using System.Text;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("game")]
    public class TableTests
    {
        private static DataStreamReader Reader(string text)
        {
            return new DataStreamReader(Encoding.UTF8.GetBytes(text));
        }

        [Fact]
        public void ShippedTablesReadEveryColumnWhateverItsPlace()
        {
            var rule = TDDrawRuleTable.GetData(1);
            Assert.Equal((1, "恭喜获得500金币", "Coin", "icon_coin_s", 500, 40, 0), (rule.id, rule.tips, rule.type, rule.desIcon, rule.amount, rule.weight, rule.limitCount));
            Assert.Equal(TDDrawRuleTable.dataList.Count, TDDrawRuleTable.count);
            var upgrade = TDFreeUpgradeTable.GetData(2);
            Assert.Equal((2, 2, 30), (upgrade.minus_level, upgrade.added_level, upgrade.rate));
            Assert.Equal(4, TDFreeUpgradeTable.count);
            var grade = TDPlayerGradeTable.GetData(4);
            Assert.Equal((4, "养鸡专家", "2000000", 45, 0.25f), (grade.id, grade.gradeName, grade.needExp, grade.diamondTime, grade.diamondRate));
            Assert.Equal(TDPlayerGradeTable.dataList.Count, TDPlayerGradeTable.count);
        }

        [Fact]
        public void ReloadKeepsTheFirstOfARepeatedKeyAndMissingKeysAreNull()
        {
            try
            {
                TDDrawRuleTable.Reload(Encoding.UTF8.GetBytes("Id\tBogus\tAmount\n7\tx\t70\n7\ty\t80\n8\t\t\n"));
                Assert.Equal(70, TDDrawRuleTable.GetData(7).amount);
                Assert.Equal(0, TDDrawRuleTable.GetData(8).amount);
                Assert.Equal(2, TDDrawRuleTable.count);
                Assert.Equal(2, TDDrawRuleTable.dataList.Count);
                Assert.True(Play.Logged("Id already exists 7"));
                Assert.Null(TDDrawRuleTable.GetData(1));
                Assert.True(Play.Logged("Can't find key 1 in TDDrawRule"));
            }
            finally
            {
                TDDrawRuleTable.Reload(Resources.Load<TextAsset>("Config/drawRule").bytes);
            }
            Assert.Equal(500, TDDrawRuleTable.GetData(1).amount);
        }

        [Fact]
        public void RowReadersFillEveryField()
        {
            var reader = Reader("Msg\tId\tTitle\n你好\t3\t标题\n");
            var note = new TDNotificator();
            note.ReadRow(reader, reader.GetFieldIndex(TDNotificator.GetFieldHeadIndex()));
            Assert.Equal((3, "标题", "你好"), (note.id, note.title, note.msg));

            reader = Reader("Process\tExtra\tId\n1|2|3\tz\t9\n");
            var type = new TDAchievementType();
            type.ReadRow(reader, reader.GetFieldIndex(TDAchievementType.GetFieldHeadIndex()));
            Assert.Equal((9, "1|2|3"), (type.id, type.process));

            reader = Reader("Level_Buy_Star\tId\tLevel_main\tLevel_high\tLevel_Buy_Cash\n5\t1\t3\t2\t4\n");
            var unlock = new TDUnlockLevel();
            unlock.ReadRow(reader, reader.GetFieldIndex(TDUnlockLevel.GetFieldHeadIndex()));
            Assert.Equal((1, 2, 3, 4, 5), (unlock.id, unlock.level_high, unlock.level_main, unlock.level_Buy_Cash, unlock.level_Buy_Star));
        }
    }
}
