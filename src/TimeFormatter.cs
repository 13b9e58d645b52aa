/*
 * Turns second counts into display strings. FormatTime and FormatFlyTime mark each unit with -1
 * when it should not show, keep at most two units, and drop trailing zero units. They then append
 * unit names looked up through LanguageManager, with TimeUnitType choosing the key set. The
 * remaining methods produce fixed numeric text such as 01:02:06 without lookups, and
 * DateTimeStrToSeconds parses a date string into seconds since TimeManager.UNIX_START.
 */
using UnityEngine;
using System;

public static class TimeFormatter
{
    /// <summary>
    /// t1 appends the unit text directly after the number, using TIME_UNIT or TIME_UNIT_H. t2 puts
    /// a space before it and uses the second key array.
    /// </summary>
    public enum TimeUnitType
    {
        t1 ,
        t2 ,
    }

    private static string[] TIME_UNIT = { "d", "h", "m", "s" };
    private static string[] TIME_UNIT2 = { "DAY", "H", "MIN", "SEC" };
    public static string FormatFlyTime(double _totalSeconds,TimeUnitType tType = TimeUnitType.t1)
    {
        // The fraction is cut off and negative input clamps to 0. A -1 in timeVals means that unit
        // is not shown.
        var totalSecondsInt = (int)_totalSeconds ;

        if (totalSecondsInt < 0)
        {
            totalSecondsInt = 0;
        }
        var result = string.Empty;

        int[] timeVals = { -1, -1, -1};

        if (totalSecondsInt >= 60 * 60)
        {
            // Hours are not wrapped at 24, so 90000 seconds gives 25 hours.
            timeVals[0] = totalSecondsInt / (60 * 60);
        }

        if (totalSecondsInt >= 60)
        {
            timeVals[1] = totalSecondsInt / 60 % 60;
        }

        timeVals[2] = totalSecondsInt % 60;

        // Once hours show, seconds are dropped, and then trailing zero units are cleared. For
        // example, 3725 gives 1, 2, 5, then 1, 2, -1, printed as 1 hour and 2 minutes; 3600 ends
        // as just the hour.
        if (timeVals[0] > 0)
        {
            timeVals[2] = -1;
        }

        for (int i = 2; i >= 0; i--)
        {
            if (timeVals[i] <= 0)
            {
                timeVals[i] = -1;
            }
            else
            {
                break;
            }
        }
        for (int i = 0; i < timeVals.Length; i++)
        {
            if (timeVals[i] >= 0)
            {
                if (tType == TimeUnitType.t1)
                    result += timeVals[i] + LanguageManager.inst.GetValue(TIME_UNIT_H[i]);
                else
                    result += timeVals[i] + " " + LanguageManager.inst.GetValue(TIME_UNIT_H2[i]);
                result += " ";
            }
        }

        // This zero fallback runs only when every unit was cleared, which happens for input under
        // one second. It puts a space after 0 even for t1.
        if (string.IsNullOrEmpty(result))
        {
            if (tType == TimeUnitType.t1)
                result = "0 " + LanguageManager.inst.GetValue(TIME_UNIT_H[TIME_UNIT_H.Length - 1]);
            else
                result = "0 " + LanguageManager.inst.GetValue(TIME_UNIT_H2[TIME_UNIT_H2.Length - 1]);
        }

        return result.TrimEnd();
    }

