using System;
using System.Linq;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SydaTia.Game.PropertyType;
using Sub = Ixberex.CreditHttpPortData.Mission_Submit.SubData;

namespace Tests
{
    [Collection("game")]
    public class RewardPopupTests
    {
        const string Flag = "player_ad_take_gas";

        static GetPropertyPanel Open(params object[] args)
        {
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.GetPropertyPanel, args);
            return (GetPropertyPanel)Cur;
        }

        static AbstractPanel Cur => Play.Panel(UIID.GetPropertyPanel);

        static bool On(Component p, string n) => Play.Child<Component>(p, n).gameObject.activeSelf;
        static bool Ad(Component p, string n) => Play.Child<AdMixViewView>(p, "m_AdView" + n).isShowing;
        static int Ads() { lock (GameFixture.Logs) return GameFixture.Logs.Count(l => l.Contains("interstitial")); }

        static void Double(GetPropertyPanel p)
        {
            Play.Click(p, "m_BtnDouble");
            Assert.Null(Cur);
            Engine.Step(Engine.FrameSeconds * 3);
        }

        [Fact]
        public void ShowsTextIconAndPoints()
        {
            Play.CloseAll();
            var d = DataClassHandler<CreditLocalData>.data;
            int pt = d.pt;
            float ratio = d.withdrawData.todayRatio;
            try
            {
                var p = Open(Coin, "25000");
                Assert.Equal("恭喜获得奖励<color=#E65D27FF>25K</color>金币", Play.Text(p, "m_TxtMainValue"));
                Assert.Equal(Enumerable.Range(0, 8).Select(i => i == 1), Enumerable.Range(0, 8).Select(i => On(p, "m_ImgIcons" + i)));
                d.withdrawData.todayRatio = 10000;
                d.SetPtCount(12345);
                Assert.Equal("12.34K ≈ 1.23元", Play.Text(p, "m_TxtFormula"));
                p = Open(IphonePiece, "0.5");
                Assert.Equal("恭喜获得iphone碎片<color=#E65D27FF>*0.5</color>", Play.Text(p, "m_TxtMainValue"));
                Assert.True(On(p, "m_ImgIcons3") && On(p, "m_TxtFormula"));
                p = Open(Gas, "3");
                Assert.False(On(p, "m_TxtFormula"));
                p = Open(Coin, "1", false, "m", "r", "UI/Icon/coin_big");
                Assert.Equal("UI/Icon/coin_big", Play.Child<Image>(p, "m_ImgIcons1").sprite.name);
            }
            finally { d.withdrawData.todayRatio = ratio; d.SetPtCount(pt); Play.CloseAll(); }
        }

        [Fact]
        public void DoubleOfferLocksCloseForACountdown()
        {
            Play.CloseAll();
            var p = Open(Coin, "100", true, "m", "r");
            var close = Play.Child<Button>(p, "m_BtnClose");
            Assert.True(On(p, "m_BtnDouble"));
            Assert.Equal("看视频金币X2", Play.Text(p, "m_TxtBtnWord"));
            foreach (var s in new[] { "3", "2", "1" })
            {
                Assert.Equal(s, Play.Text(p, "m_TxtClose"));
                Assert.False(close.interactable);
                Engine.Step(1.02f);
            }
            Assert.True(Play.Text(p, "m_TxtClose") == "X" && close.interactable);
            p = Open(Coin, "100");
            Assert.True(!On(p, "m_BtnDouble") && Play.Text(p, "m_TxtClose") == "X" && close.interactable);
            p = Open(Gas, "5", true);
            Assert.Equal("看视频领取鸡蛋", Play.Text(p, "m_TxtBtnWord"));
            var closed = Play.Record(CreditEventID.OnCreditGetPropClosed);
            Play.CloseAll();
            Engine.Step(3.1f);
            Assert.True(closed.Count == 1 && Play.Text(p, "m_TxtClose") == "3" && !close.interactable);
        }

