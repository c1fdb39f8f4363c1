/*
 * Drives the reward popup (GetPropertyPanel) and checks its text, icons, close countdown,
 * double-reward results, close animation and ad views. Each test opens the popup with arguments in
 * this order: property type, amount, and optionally a double-offer flag, mission id, record id and
 * icon path. Whether an ad view is showing is read back from the captured log. Tests pick the ad
 * case by setting the static GetPropertyPanel.count and the gas PlayerPrefs flag. Changed game
 * values are restored in finally blocks, because the session is shared.
 */
using System;
using System.Linq;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SydaTia.Game.PropertyType;
using SubmitData = Ixberex.CreditHttpPortData.Mission_Submit.SubData;
using static Tests.Play;
using static Ixberex.CreditEventID;

namespace Tests
{
    [Collection("game")]
    public class RewardPopupTests
    {
        const string GasFlagKey = "player_ad_take_gas";

        /// <summary>
        /// The most recently opened reward popup, or null if none is open.
        /// </summary>
        static AbstractPanel CurrentPopup => Panel(UIID.GetPropertyPanel);

        /// <summary>
        /// The cast throws if a panel of another type is open under this ID.
        /// </summary>
        static GetPropertyPanel Open(params object[] args)
        {
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.GetPropertyPanel, args);
            return (GetPropertyPanel)CurrentPopup;
        }

        /// <summary>
        /// Reads activeSelf, the object's own flag, which ignores whether its parents are active.
        /// </summary>
        static bool IsActive(Component popup, string name) => Child<Component>(popup, name).gameObject.activeSelf;

        /// <summary>
        /// Only the latest log line for the unit counts, so a later line without " shown" makes
        /// this false. If the unit never logged, it is false too. The trailing space in the pattern
        /// keeps one unit name from matching a longer one.
        /// </summary>
        static bool AdShowing(string adUnit)
        {
            lock (GameFixture.Logs)
            {
                string last = GameFixture.Logs.LastOrDefault(line => line.Contains("[Ad] " + adUnit + " "));
                return last != null && last.Contains(" shown");
            }
        }

        /// <summary>
        /// Counts matching lines over the whole session, so callers compare against a baseline
        /// taken earlier.
        /// </summary>
        static int InterstitialCount()
        {
            lock (GameFixture.Logs)
            {
                return GameFixture.Logs.Count(line => line.Contains("interstitial"));
            }
        }

        /// <summary>
        /// The popup must already be gone right after the click. Three more frames then let the
        /// reward follow-up run before the caller checks balances.
        /// </summary>
        static void ClickDoubleAndWatch(GetPropertyPanel popup)
        {
            Click(popup, "m_BtnDouble");
            Assert.Null(CurrentPopup);
            Engine.Step(Engine.FrameSeconds * 3);
        }

        [Fact]
        public void ShowsTextIconAndPoints()
        {
            CloseAll();
            int points = Points;
            float ratio = LocalData.withdrawData.todayRatio;
            try
            {
                // 25000 coins are shown abbreviated as 25K inside the colour tag.
                var popup = Open(Coin, "25000");
                Assert.Equal("恭喜获得奖励<color=#E65D27FF>25K</color>金币", ShownText(popup, "m_TxtMainValue"));
                // Compares eight expected flags, true only at index 1 for Coin, with the active
                // state of m_ImgIcons0 to m_ImgIcons7.
                Assert.Equal(Enumerable.Range(0, 8).Select(index => index == 1), Enumerable.Range(0, 8).Select(index => IsActive(popup, "m_ImgIcons" + index)));
                // The popup is not reopened, so the formula text picks up these values as they are
                // read: 12345 points show as 12.34K, and 12345 divided by the 10000 ratio shows as
                // 1.23.
                LocalData.withdrawData.todayRatio = 10000;
                LocalData.SetPtCount(12345);
                Assert.Equal("12.34K ≈ 1.23元", ShownText(popup, "m_TxtFormula"));
                popup = Open(IphonePiece, "0.5");
                Assert.Equal("恭喜获得iphone碎片<color=#E65D27FF>*0.5</color>", ShownText(popup, "m_TxtMainValue"));
                Assert.True(IsActive(popup, "m_ImgIcons3") && IsActive(popup, "m_TxtFormula"));
                // The gas reward hides the formula line.
                popup = Open(Gas, "3");
                Assert.False(IsActive(popup, "m_TxtFormula"));
                // The sixth argument replaces the icon sprite; the loaded sprite's name equals the
                // given path.
                popup = Open(Coin, "1", false, "mission", "record", "UI/Icon/coin_big");
                Assert.Equal("UI/Icon/coin_big", Child<Image>(popup, "m_ImgIcons1").sprite.name);
            }
            finally
            {
                LocalData.withdrawData.todayRatio = ratio;
                LocalData.SetPtCount(points);
                CloseAll();
            }
        }

