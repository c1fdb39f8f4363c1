/*
 * TaskTests drive daily tasks, achievements and sign-in through trigger events, item views and the
 * credit server stub. They check progress, claims, reward popups and the server's refusals.
 * JackpotTests cover the draw group in test and normal mode, the weighted wheel, the prize list,
 * the floating coin, withdraw items and translated texts. A mission's server limits are lifted
 * with LiftLimits for one claim, then restored so that a repeat claim is refused. Recorder fields
 * and jackpot counters are saved beforehand and written back in finally. Payouts are read from
 * OnCreditMissionVerified events, whose first argument is the submit response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.CreditHelpers;
using SubmitData = Ixberex.CreditHttpPortData.Mission_Submit.SubData;
using static Tests.Play;
using static SydaTia.Game.PropertyType;
using static Ixberex.CreditEventID;

namespace Tests
{
    [Collection("game")]
    public class TaskTests
    {
        /// <summary>
        /// The first daily recorder of that type; First throws if there is none.
        /// </summary>
        static CreditDailyTaskRecorder DailyRecorder(string type) => LocalData.taskData.GetDailyMap().Values.First(recorder => recorder.type == type);

        /// <summary>
        /// Arguments are the task type and an optional amount: a bare trigger adds 1, and a trigger
        /// with 2 adds 2.
        /// </summary>
        static void Trigger(params object[] args) => TSingleton<EventSystem>.S.Send(OnCreditTaskTrigger, args);

        /// <summary>
        /// The bonus of the server mission with this id, cast to int.
        /// </summary>
        static int Bonus(string missionId) => (int)ServerSettings.missions.Find(mission => mission.id == missionId).bonus;

        /// <summary>
        /// Builds the daily task list with a throwaway owner panel. It returns the row at the
        /// recorder's index in the daily map, which relies on rows following the map's value order.
        /// </summary>
        static CreditTaskItemBase OpenTaskList(CreditDailyTaskRecorder recorder, out ScrollRect scroll)
        {
            var group = Build<CreditDailyTaskGroup>();
            group.InitItems(NewPanel());
            scroll = Child<ScrollRect>(group, "m_Scroll");
            int index = LocalData.taskData.GetDailyMap().Values.ToList().IndexOf(recorder);
            return scroll.content.GetChild(index).GetComponent<CreditTaskItemBase>();
        }

        [Fact]
        public void UserInfoSetsTheDampingLevelOfMissionPoints()
        {
            var damping = TSingleton<CreditRemoteConfMgr>.S.coinDampingHandler;
            var jackpotTasks = Jackpot.GetCreditJPTaskDatas().Values.ToList();
            var missionInfo = Record(OnCreditMissionInfoFetched);
            var limits = LiftLimits("daily_roulette");
            try
            {
                // Descriptions are cleared so that only the user-info fetch can fill them in.
                jackpotTasks.ForEach(task => task.des = "");
                LocalData.achievementData.recorders.ForEach(recorder => recorder.pt = 0);
                // A 25000 roulette submit followed by a zero local balance sets up the damping
                // case checked below.
                Submit("daily_roulette", 25000);
                LocalData.SetPtCount(0);
                damping.GetCoinDampingLvl();
                ServerManager.GetUserInfo();
                WaitFor(() => missionInfo.Count == 1);
                // Damping level 1 switches daily point values to the bonus of "<serverId>_d1",
                // while achievements keep the bonus of their plain id.
                Assert.Equal(1, damping.coinDampingLvl);
                Assert.All(LocalData.taskData.GetDailyMap().Values, recorder => Assert.Equal(Bonus(recorder.serverId + "_d1"), recorder.pt));
                Assert.All(LocalData.achievementData.recorders, recorder => Assert.Equal(Bonus(recorder.serverId), recorder.pt));
                Assert.Equal(new[] { "每日免费抽奖", "看视频抽奖" }, jackpotTasks.Select(task => task.des));
            }
            finally
            {
                // Sends one more daily_roulette submit and waits for its verification before the
                // limits are restored.
                var verified = Record(OnCreditMissionVerified);
                ServerManager.MissionSubmit("daily_roulette", 0, 25000);
                WaitFor(() => verified.Count == 1);
                limits();
            }
        }

        [Fact]
        public void TriggerAdvancesItsType()
        {
            // Daily recorders and achievement recorders together, with their progress saved for
            // restoring.
            var recorders = LocalData.taskData.GetDailyMap().Values.Cast<CreditTaskRecorder>().Concat(LocalData.achievementData.recorders).ToList();
            var before = recorders.ToDictionary(recorder => recorder, recorder => recorder.current);
            var checkedRecorders = Record(OnCreditTaskChecked);
            var playTime = DailyRecorder("CheckPlayTime");
            try
            {
                // Every recorder except play time gains 1 and then 2, so 3 in total.
                Trigger("CheckMaxLvlUp");
                Trigger("CheckMaxLvlUp", 2);
                Assert.All(recorders, recorder => Assert.Equal(recorder == playTime ? 0 : 3, recorder.current - before[recorder]));
                Assert.Equal(6, checkedRecorders.Count(args => args[0] != playTime));
                // A play-time trigger adds 1 to that recorder alone and sends a seventh check
                // event, the last one, for it.
                Trigger("CheckPlayTime");
                Assert.All(recorders, recorder => Assert.Equal(recorder == playTime ? 1 : 3, recorder.current - before[recorder]));
                Assert.Equal((7, playTime), (checkedRecorders.Count, checkedRecorders.Last()[0]));
            }
            finally
            {
                recorders.ForEach(recorder => recorder.current = before[recorder]);
            }
        }

        [Fact]
        public void PlayTimeTicksOnTheOpenListUntilCompleteAndNewDayResets()
        {
            var taskData = LocalData.taskData;
            var playTime = DailyRecorder("CheckPlayTime");
            var levelUp = DailyRecorder("CheckMaxLvlUp");
            var achievement = LocalData.achievementData.recorders[0];
            var saved = taskData.dailyTasks.Select(recorder => (recorder, recorder.current, recorder.rewarded)).ToList();
            int achieved = achievement.current;
            try
            {
                // Two ticks short of the goal; the task list must be open for the ticks to show in
                // the row.
                playTime.current = playTime.goal - 2;
                taskData.StartTasks();
                var item = OpenTaskList(playTime, out _);
                // 61 seconds give one tick, to goal - 1; 60 more complete the task, and the button
                // shows the claim text.
                Engine.Step(61);
                Assert.Equal($"{playTime.goal - 1}/{playTime.goal}", ShownText(item, "m_TxtProgress"));
                Engine.Step(60);
                Assert.True(playTime.completed);
                Assert.Equal("领取", ShownText(item, "m_TxtBtnFinish"));
                Engine.Step(60);
                // Once the task is complete, further time adds nothing even after progress is
                // reset to 0.
                playTime.current = 0;
                Engine.Step(61);
                Assert.Equal(0, playTime.current);
                (taskData.day, levelUp.current, levelUp.rewarded) = ("2000-01-01", 2, true);
                // An old day value makes StartTasks reset daily progress and reward state, while
                // achievement progress is kept; play time then ticks again.
                taskData.StartTasks();
                Assert.Equal((0, false, achieved), (levelUp.current, levelUp.rewarded, achievement.current));
                Engine.Step(61);
                Assert.Equal(1, playTime.current);
            }
            finally
            {
                saved.ForEach(entry => (entry.recorder.current, entry.recorder.rewarded) = (entry.current, entry.rewarded));
            }
        }

        [Fact]
        public void TaskListClaimThenDailyLimit()
        {
            var recorder = DailyRecorder("CheckMaxLvlUp");
            var saved = (recorder.current, recorder.rewarded);
            var limits = LiftLimits("daily_lvlup");
            try
            {
                (recorder.current, recorder.rewarded) = (1, false);
                // Progress 1 of 3, unclaimed: one row per daily task, the progress fill at 1/3 and
                // the claim button hidden.
                var item = OpenTaskList(recorder, out var scroll);
                var finish = Child<Button>(item, "m_BtnFinish");
                var fill = Child<Image>(item, "m_ImgProgressFill");
                string Shown() => string.Join("|", new[] { "m_TxtPt", "m_TxtTitle", "m_TxtProgress", "m_TxtBtnFinish" }.Select(name => ShownText(item, name)));
                Assert.Equal((LocalData.taskData.dailyTasks.Count, recorder.pt + "|小鸡升级3次|1/3|未完成", 1 / 3f, false), (scroll.content.childCount, Shown(), fill.fillAmount, finish.gameObject.activeSelf));
                var verified = Record(OnCreditMissionVerified);
                // Clicking an unfinished task sends no submit within 0.3 s.
                finish.onClick.Invoke();
                RunFor(0.3f);
                Assert.Empty(verified);
                Trigger("CheckMaxLvlUp", 2);
                Assert.Equal((recorder.pt + "|小鸡升级3次|3/3|领取", 1f, true), (Shown(), fill.fillAmount, finish.gameObject.activeSelf && finish.interactable));
                CloseAll();
                // The staged mission id and points are read before claiming, because the popup
                // check compares against them.
                string stagedId = CreditUtils.GetStagedMissionId(recorder.serverId);
                int points = recorder.pt;
                finish.onClick.Invoke();
                WaitFor(() => recorder.rewarded);
                Assert.Equal(("已领取", false), (ShownText(item, "m_TxtBtnFinish"), finish.interactable));
                AssertRewardPopup(Coin, points, false, stagedId, ((SubmitData)verified.Single()[0]).record.id);
                limits();
                recorder.rewarded = false;
                // With limits restored and rewarded cleared, a second claim is refused with the
                // daily-limit message, and the recorder still ends up marked rewarded.
                finish.onClick.Invoke();
                WaitFor(() => recorder.rewarded);
                Assert.Equal("当前奖励超出每日领取次数上限", CommonPopupText);
            }
            finally
            {
                limits();
                (recorder.current, recorder.rewarded) = saved;
            }
        }

        [Fact]
        public void AchievementRewardThenAlreadyClaimed()
        {
            var achievement = LocalData.achievementData.recorders.First(recorder => recorder.serverId == "achieve_lvl5");
            var saved = (achievement.current, achievement.rewarded);
            var limits = LiftLimits("achieve_lvl5");
            try
            {
                (achievement.current, achievement.rewarded) = (achievement.goal, false);
                // Progress is set to the goal, so the item offers the claim at once.
                var item = Build<CreditAchieveItemBase>();
                item.UpdateItem(NewPanel(), achievement, 0);
                Assert.Equal(("小鸡达到5级", "领取"), (ShownText(item, "m_TxtTitle"), ShownText(item, "m_TxtBtnFinish")));
                CloseAll();
                Click(item, "m_BtnFinish");
                WaitFor(() => achievement.rewarded);
                AssertRewardPopup(Coin, Bonus("achieve_lvl5"));
                limits();
                achievement.rewarded = false;
                Click(item, "m_BtnFinish");
                WaitFor(() => achievement.rewarded);
                // The repeat claim is refused with the already-claimed message.
                Assert.Equal("这个任务奖励已经领取过啦", CommonPopupText);
                achievement.rewarded = false;
                // A global completion query marks the achievement rewarded again from the server's
                // record.
                ServerManager.QueryGlobalMissionCompletion();
                WaitFor(() => achievement.rewarded);
            }
            finally
            {
                limits();
                (achievement.current, achievement.rewarded) = saved;
            }
        }

        [Fact]
        public void SignInDaysPressingTodayAndTheLastDay()
        {
            var signData = LocalData.signData;
            var saved = (signData.signId, signData.signDay);
            var limits = LiftLimits("sign_3");
            var offered = Record(OnCreditSignChecked);
            var signed = Record(OnCreditDoSign);
            // Seven day items; Shown refreshes each one and joins its day label with 1 or 0 for
            // whether its button is clickable.
            var items = Enumerable.Range(0, 7).Select(day => Build<CreditSignItemBase>()).ToList();
            string Shown()
            {
                for (int day = 0; day < 7; day++)
                {
                    items[day].SetView(day);
                }
                return string.Join(" ", items.Select(item => ShownText(item, "m_TxtDays") + (Child<Button>(item, "m_BtnSign").interactable ? 1 : 0)));
            }
            try
            {
                (signData.signId, signData.signDay) = (2, "2000-01-01");
                // With signId 2 and an old signDay, days 0 and 1 show as signed and day 2 can be
                // signed. SetView sends one OnCreditSignChecked, with (true, 2).
                Assert.Equal("已签0 已签0 可签1 4天1 5天1 6天1 7天1", Shown());
                Assert.Equal(new object[] { true, 2 }, offered.Single());
                Assert.Equal(("+200金币", "宝箱", "+100"), (ShownText(items[2], "m_TxtDoPrize"), ShownText(items[6], "m_TxtPrize"), ShownText(items[0], "m_TxtPrize")));
                CloseAll();
                // Signing day 2 opens a popup paying 200 coins for "sign_3" and moves signId to 3.
                Click(items[2], "m_BtnSign");
                WaitFor(() => signed.Count == 1);
                Assert.Equal(new object[] { Coin, 200, true, "sign_3" }, RewardPopupArgs.Take(4));
                Assert.True(signData.signId == 3 && signData.isGetDaily());
                limits();
                (signData.signId, signData.signDay) = (2, "2000-01-01");
                // The repeat sign is refused with the already-signed message, yet signId still
                // ends at 3.
                Click(items[2], "m_BtnSign");
                WaitFor(() => signed.Count == 2);
                Assert.Equal(("今天已经签过到啦,请勿重复签到", 3), (CommonPopupText, signData.signId));
                (signData.signId, signData.signDay) = (7, "2000-01-01");
                // With signId 7, all seven days show as signed and none can be clicked, and no
                // further offer event is sent.
                Assert.Equal(string.Join(" ", Enumerable.Repeat("已签0", 7)), Shown());
                Assert.Single(offered);
            }
            finally
            {
                limits();
                (signData.signId, signData.signDay) = saved;
            }
        }
    }

    [Collection("game")]
    public class JackpotTests
    {
        /// <summary>
        /// Index 0 is the coin-bag chip, 1 is m_PhoneChip and 2 is m_SuperPhoneChip, which is the
        /// order the piece mapping below uses.
        /// </summary>
        static float[] Chips() => new[] { Jackpot.m_TotalCoinsChip, Jackpot.m_PhoneChip, Jackpot.m_SuperPhoneChip };

        static object[] JackpotPopupArgs() => OpenArgs(CreditUI.CreditJackpotPopPanel);

        static bool JackpotPopupOpens() => Until(() => Panel(CreditUI.CreditJackpotPopPanel) != null);

        /// <summary>
        /// The coin_delta of each verified submit for the mission, in the order the events arrived.
        /// </summary>
        static IEnumerable<int> PaidFor(List<object[]> verified, string missionId) => verified.Select(args => (SubmitData)args[0]).Where(submitted => submitted.record.mission_id == missionId).Select(submitted => submitted.coin_delta);

        /// <summary>
        /// Takes a snapshot of the jackpot counters and of each draw item's m_DrawNum; the returned
        /// action writes them all back.
        /// </summary>
        static Action KeepJackpot()
        {
            var jackpot = Jackpot;
            var counts = (jackpot.m_TotalCoinsChip, jackpot.m_PhoneChip, jackpot.m_SuperPhoneChip, jackpot.m_DrawnCount, jackpot.m_CurrentDrawCount);
            var drawNumbers = jackpot.GetDrawItemData().Values.ToDictionary(item => item, item => item.m_DrawNum);
            return () =>
            {
                (jackpot.m_TotalCoinsChip, jackpot.m_PhoneChip, jackpot.m_SuperPhoneChip, jackpot.m_DrawnCount, jackpot.m_CurrentDrawCount) = counts;
                foreach (var entry in drawNumbers)
                {
                    entry.Key.m_DrawNum = entry.Value;
                }
            };
        }

        /// <summary>
        /// Builds the group with an eight-item list and looks items up by name index; the cover
        /// image marks the current pick.
        /// </summary>
        static (CreditDrawGroup, CreditDrawItemBase[], GameObject) DrawGroup(bool testMode)
        {
            var group = Build<CreditDrawGroup>("m_RwdItemList", 8);
            group.Init(NewPanel(), testMode);
            var items = Enumerable.Range(0, 8).Select(index => Child<CreditDrawItemBase>(group, "m_RwdItemList" + index)).ToArray();
            return (group, items, Child<Image>(group, "m_CoverImg").gameObject);
        }

        [Fact]
        public void TestModeDrawsPiecesAndCoins()
        {
            var restore = KeepJackpot();
            try
            {
                var (group, items, cover) = DrawGroup(true);
                // In test mode each item shows its table row's description and icon, and its
                // testRoot is active, in table order.
                Assert.Equal(TDCreditDrawItemTable.dataList.Select(row => row.des + row.rwdIcon + true), items.Select(item => ShownText(item, "m_TxtDes") + Child<Image>(item, "m_ImgIcon").sprite.name + Child<Transform>(item, "testRoot").gameObject.activeSelf));
                var drawnIds = Record(CreditRefreshDrawTestDatas);
                var times = new int[8];
                bool coinDrawn = false;
                bool pieceDrawn = false;
                // Draws up to 100 times, stopping once both a coin result and a piece result have
                // been seen.
                for (int draw = 0; draw < 100 && !(coinDrawn && pieceDrawn); draw++)
                {
                    CloseAll();
                    var chipsBefore = Chips();
                    var drawNumbers = Jackpot.GetDrawItemData().Values.ToDictionary(item => item.id, item => item.m_DrawNum);
                    int calls = 0;
                    group.StartDraw(() => calls++);
                    // In test mode the drawn id is already available from the latest refresh event
                    // when StartDraw returns.
                    int id = (int)drawnIds.Last()[0];
                    var row = TDCreditDrawItemTable.GetData(id);
                    if (row.type == "Coin")
                    {
                        coinDrawn = JackpotPopupOpens();
                        Assert.Equal(new object[] { id, row.portId }, JackpotPopupArgs().Take(2));
                        Assert.StartsWith("r", (string)JackpotPopupArgs()[2]);
                    }
                    else
                    {
                        pieceDrawn = true;
                        // CoinBagPiece feeds chip 0, types containing "Super" feed chip 2, and all
                        // other types feed chip 1. The amount is compared to 4 decimal places, and
                        // only chips 1 and 2 raise the item's m_DrawNum.
                        int chip = row.type == "CoinBagPiece" ? 0 : row.type.Contains("Super") ? 2 : 1;
                        Assert.Equal(chipsBefore[chip] + row.amount, Chips()[chip], 4);
                        Assert.Equal(drawNumbers[id] + (chip > 0 ? 1 : 0), Jackpot.GetDrawItemData()[id].m_DrawNum);
                        Assert.Equal(new object[] { id }, JackpotPopupArgs());
                        times[id]++;
                        Assert.Equal("当前抽到次数:" + times[id], ShownText(items[id], "m_TextCurTime"));
                    }
                    // Each draw calls the callback exactly once and ends with the cover hidden.
                    Assert.True(calls == 1 && !cover.activeSelf && group.IsDrawStop());
                }
                Assert.True(coinDrawn && pieceDrawn);
            }
            finally
            {
                restore();
            }
        }

        [Fact]
        public void DrawRunsToPickAndTimeoutGivesDrawBack()
        {
            var restore = KeepJackpot();
            try
            {
                var (group, items, cover) = DrawGroup(false);
                // Items sit at x = 0, 10, ..., 70, so the cover's x reveals the pick; for example,
                // id 3 puts it at 30.
                for (int i = 0; i < 8; i++)
                {
                    items[i].transform.position = new Vector3(i * 10, 0, 0);
                }
                CloseAll();
                int calls = 0;
                group.StartDraw(() => calls++);
                Engine.Step(1);
                Assert.True(!group.IsDrawStop() && cover.activeSelf);
                Assert.True(Until(group.IsDrawStop) && JackpotPopupOpens());
                Assert.Equal((10f * (int)JackpotPopupArgs()[0], 1, false), (cover.transform.position.x, calls, cover.activeSelf));
                CloseAll();
                int drawnCount = Jackpot.m_DrawnCount;
                // Two timeouts for "MissionSubmit" end the draw: the callback count reaches 2, the
                // drawn count rises by exactly one, and the popup still opens.
                group.StartDraw(() => calls++);
                for (int i = 0; i < 2; i++)
                {
                    TSingleton<EventSystem>.S.Send(OnCreditRequestTimeout, "MissionSubmit");
                }
                Assert.Equal((2, drawnCount + 1, false), (calls, Jackpot.m_DrawnCount, cover.activeSelf));
                Assert.True(JackpotPopupOpens());
            }
            finally
            {
                restore();
            }
        }

        [Fact]
        public void WheelPicksByWeightAndSubmitsRoulette()
        {
            var picks = new int[3];
            try
            {
                // The weights are 1, 0 and 3, so id 0 should get about a quarter of 2000 picks,
                // near 500, and id 1 none. The checks run after finally, once the shipped table is
                // back.
                TDCreditWheelTable.Parse(Encoding.UTF8.GetBytes("Id\tAmount\tWeight\n0\t50\t1\n1\t0\t0\n2\t100\t3\n"));
                var wheel = new CreditWheelMgr();
                for (int i = 0; i < 2000; i++)
                {
                    picks[wheel.GetRandomTarId()]++;
                }
                var item = Build<CreditWheelItemBase>();
                // A 50-coin row shows the amount and the unit on two lines; a 0-amount row shows
                // the no-prize text and hides its icon.
                item.UpdateItem(null, TDCreditWheelTable.dataList[0], 0);
                Assert.Equal("50\n金币", ShownText(item, "m_TxtDes"));
                item.UpdateItem(null, TDCreditWheelTable.dataList[1], 1);
                Assert.Equal(("谢谢参与", false), (ShownText(item, "m_TxtDes"), Child<Image>(item, "m_ImgIcon").gameObject.activeSelf));
            }
            finally
            {
                TDCreditWheelTable.Parse(Resources.Load<TextAsset>("Config/creditWheel").bytes);
            }
            Assert.Equal(0, picks[1]);
            Assert.InRange(picks[0], 400, 600);
            var verified = Record(OnCreditMissionVerified);
            // Handling 37 submits daily_roulette, and the stub pays exactly 37.
            new CreditWheelHandler().Handle(37);
            WaitFor(() => PaidFor(verified, "daily_roulette").SequenceEqual(new[] { 37 }));
        }

        [Fact]
        public void MyPrizesAndAddressButton()
        {
            // Three prize items show their table row's name and icon in order; the address button
            // opens the address panel.
            var group = Build<CreditMyPrizeGroup>("m_PrizeItemArray", 3);
            group.Init();
            Assert.Equal(TDCreditPrizeTable.dataList.Select(row => row.name + row.icon), group.m_PrizeItemArray.Select(item => ShownText(item, "m_TxtName") + Child<Image>(item, "m_ImgIcon").sprite.name));
            CloseAll();
            group.m_BtnAddress.onClick.Invoke();
            Assert.NotNull(Panel(CreditUI.CreditPrizeAddressPanel));
        }

        [Fact]
        public void FloatingCoinShowsAndPaysOnce()
        {
            var limits = LiftLimits("daily_popcoin");
            try
            {
                var coin = Build<CreditPopPrizeItemBase>();
                var verified = Record(OnCreditMissionVerified);
                // After 0.6 s the coin shows "+30" at full scale. Two quick clicks are paid once,
                // and 0.3 s later the coin's scale is 0.
                coin.Show(30);
                Engine.Step(0.6f);
                Assert.Equal(("+30", 1f), (ShownText(coin, "m_TxtGas"), coin.transform.localScale.x));
                Click(coin, "m_BtnCoin");
                Click(coin, "m_BtnCoin");
                WaitFor(() => PaidFor(verified, "daily_popcoin").Any());
                RunFor(0.3f);
                Assert.Equal((30, 0f), (PaidFor(verified, "daily_popcoin").Single(), coin.transform.localScale.x));
            }
            finally
            {
                limits();
            }
        }

        [Fact]
        public void WithdrawItemTexts()
        {
            var item = Build<CreditWithdrawItemBase>();
            var newMark = Child<Image>(item, "m_ImgNew").gameObject;
            // A limit of 1 shows the new mark; the second item leaves limit unset and hides it.
            // Cash shows as "0.3" and "5" before the unit.
            item.UpdateItem(0, new CreditWithdrawItemData { cash = 0.3, needPt = 3000, limit = 1 });
            Assert.Equal(("0.3元", "售价:3000金币", true), (ShownText(item, "m_TxtCash"), ShownText(item, "m_TxtPt"), newMark.activeSelf));
            item.UpdateItem(1, new CreditWithdrawItemData { cash = 5, needPt = 50000 });
            Assert.Equal(("5元", false), (ShownText(item, "m_TxtCash"), newMark.activeSelf));
        }

        [Fact]
        public void CreditTextWithValuesWithoutValuesAndWithoutText()
        {
            // The object is built inactive and then activated, so the translation sees its key,
            // its values and any Text component when it is enabled.
            AutoTranslation_Credit Enable(string name, bool withText, string key, string[] values)
            {
                var holder = new GameObject(name);
                holder.SetActive(false);
                if (withText)
                {
                    holder.AddComponent<Text>();
                }
                var translation = holder.AddComponent<AutoTranslation_Credit>();
                translation.m_Key = key;
                if (values != null)
                {
                    translation.m_Value = values;
                }
                holder.SetActive(true);
                return translation;
            }
            Assert.Equal("满5元可提现", Enable("CreditTextValues", true, "withdraw_tip", new[] { "5" }).GetComponent<Text>().text);
            Assert.Equal("金币", Enable("CreditTextNoValues", true, "spin_unit", null).GetComponent<Text>().text);
            // Without a Text component, m_Text stays null and an error naming the object is
            // logged.
            Assert.Null(Enable("CreditTextOff", false, "withdraw_tip", new[] { "5" }).m_Text);
            Assert.True(Logged("Not Find Text Componment On:CreditTextOff"));
        }
    }
}
