using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using Ixberex;
using LitJson;
using SydaTia.Game;
using UnityEngine;
using Xunit;
using static Ixberex.CreditHttpConfig;
using static Tests.CreditHelpers;
using D = Ixberex.DataClassHandler<Ixberex.CreditLocalData>;
using E = Ixberex.CreditEventID;
using P = Ixberex.CreditHttpPortData;
using SD = Ixberex.CreditHttpPortData.Mission_Submit.SubData;

namespace Tests
{

    static class CreditHelpers
    {
        public record Fin(Action A) : IDisposable { public void Dispose() => A(); }

        public static CreditServerMgr M => TSingleton<CreditServerMgr>.S;
        public static CreditServerStub.Settings Set => GameFixture.Server.Settings;
        public static CreditJackpotData Jp => DataClassHandler<CreditJackpotData>.data;
        public static int Errs() { lock (GameFixture.Logs) return GameFixture.Logs.Count(l => l.StartsWith("Error")); }
        public static List<object[]> R(E e) => Play.Record(e);
        public static void U(Func<bool> f) => Assert.True(Play.Until(f));
        public static object[] Prop => Play.Panel(UIID.GetPropertyPanel)?.openArgs;
        public static string Pop => (string)Play.Panel(CreditUI.CreditCommonPopPanel)?.openArgs[0];
        public static string Float => (string)Play.Panel(EngineUI.FloatMessagePanel).openArgs[0];
        public static void Is(params object[] a) => Assert.Equal(a, Prop);
        public static string Post(string path, object body) => new HttpClient().PostAsync(GameFixture.Server.Url + path, new StringContent(JsonMapper.ToJson(body))).Result.Content.ReadAsStringAsync().Result;

        public static SD Sub(string id, int bonus = 0, bool orPop = false)
        {
            var v = R(E.OnCreditMissionVerified);
            M.MissionSubmit(id, bonus);
            U(() => v.Count > 0 || orPop && Pop != null);
            return v.Count > 0 ? (SD)v[0][0] : null;
        }

        public static Fin With(string key, string v)
        {
            var c = Set.config[key]; string old = c["all"]; c["all"] = v;
            return new Fin(() => c["all"] = old);
        }
    }

    [Collection("game")]
    public class CreditAccountTests
    {
        [Fact] public void Account()
        {
            var d = D.data; string id = d.userId, code = Guid.NewGuid().ToString(); var s = GameFixture.Server; int pt = d.pt, users = s.UserCount;
            var got = R(E.OnCreditUserInfoFetched);
            using var f = new Fin(() => d.UpdateNetData(new P.UserData { id = id, current_coin = pt }));
            Assert.Contains("\"" + id + "\"", PlayerPrefs.GetString("CreditLocalData"));
            d.userId = null; M.InitUserInfo(code);
            U(() => got.Count == 1);
            string wx = d.userId;
            M.InitUserInfo(null);
            U(() => got.Count == 2);
            M.BindUserWechat(wxAppid, code + "b");
            U(() => got.Count == 3);
            Assert.Equal((users + 1, wx, false), (s.UserCount, d.userId, wx == id));
            Play.CloseAll(); d.userId = null; M.InitUserInfo(code);
            U(() => got.Count == 4);
            Assert.Equal(("微信绑定失败", id, pt), (Float, d.userId, d.pt));
        }

        [Fact] public void Missions()
        {
            var damp = R(E.OnCreditRemoteConfFetched_CoinDamp); var dbl = R(E.OnCreditMissionDoubled); var q = R(E.OnCreditMissionCompletionQueried);
            var r = Sub("daily_roulette", 7);
            Assert.Equal((7, r.current_coin, 1), (r.coin_delta, Play.Points, damp.Count));
            Assert.Contains("\"pt\":" + r.current_coin, PlayerPrefs.GetString("CreditLocalData"));
            int p = Play.Points;
            M.MissionSubmitMultple(r.record.mission_id, r.record.id);
            U(() => dbl.Count == 1);
            int e = Errs(); M.MissionSubmitMultple(r.record.mission_id, r.record.id);
            U(() => Errs() > e);
            Assert.Equal((p + 7, 7, 1), (Play.Points, ((SD)dbl[0][0]).coin_delta, dbl.Count));
            P.Mission_Query.SubData recs = null;
            M.QueryMissionCompletion(x => recs = x.data, "daily_roulette");
            M.QueryCompletionRecordCount("daily_roulette");
            U(() => recs != null && q.Count > 0);
            Assert.Equal(recs.total, (int)q[0][0]);
            Assert.Contains(recs.records, x => x.id == r.record.id);
        }

