/*
 * Checks the start-up results the fixture recorded: splash labels 3, 2, 1, the splash open at 2.9
 * s and gone at 3.1 s, the play screen open, eight draw-item rows and a user id.
 */
using SydaTia.Game;
using Xunit;
using static Tests.Play;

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
            Assert.NotNull(Panel(UIID.GamingPanel));
            Assert.Equal(8, TDCreditDrawItemTable.count);
            Assert.False(string.IsNullOrEmpty(LocalData.userId));
        }
    }
}
