/*
 * Holds the latest team search and joinable-team lists built from server replies and broadcasts
 * each rebuilt list through Messenger. UpdateCanJoinedTeamsResult keeps only teams that
 * TeamManager.CanJoin accepts for the current user's id, region and VS points. GetCanJoinedTeams
 * throttles the unmasked request for joinable teams.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamSearchResultManager : Singleton<TeamSearchResultManager>
{
    public List<SearchTeam> CanJoinedTeamList = new List<SearchTeam>();
    public List<SearchTeam> SearchTeamList = new List<SearchTeam>();

    /// <summary>
    /// Starting at -120 with a 60 s interval lets the first call through at any time, since -60 is
    /// below any realtimeSinceStartup.
    /// </summary>
    private float lastGetCanJoinedTeamsTime = -120f;
    private float getCanJoinedTeamsInterval = 60f;

    public void UpdateSearchTeamResult(object obj)
    {
        // A reply without a Teams entry leaves the list and its listeners untouched. Otherwise the
        // list is cleared and rebuilt, skipping entries that are not dictionaries.
        Dictionary<string, object> data = obj as Dictionary<string, object>;
        if (data != null && data.ContainsKey("Teams"))
        {
            List<object> teams = data["Teams"] as List<object>;
            SearchTeamList.Clear();
            for (int i = 0; i < teams.Count; i++)
            {
                Dictionary<string, object> teamData = teams[i] as Dictionary<string, object>;
                if (teamData != null)
                {
                    SearchTeam team = new SearchTeam(teamData);
                    // 其他区域的战队不可加入
                    if (team.region != UserProfile.inst.region)
                    {
                        team.TeamType = TeamTypeEnum.TeamType_Closed;
                    }
                    SearchTeamList.Add(team);
                }
            }
            Messenger<List<SearchTeam>>.Broadcast("UpdateSearchTeamResult", SearchTeamList);
        }
    }

    public void UpdateCanJoinedTeamsResult(object obj)
    {
        Dictionary<string, object> data = obj as Dictionary<string, object>;
        if (data != null && data.ContainsKey("Teams"))
        {
            List<object> teams = data["Teams"] as List<object>;
            CanJoinedTeamList.Clear();
            for (int i = 0; i < teams.Count; i++)
            {
                Dictionary<string, object> teamData = teams[i] as Dictionary<string, object>;
                if (teamData != null)
                {
                    SearchTeam team = new SearchTeam(teamData);
                    int checkResult, checkValue;
                    // The check's reason code and value are discarded, so rejected teams are
                    // simply left out.
                    if (TeamManager.CanJoin(UserProfile.inst.id, UserProfile.inst.region, UserProfile.inst.VSPoint, team.Team, out checkResult, out checkValue))
                    {
                        CanJoinedTeamList.Add(team);
                    }
                }
            }
            Messenger<List<SearchTeam>>.Broadcast("UpdateCanJoinedTeamsResult", CanJoinedTeamList);
        }
    }

    public void GetCanJoinedTeams()
    {
        // Example: a request at 10 s records 10, and the next one is sent only after real time
        // passes 70 s; calls in between do nothing.
        if (lastGetCanJoinedTeamsTime + getCanJoinedTeamsInterval < Time.realtimeSinceStartup)
        {
            lastGetCanJoinedTeamsTime = Time.realtimeSinceStartup;
            MonoSingleton<Client>.inst.RequestWithoutMask("GetCanJoinedTeams");
        }
    }
}
