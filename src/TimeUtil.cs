using System;

public class TimeUtil
{
    /// <summary>
    /// Seconds since 1970-01-01 UTC.
    /// </summary>
    public static long GetTimeStamp()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// Seconds as minutes and seconds, e.g. 150 gives "02:30".
    /// </summary>
    public static string GetSecondStr(long second)
    {
        return (second / 60).ToString("00") + ":" + (second % 60).ToString("00");
    }
}
