/*
 * Turns server dictionaries into team records. A Team is built from one dictionary, and UpdateTeam
 * can be called again with later dictionaries. Most fields change only when their key is present,
 * so a partial dictionary acts as a patch, while the member map, pending requests and blocked list
 * are rebuilt whole whenever their keys appear. Each member entry goes to the TeamMember
 * constructor, which reads its fields the same way and derives level and season standing from
 * other data managers. PendingData and BattleData are plain holders with no logic here.
 */
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// One member as sent by the server; every field keeps its initializer when its key is absent or
/// the dictionary is null.
/// </summary>
public class TeamMember
{
    public int id;
	public string UserAlias = null;
	public int Exp = 0;
	public int Level = 0;
	public int VSPoint = 0;
    public bool InSeason = false;
	public TeamTitleEnum TeamTitle = TeamTitleEnum.NormalMember;
	public int Reward = 0;
    public double joinTeamTime = 0;
    /// <summary>
    /// id comes from the caller rather than from dict, because in the keyed form of TeamMembers it
    /// is the map key. Numbers are read through ToString then int.Parse, so they may arrive as
    /// strings or as boxed numbers, but a value that is not an integer string throws
    /// FormatException.
    /// </summary>
    public TeamMember(int id, Dictionary<string, object> dict)
    {
        this.id = id;
        if (dict != null)
        {
            if (dict.ContainsKey("UserAlias"))
            {
                UserAlias = dict["UserAlias"].ToString();
            }
            if (dict.ContainsKey("Exp"))
            {
                Exp = int.Parse(dict["Exp"].ToString());
                // Level is derived from Exp rather than sent, so it is set only when Exp is
                // present.
                Level = DataMgrSingleton<ExpDataMgr>.Inst.GetLevel(Exp);
            }
            if (dict.ContainsKey("MedalRecord"))
            {
                // MedalRecord is itself a JSON string and only its cur entry is used; if cur is
                // missing, VSPoint and InSeason keep their defaults.
                var srdict = Json.Deserialize(dict["MedalRecord"].ToString()) as Dictionary<string, object>;
                if (srdict != null && srdict.ContainsKey("cur"))
                {
                    var record = MedalRecordMgr.ParseSeason(srdict["cur"] as Dictionary<string, object>);
                    
                    if(record != null)
                    {
                        VSPoint = record.T;
                        // A record counts for the current season only when its start matches the
                        // season start held by SeasonRecordMgr; points from an older season still
                        // land in VSPoint, but InSeason is false.
                        if(record.startAt == Singleton<SeasonRecordMgr>.inst.startAt)
                        {
                            InSeason = true;
                        }
                        else
                        {
                            InSeason = false;
                        }
                    }
                    else
                    {
                        VSPoint = 0;
                        InSeason = false;
                    }
                }
            }
            if (dict.ContainsKey("TeamEtc"))
            {
                var etc = Json.Deserialize(dict["TeamEtc"].ToString()) as Dictionary<string, object>;
                if(etc != null)
                {
                    // jt falls back to 0 when it is missing from TeamEtc.
                    joinTeamTime = DataUtil.TryGetDouble(etc, "jt", 0d);
                }
            }
            if (dict.ContainsKey("T"))
            {
                // T is cast straight to TeamTitleEnum, so a number with no matching enum member is
                // kept as is without error.
                TeamTitle = (TeamTitleEnum)(int.Parse(dict["T"].ToString()));
            }
            if (dict.ContainsKey("R"))
            {
                Reward = int.Parse(dict["R"].ToString());
            }
        }
	}
}

public class PendingData
{
    public int id;
    public int medal;
    public long time;
    public string name;
    public string avatar;
}

public class BattleData
{
    public string id;
    public string name;
    public string avatar;
    public int title;
    public string serverId;
    public string roomName;
    public string gameVersion;
    public string currentPlane;
    public string gameMode;
    public string battleMsg;
    public string battleId;
    
    public long sentTime;
}

public class Team
{
    /// <summary>
    /// The last dictionary passed to UpdateTeam, kept only for ToString.
    /// </summary>
    private Dictionary<string, object> dict;

    public int id;
    public string TeamName;
    public string TeamTag;
    public string TeamAvatar;
    public TeamTypeEnum TeamType;
    public int TeamRequire;
    public int TeamCount;
    public int TeamPoint;
    public string TeamDesc;
    public Dictionary<int, TeamMember> TeamMembers;
    public int TeamMemberCount;
    public Dictionary<int, PendingData> PendingList;
    public Dictionary<int, double> BlackList;

    public TeamStatusEnum Status;
    public string TeamConvId;
    public int SeasonRank;

    public long UpdateTime;
    public ServerRegion region;
    
    /// <summary>
    /// True only when the counts are exactly equal; a member count above capacity reports false.
    /// </summary>
    public bool IsFull 
    {
        get
        {
            return TeamMemberCount == TeamCount;
        }
    }
    public Team(Dictionary<string, object> dict, long updateTime)
    {
        UpdateTeam(dict, updateTime);
    }

