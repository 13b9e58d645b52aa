/*
 * Shows a team's info page, serving cached team data per region while it is fresh and otherwise
 * requesting it from the server. ShowTeamInfo stores the origin page names, then either shows the
 * player's own team, shows a fresh cached team, or sends a request. When the response arrives,
 * UpdateTeamInfo creates or updates the cached team and shows it with the stored origin, so the
 * origin from the latest ShowTeamInfo call applies.
 */
using System.Collections.Generic;

public class TeamInfoPool : Singleton<TeamInfoPool>
{
    /// <summary>
    /// Cache lifetime compared against server time in ShowTeamInfo.
    /// </summary>
    public const int updateInterval = 300;
    /// <summary>
    /// Teams are cached in separate maps per region because team ids are looked up per region.
    /// </summary>
    private Dictionary<int, Team> pools_china = new Dictionary<int, Team>();
    private Dictionary<int, Team> pools_global = new Dictionary<int, Team>();

    private string fromPage;
    private string fromSubPage;
    public void ShowTeamInfo(int teamId, ServerRegion region, string fromPage, string fromSubPage)
    {
        this.fromPage = fromPage;
        this.fromSubPage = fromSubPage;
        // The player's own team is always shown directly, without the cache or a request.
        if (MonoSingleton<TeamManager>.inst.IsInTeam && MonoSingleton<TeamManager>.inst.IsMyTeam(teamId, region))
        {
            ShowPage(MonoSingleton<TeamManager>.inst.myTeam);
            return;
        }
        if (region == ServerRegion.China)
        {
            if (pools_china.ContainsKey(teamId))
            {
                var team = pools_china[teamId];
                // A cached team is reused only while UpdateTime plus the interval is still later
                // than the current server time.
                if (team.UpdateTime + TeamInfoPool.updateInterval > MonoBehaviourSingleton<TimeManager>.inst.ServerTime)
                {
                    ShowPage(team);
                    return;
                }
            }
        }
        else if (region == ServerRegion.Global)
        {
            if (pools_global.ContainsKey(teamId))
            {
                var team = pools_global[teamId];
                if (team.UpdateTime + TeamInfoPool.updateInterval > MonoBehaviourSingleton<TimeManager>.inst.ServerTime)
                {
                    ShowPage(team);
                    return;
                }
            }
        }
        // Reached on a cache miss, a stale entry, or a region other than China or Global; the
        // reply is expected to arrive through UpdateTeamInfo.
        MonoSingleton<Client>.inst.Request("GetTeamInfo_Region", new object[] { teamId, (int)region });
    }

    public void UpdateTeamInfo(object obj)
    {
        // Input that is not a dictionary, or lacks id or region, is ignored and no page is shown.
        Dictionary<string, object> info = obj as Dictionary<string, object>;
        if (info != null)
        {
            if (info.ContainsKey("id") && info.ContainsKey("region"))
            {
                Team team;
                int team_id = int.Parse(info["id"].ToString());
                ServerRegion region = (ServerRegion)(int.Parse(info["region"].ToString()));
                // Any region other than China is cached in the global map.
                if (region == ServerRegion.China)
                {
                    if (pools_china.ContainsKey(team_id))
                    {
                        team = pools_china[team_id];
                        team.UpdateTeam(info, MonoBehaviourSingleton<TimeManager>.inst.ServerTime_MS);
                    }
                    else
                    {
                        team = new Team(info, MonoBehaviourSingleton<TimeManager>.inst.ServerTime_MS);
                        pools_china.Add(team_id, team);
                    }
                }
                else
                {
                    if (pools_global.ContainsKey(team_id))
                    {
                        team = pools_global[team_id];
                        team.UpdateTeam(info, MonoBehaviourSingleton<TimeManager>.inst.ServerTime_MS);
                    }
                    else
                    {
                        team = new Team(info, MonoBehaviourSingleton<TimeManager>.inst.ServerTime_MS);
                        pools_global.Add(team_id, team);
                    }
                }
                ShowPage(team);
            }
        }
    }


    /// <summary>
    /// Chooses the page from the stored origin: from the chat and PvP room page, the player's own
    /// team opens TeamPage and other teams open PopPage.
    /// </summary>
    private void ShowPage(Team team)
    {
        string pagename = fromPage;
        if (fromPage == "ChatAndPVPRoomPage")
        {
            if (MonoSingleton<TeamManager>.inst.IsMyTeam(team.id, team.region))
            {
                pagename = "TeamPage";
            }
            else
            {
                pagename = "PopPage";
            }
        }
        // Own team opened from any origin other than the chat and PvP room page gets only the
        // sub-page and team, without origin data.
        if (pagename == "TeamPage" && fromPage != "ChatAndPVPRoomPage" && MonoSingleton<TeamManager>.inst.IsMyTeam(team.id, team.region))
        {
            MonoSingleton<PageController>.inst.ShowPopPage(pagename, PageData.Hash(
                "SubPage", "Team",
                "Team", team));
            return;
        }
        MonoSingleton<PageController>.inst.ShowPopPage(pagename, PageData.Hash(
            "PageName", "TeamPage",
            "FromPage", fromPage,
            "FromSubPage", fromSubPage,
            "SubPage", "Team",
            "Team", team));
    }
}
