using System.Linq;
using Ixberex;
using SydaTia.Game;
using Xunit;

namespace Tests
{
    [Collection("game")]
    public class StartTests
    {
        private readonly GameFixture m_Game;

        public StartTests(GameFixture game)
        {
            m_Game = game;
        }

        [Fact]
        public void SplashCountsDownThenTheGameStarts()
        {
            Assert.Equal(new[] { "3", "2", "1" }, m_Game.SplashLabels);
            Assert.True(m_Game.SplashOpenAt2_9);
            Assert.False(m_Game.SplashOpenAt3_1);
            Assert.NotNull(Play.Panel(UIID.GamingPanel));
            Assert.Equal(8, TDCreditDrawItemTable.count);
            Assert.False(string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId));
            Assert.False(UIDataTable.Get((int)UIID.SplashPanel).abMode);
            Assert.True(new[] { (int)EngineUI.FloatMessagePanel, (int)SDKUI.OfficialVersionAdPanel, (int)UIID.GamingPanel, (int)UIID.PrivacyPanel }
                .All(id => UIDataTable.Get(id).abMode));
            Assert.False(UIDataTable.Get((int)CreditUI.CreditLoginPanel).abMode);
            Assert.False(UIDataTable.Get((int)CreditUI.CreditCommonPopPanel).abMode);
        }
    }
}