    public static string FormatTime(double _totalSeconds, TimeUnitType tType = TimeUnitType.t1)
    {
        var totalSecondsInt = (int)_totalSeconds;

        if (totalSecondsInt < 0)
        {
            totalSecondsInt = 0;
        }
        var result = string.Empty;

        int[] timeVals = { -1, -1, -1, -1 };
        if (totalSecondsInt >= 60 * 60 * 24)
        {
            timeVals[0] = totalSecondsInt / (60 * 60 * 24);
        }

        if (totalSecondsInt >= 60 * 60)
        {
            timeVals[1] = totalSecondsInt / (60 * 60) % 24;
        }

        if (totalSecondsInt >= 60)
        {
            timeVals[2] = totalSecondsInt / 60 % 60;
        }

        timeVals[3] = totalSecondsInt % 60;

        // Days hide minutes and seconds, and any hours or minutes hide seconds. For example, 90061
        // seconds is 1 day, 1 hour, 1 minute and 1 second, but prints only the day and the hour;
        // 125 prints only 2 minutes.
        if (timeVals[0] > 0)
        {
            timeVals[2] = -1;
            timeVals[3] = -1;
        }

        if (timeVals[1] > 0 || timeVals[2] > 0)
        {
            timeVals[3] = -1;
        }

        for (int i = 3; i >= 0; i--)
        {
            if (timeVals[i] <= 0)
            {
                timeVals[i] = -1;
            }
            else
            {
                break;
            }
        }

        for (int i = 0; i <= 3; i++)
        {
            if (timeVals[i] >= 0)
            {
                if (tType == TimeUnitType.t1)
                    result += timeVals[i] + LanguageManager.inst.GetValue(TIME_UNIT[i]);
                else
                    result += timeVals[i] + " " + LanguageManager.inst.GetValue(TIME_UNIT2[i]);
                result += " ";
            }
        }

        if (string.IsNullOrEmpty(result))
        {
            if (tType == TimeUnitType.t1)
                result = "0 " + LanguageManager.inst.GetValue(TIME_UNIT[TIME_UNIT.Length - 1]);
            else
                result = "0 " + LanguageManager.inst.GetValue(TIME_UNIT2[TIME_UNIT2.Length - 1]);
        }

        return result.TrimEnd();
    }


    /// <summary>
    /// Hour, minute and second key sets used by FormatFlyTime, index-aligned with its three
    /// timeVals slots.
    /// </summary>
    private static string[] TIME_UNIT_H = { "h", "m", "s" };
    private static string[] TIME_UNIT_H2 = { "H", "MIN", "SEC" };


    //Convert _time second to HH:mm:ss
    public static string ConvertToTime(float _time)
    {
        // Rounds up to whole seconds and leaves hours unbounded, e.g. 3725.2 becomes 3726 and
        // prints 01:02:06.
        var totalSecondsInt = Mathf.CeilToInt(_time);
        var s = totalSecondsInt % 60;
        var m = totalSecondsInt / 60;
        var h = m / 60;
        if (h >= 1)
            m %= 60;
        return $"{h:D2}:{m:D2}:{s:D2}";
    }

    //Ignore Hours
    public static string ConvertToTimeIgnoreHours(float _time)
    {
        // Uses the same rounding, but the hour part is discarded, so 3725.2 prints 02:06. Under an
        // hour, the minute count is already below 60.
        var totalSecondsInt = Mathf.CeilToInt(_time);
        var s = totalSecondsInt % 60;
        var m = totalSecondsInt / 60;
        var h = m / 60;
        if (h >= 1)
            m %= 60;
        return $"{m:D2}:{s:D2}";

    }


    public static string SecondToMinSecFormate(float timer, bool ingoreFirstZero = false)
    {
        // Rounds down, and minutes are not wrapped into hours. For example, 125.7 gives 02:05, or
        // 2:05 when the first zero is dropped, and 3725 gives 62:05.
        int min = Mathf.FloorToInt(timer / 60);
        int sec = Mathf.FloorToInt(timer - min * 60);
        if (ingoreFirstZero)
        {
            return string.Format("{0:0}:{1:00}", min, sec);
        }
        else
        {
            return string.Format("{0:00}:{1:00}", min, sec);
        }
    }
    //转化为分钟
    public static int SecToMin(float seconds)
    {
        int min = Mathf.FloorToInt(seconds / 60f);
        return min;
    }

    public static double DateTimeStrToSeconds(string dateTimeStr)
    {
        // Convert.ToDateTime parses with the current culture and throws FormatException on text it
        // cannot read. The result is the time since TimeManager.UNIX_START, in seconds.
        DateTime dt = Convert.ToDateTime(dateTimeStr);
        return (dt - TimeManager.UNIX_START).TotalSeconds;
    }

}
