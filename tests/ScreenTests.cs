/*
 * Checks screens of the running game: the play screen's level, egg and income text and its grid
 * lookup, the tutorial reward and hint panels, the store tabs, and how the splash panel handles
 * being closed. Grid tests put temporary DragnDropItem objects into the play screen's slots and
 * clear those slots in finally, because the grid belongs to the shared session. Panels are looked
 * up through Play.Panel, and their parts through Child and ShownText by object name.
 */
using System;
using System.Linq;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Play;

namespace Tests
{
    [Collection("game")]
    public class ScreenTests
    {
        private static UIMgr UI => TMonoSingleton<UIMgr>.S;

        /// <summary>
        /// The play screen is a GamingPanel; the cast throws if no such panel is open.
        /// </summary>
        private static DragnDropContainer Grid(out GamingPanel panel)
        {
            panel = (GamingPanel)Panel(UIID.GamingPanel);
            return Child<DragnDropContainer>(panel, "m_Container");
        }

        /// <summary>
        /// A bare item that carries only a level, with no visuals attached.
        /// </summary>
        private static DragnDropItem Chicken(int level)
        {
            var item = new GameObject("chicken").AddComponent<DragnDropItem>();
            item.level = level;
            return item;
        }

        [Fact]
        public void PlayScreenShowsLevelEggsAndProfitAndFindsGrids()
        {
            var grid = Grid(out var panel);
            try
            {
                Assert.Equal("当前等级: <color=#bf0a0aFF>Lv.1 </color> 小黄鸡", ShownText(panel, "m_Txtlvl"));
                // With no chickens placed, FindGrid returns null for both keys.
                Assert.Null(panel.FindGrid("1"));
                Assert.Null(panel.FindGrid("0"));
                // Gas is reset to "0" and 1500 added, so the text shows 1.5K; with an empty grid
                // the income is 0 per second.
                DataClassHandler<GameData>.data.gas = "0";
                DataClassHandler<GameData>.data.AddGas(1500);
                Assert.Equal("1.5K  0/秒", ShownText(panel, "m_TxtCoins"));
                // A level 3 chicken goes in slot 2 and a level 10 chicken in slot 5; registering
                // the grid updates the income to 19.69K per second.
                grid.dictAllSlots[2].item = Chicken(3);
                grid.dictAllSlots[5].item = Chicken(10);
                TSingleton<MergeMgr>.S.RegisterDragnDrop(grid, Child<DragnDropItem>(panel, "m_ItemBase"));
                Assert.Equal("1.5K  19.69K/秒", ShownText(panel, "m_TxtCoins"));
                // With these two chickens placed, key "1" finds slot 2 and key "0" finds slot 5.
                Assert.Same(grid.dictAllSlots[2].transform, panel.FindGrid("1"));
                Assert.Same(grid.dictAllSlots[5].transform, panel.FindGrid("0"));

                // The recycle button plays the click sound and opens a float message whose first
                // open argument is the hint.
                Click(panel, "m_BtnRecycle");
                Assert.True(Logged("[Audio] sfx_button_click"));
                Assert.Equal("不需要的小鸡可拖拽到回收站兑换鸡蛋", Panel(EngineUI.FloatMessagePanel).openArgs[0]);
            }
            finally
            {
                // Only the slots are cleared here; the gas value set above stays as it is.
                grid.dictAllSlots[2].item = null;
                grid.dictAllSlots[5].item = null;
            }
        }

        [Fact]
        public void TutorialRewardShowsTheAmountAndReportsItsClose()
        {
            CloseAll();
            var done = Record(EventID.OnGuidePropertyComplete);
            // The arguments are the icon sprite name and the coin amount; the panel is read before
            // the second open below.
            UI.OpenPanel(UIID.GuidePropertyPanel, "icon_gift", "1500");
            var panel = Panel(UIID.GuidePropertyPanel);
            // A second open while the panel is already open keeps the first arguments, as the icon
            // and 1.5K checks show. A mask panel is open alongside it.
            UI.OpenPanel(UIID.GuidePropertyPanel, "other");
            Assert.Equal("icon_gift", Child<Image>(panel, "m_ImgIcon").sprite.name);
            Assert.Equal("获得1.5K金币!", ShownText(panel, "m_TxtMainValue"));
            Assert.NotNull(Panel(EngineUI.MaskPanel));

            // Closing plays a tween, so the panel and its mask are only gone after the 0.3 s step;
            // completion is reported exactly once.
            Click(panel, "m_BtnClose");
            Assert.NotNull(Panel(UIID.GuidePropertyPanel));
            Engine.Step(0.3f);
            Assert.Null(Panel(UIID.GuidePropertyPanel));
            Assert.Null(Panel(EngineUI.MaskPanel));
            Assert.Single(done);
        }