        [Fact] public void MissionResults()
        {
            var saved = Set.missions.Select(m => (m, d: m.daily_limit, g: m.global_limit)).ToList();
            using var f = new Fin(() => saved.ForEach(s => (s.m.daily_limit, s.m.global_limit) = (s.d, s.g)));
            Set.missions.ForEach(m => m.daily_limit = m.global_limit = 0);
            var act = R(E.OnJackPotActDone);
            var r = Sub("daily_dropcoin", 5);
            Is(PropertyType.Coin, 5, true, "daily_dropcoin", r.record.id);
            Sub("egg", 3);
            Is(PropertyType.Coin, 3);
            Sub("act_coinsbox");
            Is(PropertyType.Coin, 500);
            Sub("daily_popcoin", 4);
            Assert.Equal("金币+4", Float);
            Jp.m_DrawnCount = -1;
            r = Sub("act_coin_s", 999);
            Assert.Equal(new object[] { "act_coin_s", r.record.id, -1, 100 }, act[0].Append(Jp.m_DrawnCount).Append(r.coin_delta));
            r = Sub("act_chancedaily");
            Assert.Equal(new object[] { "act_chancedaily", r.record.id, Jp.m_DailySupply }, act[1].Append(Jp.m_DrawnCount));
            Play.CloseAll(); Sub("unlock_lv2");
            Assert.Null(Prop);
            r = Sub("unlock_lv3");
            Is(PropertyType.Item, 200, true, "unlock_lv3", r.record.id, "chicken_3");
        }

        [Fact] public void Limits()
        {
            var v = Set.missions.Find(m => m.id == "act_chancevideo"); var a = Set.missions.Find(m => m.id == "achieve_lvl10");
            var task = Jp.GetCreditJPTaskDatas()[2]; var rec = D.data.achievementData.GetAchieveRecorder(2);
            var old = (v.daily_limit, a.bonus, task.current);
            using var f = new Fin(() => (v.daily_limit, a.bonus, task.current) = old);
            (v.daily_limit, a.bonus) = (1, 1);
            for (int i = 0; i < 2; i++) { Play.CloseAll(); task.current = 0; Sub("act_chancevideo", 0, true); }
            Assert.Equal(("当前奖励超出每日领取次数上限", 10), (Pop, task.current));
            for (int i = 0; i < 2; i++) { Play.CloseAll(); rec.rewarded = false; Sub("achieve_lvl10", 0, true); }
            Assert.Equal(("这个任务奖励已经领取过啦", true), (Pop, rec.rewarded));
            rec.rewarded = false; M.QueryGlobalMissionCompletion();
            U(() => rec.rewarded);
        }

        [Fact] public void Withdraw()
        {
            var w = D.data.withdrawData; var m = Set.withdraw_missions[0]; int lim = m.limit, e = Errs(), p = Play.Points;
            using var f = new Fin(() => m.limit = lim);
            var prog = R(E.OnCreditWithdrawProgressed);
            m.limit = 0; w.todayRatio = 0; M.GetWithdrawInfos();
            U(() => w.todayRatio == 10000);
            var i = w.items[1];
            Assert.Equal((3, 5.0, 50000, 0), (w.items.Count, i.cash, i.needPt, i.limit));
            M.WithdrawRequest("withdraw_20", "n", "c");
            U(() => Errs() > e);
            Assert.Equal((p, 0), (Play.Points, prog.Count));
            p = Sub("daily_roulette", 3000).current_coin;
            M.WithdrawRequest("withdraw_0_3", "n", "c");
            U(() => prog.Count == 1);
            Assert.Equal(p - 3000, Play.Points);
        }

        [Fact] public void Invitation()
        {
            string other = (string)JsonMapper.ToObject(Post("/user/guest", new { device_id = Guid.NewGuid().ToString() }))["data"]["id"];
            var award = R(E.OnCreditInviteAward); var info = R(E.OnCreditInviteInfoFetched);
            foreach (var code in new[] { "bad", other, other })
            {
                Play.CloseAll(); int p = Play.Points, n = award.Count;
                M.BindInviteCode(code);
                U(() => Pop != null || award.Count > n);
                if (code == "bad" || n > 0) Assert.NotEmpty(Pop);
                else Assert.Equal((p + Set.invite_award, $"成功受邀,奖励{Set.invite_award}金币"), (Play.Points, Float));
            }
            Assert.Single(award);
            Post("/invite/bind", new { user_id = other, code = D.data.userId });
            Jp.m_InviteCount = -1; M.GetInviteRecord();
            U(() => info.Count == 1);
            var d = (P.Get_Invitation_Record.SubData)info[0][0];
            Assert.Contains(other, d.records);
            Assert.Equal(d.total, Jp.m_InviteCount);
        }

        [Fact] public void ServerTime()
        {
            bool ran = false; M.GetServerTime(() => ran = true);
            U(() => ran);
            Assert.InRange(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - long.Parse(M.ServerTimestamp), 0, 60);
        }

        [Fact] public void Timeout()
        {
            var l = new TcpListener(System.Net.IPAddress.Loopback, 0); l.Start();
            var old = (serverUrl, timeout); var to = R(E.OnCreditRequestTimeout);
            using var f = new Fin(() => { (serverUrl, timeout) = old; l.Stop(); });
            (serverUrl, timeout) = ("http://" + l.LocalEndpoint, 1);
            Play.CloseAll(); M.GetServerTime();
            U(() => to.Count > 0 && Pop != null);
            Assert.Equal(("HealthCheck", "网络请求超时，请重试"), (to[0][0], Pop));
        }
    }

