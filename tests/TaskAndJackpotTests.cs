using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.TaskTests;
using Sub = Ixberex.CreditHttpPortData.Mission_Submit.SubData;

namespace Tests
{

    [Collection("game")]
    public class TaskTests
    {
        static CreditLocalData D => DataClassHandler<CreditLocalData>.data;
        static CreditDailyTaskRecorder Daily(string type) => D.taskData.GetDailyMap().Values.First(r => r.type == type);
        static void Trig(params object[] a) => TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditTaskTrigger, a);
        static int Bonus(string id) => (int)GameFixture.Server.Settings.missions.Find(m => m.id == id).bonus;
        internal static object[] Args(object id) => Play.Panel(id).openArgs;
        internal static AbstractPanel P() => new GameObject("p").AddComponent<AbstractPanel>();

        internal static T Build<T>(string list = "", int n = 0) where T : Component
        {
            var g = Views.Build(typeof(T).FullName, new Dictionary<string, int> { { list, n } });
            g.SetActive(true);
            return g.GetComponent<T>();
        }

        // lifts the server's limits on missions with that prefix; the action restores them
        internal static Action Unlimit(string prefix)
        {
            var ms = GameFixture.Server.Settings.missions.Where(m => m.id.StartsWith(prefix)).Select(m => (m, m.daily_limit, m.global_limit)).ToList();
            ms.ForEach(x => x.m.daily_limit = x.m.global_limit = 0);
            return () => ms.ForEach(x => (x.m.daily_limit, x.m.global_limit) = (x.daily_limit, x.global_limit));
        }

        [Fact]
        public void MissionPointsAndJPNames()
        {
            var damp = TSingleton<CreditRemoteConfMgr>.S.coinDampingHandler;
            var jp = DataClassHandler<CreditJackpotData>.data.GetCreditJPTaskDatas().Values.ToList();
            int pt0 = D.pt;
            try
            {
                jp.ForEach(j => j.des = "");
                D.achievementData.recorders.ForEach(r => r.pt = 0);
                D.SetPtCount(25000);
                damp.GetCoinDampingLvl();
                Assert.Equal(1, damp.coinDampingLvl);
                Assert.All(D.taskData.GetDailyMap().Values, r => Assert.Equal(Bonus(r.serverId + "_d1"), r.pt));
                Assert.All(D.achievementData.recorders, r => Assert.Equal(Bonus(r.serverId), r.pt));
                Assert.Equal(new[] { "每日免费抽奖", "看视频抽奖" }, jp.Select(j => j.des));
            }
            finally { D.SetPtCount(pt0); damp.GetCoinDampingLvl(); }
        }

        [Fact]
        public void TriggerAdvancesItsType()
        {
            var all = D.taskData.GetDailyMap().Values.Cast<CreditTaskRecorder>().Concat(D.achievementData.recorders).ToList();
            var c0 = all.ToDictionary(r => r, r => r.current);
            var chk = Play.Record(CreditEventID.OnCreditTaskChecked);
            var pl = Daily("CheckPlayTime");
            try
            {
                Trig("CheckMaxLvlUp");
                Trig("CheckMaxLvlUp", 2);
                // play time adds one on any trigger
                Assert.All(all, r => Assert.Equal(r == pl ? 2 : 3, r.current - c0[r]));
                Assert.Equal(6, chk.Count(a => a[0] != pl));
                Trig("CheckPlayTime");
                Assert.All(all, r => Assert.Equal(r == pl ? 4 : 3, r.current - c0[r]));
                Assert.Equal((7, pl), (chk.Count, chk.Last()[0]));
            }
            finally { all.ForEach(r => r.current = c0[r]); }
        }

