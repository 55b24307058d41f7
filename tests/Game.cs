/*
 * Tests share the static engine, prefs and console, which is why parallel test runs are off. Start
 * resets the engine and opens the prefs (held in memory when the path is null), then runs the
 * before hook ahead of console capture. It then builds the scene and runs 0.3 s, and Count and
 * Since read the captured output.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    public static StringWriter log;

    public static void Start(Action before = null, string prefs = null)
    {
        Engine.Reset();
        PlayerPrefs.Open(prefs);
        before?.Invoke();
        log = new StringWriter();
        Console.SetOut(log);
        Scene.Build();
        Engine.Run(0.3f);
    }

    public static void Click(string path)
    {
        Assert.True(Scene.Click(path), "no button " + path);
        Engine.Step();
    }

    public static int Count(string line)
    {
        return log.ToString().Split('\n').Count(l => l.Contains(line));
    }

    public static string Since(Action act)
    {
        int n = log.ToString().Length;
        act();
        return log.ToString().Substring(n);
    }
}
