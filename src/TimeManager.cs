/*
 * Keeps the server clock as an offset added to the local UTC clock, so after one sync it advances
 * with local time. Derived properties express that clock in milliseconds, as a DateTime, and as
 * UTC+8 wall time. Day boundaries, the week's Monday and the seconds left until midnight are all
 * computed from the UTC+8 time. ServerStartTime_MS is captured at Init and again each time
 * ServerTime is set.
 */
using System;

// 时间: 服务器时间 (未设置时即本机时钟) 及服务器时区 (北京时间) 的日期、周计算
public class TimeManager : MonoBehaviourSingleton<TimeManager>
{
    public static readonly DateTime UNIX_START = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    public const int PRCZoomOffsetSeconds = 8 * 3600;

    double offset;

    public override void Init()
    {
        DontDestroyOnLoad(gameObject);
        ServerStartTime_MS = ServerTime_MS;
    }

    // 登录时的服务器时间 (毫秒)
    public long ServerStartTime_MS { get; private set; }

    // 服务器时间 (Unix 秒); 服务器设置后按本机时钟走
    public double ServerTime
    {
        get { return (DateTime.UtcNow - UNIX_START).TotalSeconds + offset; }
        set
        {
            // The offset is server seconds minus local seconds at this moment. For example, server
            // 1000 against local 990 gives +10, and every later read returns local time plus 10.
            offset = value - (DateTime.UtcNow - UNIX_START).TotalSeconds;
            ServerStartTime_MS = ServerTime_MS;
        }
    }

    public long ServerTime_MS { get { return (long)(ServerTime * 1000); } }
    /// <summary>
    /// Adds eight hours so the resulting DateTime reads as UTC+8 wall time, even though its Kind
    /// stays Utc.
    /// </summary>
    public double ServerTimeAtServerTimeZoom { get { return ServerTime + PRCZoomOffsetSeconds; } }
    public double ServerTimeZoomNow { get { return ServerTimeAtServerTimeZoom; } }
    public DateTime Now { get { return UNIX_START.AddSeconds(ServerTime); } }
    public DateTime ZoomNow { get { return UNIX_START.AddSeconds(ServerTimeAtServerTimeZoom); } }
    public DateTime ServerDateTimeAtServerTimeZoom { get { return ZoomNow; } }
    public DateTime ClientTrustyNowTime { get { return ZoomNow; } }
    public DateTime WeekFirstDay { get { return GetWeekFirstDay(ZoomNow); } }
    public DateTime ClientWeekFirstDay { get { return WeekFirstDay; } }
    /// <summary>
    /// Counts down to midnight of the UTC+8 date, not the local date.
    /// </summary>
    public double SecondsToTomorrow { get { return (ZoomNow.Date.AddDays(1) - ZoomNow).TotalSeconds; } }

    public static long GetUnixTimeStamp(DateTime time)
    {
        return (long)(time - UNIX_START).TotalSeconds;
    }

    // 所在周的周一 0 点
    public static DateTime GetWeekFirstDay(DateTime time)
    {
        // DayOfWeek counts Sunday as 0, and (d+6)%7 gives the days since Monday: Sunday gives 6,
        // Monday 0 and Wednesday 2. Date drops the time of day.
        return time.Date.AddDays(-(((int)time.DayOfWeek + 6) % 7));
    }

    public static bool IsSameDay(DateTime a, DateTime b)
    {
        return a.Date == b.Date;
    }

    // 两个 Unix 时间在服务器时区是否同一天
    public static bool IsSameDay(double a, double b)
    {
        // Shifting both stamps by eight hours puts the day boundary at UTC+8 midnight.
        return IsSameDay(UNIX_START.AddSeconds(a + PRCZoomOffsetSeconds), UNIX_START.AddSeconds(b + PRCZoomOffsetSeconds));
    }

    public static int CalcTotalSeconds(int days, int hours, int minutes)
    {
        // For example, 1 day, 2 hours and 3 minutes give ((24+2)*60+3)*60 = 93780 seconds.
        return ((days * 24 + hours) * 60 + minutes) * 60;
    }
}
