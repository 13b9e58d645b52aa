/*
 * Keeps the player's league medal record. LoadRecord parses a JSON object into best, last and
 * current SeasonRecord values plus a general medal count and open flag. It then compares the
 * current season's startAt with SeasonRecordMgr to set the profile's IsInLeague, resetting season
 * flags when a league member is found outside the running season. Getters read these records and
 * return 0 or an empty string when a record is absent. UpdateMedal changes one category's medals
 * in the current season and recomputes its total through MedalCfgMgr.
 */
using MiniJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One season's medal data as built by ParseSeason; T holds the total that UpdateMedal recomputes,
/// and startAt identifies the season for IsInSeason.
/// </summary>
public class SeasonRecord
{
    public int T;
    public int max;
    public string startAt;
    public int rank;
    /// <summary>
    /// Each category starts at 100, and ParseSeason keeps that value for any category key missing
    /// from the JSON.
    /// </summary>
    public Dictionary<string, int> categoryMedals = new Dictionary<string, int>(){
            {"C", 100},
            {"B", 100},
            {"A", 100},
            {"S", 100}
        };
}

public class MedalRecordMgr : Singleton<MedalRecordMgr>
{
    private SeasonRecord bestSeason;
    private SeasonRecord currentSeason;
    private SeasonRecord lastSeason;
    /// <summary>
    /// Total read from the "medal" key; stays 0 until a record containing it is loaded.
    /// </summary>
    private int generalMedal;
    private bool openGeneralMedal;

    public void LoadRecord(string jsonRecord)
    {
        // Text that is not a JSON object yields null, and then every record and flag keeps its
        // previous value.
        Dictionary<string, object> medalInfo = Json.Deserialize(jsonRecord) as Dictionary<string, object>;

        if (medalInfo != null)
        {
            if (medalInfo.ContainsKey("best"))
            {
                // A key whose value is not an object leaves that record null, because ParseSeason
                // returns null for a null dictionary.
                bestSeason = ParseSeason(medalInfo["best"] as Dictionary<string, object>);
            }
            if (medalInfo.ContainsKey("last"))
            {
                lastSeason = ParseSeason(medalInfo["last"] as Dictionary<string, object>);
            }
            if (medalInfo.ContainsKey("cur"))
            {
                currentSeason = ParseSeason(medalInfo["cur"] as Dictionary<string, object>);
            }
            if (medalInfo.ContainsKey("medal"))
            {
                // Values are parsed from their string form, so a value that is not an integer
                // string throws FormatException.
                generalMedal = Int32.Parse(medalInfo["medal"].ToString());
            }
            if (medalInfo.ContainsKey("open"))
            {
                openGeneralMedal = (Int32.Parse(medalInfo["open"].ToString()) == 1) ? true : false;
            }
            else
            {
                // A missing key switches the general medal off rather than keeping an earlier
                // state.
                openGeneralMedal = false;
            }
        }

        // Runs even when parsing failed, using whatever currentSeason already holds.
        if (!IsInSeason())
        {
            // Season flags are reset only for a player who was marked as in league and whose
            // record no longer matches the running season.
            if (MonoSingleton<LocalUserProfileManager>.inst.IsInLeague)
            {
                SeasonReset();
            }
            MonoSingleton<LocalUserProfileManager>.inst.IsInLeague = false;
        }
        else
        {
            MonoSingleton<LocalUserProfileManager>.inst.IsInLeague = true;
        }
    }

    public static SeasonRecord ParseSeason(Dictionary<string, object> dict)
    {
        if (dict != null)
        {
            SeasonRecord season = new SeasonRecord();

            if (dict.ContainsKey("C"))
            {
                season.categoryMedals["C"] = int.Parse(dict["C"].ToString());
            }
            if (dict.ContainsKey("B"))
            {
                season.categoryMedals["B"] = int.Parse(dict["B"].ToString());
            }
            if (dict.ContainsKey("A"))
            {
                season.categoryMedals["A"] = int.Parse(dict["A"].ToString());
            }
            if (dict.ContainsKey("S"))
            {
                season.categoryMedals["S"] = int.Parse(dict["S"].ToString());
            }
            if (dict.ContainsKey("T"))
            {
                season.T = int.Parse(dict["T"].ToString());
            }
            if (dict.ContainsKey("max"))
            {
                season.max = int.Parse(dict["max"].ToString());
            }
            if (dict.ContainsKey("startAt"))
            {
                season.startAt = dict["startAt"].ToString();
            }
            if (dict.ContainsKey("rank"))
            {
                season.rank = int.Parse(dict["rank"].ToString());
            }
            return season;
        }
        return null;
    }

    public bool IsGeneralMedalOpen()
    {
        return openGeneralMedal;
    }

    public int GetCurrentSeasonMedal()
    {
        if (currentSeason != null)
        {
            return currentSeason.T;
        }
        return 0;
    }

