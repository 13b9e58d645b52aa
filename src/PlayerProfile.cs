/*
 * Holds another player's profile as shown on the profile page. Several write-only properties take
 * JSON strings and store only derived values: battle statistics, the number of owned planes, and
 * season and general medal records. Setting Exp also recomputes Level and ExpProgress.
 * PlayerProfilePool fills the public properties by reflection from server data, so the plain
 * fields here get values only through those setters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;

public class PlayerProfile
{
    public System.String BestSeasonTime = System.String.Empty;
    public System.String LastSeasonTime = System.String.Empty;

    int exp;

    public int Level;
    public int RankLevel;

    public float TotalTime;
    public float PVP1TotalTime; public int PVP1Count, PVP1WinCount;
    public float PVP2TotalTime; public int PVP2Count, PVP2WinCount;

    public int OwnedPlaneCount;

    public bool IsGeneralMedalOpen;
    public double UpdateTime;

    public int CurrentSeasonMedal;
    public int CurrentSeasonMaxMedal;
    public int GeneralMedal;
    public int BestSeasonMedal;
    public int BestSeasonRank;
    public int LastSeasonMedal;
    public int LastSeasonRank;

    public int id { get; set; }

    public string UserAlias { get; set; }

    public string UserAvatar { get; set; }

    /// <summary>
    /// 头像上方有，可显示玩家与服务器关系的tag 
    /// </summary>
    public string PlayerTag { get; set; }

    public int Exp
    {
        get { return exp; }
        set
        {
            exp = value;
            // Level and ExpProgress come from the experience value, so assigning Exp keeps all
            // three in step; writing Level directly leaves them out of step.
            Level = DataMgrSingleton<ExpDataMgr>.Inst.GetLevel(value);
            ExpProgress = DataMgrSingleton<ExpDataMgr>.Inst.CalcLevelProgress(value);
        }
    }

    public float ExpProgress { get; private set; }

    public string BattleRecord
    {
        set
        {
            // Input that isn't a JSON object is ignored and keeps the previous statistics; keys
            // that are missing become 0.
            var jsonDict = MiniJSON.Json.Deserialize(value) as Dictionary<string, object>;
            if (jsonDict != null)
            {
                TotalTime = DataUtil.TryGetFloat(jsonDict, "TotalTime", 0);

                PVP1Count = DataUtil.TryGetInt(jsonDict, "PVP1Count", 0);
                PVP1WinCount = DataUtil.TryGetInt(jsonDict, "PVP1WinCount", 0);
                PVP1TotalTime = DataUtil.TryGetFloat(jsonDict, "PVP1TotalTime", 0);
                PVP2Count = DataUtil.TryGetInt(jsonDict, "PVP2Count", 0);
                PVP2WinCount = DataUtil.TryGetInt(jsonDict, "PVP2WinCount", 0);
                PVP2TotalTime = DataUtil.TryGetFloat(jsonDict, "PVP2TotalTime", 0);
            }
        }
    }

    public string OwnerPlanes
    {
        set
        {
            var jsonArray = MiniJSON.Json.Deserialize(value) as List<object>;
            if(jsonArray != null)
            {
                // Only the number of planes is kept, not the planes themselves.
                OwnedPlaneCount = jsonArray.Count;
            }
        }
    }

    public string MedalRecord
    {
        set
        {
            var jsonDict = MiniJSON.Json.Deserialize(value) as Dictionary<string, object>;
            if (jsonDict != null)
            {
                if (jsonDict.ContainsKey("cur"))
                {
                    SeasonRecord current = MedalRecordMgr.ParseSeason(jsonDict["cur"] as Dictionary<string, object>);
                    // The current record counts only if it belongs to the season that
                    // SeasonRecordMgr currently holds; otherwise the rank is reset to 0 but the
                    // stored current medal values stay as they were.
                    if (current != null && current.startAt == Singleton<SeasonRecordMgr>.inst.startAt)
                    {
                        CurrentSeasonMedal = current.T;
                        CurrentSeasonMaxMedal = current.max;
                        // When "cur" is missing, this branch is skipped and RankLevel keeps its
                        // earlier value.
                        RankLevel = DataMgrSingleton<RankDataMgr>.Inst.GetRank(current.T);
                    }
                    else
                    {
                        RankLevel = 0;
                    }
                }

                if (jsonDict.ContainsKey("best"))
                {
                    SeasonRecord best = MedalRecordMgr.ParseSeason(jsonDict["best"] as Dictionary<string, object>);
                    // An unparsable best or last record leaves the earlier values in place.
                    if (best != null)
                    {
                        BestSeasonMedal = best.T;
                        BestSeasonRank = best.rank;
                        BestSeasonTime = best.startAt;
                    }
                }

                if (jsonDict.ContainsKey("last"))
                {
                    SeasonRecord last = MedalRecordMgr.ParseSeason(jsonDict["last"] as Dictionary<string, object>);
                    if (last != null)
                    {
                        LastSeasonMedal = last.T;
                        LastSeasonRank = last.rank;
                        LastSeasonTime = last.startAt;
                    }
                }

                if (jsonDict.ContainsKey("open"))
                {
                    // Only the integer 1 opens the general medal; a value that isn't an integer
                    // makes int.Parse throw a FormatException.
                    IsGeneralMedalOpen = int.Parse(jsonDict["open"].ToString()) == 1;
                }
                else
                {
                    IsGeneralMedalOpen = false;
                }

                if (jsonDict.ContainsKey("medal"))
                {
                    GeneralMedal = int.Parse(jsonDict["medal"].ToString());
                }
                else
                {
                    GeneralMedal = 0;
                }
            }
        }
    }

    public int TeamId { get; set; }

    public string TeamAvatar { get; set; }
    public string TeamName { get; set; }
}