        [Fact]
        public void TutorialHintFollowsTheGridNodes()
        {
            var grid = Grid(out var gaming);
            try
            {
                // Two level 1 chickens at known positions: slot 0 at (100, 200) and slot 11 at
                // (300, 400).
                grid.dictAllSlots[0].item = Chicken(1);
                grid.dictAllSlots[11].item = Chicken(1);
                grid.dictAllSlots[0].transform.position = new Vector3(100, 200, 0);
                grid.dictAllSlots[11].transform.position = new Vector3(300, 400, 0);
                // Arguments: step 1, text key, text anchor, text offset "10|20|0", then the hand's
                // start and end anchors. Key "1" resolves to slot 0 here, so the text sits at
                // (100, 200) + (10, 20) = (110, 220).
                UI.OpenPanel(UIID.GuideWordsPanel, 1, "guide_1", new GridNodeFinder("1"), "10|20|0", new GridNodeFinder("1"), new GridNodeFinder("0"));
                var panel = Panel(UIID.GuideWordsPanel);
                var text = Child<Text>(panel, "m_TxtGuide");
                var hand = Child<Image>(panel, "m_ImgGuideHand");
                Assert.Equal("拖动两只相同的小鸡进行合成", text.text);
                Assert.Equal("(110.0, 220.0, 0.0)", text.transform.position.ToString());
                Assert.Equal("(100.0, 200.0, 0.0)", hand.transform.position.ToString());
                // After 0.5 s the hand stands at (200, 300), halfway from slot 0 to slot 11.
                Engine.Step(0.5f);
                Assert.Equal("(200.0, 300.0, 0.0)", hand.transform.position.ToString());

                // Step 2 with only a key shows the text and hides the hand.
                UI.OpenPanel(UIID.GuideWordsPanel, 2, "guide_2");
                Assert.True(text.gameObject.activeSelf);
                Assert.Equal("合成更高级的小鸡可获得更多鸡蛋", text.text);
                Assert.False(hand.gameObject.activeSelf);
                // Step 3 with no key hides the text, and the hidden hand stays at (200, 300).
                UI.OpenPanel(UIID.GuideWordsPanel, 3);
                Assert.False(text.gameObject.activeSelf);
                Engine.Step(0.25f);
                Assert.Equal("(200.0, 300.0, 0.0)", hand.transform.position.ToString());
            }
            finally
            {
                grid.dictAllSlots[0].item = null;
                grid.dictAllSlots[11].item = null;
                UI.ClosePanel(UIID.GuideWordsPanel);
            }
        }

        [Fact]
        public void StoreTurnsOneTabOnAndCloses()
        {
            // The second pass checks that a reopened store shows the same result.
            for (int i = 0; i < 2; i++)
            {
                UI.OpenPanel(UIID.ShopPanel);
                var panel = (IAPPanel)Panel(UIID.ShopPanel);
                panel.ChangeToggle(1);
                panel.ChangeToggle(2);
                // After turning on tab 1 and then tab 2, only the third toggle is on, so the flags
                // read "001".
                Assert.Equal("001", string.Concat(Enumerable.Range(0, 3).Select(index => Child<Toggle>(panel, "m_Toggles" + index).isOn ? 1 : 0)));
                Click(panel, "m_BtnCloseUI");
                Assert.Null(Panel(UIID.ShopPanel));
            }
        }

        [Fact]
        public void SplashListenerRunsOnceWhenTickAndClickBothClose()
        {
            // The listener passed as an open argument counts how often the splash finishes.
            int calls = 0;
            UI.OpenPanel(UIID.SplashPanel, (Action)(() => calls++));
            var panel = Panel(UIID.SplashPanel);
            // Here both the click and the countdown would close the panel, but the listener runs
            // once.
            Click(panel, "m_BtnClose");
            Engine.Step(3.5f);
            Assert.Equal(1, calls);
            // This time the countdown closes the panel; a click on the old panel afterwards adds
            // no second call.
            UI.OpenPanel(UIID.SplashPanel, (Action)(() => calls++));
            Engine.Step(3.5f);
            Assert.Null(Panel(UIID.SplashPanel));
            Click(panel, "m_BtnClose");
            Assert.Equal(2, calls);
        }
    }
}