        [Fact]
        public void PlayTimeTicksUntilCompleteAndNewDayResets()
        {
            var t = D.taskData;
            var (pl, lv, a) = (Daily("CheckPlayTime"), Daily("CheckMaxLvlUp"), D.achievementData.recorders[0]);
            var saved = t.dailyTasks.Select(r => (r, r.current, r.rewarded)).ToList();
            int a0 = a.current;
            try
            {
                pl.current = pl.goal - 1;
                Engine.Step(61);
                Assert.True(pl.completed);
                Engine.Step(60);
                pl.current = 0;
                Engine.Step(61);
                Assert.Equal(0, pl.current);
                (t.day, lv.current, lv.rewarded) = ("2000-01-01", 2, true);
                t.StartTasks();
                Assert.Equal((0, false, a0), (lv.current, lv.rewarded, a.current));
                Engine.Step(61);
                Assert.Equal(1, pl.current);
            }
            finally { saved.ForEach(x => (x.r.current, x.r.rewarded) = (x.current, x.rewarded)); }
        }

        [Fact]
        public void TaskListClaimThenDailyLimit()
        {
            var recs = D.taskData.GetDailyMap().Values.ToList();
            int k = recs.FindIndex(x => x.type == "CheckMaxLvlUp");
            var r = recs[k];
            var saved = (r.current, r.rewarded);
            var restore = Unlimit("daily_lvlup");
            try
            {
                (r.current, r.rewarded) = (1, false);
                var g = Build<CreditDailyTaskGroup>();
                g.InitItems(P());
                var content = Play.Child<ScrollRect>(g, "m_Scroll").content;
                var it = content.GetChild(k).GetComponent<CreditTaskItemBase>();
                var fin = Play.Child<Button>(it, "m_BtnFinish");
                var fill = Play.Child<Image>(it, "m_ImgProgressFill");
                string Show() => string.Join("|", new[] { "m_TxtPt", "m_TxtTitle", "m_TxtProgress", "m_TxtBtnFinish" }.Select(n => Play.Text(it, n)));
                Assert.Equal((recs.Count, r.pt + "|小鸡升级3次|1/3|未完成", 1 / 3f, false), (content.childCount, Show(), fill.fillAmount, fin.gameObject.activeSelf));
                var ver = Play.Record(CreditEventID.OnCreditMissionVerified);
                fin.onClick.Invoke();
                Play.Until(() => false, 0.3f);
                Assert.Empty(ver);
                Trig("CheckMaxLvlUp", 2);
                Assert.Equal((r.pt + "|小鸡升级3次|3/3|领取", 1f, true), (Show(), fill.fillAmount, fin.gameObject.activeSelf && fin.interactable));
                Play.CloseAll();
                string sid = CreditUtils.GetStagedMissionId(r.serverId);
                int pt = r.pt;
                fin.onClick.Invoke();
                Assert.True(Play.Until(() => r.rewarded));
                Assert.Equal(("已领取", false), (Play.Text(it, "m_TxtBtnFinish"), fin.interactable));
                Assert.Equal(new object[] { PropertyType.Coin, pt, false, sid, ((Sub)ver.Single()[0]).record.id }, Args(UIID.GetPropertyPanel));
                restore();
                r.rewarded = false;
                fin.onClick.Invoke();
                Assert.True(Play.Until(() => r.rewarded));
                Assert.Equal("当前奖励超出每日领取次数上限", Args(CreditUI.CreditCommonPopPanel)[0]);
            }
            finally { restore(); (r.current, r.rewarded) = saved; }
        }

        [Fact]
        public void AchievementRewardThenAlreadyClaimed()
        {
            var a = D.achievementData.recorders.First(x => x.serverId == "achieve_lvl5");
            var saved = (a.current, a.rewarded);
            var restore = Unlimit("achieve_lvl5");
            try
            {
                (a.current, a.rewarded) = (a.goal, false);
                var it = Build<CreditAchieveItemBase>();
                it.UpdateItem(P(), a, 0);
                Assert.Equal(("小鸡达到5级", "领取"), (Play.Text(it, "m_TxtTitle"), Play.Text(it, "m_TxtBtnFinish")));
                Play.CloseAll();
                Play.Click(it, "m_BtnFinish");
                Assert.True(Play.Until(() => a.rewarded));
                Assert.Equal(new object[] { PropertyType.Coin, Bonus("achieve_lvl5") }, Args(UIID.GetPropertyPanel));
                restore();
                a.rewarded = false;
                Play.Click(it, "m_BtnFinish");
                Assert.True(Play.Until(() => a.rewarded));
                Assert.Equal("这个任务奖励已经领取过啦", Args(CreditUI.CreditCommonPopPanel)[0]);
            }
            finally { restore(); (a.current, a.rewarded) = saved; }
        }