    [Collection("game")]
    public class RemoteConfigTests
    {
        [Fact] public void ActParams()
        {
            var h = new CreditRCActivityHandler(); int s = Jp.m_DailySupply; var ev = R(E.OnCreditRemoteConfFetched_Act);
            using var f = new Fin(() => Jp.SetDailySupply(s));
            Assert.Equal((-1, 8), (h.entryLvl, h.init_chance));
            using var w = With("act_params", "{\"entry_lvl\":3,\"init_chance\":5}");
            h.Init("all");
            U(() => ev.Count > 0);
            Assert.Equal((3, 5, 5), (h.entryLvl, h.init_chance, Jp.m_DailySupply));
        }

        [Fact] public void AdCd()
        {
            var h = new[] { "all", "huawei", "xiaomi" }.Select(c => (c, h: new CreditRCAdCDHandler("fullad_cd"))).ToArray();
            Assert.Equal(40, h[0].h.adCD);
            using var w = With("fullad_cd", "25");
            foreach (var x in h) x.h.Init(x.c);
            U(() => h.Select(x => x.h.adCD).SequenceEqual(new[] { 25, 60, 25 }));
        }

        [Fact] public void CoinDamp()
        {
            var d = D.data; int p = d.pt; var h = new CreditRCCoinDampHandler(); var ev = R(E.OnCreditRemoteConfFetched_CoinDamp);
            using var f = new Fin(() => d.SetPtCount(p));
            using var w = With("coin_damp", $"{p}|{p + 1}|{p + 2}");
            h.Init("all");
            Assert.Equal(Array.FindIndex(CreditDefine.CREDIT_COIN_DAMPINGS, x => p < x), h.coinDampingLvl);
            U(() => ev.Count == 2);
            Assert.Equal(1, h.coinDampingLvl);
            d.SetPtCount(p + 2); h.GetCoinDampingLvl();
            Assert.Equal(3, h.coinDampingLvl);
        }

        [Fact] public void CommonParams()
        {
            var h = new CreditRCCommonParamHandler(); var ev = R(E.OnCreditRemoteConfFetched_Common);
            Assert.Equal(3, h.dropLimit);
            using (With("common_params", "{\"ratio_damp\":\"1|0.5\",\"drop_limit\":4}")) { h.Init("all"); U(() => ev.Count == 1); }
            Assert.Equal((0.5f, 2, 4), (h.ratioDampings[1], h.ratioDampings.Length, h.dropLimit));
            using (With("common_params", "{\"ratio_damp\":\"\",\"drop_limit\":2}")) { h.Init("all"); U(() => ev.Count == 2); }
            Assert.Equal((CreditDefine.CREDIT_COINRANDOM_DAMPINGS, 2), (h.ratioDampings, h.dropLimit));
        }

        [Fact] public void CtrUp()
        {
            var h = new CreditRCCtrUpHandler("ctrup_frequency");
            Assert.Equal((9, 4), (h.ctrUpDuration, h.ctrUpStart));
            using var w = With("ctrup_frequency", "7|2");
            h.Init("all");
            U(() => (h.ctrUpDuration, h.ctrUpStart) == (7, 2));
        }

        [Fact] public void InviteNeed()
        {
            var h = new CreditRCInvitationHandler(); var ev = R(E.OnCreditRemoteConfFetched_InviteNeed);
            Assert.Equal((5, 50000), (h.inviteCountNeed, h.inviteCoinNeed));
            using (With("invite_need", "3|20000")) { h.Init("all"); U(() => ev.Count == 1); }
            using (With("invite_need", "4")) { h.Init("all"); Play.Until(() => false, 1); }
            Assert.Equal((3, 20000, 1), (h.inviteCountNeed, h.inviteCoinNeed, ev.Count));
        }

        [Fact] public void Withdraw()
        {
            var ev = R(E.OnCreditRemoteConfFetched_Withdraw); var h = new CreditRCWithdrawHandler[3].Select(_ => new CreditRCWithdrawHandler()).ToArray();
            using (With("withdraw", "0.9.0")) { h[0].Init("all"); Play.Until(() => false, 1); }
            Assert.False(h[0].hasWithdraw);
            using (With("withdraw", "0.9.0|" + Application.version)) { h[0].Init("all"); U(() => ev.Count == 1); }
            h[1].Init("local"); h[2].Init("bytedance");
            Assert.True(h.All(x => x.hasWithdraw) && ev.All(a => (string)a[0] == "Withdraw") && ev.Count == 3);
        }

        [Fact] public void FailedRequestKeepsDefaults()
        {
            var a = new CreditRCActivityHandler(); var m = new CreditRCCommonParamHandler(); int e = Errs(); string u = serverUrl;
            using (new Fin(() => serverUrl = u)) { serverUrl += "/none"; a.Init("all"); m.Init("all"); }
            U(() => Errs() >= e + 2);
            Assert.Equal((-1, 8, 3, CreditDefine.CREDIT_COINRANDOM_DAMPINGS), (a.entryLvl, a.init_chance, m.dropLimit, m.ratioDampings));
        }
    }
}
