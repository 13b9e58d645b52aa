/*
 * Caches the top-teams leaderboard and limits how often it is fetched from the server.
 * GetTopTeamsLeaderboard requests fresh data at most once per interval and otherwise rebroadcasts
 * the cached list with the flag false. UpdateLeaderboard handles the server data by rebuilding and
 * sorting the list, then broadcasts it with the flag true.
 */
using System.Collections.Generic;

public class TeamLeaderboardManager : Singleton<TeamLeaderboardManager>
{
    private List<SearchTeam> topTeams = new List<SearchTeam>(50);
    /// <summary>
    /// Starting at -120 with a 60 second interval makes the very first call always send a request.
    /// </summary>
    private float lastGetTopTeamsLeaderboardTime = -120f;
    private float getTopTeamsLeaderboardInterval = 60f;


    public void UpdateLeaderboard(Dictionary<string, object> dict)
    {
        if (dict.ContainsKey("TopTeams"))
        {
            // The list is cleared only when TopTeams is present; without it, the old list is
            // broadcast unchanged.
            topTeams.Clear();
            List<object> teams = dict["TopTeams"] as List<object>;
            for (int i = 0; i < teams.Count; ++i)
            {
                Dictionary<string, object> data = teams[i] as Dictionary<string, object>;
                if (data != null)
                {
                    SearchTeam searchTeam = new SearchTeam(data);
                    topTeams.Add(searchTeam);
                }
            }

            CYBEVIO.Utils.BubbleSort<SearchTeam>(topTeams, CompareRank);
        }

        Messenger<List<SearchTeam>, bool>.Broadcast("UpdateTeamLeaderboard", topTeams, true);
    }

    /// <summary>
    /// Returns false only when l1 has the smaller Rank, and true when the ranks are equal.
    /// </summary>
    private bool CompareRank(SearchTeam l1, SearchTeam l2)
    {
        if (l1.Rank < l2.Rank)
            return false;

        return true;
    }

    public void GetTopTeamsLeaderboard()
    {
        if (lastGetTopTeamsLeaderboardTime + getTopTeamsLeaderboardInterval < UnityEngine.Time.realtimeSinceStartup)
        {
            // The time is recorded when the request is sent, not when the reply arrives.
            lastGetTopTeamsLeaderboardTime = UnityEngine.Time.realtimeSinceStartup;
            MonoSingleton<Client>.inst.RequestWithoutMask("GetTopTeamsLeaderboard", new object[] { });
        }
        else
        {
            Messenger<List<SearchTeam>, bool>.Broadcast("UpdateTeamLeaderboard", topTeams, false);
        }
    }
}