        [Fact]
        public void DoubleOfferLocksCloseForACountdown()
        {
            CloseAll();
            // The third argument, true, offers the double, which locks the close button during a
            // 3, 2, 1 countdown.
            var popup = Open(Coin, "100", true, "mission", "record");
            var close = Child<Button>(popup, "m_BtnClose");
            Assert.True(IsActive(popup, "m_BtnDouble"));
            Assert.Equal("看视频金币X2", ShownText(popup, "m_TxtBtnWord"));
            // Each step is 1.02 s, so after three steps just over three seconds have passed and
            // the label reads X.
            foreach (var label in new[] { "3", "2", "1" })
            {
                Assert.Equal(label, ShownText(popup, "m_TxtClose"));
                Assert.False(close.interactable);
                Engine.Step(1.02f);
            }
            Assert.True(ShownText(popup, "m_TxtClose") == "X" && close.interactable);
            // Reopening without the offer hides the double button and shows X at once. The close
            // Button found on the first popup is checked again here.
            popup = Open(Coin, "100");
            Assert.True(!IsActive(popup, "m_BtnDouble") && ShownText(popup, "m_TxtClose") == "X" && close.interactable);
            popup = Open(Gas, "5", true);
            Assert.Equal("看视频领取鸡蛋", ShownText(popup, "m_TxtBtnWord"));
            // Closing the popup sends OnCreditGetPropClosed once. 3.1 seconds later the closed
            // popup still shows "3" with close locked, so the countdown does not run while the
            // popup is closed.
            var closed = Record(OnCreditGetPropClosed);
            CloseAll();
            Engine.Step(3.1f);
            Assert.True(closed.Count == 1 && ShownText(popup, "m_TxtClose") == "3" && !close.interactable);
        }

        [Fact]
        public void DoubleCoinDoublesTheServerRecord()
        {
            CloseAll();
            var verified = Record(OnCreditMissionVerified);
            var doubled = Record(OnCreditMissionDoubled);
            // Submits an "egg" mission to the stub, then waits until the verification event has
            // arrived and a reward popup is open.
            ServerManager.MissionSubmit("egg", 40);
            WaitFor(() => verified.Count > 0 && CurrentPopup != null);
            // The first argument of the verification event is the submit response, which carries
            // coin_delta and the server record.
            var submitted = (SubmitData)verified[0][0];
            int points = Points;
            ClickDoubleAndWatch(Open(Coin, submitted.coin_delta, true, submitted.record.mission_id, submitted.record.id));
            Assert.True(Logged("rewarded video") && Until(() => doubled.Count == 1));
            // Doubling pays coin_delta a second time, so the balance ends one coin_delta above the
            // value read after the first payment.
            Assert.Equal(points + submitted.coin_delta, Points);
        }

        [Fact]
        public void DoubleGrantsGasAndPieces()
        {
            CloseAll();
            int gasFlag = PlayerPrefs.GetInt(GasFlagKey);
            var gameData = DataClassHandler<GameData>.data;
            try
            {
                // The flag starts at 0, so the assert below shows that a gas double sets it to 1.
                PlayerPrefs.SetInt(GasFlagKey, 0);
                var gas = gameData.GetGasCount();
                var added = Record(EventID.OnGasAdd);
                ClickDoubleAndWatch(Open(Gas, "7", true));
                // Gas counts are compared as strings, and the check also needs exactly one
                // OnGasAdd event.
                Assert.True(gameData.GetGasCount().ToString() == (gas + 7).ToString() && added.Count == 1 && PlayerPrefs.GetInt(GasFlagKey) == 1);
                // Each piece type is paired with the jackpot counter it feeds; a doubled 0.5 must
                // add exactly 0.5 to that counter.
                var pieces = new (PropertyType, Func<float>)[] { (TvPiece, () => Jackpot.m_PhoneChip), (TvSuperPiece, () => Jackpot.m_SuperPhoneChip) };
                foreach (var (type, chips) in pieces)
                {
                    float before = chips();
                    ClickDoubleAndWatch(Open(type, "0.5", true));
                    Assert.Equal(before + 0.5f, chips());
                }
            }
            finally
            {
                PlayerPrefs.SetInt(GasFlagKey, gasFlag);
            }
        }

