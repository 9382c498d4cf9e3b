/*
 * Schedules actions for later frames. ExecuteAfter records each action with its due unscaled time
 * and the frame it was queued in, and one persistent runner object, made on first use, checks them
 * on every Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Runs an action on a later frame once the delay (unscaled seconds) has passed; never inside the call.
public static class DelayExecute
{
    static DelayExecuteRunner runner;

    public static void ExecuteAfter(Action action, float seconds)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("DelayExecute");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<DelayExecuteRunner>();
        }
        runner.pending.Add(new DelayExecuteRunner.Pending { action = action, due = Time.unscaledTime + seconds, frame = Time.frameCount });
    }
}

public class DelayExecuteRunner : MonoBehaviour
{
    public class Pending
    {
        public Action action;
        public float due;
        public int frame;
    }

    public List<Pending> pending = new List<Pending>();

    void Update()
    {
        foreach (Pending p in pending.ToArray())
        {
            // Because a later frame is required, even a zero delay waits one frame; e.g. queued at
            // frame 10 at time 5.0 with 2 s, it runs on the first frame after 10 with time at
            // least 7.0. Looping over a copy lets actions queue new ones.
            if (Time.frameCount > p.frame && Time.unscaledTime >= p.due)
            {
                pending.Remove(p);
                p.action();
            }
        }
    }
}
