/*
 * Runs delayed and repeating callbacks from a timer list that only advances when something calls
 * Update each frame. One-shot timers are removed before their action runs, and repeating ones are
 * rescheduled. UTimer adds one-shots to the shared instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Scheduler
{
    public static Scheduler Instance = new Scheduler();

    class Timer
    {
        public float time;
        public float start;
        public bool repeat;
        public Action action;
    }

    List<Timer> timers = new List<Timer>();

    public void Update()
    {
        // Loops over a copy so actions can add or remove timers; Contains skips any timer removed
        // earlier in this pass.
        foreach (Timer timer in timers.ToArray())
        {
            if (!timers.Contains(timer))
                continue;
            if (Time.time - timer.start < timer.time)
                continue;
            if (timer.repeat)
                timer.start += timer.time;
            else
                timers.Remove(timer);
            timer.action();
        }
    }

    public void AddTimer(float seconds, bool repeat, Action action)
    {
        timers.Add(new Timer { time = seconds, start = Time.time, repeat = repeat, action = action });
    }

    public void RemoveTimer(Action action)
    {
        timers.RemoveAll(t => t.action == action);
    }
}

public static class UTimer
{
    public static void AddTimer(float seconds, Action action)
    {
        Scheduler.Instance.AddTimer(seconds, false, action);
    }
}