    /// <summary>
    /// Fields are assigned one by one, so an exception from int.Parse or a duplicate Add leaves the
    /// team partly updated.
    /// </summary>
    public void UpdateTeam(Dictionary<string, object> dict, long updateTime)
    {
        UpdateTime = updateTime;
        if (dict.ContainsKey("id"))
        {
            id = int.Parse(dict["id"].ToString());
        }
        if (dict.ContainsKey("TeamName"))
        {
            TeamName = dict["TeamName"].ToString();
        }
        if (dict.ContainsKey("TeamTag"))
        {
            TeamTag = dict["TeamTag"].ToString();
        }
        if (dict.ContainsKey("TeamAvatar"))
        {
            TeamAvatar = dict["TeamAvatar"].ToString();
        }
        if (dict.ContainsKey("TeamType"))
        {
            TeamType = (TeamTypeEnum)(int.Parse(dict["TeamType"].ToString()));
        }
        if (dict.ContainsKey("TeamPoint"))
        {
            TeamPoint = int.Parse(dict["TeamPoint"].ToString());
        }
        if (dict.ContainsKey("TeamRequire"))
        {
            TeamRequire = int.Parse(dict["TeamRequire"].ToString());
        }
        if (dict.ContainsKey("TeamCount"))
        {
            TeamCount = int.Parse(dict["TeamCount"].ToString());
        }
        if (dict.ContainsKey("TeamMemberCount"))
        {
            TeamMemberCount = int.Parse(dict["TeamMemberCount"].ToString());
        }
        if (dict.ContainsKey("TeamDesc"))
        {
            TeamDesc = dict["TeamDesc"].ToString();
        }
        if (dict.ContainsKey("BlackList"))
        {
            // The blocked list is replaced, not merged, so ids the server drops disappear; a value
            // that is not a JSON object gives an empty list.
            BlackList = new Dictionary<int, double>();
            var BlackListDict = Json.Deserialize(dict["BlackList"].ToString()) as Dictionary<string, object>;
            if (BlackListDict != null)
            {
                foreach (var data in BlackListDict)
                {
                    BlackList.Add(int.Parse(data.Key), double.Parse(data.Value.ToString()));
                }
            }
        }
        if (dict.ContainsKey("PendingList"))
        {
            PendingList = new Dictionary<int, PendingData>();
            var PendingListDict = Json.Deserialize(dict["PendingList"].ToString()) as Dictionary<string, object>;
            if (PendingListDict != null)
            {
                foreach (var data in PendingListDict)
                {
                    // Each pending entry must hold name, time, medal and avatar, or the indexer
                    // throws KeyNotFoundException; entries that are not objects are skipped.
                    var key = int.Parse(data.Key);
                    var value = data.Value as Dictionary<string, object>;
                    if(value != null)
                    {
                        var pending = new PendingData();
                        pending.id = key;
                        pending.name = value["name"].ToString();
                        pending.time = long.Parse(value["time"].ToString());
                        pending.medal = int.Parse(value["medal"].ToString());
                        pending.avatar = value["avatar"].ToString();
                        PendingList.Add(key, pending);
                    }
                }
            }
        }
        if (dict.ContainsKey("TeamMembers"))
        {
            // TeamMembers may come as an array of member objects that each carry their own id, or
            // as an object keyed by id; the array form is tried first.
            var TeamMemberList = dict["TeamMembers"] as List<object>;
            if(TeamMemberList != null)
            {
                TeamMembers = new Dictionary<int, TeamMember>(TeamMemberList.Count);
                for (int i = 0; i < TeamMemberList.Count; ++i)
                {
                    var member = TeamMemberList[i] as Dictionary<string, object>;
                    if (member != null)
                    {
                        var memberId = int.Parse(member["id"].ToString());
                        // Add throws if two array entries share an id.
                        TeamMembers.Add(memberId, new TeamMember(memberId, member));
                    }
                }
            }
            else
            {
                var TeamMemberListDict = dict["TeamMembers"] as Dictionary<string, object>;
                if (TeamMemberListDict != null)
                {
                    TeamMembers = new Dictionary<int, TeamMember>(TeamMemberListDict.Count);
                    foreach (var data in TeamMemberListDict)
                    {
                        var memberId = int.Parse(data.Key);
                        // A value that is not an object reaches TeamMember as null and yields a
                        // member with default fields.
                        TeamMembers.Add(memberId, new TeamMember(memberId, data.Value as Dictionary<string, object>));
                    }
                }
                else
                {
                    // Any other shape leaves an empty member map rather than null.
                    TeamMembers = new Dictionary<int, TeamMember>();
                }
            }
            
            
        }
        if (dict.ContainsKey("SeasonRank"))
        {
            SeasonRank = int.Parse(dict["SeasonRank"].ToString());
        }
        if (dict.ContainsKey("Status"))
        {
            Status = (TeamStatusEnum)(int.Parse(dict["Status"].ToString()));
        }
        // Unlike the other fields, region falls back to China whenever the key is missing, so a
        // partial update without it resets the region.
        if (dict.ContainsKey("region"))
        {
            region = (ServerRegion)(int.Parse(dict["region"].ToString()));
        }
        else
        {
            region = ServerRegion.China;
        }
        if (dict.ContainsKey("ConvId"))
        {
            // A present but null ConvId clears the conversation id; an absent key keeps the old
            // one.
            if (dict["ConvId"] != null)
            {
                TeamConvId = dict["ConvId"].ToString();
            }
            else
            {
                TeamConvId = null;
            }
        }
        // Stored only after every field above has parsed.
        this.dict = dict;
    }

    /// <summary>
    /// Hashes by team id alone.
    /// </summary>
    public override int GetHashCode()
    {
        return id;
    }

    /// <summary>
    /// Serializes only the most recent update dictionary, so after a partial update the output does
    /// not describe the whole team.
    /// </summary>
    public override string ToString()
    {
        return Json.Serialize(dict);
    }
}
