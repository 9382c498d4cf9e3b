using System;
using UnityEngine;

// A periodic trigger on unscaled time: IsTriggered reads true once per period.
[Serializable]
public class Every
{
    public float seconds;
    float next;
    bool forced;

    public Every(float seconds)
    {
        this.seconds = seconds;
        next = Time.unscaledTime + seconds;
    }

    // Setting it true makes the next read true.
    public bool IsTriggered
    {
        get
        {
            if (!forced && Time.unscaledTime < next) return false;
            forced = false;
            next = Time.unscaledTime + seconds;
            return true;
        }
        set { forced = value; }
    }
}
