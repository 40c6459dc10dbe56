using System;

public class Static_Utlas
{
    /// <summary>
    /// Seconds since 1970-01-01 UTC, as local time.
    /// </summary>
    public static DateTime TimeSpanToDateTime(long time)
    {
        return DateTimeOffset.FromUnixTimeSeconds(time).LocalDateTime;
    }

    public static bool IsSameDay(DateTime time1, DateTime time2)
    {
        return time1.Date == time2.Date;
    }
}
