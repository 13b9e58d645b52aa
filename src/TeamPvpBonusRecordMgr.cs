/*
 * Tracks the team PvP bonus for the local player, joining team-wide state from a team record with
 * the player's own progress from a profile record. The team loader resets and then reads the date
 * flag, status tag, bonus id, bonus costs and per-member kills. The profile loader reads the last
 * claimed bonus id, join time, day flag and daily kills. IsPlayerCanReceive chains the claim
 * checks, and RecieveBonus records the claim, grants the costs and sends a request. Daily kills
 * reset when the month-day string changes and are capped at a configured limit.
 */
using MiniJSON;
using System;
using System.Collections.Generic;
using UnityEngine;
using CYBEVIO;

public class TeamPvpBonusRecordMgr : Singleton<TeamPvpBonusRecordMgr>
{
    /// <summary>
    /// Values held in teamStatusTag; HasTeamPvpBonus treats only CLOSING as a state that can pay
    /// out.
    /// </summary>
    public const int TEAM_PVP_BONUS_TAG_INIT = 0;
    public const int TEAM_PVP_BONUS_TAG_OPENING = 1;
    public const int TEAM_PVP_BONUS_TAG_CLOSING = 2;

    /// <summary>
    /// Compared with teamBonusId in IsReceived to tell whether the current team bonus was already
    /// claimed.
    /// </summary>
    private int currentBonusId; //当前领取的奖励
    private double joinTeamTime;//加入本次战队的时刻
    private string monthDayFlag; //当日标识
    private int killsThisDay; //当日击杀敌军

    #region 来自team表
    public string TeamDateFlag
    {
        get
        {
            return teamDateFlag;
        }
    }
    private string teamDateFlag;//互殴日期标识
    private int teamStatusTag;  //互殴状态标识
    private int teamBonusId; //互殴奖励领取标记
    private List<Cost> teamBonus; //互殴的奖励记录
    private Dictionary<int, int> teamMemberKills; //战队成员在本次战队互殴中的击杀敌军数目 memberId : kills

    #endregion 来自team表

    public TeamPvpBonusRecordMgr()
    {
        monthDayFlag = string.Empty;
        teamDateFlag = string.Empty;
        teamBonus = new List<Cost>();
        teamMemberKills = new Dictionary<int, int>();
    }

