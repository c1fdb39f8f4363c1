/*
 * Checks the credit features against the running game and its server: accounts and WeChat binding,
 * mission submission and the reward each mission shows, completion records, withdrawal,
 * invitations, server time and request timeouts. It also checks the remote-config handlers and the
 * defaults they keep. A test usually records an event, starts a request through ServerManager or a
 * handler's Init, and polls with WaitFor until the event, a field or an open panel shows the
 * answer, then asserts. Both classes are in the xUnit collection "game", so their tests run one at
 * a time over shared state. Swapped settings, user ids and server addresses are put back by a
 * Restorer or a finally block.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;
using static Ixberex.CreditHttpConfig;
using static Tests.CreditHelpers;
using SubmitData = Ixberex.CreditHttpPortData.Mission_Submit.SubData;
using static Tests.Play;
using static SydaTia.Game.PropertyType;
using static Ixberex.CreditEventID;

namespace Tests
{
    static class CreditHelpers
    {
        /// <summary>
        /// Runs the action on Dispose, so a using declaration or block puts state back at the end
        /// of its scope even when an assertion throws.
        /// </summary>
        public record Restorer(Action Restore) : IDisposable
        {
            public void Dispose()
            {
                Restore();
            }
        }

        public static object[] RewardPopupArgs => OpenArgs(UIID.GetPropertyPanel);

        /// <summary>
        /// The ?. lets Submit and the invitation loop poll for a popup that may never open: when
        /// OpenArgs gives null this yields null, whereas FloatMessageText would throw a
        /// NullReferenceException.
        /// </summary>
        public static string CommonPopupText => (string)OpenArgs(CreditUI.CreditCommonPopPanel)?[0];

        public static string FloatMessageText => (string)OpenArgs(EngineUI.FloatMessagePanel)[0];

        /// <summary>
        /// Compares whole arrays element by element, so the argument count matters: the egg popup
        /// must carry only Coin and 3, while the daily_dropcoin popup also carries true, the
        /// mission id and the record id.
        /// </summary>
        public static void AssertRewardPopup(params object[] expected) => Assert.Equal(expected, RewardPopupArgs);

        /// <summary>
        /// Recording starts before the request, so a fast answer is not missed. Because &amp;&amp;
        /// binds tighter, the wait reads as verified || (orPopup &amp;&amp; popup). The result is
        /// the SubData of the first verified event, or null when only a popup came.
        /// </summary>
        public static SubmitData Submit(string missionId, int bonus = 0, bool orPopup = false)
        {
            var verified = Record(OnCreditMissionVerified);
            ServerManager.MissionSubmit(missionId, bonus);
            WaitFor(() => verified.Count > 0 || orPopup && CommonPopupText != null);
            return verified.Count > 0 ? (SubmitData)verified[0][0] : null;
        }
        /// <summary>
        /// Swaps only the "all" channel, the one the tests pass to Init, and returns a Restorer
        /// that writes the old value back.
        /// </summary>
        public static Restorer WithConfig(string key, string value)
        {
            var byChannel = ServerSettings.config[key];
            string old = byChannel["all"];
            byChannel["all"] = value;
            return new Restorer(() => byChannel["all"] = old);
        }
        /// <summary>
        /// With userId cleared, a fresh random code yields another user's id. The original id and
        /// points are then written back locally through UpdateNetData, and the other id is
        /// returned.
        /// </summary>
        public static string RegisterOtherUser()
        {
            var data = LocalData;
            string id = data.userId;
            int points = data.pt;
            var fetched = Record(OnCreditUserInfoFetched);
            data.userId = null;
            ServerManager.InitUserInfo(Guid.NewGuid().ToString());
            WaitFor(() => fetched.Count == 1);
            string other = data.userId;
            data.UpdateNetData(new CreditHttpPortData.UserData { id = id, current_coin = points });
            return other;
        }
    }

    [Collection("game")]
    public class CreditAccountTests
    {
        [Fact]
        public void AccountWechatAndReturningUser()
        {
            var data = LocalData;
            string id = data.userId;
            string code = Guid.NewGuid().ToString();
            int points = data.pt;
            var fetched = Record(OnCreditUserInfoFetched);
            using var restorer = new Restorer(() => data.UpdateNetData(new CreditHttpPortData.UserData { id = id, current_coin = points }));
            // Each step waits for one more fetch answer: 1 for the new code, 2 for the saved user,
            // 3 for binding a second code, and 4 for the first code again. The second code must
            // leave the user unchanged, and that user must differ from the one held before the
            // test.
            data.userId = null;
            ServerManager.InitUserInfo(code);
            WaitFor(() => fetched.Count == 1);
            string wechatId = data.userId;
            ServerManager.InitUserInfo(null);
            WaitFor(() => fetched.Count == 2);
            ServerManager.BindUserWechat(wxAppid, code + "b");
            WaitFor(() => fetched.Count == 3);
            Assert.Equal((wechatId, false), (data.userId, wechatId == id));
            CloseAll();
            data.userId = null;
            ServerManager.InitUserInfo(code);
            WaitFor(() => fetched.Count == 4);
            Assert.Equal(("微信绑定失败", id, points), (FloatMessageText, data.userId, data.pt));

            // A second start: the saved data is read back from the file, and the saved user is asked for.
            var cachedData = typeof(DataClassHandler<CreditLocalData>).GetField("m_Data", BindingFlags.NonPublic | BindingFlags.Static);
            // Clearing PlayerPrefs' cached dictionary and the static m_Data forces the next
            // LocalData read to load prefs.json again. A renamed field would make GetField return
            // null and SetValue throw.
            typeof(PlayerPrefs).GetField("s_Values", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            cachedData.SetValue(null, null);
            try
            {
                var saved = LocalData;
                Assert.NotSame(data, saved);
                Assert.Equal((id, points, data.taskData.dailyTasks.Count), (saved.userId, saved.pt, saved.taskData.dailyTasks.Count));
                ServerManager.InitUserInfo(null);
                WaitFor(() => fetched.Count == 5);
                Assert.Equal(id, saved.userId);
            }
            finally
            {
                // Puts the original object back for later tests, which read LocalData again.
                cachedData.SetValue(null, data);
            }
        }

        [Fact]
        public void MissionsAndTheirRecords()
        {
            var damping = Record(OnCreditRemoteConfFetched_CoinDamp);
            var counted = Record(OnCreditMissionCompletionQueried);
            var submitted = Submit("daily_roulette", 7);
            // The bonus 7 is expected as coin_delta, the server's current_coin as the local
            // Points, and one coin-damping config event as a side effect.
            Assert.Equal((7, submitted.current_coin, 1), (submitted.coin_delta, Points, damping.Count));
            CreditHttpPortData.Mission_Query.SubData records = null;
            ServerManager.QueryMissionCompletion(answer => records = answer.data, "daily_roulette");
            ServerManager.QueryCompletionRecordCount("daily_roulette");
            // Both requests are awaited together; the count event's first argument must equal the
            // query's total.
            WaitFor(() => records != null && counted.Count > 0);
            Assert.Equal(records.total, (int)counted[0][0]);
            Assert.Contains(records.records, record => record.id == submitted.record.id);
        }

        [Fact]
        public void MissionResults()
        {
            // The returned action is called in finally, so the lifted limits are undone even when
            // an assertion fails.
            var limits = LiftLimits("");
            try
            {
                var jackpotDone = Record(OnJackPotActDone);
                var submitted = Submit("daily_dropcoin", 5);
                AssertRewardPopup(Coin, 5, true, "daily_dropcoin", submitted.record.id);
                Submit("egg", 3);
                AssertRewardPopup(Coin, 3);
                Submit("act_coinsbox");
                AssertRewardPopup(Coin, 500);
                Submit("daily_popcoin", 4);
                Assert.Equal("金币+4", FloatMessageText);
                // Setting -1 and expecting -1 afterwards shows that act_coin_s leaves the draw
                // count alone, and its 999 bonus is expected back as a coin_delta of 100.
                // act_chancedaily is then expected to set the count to the daily supply.
                Jackpot.m_DrawnCount = -1;
                submitted = Submit("act_coin_s", 999);
                // The event's mission id and record id are extended with the draw count and the
                // coin delta, then compared as one sequence.
                Assert.Equal(new object[] { "act_coin_s", submitted.record.id, -1, 100 }, jackpotDone[0].Append(Jackpot.m_DrawnCount).Append(submitted.coin_delta));
                submitted = Submit("act_chancedaily");
                Assert.Equal(new object[] { "act_chancedaily", submitted.record.id, Jackpot.m_DailySupply }, jackpotDone[1].Append(Jackpot.m_DrawnCount));
                // After CloseAll, null popup args mean unlock_lv2 opened no reward popup.
                CloseAll();
                Submit("unlock_lv2");
                Assert.Null(RewardPopupArgs);
                submitted = Submit("unlock_lv3");
                AssertRewardPopup(Item, 200, true, "unlock_lv3", submitted.record.id, "chicken_3");
            }
            finally
            {
                limits();
            }
        }

        [Fact]
        public void VideoChancePastItsDailyLimit()
        {
            var videoMission = ServerSettings.missions.Find(mission => mission.id == "act_chancevideo");
            var task = Jackpot.GetCreditJPTaskDatas()[TDCreditJPTaskTable.GetAchievementConf("act_chancevideo").id];
            int limit = videoMission.daily_limit;
            int current = task.current;
            try
            {
                // With a limit of 1, the first pass is allowed and the second goes over. Because
                // task.current is zeroed before each pass, the final 10 comes from the second
                // submit. orPopup lets Submit return when the answer is a popup instead of a
                // verified event.
                videoMission.daily_limit = 1;
                for (int i = 0; i < 2; i++)
                {
                    CloseAll();
                    task.current = 0;
                    Submit("act_chancevideo", 0, true);
                }
                Assert.Equal(("当前奖励超出每日领取次数上限", 10), (CommonPopupText, task.current));
            }
            finally
            {
                videoMission.daily_limit = limit;
                task.current = current;
            }
        }

        [Fact]
        public void Withdraw()
        {
            var withdrawData = LocalData.withdrawData;
            int errors = ErrorCount();
            int points = Points;
            var progressed = Record(OnCreditWithdrawProgressed);
            // Zeroing todayRatio lets the wait see the fetched 10000 arrive.
            withdrawData.todayRatio = 0;
            ServerManager.GetWithdrawInfos();
            WaitFor(() => withdrawData.todayRatio == 10000);
            // withdraw_20 is expected to be refused, with an error logged, points unchanged and no
            // progress event. After 3000 points are earned, withdraw_0_3 should succeed and take
            // exactly those 3000.
            ServerManager.WithdrawRequest("withdraw_20", "name", "card");
            WaitFor(() => ErrorCount() > errors);
            Assert.Equal((points, 0), (Points, progressed.Count));
            points = Submit("daily_roulette", 3000).current_coin;
            ServerManager.WithdrawRequest("withdraw_0_3", "name", "card");
            WaitFor(() => progressed.Count == 1);
            Assert.Equal(points - 3000, Points);
        }

        [Fact]
        public void Invitation()
        {
            string inviter = RegisterOtherUser();
            string id = LocalData.userId;
            var awarded = Record(OnCreditInviteAward);
            var invitees = Record(OnCreditInviteInfoFetched);
            // A bad code, then the inviter's code twice. Only the first valid bind, made while no
            // award is recorded, should pay invite_award and show its float message. The bad code
            // and the repeat must open a common popup instead.
            foreach (var code in new[] { "bad", inviter, inviter })
            {
                CloseAll();
                int points = Points;
                int awards = awarded.Count;
                ServerManager.BindInviteCode(code);
                WaitFor(() => CommonPopupText != null || awarded.Count > awards);
                if (code == "bad" || awards > 0)
                {
                    Assert.NotEmpty(CommonPopupText);
                }
                else
                {
                    Assert.Equal((points + ServerSettings.invite_award, $"成功受邀,奖励{ServerSettings.invite_award}金币"), (Points, FloatMessageText));
                }
            }
            Assert.Single(awarded);
            try
            {
                LocalData.userId = inviter;
                // The -1 shows that the count was set by the answer. Reading the inviter's record
                // needs userId switched, and finally switches it back.
                Jackpot.m_InviteCount = -1;
                ServerManager.GetInviteRecord();
                WaitFor(() => invitees.Count == 1);
                Assert.Equal(1, Jackpot.m_InviteCount);
            }
            finally
            {
                LocalData.userId = id;
            }
        }

        [Fact]
        public void ServerTime()
        {
            bool answered = false;
            ServerManager.GetServerTime(() => answered = true);
            WaitFor(() => answered);
            // Server time, in Unix seconds, may lag the local clock by up to 60 seconds but must
            // not be ahead of it.
            Assert.InRange(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - long.Parse(ServerManager.ServerTimestamp), 0, 60);
        }

        [Fact]
        public void Timeout()
        {
            // Port 0 lets the OS choose a free port. The listener never accepts or answers, so a
            // request to it can only time out.
            var silentServer = new TcpListener(IPAddress.Loopback, 0);
            silentServer.Start();
            var old = (serverUrl, timeout);
            var timedOut = Record(OnCreditRequestTimeout);
            using var restorer = new Restorer(() =>
            {
                (serverUrl, timeout) = old;
                silentServer.Stop();
            });
            (serverUrl, timeout) = ("http://" + silentServer.LocalEndpoint, 1);
            CloseAll();
            ServerManager.GetServerTime();
            WaitFor(() => timedOut.Count > 0 && CommonPopupText != null);
            Assert.Equal(("HealthCheck", "网络请求超时，请重试"), (timedOut[0][0], CommonPopupText));
        }
    }

    [Collection("game")]
    public class RemoteConfigTests
    {
        [Fact]
        public void ActParams()
        {
            var handler = new CreditRCActivityHandler();
            int dailySupply = Jackpot.m_DailySupply;
            var fetched = Record(OnCreditRemoteConfFetched_Act);
            using var restorer = new Restorer(() => Jackpot.SetDailySupply(dailySupply));
            // Defaults before any config: entry level -1 and initial chance 8. Using declarations
            // dispose in reverse order, so the config is restored before the daily supply.
            Assert.Equal((-1, 8), (handler.entryLvl, handler.initChance));
            using var config = WithConfig("act_params", "{\"entry_lvl\":3,\"init_chance\":5}");
            handler.Init("all");
            WaitFor(() => fetched.Count > 0);
            Assert.Equal((3, 5, 5), (handler.entryLvl, handler.initChance, Jackpot.m_DailySupply));
        }

        [Fact]
        public void AdCooldown()
        {
            var handler = new CreditRCAdCDHandler("fullad_cd");
            Assert.Equal(40, handler.adCD);
            using var config = WithConfig("fullad_cd", "25");
            handler.Init("all");
            WaitFor(() => handler.adCD == 25);
        }

        [Fact]
        public void CoinDamping()
        {
            var data = LocalData;
            int points = data.pt;
            var handler = new CreditRCCoinDampHandler();
            var fetched = Record(OnCreditRemoteConfFetched_CoinDamp);
            using var restorer = new Restorer(() => data.SetPtCount(points));
            using var config = WithConfig("coin_damp", $"{points}|{points + 1}|{points + 2}");
            handler.Init("all");
            // Before the answer, the level should be the index of the first built-in threshold
            // above the points. With fetched thresholds P|P+1|P+2 and points P, the first
            // threshold above is P+1, giving level 1. At P+2 none is above, and the level is
            // expected to be 3, the threshold count.
            Assert.Equal(Array.FindIndex(CreditDefine.CREDIT_COIN_DAMPINGS, threshold => points < threshold), handler.coinDampingLvl);
            WaitFor(() => fetched.Count == 2);
            Assert.Equal(1, handler.coinDampingLvl);
            data.SetPtCount(points + 2);
            handler.GetCoinDampingLvl();
            Assert.Equal(3, handler.coinDampingLvl);
        }

        [Fact]
        public void CommonParams()
        {
            var handler = new CreditRCCommonParamHandler();
            var fetched = Record(OnCreditRemoteConfFetched_Common);
            Assert.Equal(3, handler.dropLimit);
            using (WithConfig("common_params", "{\"ratio_damp\":\"1|0.5\",\"drop_limit\":4}"))
            {
                handler.Init("all");
                WaitFor(() => fetched.Count == 1);
            }
            // "1|0.5" splits into two dampings. The config is already restored when this runs,
            // which is fine because the answer was awaited inside the block.
            Assert.Equal((0.5f, 2, 4), (handler.ratioDampings[1], handler.ratioDampings.Length, handler.dropLimit));
            using (WithConfig("common_params", "{\"ratio_damp\":\"\",\"drop_limit\":2}"))
            {
                handler.Init("all");
                WaitFor(() => fetched.Count == 2);
            }
            // An empty ratio_damp is expected to fall back to the built-in dampings while
            // drop_limit 2 still applies.
            Assert.Equal((CreditDefine.CREDIT_COINRANDOM_DAMPINGS, 2), (handler.ratioDampings, handler.dropLimit));
        }

        [Fact]
        public void CtrUp()
        {
            var handler = new CreditRCCtrUpHandler("ctrup_frequency");
            Assert.Equal((9, 4), (handler.ctrUpDuration, handler.ctrUpStart));
            using var config = WithConfig("ctrup_frequency", "7|2");
            handler.Init("all");
            WaitFor(() => (handler.ctrUpDuration, handler.ctrUpStart) == (7, 2));
        }

        [Fact]
        public void InviteNeed()
        {
            var handler = new CreditRCInvitationHandler();
            var fetched = Record(OnCreditRemoteConfFetched_InviteNeed);
            Assert.Equal((5, 50000), (handler.inviteCountNeed, handler.inviteCoinNeed));
            using (WithConfig("invite_need", "3|20000"))
            {
                handler.Init("all");
                WaitFor(() => fetched.Count == 1);
            }
            // A value with one part instead of two should be ignored: the fields keep 3 and 20000
            // and no second event comes. RunFor waits a fixed second because nothing signals a
            // rejected value.
            using (WithConfig("invite_need", "4"))
            {
                handler.Init("all");
                RunFor(1);
            }
            Assert.Equal((3, 20000, 1), (handler.inviteCountNeed, handler.inviteCoinNeed, fetched.Count));
        }

        [Fact]
        public void Withdraw()
        {
            var fetched = Record(OnCreditRemoteConfFetched_Withdraw);
            var handlers = Enumerable.Range(0, 3).Select(index => new CreditRCWithdrawHandler()).ToArray();
            // "0.9.0" alone leaves hasWithdraw false, and adding Application.version turns it on.
            // The local and bytedance channels are asserted without a wait, so their Init must set
            // hasWithdraw and raise the event at once, for three events in all.
            using (WithConfig("withdraw", "0.9.0"))
            {
                handlers[0].Init("all");
                RunFor(1);
            }
            Assert.False(handlers[0].hasWithdraw);
            using (WithConfig("withdraw", "0.9.0|" + Application.version))
            {
                handlers[0].Init("all");
                WaitFor(() => fetched.Count == 1);
            }
            handlers[1].Init("local");
            handlers[2].Init("bytedance");
            Assert.True(handlers.All(handler => handler.hasWithdraw) && fetched.All(args => (string)args[0] == "Withdraw") && fetched.Count == 3);
        }

        [Fact]
        public void FailedRequestKeepsDefaults()
        {
            var activity = new CreditRCActivityHandler();
            var common = new CreditRCCommonParamHandler();
            int errors = ErrorCount();
            string url = serverUrl;
            using (new Restorer(() => serverUrl = url))
            {
                // An unknown path makes both requests fail, and each failure is expected to log
                // one error. The address is restored right after the calls, so the test relies on
                // both requests having already taken the bad one. The defaults must remain.
                serverUrl += "/none";
                activity.Init("all");
                common.Init("all");
            }
            WaitFor(() => ErrorCount() >= errors + 2);
            Assert.Equal((-1, 8, 3, CreditDefine.CREDIT_COINRANDOM_DAMPINGS), (activity.entryLvl, activity.initChance, common.dropLimit, common.ratioDampings));
        }
    }
}
