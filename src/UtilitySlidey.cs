using System;

public static class UtilitySlidey
{
    // "mm:ss"; a negative span shows as zero.
    public static string ConvertTimeSpanToMinuteSecondsWithoutText(TimeSpan span)
    {
        if (span < TimeSpan.Zero) span = TimeSpan.Zero;
        return string.Format("{0:00}:{1:00}", (int)span.TotalMinutes, span.Seconds);
    }

    // e.g. "9 min 05 s"; a negative span shows as zero.
    public static string ConvertTimeSpanToMinuteSeconds(TimeSpan span)
    {
        if (span < TimeSpan.Zero) span = TimeSpan.Zero;
        return string.Format("{0} min {1:00} s", (int)span.TotalMinutes, span.Seconds);
    }
}