        [Fact]
        public void CloseTweensOutAndShowsInterstitialOncePerCooldown()
        {
            CloseAll();
            var remoteConf = TSingleton<CreditRemoteConfMgr>.S;
            var ctrUp = remoteConf.coinCtrHandler;
            // The interstitial cooldown in seconds, from remote config.
            int cooldown = remoteConf.adCDHandler.adCD;
            Open(Coin, "1");
            CloseAll();
            // One open and close, then a wait past the cooldown, so the baseline below starts
            // outside any cooldown.
            Engine.Step(cooldown + 1);
            int shown = InterstitialCount();
            // Cases of (fake, wait, expected): a count equal to ctrUpStart shows FakeMixView, and
            // its close adds no interstitial (0). The next close adds one (1). A close right after
            // that is still inside the cooldown (still 1). Waiting a full cooldown allows a second
            // one (2).
            foreach (var (fake, wait, expected) in new[] { (true, 0, 0), (false, 0, 1), (false, 0, 1), (false, cooldown, 2) })
            {
                Engine.Step(wait);
                GetPropertyPanel.count = fake ? ctrUp.ctrUpStart : ctrUp.ctrUpStart + 1;
                var popup = Open(Coin, "1");
                Assert.Equal(fake, AdShowing("FakeMixView"));
                Click(popup, "m_BtnClose");
                // Clicking close starts a tween; the panel only leaves the open list after the 0.3
                // s step, with its x scale at 0.
                Assert.NotNull(CurrentPopup);
                Engine.Step(0.3f);
                Assert.True(CurrentPopup == null && popup.transform.localScale.x == 0);
                Assert.Equal(shown + expected, InterstitialCount());
            }
        }

        [Fact]
        public void AdViewsFollowCountClicksOfflineAndGasFlag()
        {
            CloseAll();
            var ctrUp = TSingleton<CreditRemoteConfMgr>.S.coinCtrHandler;
            int gasFlag = PlayerPrefs.GetInt(GasFlagKey);
            try
            {
                // A count equal to ctrUpStart makes this open show FakeMixView, and opening the
                // popup adds one to the count.
                GetPropertyPanel.count = ctrUp.ctrUpStart;
                Open(Coin, "1");
                Assert.True(AdShowing("FakeMixView") && GetPropertyPanel.count == ctrUp.ctrUpStart + 1);
                // An ad-view click hides both views.
                TSingleton<EventSystem>.S.Send(SDKEventID.OnMixViewViewClicked);
                Assert.False(AdShowing("FakeMixView") || AdShowing("MainMixView"));
                // The count is now ctrUpStart + 1, so this open shows MainMixView; a further click
                // leaves it showing.
                Open(Coin, "1");
                Assert.True(AdShowing("MainMixView") && !AdShowing("FakeMixView"));
                TSingleton<EventSystem>.S.Send(SDKEventID.OnMixViewViewClicked);
                Assert.True(AdShowing("MainMixView"));
                // Returning from offline hides the main view.
                TSingleton<EventSystem>.S.Send(EventID.OnOfflineBack);
                Assert.False(AdShowing("MainMixView"));
                // With the flag at 0, a gas popup shows the main view even when the count equals
                // ctrUpStart.
                PlayerPrefs.SetInt(GasFlagKey, 0);
                Open(Gas, "1");
                GetPropertyPanel.count = ctrUp.ctrUpStart;
                Open(Gas, "1");
                Assert.True(AdShowing("MainMixView") && !AdShowing("FakeMixView"));
                // Once the flag is 1, the same case shows the fake view again.
                PlayerPrefs.SetInt(GasFlagKey, 1);
                GetPropertyPanel.count = ctrUp.ctrUpStart;
                Open(Gas, "1");
                Assert.True(AdShowing("FakeMixView"));
            }
            finally
            {
                PlayerPrefs.SetInt(GasFlagKey, gasFlag);
                CloseAll();
            }
        }
    }
}
