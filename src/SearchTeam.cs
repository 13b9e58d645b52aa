/*
 * Turns one search-result row, a string-keyed dictionary, into plain fields. It builds a Team from
 * the row using the current server time in milliseconds, copies that Team's values, and reads the
 * rank and server region straight from the row.
 */
using System.Collections.Generic;

public class SearchTeam
{
    public int Rank;

    public Team Team;

    public int TeamId;

    public string TeamName;

    public string TeamAvatar;

    public int TeamCount;

    public string TeamMemberCount;

    public int TeamRequire;

    public string TeamTag;

    public string TeamDesc;

    public int TeamPoint;

    public TeamTypeEnum TeamType;

    public ServerRegion region;

    /// <summary>
    /// Only "Rank" and "region" are read from the row here. int.Parse throws if either holds
    /// non-numeric text; a missing "Rank" leaves 0, and a missing "region" falls back to Asia.
    /// </summary>
    public SearchTeam(Dictionary<string, object> item)
    {
        if (item.ContainsKey("Rank"))
        {
            this.Rank = int.Parse(item["Rank"].ToString());
        }

        if (this.Team == null)
        {
            this.Team = new Team(item, (long)TimeManager.inst.ServerTime_MS);
        }
        else
        {
            this.Team.UpdateTeam(item, (long)TimeManager.inst.ServerTime_MS);
        }

        this.TeamId = this.Team.id;
        this.TeamName = this.Team.TeamName;
        this.TeamTag = this.Team.TeamTag;
        this.TeamDesc = this.Team.TeamDesc;
        this.TeamAvatar = this.Team.TeamAvatar;
        this.TeamCount = this.Team.TeamCount;
        // Members over capacity, e.g. 7 members with a capacity of 20 gives "7/20".
        this.TeamMemberCount = this.Team.TeamMemberCount + "/" + this.Team.TeamCount;
        this.TeamRequire = this.Team.TeamRequire;
        this.TeamPoint = this.Team.TeamPoint;
        this.TeamType = this.Team.TeamType;
        if (item.ContainsKey("region"))
        {
            this.region = (ServerRegion)int.Parse(item["region"].ToString());
        }
        else
        {
            this.region = ServerRegion.Asia;
        }
    }
}