        [Fact]
        public void SignInDaysAndPressingToday()
        {
            var s = D.signData;
            var saved = (s.signId, s.signDay);
            var restore = Unlimit("sign_3");
            try
            {
                (s.signId, s.signDay) = (2, "2000-01-01");
                var chk = Play.Record(CreditEventID.OnCreditSignChecked);
                var signed = Play.Record(CreditEventID.OnCreditDoSign);
                var items = Enumerable.Range(0, 7).Select(i => Build<CreditSignItemBase>()).ToList();
                for (int i = 0; i < 7; i++) items[i].SetView(i);
                Assert.Equal("已签0 已签0 可签1 4天1 5天1 6天1 7天1", string.Join(" ", items.Select(c => Play.Text(c, "m_TxtDays") + (Play.Child<Button>(c, "m_BtnSign").interactable ? 1 : 0))));
                Assert.Equal(new object[] { true, 2 }, chk.Single());
                Assert.Equal(("+200金币", "宝箱", "+100"), (Play.Text(items[2], "m_TxtDoPrize"), Play.Text(items[6], "m_TxtPrize"), Play.Text(items[0], "m_TxtPrize")));
                Play.CloseAll();
                Play.Click(items[2], "m_BtnSign");
                Assert.True(Play.Until(() => signed.Count == 1));
                Assert.Equal(new object[] { PropertyType.Coin, 200, true, "sign_3" }, Args(UIID.GetPropertyPanel).Take(4));
                Assert.True(s.signId == 3 && s.isGetDaily());
                restore();
                (s.signId, s.signDay) = (2, "2000-01-01");
                Play.Click(items[2], "m_BtnSign");
                Assert.True(Play.Until(() => signed.Count == 2));
                Assert.Equal(("今天已经签过到啦,请勿重复签到", 3), (Args(CreditUI.CreditCommonPopPanel)[0], s.signId));
            }
            finally { restore(); (s.signId, s.signDay) = saved; }
        }