    public int GetCurSeasonSubClassMedal(PlaneCategory cate)
    {
        int point;
        if (currentSeason != null)
        {
            switch (cate)
            {
                case PlaneCategory.C:
                    point = currentSeason.categoryMedals["C"];
                    break;
                case PlaneCategory.B:
                    point = currentSeason.categoryMedals["B"];
                    break;
                case PlaneCategory.A:
                    point = currentSeason.categoryMedals["A"];
                    break;
                case PlaneCategory.S:
                // S2 shares the S bucket, both here and in UpdateMedal.
                case PlaneCategory.S2:
                    point = currentSeason.categoryMedals["S"];
                    break;
                default:
                    point = 0;
                    // Any other category logs an error and reports 0.
                    MyDebug.Debug.LogError("this class " + cate.ToString() + " isnt exist!");
                    break;
            }
        }
        else
        {
            point = 0;
        }

        return point;
    }

    public int GetCurrentSeasonMaxMedal()
    {
        if (currentSeason != null)
        {
            return currentSeason.max;
        }
        return 0;
    }

    public int GetGeneralMedal()
    {
        return generalMedal;
    }

    public int GetBestSeasonMedal()
    {
        if (bestSeason != null)
        {
            return bestSeason.T;
        }
        return 0;
    }

    public int GetBestSeasonRank()
    {
        if (bestSeason != null)
        {
            return bestSeason.rank;
        }
        return 0;
    }

    public string GetBestSeasonTime()
    {
        if (bestSeason != null)
        {
            return bestSeason.startAt;
        }
        return string.Empty;
    }

    public int GetLastSeasonMedal()
    {
        if (lastSeason != null)
        {
            return lastSeason.T;
        }
        return 0;
    }

    public int GetLastSeasonRank()
    {
        if (lastSeason != null)
        {
            return lastSeason.rank;
        }
        return 0;
    }

    public string GetLastSeasonTime()
    {
        if (lastSeason != null)
        {
            return lastSeason.startAt;
        }
        return string.Empty;
    }

    public int GetMilitaryRank()
    {
        var medalNum = GetCurrentSeasonMedal();
        // Rank is looked up from the current season total, so with no current season the rank for
        // 0 medals is returned.
        return DataMgrSingleton<RankDataMgr>.Inst.GetRank(medalNum);
    }

    /// <summary>
    /// 判断当前赛季是否在正常赛季内
    /// </summary>
    public bool IsInSeason()
    {
        if (currentSeason == null)
        {
            return false;
        }

        // Season identity is plain string equality of startAt, so any difference in formatting
        // counts as a different season.
        return (currentSeason.startAt == Singleton<SeasonRecordMgr>.inst.startAt);
    }

    private void SeasonReset()
    {
        MonoSingleton<LocalUserProfileManager>.inst.GeneralMedalOpen = false;
        MonoSingleton<LocalUserProfileManager>.inst.IsSeasonReset = true;
        MonoSingleton<LocalUserProfileManager>.inst.IsEnterLeague = false;
    }

    public void UpdateMedal(PlaneCategory cate, int addPoint)
    {
        if (currentSeason != null)
        {
            if (cate == PlaneCategory.C)
            {
                currentSeason.categoryMedals["C"] += addPoint;
                // A negative addPoint removes medals and the result is clamped at zero; e.g. C at
                // 10 with addPoint -25 becomes -15, then 0.
                if (currentSeason.categoryMedals["C"] < 0)
                {
                    currentSeason.categoryMedals["C"] = 0;
                }
            }
            else if (cate == PlaneCategory.B)
            {
                currentSeason.categoryMedals["B"] += addPoint;
                if (currentSeason.categoryMedals["B"] < 0)
                {
                    currentSeason.categoryMedals["B"] = 0;
                }
            }
            else if (cate == PlaneCategory.A)
            {
                currentSeason.categoryMedals["A"] += addPoint;
                if (currentSeason.categoryMedals["A"] < 0)
                {
                    currentSeason.categoryMedals["A"] = 0;
                }
            }
            else if (cate == PlaneCategory.S || cate == PlaneCategory.S2)
            {
                currentSeason.categoryMedals["S"] += addPoint;
                if (currentSeason.categoryMedals["S"] < 0)
                {
                    currentSeason.categoryMedals["S"] = 0;
                }
            }
            // The total is recomputed even for a category with no bucket, where no medals changed.
            CalculateTotolePoint(currentSeason);
        }
    }

    private void CalculateTotolePoint(SeasonRecord record)
    {
        // T is derived from the whole record by MedalCfgMgr, so edits to categoryMedals need this
        // call before GetCurrentSeasonMedal reflects them.
        record.T = DataMgrSingleton<MedalCfgMgr>.Inst.CalculateTotolePoint(record);
    }

}
