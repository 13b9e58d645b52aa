/*
 * Keeps the current season's start and end strings taken from a dictionary, their Unix timestamps,
 * and display titles for the current and previous seasons. LoadRecord must run before the title
 * properties, which read startAt.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 赛季记录
/// </summary>
public class SeasonRecordMgr : Singleton<SeasonRecordMgr>
{
    public String startAt;
    public String endAt;

    public float startAtUnixTime = 0;
    public float endAtUnixTime = 0;

    public void LoadRecord(object obj)
    {
        Dictionary<string, object> data = obj as Dictionary<string, object>;

        startAt = data["startAt"].ToString();
        endAt = data["endAt"].ToString();

        // Each parsed time is shifted back by PRCZoomOffsetSeconds before conversion, and the
        // result is stored as a float.
        startAtUnixTime = TimeManager.GetUnixTimeStamp(DateTime.Parse(startAt).AddSeconds(-TimeManager.PRCZoomOffsetSeconds));
        endAtUnixTime = TimeManager.GetUnixTimeStamp(DateTime.Parse(endAt).AddSeconds(-TimeManager.PRCZoomOffsetSeconds));
    }

    public String SeasonTitle
    {
        get
        {
            return UIDataUtils.GetSeasonTime(startAt);
        }
    }

    public String LastSeasonTitle
    {
        get
        {
            String lastStartAt = GetLastStartAt(startAt);
            return UIDataUtils.GetSeasonTime(lastStartAt);
        }
    }

    /// <summary>
    /// Reads year, month and day at fixed offsets of a "yyyy-MM-dd" prefix. Day 16 maps to the 1st
    /// of the same month. Any other day maps to the 16th of the previous month, so Y-01-01 gives
    /// (Y-1)-12-16.
    /// </summary>
    public string GetLastStartAt(string current)
    {
        string sYear = current.Substring(0, 4);
        string sMonth = current.Substring(5, 2);

        int iYear = Convert.ToInt32(sYear);
        int iMonth = Convert.ToInt32(sMonth);

        int iDay = Convert.ToInt32(current.Substring(8, 2));
        string sDay = "01";
        string sm = sMonth;
        string ym = sYear;
        if (iDay == 16)
        {
            sDay = "01";
            sm = sMonth;
            ym = sYear;
        }
        else
        {
            sDay = "16";
            if (iMonth == 1)
            {
                sm = "12";
                ym = (iYear - 1).ToString();
            }
            else
            {
                int month = iMonth - 1;
                // Single-digit months get a leading zero to keep the two-digit form, so month 9
                // becomes "09".
                if (month >= 10)
                {
                    sm = month.ToString();
                }
                else
                {
                    sm = "0" + month;
                }
                ym = sYear;
            }
        }
        return ym + "-" + sm + "-" + sDay;
    }
}