        [Fact]
        public void DoubleCoinDoublesTheServerRecord()
        {
            Play.CloseAll();
            var verified = Play.Record(CreditEventID.OnCreditMissionVerified);
            var doubled = Play.Record(CreditEventID.OnCreditMissionDoubled);
            TSingleton<CreditServerMgr>.S.MissionSubmit("egg", 40);
            Assert.True(Play.Until(() => verified.Count > 0 && Cur != null));
            var r = (Sub)verified[0][0];
            int pt = Play.Points;
            Double(Open(Coin, r.coin_delta, true, r.record.mission_id, r.record.id));
            Assert.True(Play.Logged("rewarded video") && Play.Until(() => doubled.Count == 1));
            Assert.Equal(pt + r.coin_delta, Play.Points);
        }

        [Fact]
        public void DoubleGrantsGasAndPieces()
        {
            Play.CloseAll();
            int flag = PlayerPrefs.GetInt(Flag);
            var g = DataClassHandler<GameData>.data;
            var j = DataClassHandler<CreditJackpotData>.data;
            try
            {
                PlayerPrefs.SetInt(Flag, 0);
                var gas = g.GetGasCount();
                var added = Play.Record(EventID.OnGasAdd);
                Double(Open(Gas, "7", true));
                Assert.True(g.GetGasCount().ToString() == (gas + 7).ToString() && added.Count == 1 && PlayerPrefs.GetInt(Flag) == 1);
                foreach (var (t, f) in new (PropertyType, Func<float>)[] { (IphonePiece, () => j.m_PhoneChip),
                    (TvPiece, () => j.m_PhoneChip), (TvSuperPiece, () => j.m_SuperPhoneChip) })
                {
                    float b = f();
                    Double(Open(t, "0.5", true));
                    Assert.Equal(b + 0.5f, f());
                }
            }
            finally { PlayerPrefs.SetInt(Flag, flag); }
        }

        [Fact]
        public void CloseTweensOutAndShowsInterstitialOncePerCooldown()
        {
            Play.CloseAll();
            var c = TSingleton<CreditRemoteConfMgr>.S;
            var h = c.coinCtrHandler;
            int cd = c.adCDHandler.adCD;
            Open(Coin, "1");
            Play.CloseAll();
            Engine.Step(cd + 1);
            int n = Ads();
            foreach (var (fake, wait, want) in new[] { (true, 0, 0), (false, 0, 1), (false, 0, 1), (false, cd, 2) })
            {
                Engine.Step(wait);
                GetPropertyPanel.count = fake ? h.ctrUpStart : h.ctrUpStart + 1;
                var p = Open(Coin, "1");
                Assert.Equal(fake, Ad(p, "Fake"));
                Play.Click(p, "m_BtnClose");
                Assert.NotNull(Cur);
                Engine.Step(0.3f);
                Assert.True(Cur == null && p.transform.localScale.x == 0);
                Assert.Equal(n + want, Ads());
            }
        }

        [Fact]
        public void AdViewsFollowCountClicksOfflineAndGasFlag()
        {
            Play.CloseAll();
            var h = TSingleton<CreditRemoteConfMgr>.S.coinCtrHandler;
            int flag = PlayerPrefs.GetInt(Flag);
            try
            {
                GetPropertyPanel.count = h.ctrUpStart;
                var p = Open(Coin, "1");
                Assert.True(Ad(p, "Fake") && GetPropertyPanel.count == h.ctrUpStart + 1);
                TSingleton<EventSystem>.S.Send(SDKEventID.OnMixViewViewClicked);
                Assert.False(Ad(p, "Fake") || Ad(p, ""));
                Open(Coin, "1");
                Assert.True(Ad(p, "") && !Ad(p, "Fake"));
                TSingleton<EventSystem>.S.Send(SDKEventID.OnMixViewViewClicked);
                Assert.True(Ad(p, ""));
                TSingleton<EventSystem>.S.Send(EventID.OnOfflineBack);
                Assert.False(Ad(p, ""));
                PlayerPrefs.SetInt(Flag, 0);
                Open(Gas, "1");
                GetPropertyPanel.count = h.ctrUpStart;
                Open(Gas, "1");
                Assert.True(Ad(p, "") && !Ad(p, "Fake"));
                PlayerPrefs.SetInt(Flag, 1);
                GetPropertyPanel.count = h.ctrUpStart;
                Open(Gas, "1");
                Assert.True(Ad(p, "Fake"));
            }
            finally { PlayerPrefs.SetInt(Flag, flag); Play.CloseAll(); }
        }
    }
}