    //从整个team的json中读内容
    public void LoadPvpBonusFieldInTeamTable(string json)
    {
        // Resetting first means a null parse or an early exception leaves defaults, not the
        // previous team's values, in any field not yet reached.
        teamBonus.Clear();
        teamMemberKills.Clear();
        teamDateFlag = string.Empty;
        teamStatusTag = 0;
        teamBonusId = 0;

        try
        {
            var dict = Json.Deserialize(json) as Dictionary<string, object>;
            if (dict == null)
            {
                return;
            }
            teamDateFlag = DataUtil.TryGetString(dict, "dateFlag", string.Empty);
            teamStatusTag = DataUtil.TryGetInt(dict, "tag", TEAM_PVP_BONUS_TAG_INIT);
            teamBonusId = DataUtil.TryGetInt(dict, "bId", 0);
            // The inner try means a malformed bonus string only logs warnings; teamBonus stays
            // empty and member kills are still read.
            try
            {
                var _teamBonus = DataUtil.TryGetString(dict, "bonus", string.Empty);
                if (!string.IsNullOrEmpty(_teamBonus))
                {
                    teamBonus = DataUtil.ParseCostList(_teamBonus, ',', ':');
                }
            }
            catch(Exception e)
            {
                Debug.LogWarning(dict["bonus"].ToString());
                Debug.LogWarning(" 奖励数据格式不对" + e);
            }
            var _teamMemberKills = DataUtil.TryGetDictionary(dict, "players");
            if (_teamMemberKills != null)
            {
                foreach (var pair in _teamMemberKills)
                {
                    // Keys are member ids as strings. A non-numeric key or value throws into the
                    // outer catch, which stops reading the remaining members.
                    teamMemberKills[int.Parse(pair.Key)] = int.Parse(pair.Value.ToString());
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(json);
            Debug.LogError(e.StackTrace);
        }
    }

    public void LoadTeamEtcFieldInUserprofileTable(string json)
    {
        try
        {
            // Unlike the team loader, nothing is reset here, so a null parse keeps the previous
            // profile values.
            var dict = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
            if (dict == null)
            {
                return;
            }
            {
                currentBonusId = DataUtil.TryGetInt(dict, "bId", 0);
                joinTeamTime = DataUtil.TryGetDouble(dict, "jt", 0.0d);
                monthDayFlag = DataUtil.TryGetString(dict, "md", string.Empty);
                killsThisDay = DataUtil.TryGetInt(dict, "ks", 0);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(json);
            Debug.LogError(e.StackTrace);
        }
    }
    public double GetJoinTeamTime()
    {
        return joinTeamTime;
    }
    public List<Cost> GetBonus()
    {
        return teamBonus;
    }
    public bool IsPlayerCanParticipate()
    {
        if (!MonoSingleton<TeamManager>.inst.IsInTeam)
        {
            return false;
        }
        return IsMemberCanParticipateById(UserProfile.inst.id);
    }



    public bool IsMemberCanParticipateById(int memberId)
    {
        var teamMember = MonoSingleton<TeamManager>.inst.GetMyTeamMember(memberId);
        return IsMemberCanParticipate(teamMember);
    }

    public bool IsMemberCanParticipate(TeamMember teamMember)
    {
        if (teamMember == null)
        {
            return false;
        }
        // The week start is taken from server time and converted to seconds since UNIX_START, so
        // it can be compared with the member's join time in seconds. A member who joined after the
        // current week began is excluded.
        var weekStart = TimeManager.GetWeekFirstDay(MonoBehaviourSingleton<TimeManager>.inst.ServerDateTimeAtServerTimeZoom);
        var timespan = weekStart - TimeManager.UNIX_START;
        var weekStartSeconds = timespan.TotalSeconds;
        if (teamMember.joinTeamTime > weekStartSeconds)
        {
            return false;
        }
        return true;
    }

    public bool HasTeamPvpBonus()
    {
        if (teamStatusTag == TEAM_PVP_BONUS_TAG_CLOSING && teamBonus.Count > 0)
        {
            return true;
        }
        return false;
    }

    public bool IsReceived()
    {
        // Both ids default to 0, so the bonus counts as received until the team record carries a
        // higher id. For example, currentBonusId 3 with teamBonusId 4 is not yet received.
        if (currentBonusId >= teamBonusId)
        {
            return true;
        }
        return false;
    }
    //是否可以领取奖励
    public bool IsPlayerCanReceive()
    {
        if (!HasTeamPvpBonus())
        {
            return false;
        }
        if (IsReceived())
        {
            return false; //已领取
        }
        if (!IsPlayerCanParticipate())
        {
            return false;
        }
        //击杀0,不给奖励
        if (GetTeamMemberKills(UserProfile.inst.id) <= 0)
        {
            return false;
        }
        return true;
    }

    public void RecieveBonus()
    {
        if (!IsPlayerCanReceive())
        {
            return;
        }
        // Set before granting, so IsReceived turns true at once and a second call returns early.
        currentBonusId = teamBonusId;
        CostHelper.IncreaseMoney(teamBonus);
        MonoSingleton<Client>.inst.Request("ReceiveTeamPvpBonus");
    }

    public int GetValidTotalKills()
    {
        var kills = 0;
        if (!MonoSingleton<TeamManager>.inst.IsInTeam)
        {
            return kills;
        }
        // Adds up every member in the map, with no participation check on each member.
        foreach (var pair in teamMemberKills)
        {
            var mKill = pair.Value;
            kills += mKill;
        }
        return kills;
    }
    public int GetTeamMemberKills(int memberId)
    {
        var kills = 0;
        if (teamMemberKills == null)
        {
            return kills;
        }
        // TryGetValue leaves kills at 0 when the member has no entry.
        teamMemberKills.TryGetValue(memberId, out kills);
        return kills;
    }

    public int GetKillsThisDay()
    {
        // For 7 March the flag is "0307". The flag has no year, and this getter also resets the
        // stored count when the day changes.
        var ztime = MonoBehaviourSingleton<TimeManager>.inst.ZoomNow;
        var mmdd = ztime.ToString("MMdd");
        if (mmdd != monthDayFlag)
        {
            monthDayFlag = mmdd;
            killsThisDay = 0;
        }
        return killsThisDay;
    }

    /// <summary>
    /// There is no day check here; the reset only happens in GetKillsThisDay. With a limit of 50, a
    /// count of 45 plus 10 is capped at 50.
    /// </summary>
    public void AddKillsThisDay(int kills)
    {
        killsThisDay += kills;
        var Limit = DataMgrSingleton<TeamPvpBonusDataMgr>.Inst.KillsLimitPerDay;
        if (killsThisDay > Limit)
        {
            killsThisDay = Limit;
        }
    }
}
