// Stand-in for the host's part (the Unity player): loads the game's start component, steps the frame loop
// in real time and reads typed lines: click NAME, wait SECONDS, screen, quit.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static readonly Type[] PANEL_IDS = { typeof(UIID), typeof(EngineUI), typeof(SDKUI), typeof(CreditUI) };

    public static void Main(string[] args)
    {
        int i = Array.IndexOf(args, "--seconds");
        double tail = i >= 0 ? double.Parse(args[i + 1]) : 0;
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            for (string line; (line = Console.ReadLine()) != null;) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        new GameObject("Main").AddComponent<GameMgr>();
        var clock = Stopwatch.StartNew();
        double last = 0, waitUntil = 0, endAt = double.MaxValue;
        while (clock.Elapsed.TotalSeconds < endAt)
        {
            double now = clock.Elapsed.TotalSeconds;
            Engine.Step((float)(now - last));
            last = now;
            if (now >= waitUntil && lines.TryTake(out var line))
            {
                var words = line.Trim().Split(' ', 2);
                if (words[0] == "quit") break;
                if (words[0] == "wait") waitUntil = now + double.Parse(words[1]);
                if (words[0] == "screen") Screen();
                if (words[0] == "click") Click(words[1]);
            }
            if (lines.IsCompleted && endAt == double.MaxValue) endAt = now + tail;
            Thread.Sleep(20);
        }
    }

    static void Screen()
    {
        foreach (var panel in TMonoSingleton<UIMgr>.S.openPanels)
        {
            var type = PANEL_IDS.FirstOrDefault(t => Enum.IsDefined(t, panel.uiID));
            Console.WriteLine("== {0} ({1})", type == null ? panel.uiID.ToString() : Enum.GetName(type, panel.uiID),
                string.Join(", ", (panel.openArgs ?? new object[0]).Select(a => a?.ToString())));
            foreach (var text in panel.GetComponentsInChildren<Text>().Where(t => t.text.Length > 0))
                Console.WriteLine("   {0}: {1}", text.name, text.text);
        }
    }

    static void Click(string name)
    {
        // Unlike a click in Unity, which reaches the button under the pointer, this finds buttons
        // by object name across all open panels and invokes onClick directly. With several
        // matches, the last in panel and child order wins.
        var button = TMonoSingleton<UIMgr>.S.openPanels.SelectMany(p => p.GetComponentsInChildren<Button>())
            .LastOrDefault(b => b.name == name && b.enabled && b.interactable);
        if (button == null) Console.WriteLine("no active button " + name);
        else button.onClick.Invoke();
    }
}
