/*
 * Sets up one shared game session for every test in the "game" collection, and gives the tests
 * static helpers to drive it. The fixture points persistent data at a fresh temp folder and starts
 * the credit server stub with its URL in the HTTP config. It captures every Unity log line, then
 * creates the main game object and steps the engine through the splash, recording what it shows.
 * Play's helpers step the engine until a condition holds, find open panels and named child
 * components, click buttons, record events and search the captured log. Test parallelization is
 * off and all test classes share this state, so tests restore what they change.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using CreditServerStub;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Play;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The name links every class marked [Collection("game")] to a single GameFixture instance,
    /// built before the first of them runs.
    /// </summary>
    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
    public class GameFixture
    {
        /// <summary>
        /// Static so Play.ServerSettings can reach the stub's settings without a fixture reference.
        /// </summary>
        public static CreditServer Server;

        /// <summary>
        /// Every reader and writer locks this list before touching it.
        /// </summary>
        public static readonly List<string> Logs = new List<string>();

        /// <summary>
        /// The splash close-button label, read once after each of the first three engine steps.
        /// </summary>
        public readonly List<string> SplashLabels = new List<string>();

        /// <summary>
        /// True if the splash panel was still open once 2.9 seconds had been stepped (0.5 + 1 + 1 +
        /// 0.4).
        /// </summary>
        public readonly bool SplashOpenAt2_9;

        /// <summary>
        /// True if the splash panel was still open after a further 0.2 seconds, at 3.1 seconds in
        /// total.
        /// </summary>
        public readonly bool SplashOpenAt3_1;

        public GameFixture()
        {
            // A new GUID in "N" form gives each run its own folder name under the temp path.
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
            Server = new CreditServer(Path.Combine(AppContext.BaseDirectory, "settings.json"));
            Server.Start();
            // Set before the main game object is created, so any request the game makes from then
            // on goes to the stub.
            CreditHttpConfig.serverUrl = Server.Url;
            // Each entry is stored as "<LogType>: <message>", which is why ErrorCount can match on
            // the "Error" prefix.
            Application.logMessageReceived += (message, stack, type) =>
            {
                lock (Logs)
                {
                    Logs.Add(type + ": " + message);
                }
            };

            new GameObject("Main").AddComponent<GameMgr>();
            // After steps of 0.5, 1 and 1 seconds the clock stands at 0.5, 1.5 and 2.5 seconds
            // when each label is read.
            foreach (float seconds in new[] { 0.5f, 1f, 1f })
            {
                Engine.Step(seconds);
                SplashLabels.Add(ShownText(Panel(UIID.SplashPanel), "m_TxtClose"));
            }
            Engine.Step(0.4f);
            SplashOpenAt2_9 = Panel(UIID.SplashPanel) != null;
            Engine.Step(0.2f);
            SplashOpenAt3_1 = Panel(UIID.SplashPanel) != null;
            // Start-up is only complete once every daily task recorder has a positive point value;
            // WaitFor fails the fixture if that takes longer than 10 seconds.
            WaitFor(() => LocalData.taskData.GetDailyMap().Values.All(recorder => recorder.pt > 0));
        }
    }

    /// <summary>
    /// Imported with "using static" by the test files, so its members read like plain calls there.
    /// </summary>
    public static class Play
    {
        public static CreditLocalData LocalData => DataClassHandler<CreditLocalData>.data;

        public static CreditJackpotData Jackpot => DataClassHandler<CreditJackpotData>.data;

        public static CreditServerMgr ServerManager => TSingleton<CreditServerMgr>.S;

        public static Settings ServerSettings => GameFixture.Server.Settings;

        public static int Points => LocalData.pt;

        /// <summary>
        /// Polls the condition and, while it is false, steps the engine one frame and sleeps 2 ms.
        /// The limit is wall-clock time from a Stopwatch, not engine time. It returns true at once,
        /// without stepping, if the condition already holds, and returns false on timeout instead
        /// of throwing.
        /// </summary>
        public static bool Until(Func<bool> condition, float seconds = 10)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > seconds)
                {
                    return false;
                }
                Engine.Step(Engine.FrameSeconds);
                Thread.Sleep(2);
            }
            return true;
        }

        /// <summary>
        /// Fails the current test through Assert.True if the condition is still false after the
        /// default 10 seconds.
        /// </summary>
        public static void WaitFor(Func<bool> condition) => Assert.True(Until(condition));

        /// <summary>
        /// The condition is never true, so this always steps frames for the given wall-clock
        /// seconds and ignores the false result.
        /// </summary>
        public static void RunFor(float seconds) => Until(() => false, seconds);

        /// <summary>
        /// Convert.ToInt32 lets callers pass any ID enum, such as UIID, EngineUI or CreditUI.
        /// LastOrDefault picks the most recently opened matching panel, or null if none is open.
        /// </summary>
        public static AbstractPanel Panel(object id) => TMonoSingleton<UIMgr>.S.openPanels.LastOrDefault(panel => panel.uiID == Convert.ToInt32(id));

        public static object[] OpenArgs(object id) => Panel(id)?.openArgs;

        /// <summary>
        /// ToArray takes a snapshot, so closing panels does not change the collection being
        /// enumerated; any GamingPanel is left open.
        /// </summary>
        public static void CloseAll()
        {
            foreach (var panel in TMonoSingleton<UIMgr>.S.openPanels.ToArray().Where(panel => !(panel is GamingPanel)))
            {
                TMonoSingleton<UIMgr>.S.ClosePanel(panel);
            }
        }
        /// <summary>
        /// Searches depth-first through every descendant, not counting root, for the first one that
        /// has this name and a T component. First throws InvalidOperationException if no such
        /// descendant exists.
        /// </summary>
        public static T Child<T>(Component root, string name) => Descendants(root.transform).Where(child => child.name == name).Select(child => child.GetComponent<T>()).First(component => component != null);

        /// <summary>
        /// Pre-order: each child comes before its own subtree, and children come in index order.
        /// </summary>
        static IEnumerable<Transform> Descendants(Transform parent) => Enumerable.Range(0, parent.childCount).Select(parent.GetChild).SelectMany(child => new[] { child }.Concat(Descendants(child)));

        public static string ShownText(Component root, string name) => Child<Text>(root, name).text;

        public static void Click(Component root, string name) => Child<Button>(root, name).onClick.Invoke();

        /// <summary>
        /// The returned list is live and fills as events arrive. Nothing here removes the listener,
        /// so it keeps recording in later tests as well.
        /// </summary>
        public static List<object[]> Record<T>(T id)
        {
            var sent = new List<object[]>();
            TSingleton<EventSystem>.S.Register(id, (key, args) => sent.Add(args));
            return sent;
        }

        /// <summary>
        /// Searches every line captured since the session began, so a line logged by an earlier
        /// test also makes this true.
        /// </summary>
        public static bool Logged(string text)
        {
            lock (GameFixture.Logs)
            {
                return GameFixture.Logs.Any(line => line.Contains(text));
            }
        }

        public static int ErrorCount()
        {
            lock (GameFixture.Logs)
            {
                return GameFixture.Logs.Count(line => line.StartsWith("Error"));
            }
        }
        /// <summary>
        /// The dictionary always holds one entry, which defaults to the pair "" and 0 for views
        /// with no list. The view is activated before its T component is returned.
        /// </summary>
        public static T Build<T>(string listName = "", int listSize = 0) where T : Component
        {
            var view = Views.Build(typeof(T).FullName, new Dictionary<string, int> { { listName, listSize } });
            view.SetActive(true);
            return view.GetComponent<T>();
        }

        /// <summary>
        /// A bare panel object, passed as the owner argument when initializing groups and items.
        /// </summary>
        public static AbstractPanel NewPanel() => new GameObject("panel").AddComponent<AbstractPanel>();

        /// <summary>
        /// Records the daily and global limits of every mission whose id starts with prefix, then
        /// sets both to 0. The returned action writes the recorded values back. Calling it more
        /// than once writes the same values again, so tests can call it mid-test and again in
        /// finally.
        /// </summary>
        public static Action LiftLimits(string prefix)
        {
            var missions = ServerSettings.missions.Where(mission => mission.id.StartsWith(prefix)).Select(mission => (mission, mission.daily_limit, mission.global_limit)).ToList();
            foreach (var entry in missions)
            {
                entry.mission.daily_limit = 0;
                entry.mission.global_limit = 0;
            }
            return () => missions.ForEach(entry => (entry.mission.daily_limit, entry.mission.global_limit) = (entry.daily_limit, entry.global_limit));
        }
    }
}
