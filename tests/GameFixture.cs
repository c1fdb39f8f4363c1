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

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }

    /// <summary>One game for all tests: its own PlayerPrefs folder, the credit server in-process, started as the Player starts it.</summary>
    public class GameFixture
    {
        public static CreditServer Server;
        public static readonly List<string> Logs = new List<string>();
        public readonly List<string> SplashLabels = new List<string>();
        public readonly bool SplashOpenAt2_9, SplashOpenAt3_1;

        public GameFixture()
        {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
            Server = new CreditServer(Path.Combine(AppContext.BaseDirectory, "settings.json"));
            Server.Start();
            CreditHttpConfig.serverUrl = Server.Url;
            Application.logMessageReceived += (message, stack, type) => { lock (Logs) Logs.Add(type + ": " + message); };

            new GameObject("Main").AddComponent<GameMgr>();
            foreach (float t in new[] { 0.5f, 1f, 1f })
            {
                Engine.Step(t);
                SplashLabels.Add(Play.Text(Play.Panel(UIID.SplashPanel), "m_TxtClose"));
            }
            Engine.Step(0.4f);
            SplashOpenAt2_9 = Play.Panel(UIID.SplashPanel) != null;
            Engine.Step(0.2f);
            SplashOpenAt3_1 = Play.Panel(UIID.SplashPanel) != null;
            Assert.True(Play.Until(() => DataClassHandler<CreditLocalData>.data.taskData.GetDailyMap().Values.All(r => r.pt > 0)));
        }
    }

    public static class Play
    {
        /// <summary>Runs frames (and lets the network answer) until the condition holds.</summary>
        public static bool Until(Func<bool> condition, float seconds = 10)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > seconds) return false;
                Engine.Step(Engine.FrameSeconds);
                Thread.Sleep(2);
            }
            return true;
        }

        public static AbstractPanel Panel(object id)
        {
            return TMonoSingleton<UIMgr>.S.openPanels.LastOrDefault(p => p.uiID == Convert.ToInt32(id));
        }

        /// <summary>Closes every open panel but the play screen.</summary>
        public static void CloseAll()
        {
            foreach (var p in TMonoSingleton<UIMgr>.S.openPanels.ToArray().Where(p => !(p is GamingPanel))) TMonoSingleton<UIMgr>.S.ClosePanel(p);
        }

        /// <summary>The component on the descendant of that name, active or not.</summary>
        public static T Child<T>(Component root, string name)
        {
            return Descendants(root.transform).Where(t => t.name == name).Select(t => t.GetComponent<T>()).First(c => c != null);
        }

        static IEnumerable<Transform> Descendants(Transform t)
        {
            return Enumerable.Range(0, t.childCount).Select(t.GetChild).SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        public static string Text(Component root, string name)
        {
            return Child<Text>(root, name).text;
        }

        public static void Click(Component root, string name)
        {
            Child<Button>(root, name).onClick.Invoke();
        }

        /// <summary>The arguments of every later send of the event.</summary>
        public static List<object[]> Record<T>(T id)
        {
            var sent = new List<object[]>();
            TSingleton<EventSystem>.S.Register(id, (key, args) => sent.Add(args));
            return sent;
        }

        public static bool Logged(string text)
        {
            lock (GameFixture.Logs) return GameFixture.Logs.Any(l => l.Contains(text));
        }

        public static int Points { get { return DataClassHandler<CreditLocalData>.data.pt; } }
    }
}