        [Fact]
        public void CheckAttendedPaysOverDayAttender()
        {
            var t = D.taskData;
            var saved = (t.isAttender, t.attenderNum, t.attendDay);
            try
            {
                Play.CloseAll();
                (t.isAttender, t.attenderNum, t.attendDay) = (true, 100000, CreditUtils.Today());
                TSingleton<CreditTaskMgr>.S.CheckAttended();
                Assert.Null(Play.Panel(CreditUI.CreditJackpotPopPanel));
                t.attendDay = "2000-01-01";
                TSingleton<CreditTaskMgr>.S.CheckAttended();
                var a = Args(CreditUI.CreditJackpotPopPanel);
                Assert.Equal((3000000, false, 0), (a[0], t.isAttender, t.attenderNum));
                Assert.InRange((float)a[1], 50000, 60000);
            }
            finally { (t.isAttender, t.attenderNum, t.attendDay) = saved; }
        }
    }

    [Collection("game")]
    public class JackpotTests
    {
        static CreditJackpotData J => DataClassHandler<CreditJackpotData>.data;
        static float[] Chips() => new[] { J.m_TotalCoinsChip, J.m_PhoneChip, J.m_SuperPhoneChip };
        static object[] Pop() => Args(CreditUI.CreditJackpotPopPanel);
        static bool Popped() => Play.Until(() => Play.Panel(CreditUI.CreditJackpotPopPanel) != null);
        static List<object[]> Verified() => Play.Record(CreditEventID.OnCreditMissionVerified);
        static IEnumerable<int> Paid(List<object[]> v, string id) => v.Select(a => (Sub)a[0]).Where(s => s.record.mission_id == id).Select(s => s.coin_delta);

        static Action Keep()
        {
            var c = (J.m_TotalCoinsChip, J.m_PhoneChip, J.m_SuperPhoneChip, J.m_DrawnCount, J.m_CurrentDrawCount);
            var n = J.GetDrawItemData().Values.ToDictionary(x => x, x => x.m_DrawNum);
            return () => { (J.m_TotalCoinsChip, J.m_PhoneChip, J.m_SuperPhoneChip, J.m_DrawnCount, J.m_CurrentDrawCount) = c; foreach (var p in n) p.Key.m_DrawNum = p.Value; };
        }

        static (CreditDrawGroup, CreditDrawItemBase[], GameObject) Draw(bool test)
        {
            var d = Build<CreditDrawGroup>("m_RwdItemList", 8);
            d.Init(P(), test);
            return (d, Enumerable.Range(0, 8).Select(i => Play.Child<CreditDrawItemBase>(d, "m_RwdItemList" + i)).ToArray(), Play.Child<Image>(d, "m_CoverImg").gameObject);
        }

        [Fact]
        public void TestModeDrawsPiecesAndCoins()
        {
            var keep = Keep();
            try
            {
                var (d, items, cover) = Draw(true);
                Assert.Equal(TDCreditDrawItemTable.dataList.Select(r => r.des + r.rwdIcon + true), items.Select(i => Play.Text(i, "m_TxtDes") + Play.Child<Image>(i, "m_ImgIcon").sprite.name + Play.Child<Transform>(i, "testRoot").gameObject.activeSelf));
                var ids = Play.Record(CreditEventID.CreditRefreshDrawTestDatas);
                var times = new int[8];
                bool coin = false, piece = false;
                for (int n = 0; n < 100 && !(coin && piece); n++)
                {
                    Play.CloseAll();
                    var c0 = Chips();
                    var dn = J.GetDrawItemData().Values.ToDictionary(x => x.id, x => x.m_DrawNum);
                    int calls = 0;
                    d.StartDraw(() => calls++);
                    int id = (int)ids.Last()[0];
                    var row = TDCreditDrawItemTable.GetData(id);
                    if (row.type == "Coin")
                    {
                        coin = Popped();
                        Assert.Equal(new object[] { id, row.portId }, Pop().Take(2));
                        Assert.StartsWith("r", (string)Pop()[2]);
                    }
                    else
                    {
                        piece = true;
                        int k = row.type == "CoinBagPiece" ? 0 : row.type.Contains("Super") ? 2 : 1;
                        Assert.Equal(c0[k] + row.amount, Chips()[k], 4);
                        Assert.Equal(dn[id] + (k > 0 ? 1 : 0), J.GetDrawItemData()[id].m_DrawNum);
                        Assert.Equal(new object[] { id }, Pop());
                        Assert.Equal("当前抽到次数:" + ++times[id], Play.Text(items[id], "m_TextCurTime"));
                    }
                    Assert.True(calls == 1 && !cover.activeSelf && d.IsDrawStop());
                }
                Assert.True(coin && piece);
            }
            finally { keep(); }
        }

        [Fact]
        public void DrawRunsToPickAndTimeoutGivesDrawBack()
        {
            var keep = Keep();
            try
            {
                var (d, items, cover) = Draw(false);
                for (int i = 0; i < 8; i++) items[i].transform.position = new Vector3(i * 10, 0, 0);
                Play.CloseAll();
                int calls = 0;
                d.StartDraw(() => calls++);
                Engine.Step(1);
                Assert.True(!d.IsDrawStop() && cover.activeSelf);
                Assert.True(Play.Until(d.IsDrawStop) && Popped());
                Assert.Equal((10f * (int)Pop()[0], 1, false), (cover.transform.position.x, calls, cover.activeSelf));
                Play.CloseAll();
                int dc = J.m_DrawnCount;
                d.StartDraw(() => calls++);
                for (int i = 0; i < 2; i++) TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditRequestTimeout, "MissionSubmit");
                Assert.Equal((2, dc + 1, false), (calls, J.m_DrawnCount, cover.activeSelf));
                Assert.True(Popped());
            }
            finally { keep(); }
        }

        [Fact]
        public void WheelPicksByWeightAndSubmitsRoulette()
        {
            var n = new int[3];
            try
            {
                TDCreditWheelTable.Reload(Encoding.UTF8.GetBytes("Id\tAmount\tWeight\n0\t50\t1\n1\t0\t0\n2\t100\t3\n"));
                var w = new CreditWheelMgr();
                for (int i = 0; i < 2000; i++) n[w.GetRandomTarId()]++;
                var it = Build<CreditWheelItemBase>();
                it.UpdateItem(null, TDCreditWheelTable.dataList[0], 0);
                Assert.Equal("50\n金币", Play.Text(it, "m_TxtDes"));
                it.UpdateItem(null, TDCreditWheelTable.dataList[1], 1);
                Assert.Equal(("谢谢参与", false), (Play.Text(it, "m_TxtDes"), Play.Child<Image>(it, "m_ImgIcon").gameObject.activeSelf));
            }
            finally { TDCreditWheelTable.Reload(Resources.Load<TextAsset>("Config/creditWheel").bytes); }
            Assert.Equal(0, n[1]);
            Assert.InRange(n[0], 400, 600);
            var ver = Verified();
            new CreditWheelHandler().Handle(37);
            Assert.True(Play.Until(() => Paid(ver, "daily_roulette").SequenceEqual(new[] { 37 })));
        }

        [Fact]
        public void MyPrizesAndAddressButton()
        {
            var p = Build<CreditMyPrizeGroup>("m_PrizeItemArray", 3);
            p.Init();
            Assert.Equal(TDCreditPrizeTable.dataList.Select(r => r.name + r.icon), p.m_PrizeItemArray.Select(i => Play.Text(i, "m_TxtName") + Play.Child<Image>(i, "m_ImgIcon").sprite.name));
            Play.CloseAll();
            p.m_BtnAddress.onClick.Invoke();
            Assert.NotNull(Play.Panel(CreditUI.CreditPrizeAddressPanel));
        }

        [Fact]
        public void FloatingCoinShowsAndPaysOnce()
        {
            var restore = Unlimit("daily_popcoin");
            try
            {
                var c = Build<CreditPopPrizeItemBase>();
                var ver = Verified();
                c.Show(30);
                Engine.Step(0.6f);
                Assert.Equal(("+30", 1f), (Play.Text(c, "m_TxtGas"), c.transform.localScale.x));
                Play.Click(c, "m_BtnCoin");
                Play.Click(c, "m_BtnCoin");
                Assert.True(Play.Until(() => Paid(ver, "daily_popcoin").Any()));
                Play.Until(() => false, 0.3f);
                Assert.Equal((30, 0f), (Paid(ver, "daily_popcoin").Single(), c.transform.localScale.x));
            }
            finally { restore(); }
        }

        [Fact]
        public void WithdrawItemTexts()
        {
            var w = Build<CreditWithdrawItemBase>();
            var img = Play.Child<Image>(w, "m_ImgNew").gameObject;
            w.UpdateItem(0, new CreditWithdrawItemData { cash = 0.3, needPt = 3000, limit = 1 });
            Assert.Equal(("0.3元", "售价:3000金币", true), (Play.Text(w, "m_TxtCash"), Play.Text(w, "m_TxtPt"), img.activeSelf));
            w.UpdateItem(1, new CreditWithdrawItemData { cash = 5, needPt = 50000 });
            Assert.Equal(("5元", false), (Play.Text(w, "m_TxtCash"), img.activeSelf));
            typeof(CreditWithdrawItemBase).GetField("m_ImgNew", (System.Reflection.BindingFlags)36).SetValue(w, null); // NonPublic|Instance
            w.UpdateItem(2, new CreditWithdrawItemData { cash = 20, limit = 1 });
            Assert.Equal("20元", Play.Text(w, "m_TxtCash"));
        }

        [Fact]
        public void CreditTextWithAndWithoutText()
        {
            AutoTranslation_Creditest Make(string name, bool text)
            {
                var go = new GameObject(name);
                go.SetActive(false);
                if (text) go.AddComponent<Text>();
                var a = go.AddComponent<AutoTranslation_Creditest>();
                (a.m_Key, a.m_Value) = ("withdraw_tip", new[] { "5" });
                go.SetActive(true);
                return a;
            }
            Assert.Equal("满5元可提现", Make("CreditTextOn", true).GetComponent<Text>().text);
            Assert.Null(Make("CreditTextOff", false).m_Text);
            Assert.True(Play.Logged("Not Find Text Componment On:CreditTextOff"));
        }
    }
}
