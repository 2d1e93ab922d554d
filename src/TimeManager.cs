using System;

public class TimeManager
{
    /// <summary>
    /// Local time, as the daily bonus compares it with DateTime.Now text.
    /// </summary>
    public static DateTime GetCurrentDateTime()
    {
        return DateTime.Now;
    }

    /// <summary>
    /// Now plus the seconds; negative is the past.
    /// </summary>
    public static DateTime GetTargetDateTime(int seconds)
    {
        return GetCurrentDateTime().AddSeconds(seconds);
    }
}
