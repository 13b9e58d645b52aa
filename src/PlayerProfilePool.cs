/*
 * Caches player profiles per server region so that profile popups can reuse recent data.
 * ShowPlayerInfo remembers the page the request came from and shows a cached profile if it is
 * still fresh, or else asks the server. UpdatePlayerInfo merges the reply into the pool, stamps
 * the time, opens the page, and copies aliases to members of the player's team.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerProfilePool : Singleton<PlayerProfilePool>
{
    /// <summary>
    /// How long a cached profile stays fresh, in the units of TimeManager's ServerTime.
    /// </summary>
    public const int updateInterval = 300;

    /// <summary>
    /// Ids are unique only within a region, so each region has its own pool.
    /// </summary>
    Dictionary<int, PlayerProfile> pools_global = new Dictionary<int, PlayerProfile>();
    Dictionary<int, PlayerProfile> pools_china = new Dictionary<int, PlayerProfile>();

	string fromPage;
	string fromSubPage;

    public void ShowPlayerInfo(int id, ServerRegion region, string fromPage, string fromSubPage)
    {
	    this.fromPage = fromPage;
	    this.fromSubPage = fromSubPage;
	    if (region == ServerRegion.Global)
	    {
	    if (pools_global.ContainsKey(id))
        {
            var pool = pools_global[id];
            // Fresh while UpdateTime + 300 > ServerTime: with UpdateTime 1000, a ServerTime of
            // 1299 shows the cache and 1300 sends a new request.
            if (pool.UpdateTime + updateInterval > MonoBehaviourSingleton<TimeManager>.inst.ServerTime)
            {
                ShowPage(pool);
                return;
            }
        }
	    }
	    else if (region == ServerRegion.China)
	    {
		    if (pools_china.ContainsKey(id))
		    {
			    var pool = pools_china[id];
			    if (pool.UpdateTime + updateInterval > MonoBehaviourSingleton<TimeManager>.inst.ServerTime)
			    {
				    ShowPage(pool);
				    return;
			    }
		    }
	    }
	    // Regions other than Global and China never use the cache and always reach this request.
	    MonoSingleton<Client>.inst.Request("GetPlayerInfo_Region", id, (int)region);
    }

    public void UpdatePlayerInfo(object obj)
    {
        Dictionary<string, object> data = obj as Dictionary<string, object>;
        if (data != null && data.ContainsKey("id") && data.ContainsKey("region"))
        {
            var id = int.Parse(data["id"].ToString());
            var region = (ServerRegion)int.Parse(data["region"].ToString());
            
            PlayerProfile profile;
            // Any region other than China is stored in the global pool.
            if (region == ServerRegion.China)
            {
	            if (pools_china.ContainsKey(id))
	            {
		            profile = pools_china[id];
	            }
	            else
	            {
		            profile = new PlayerProfile();
		            pools_china.Add(id, profile);
	            }
            }
            else
            {
	            if (pools_global.ContainsKey(id))
	            {
		            profile = pools_global[id];
	            }
	            else
	            {
		            profile = new PlayerProfile();
		            pools_global.Add(id, profile);
	            }
            }
            
            // Sets each public property of PlayerProfile whose name matches a key in the reply,
            // converting the value to the property's type with ReadType; this is how write-only
            // setters such as MedalRecord receive their JSON.
            var ifs = profile.GetType().GetProperties();
            foreach (var fi in ifs)
            {
                if (data.ContainsKey(fi.Name))
                {
                    fi.SetValue(profile, CYBEVIO.Utils.ReadType(data[fi.Name], fi.PropertyType), null);
                }
            }

            profile.UpdateTime = MonoBehaviourSingleton<TimeManager>.inst.ServerTime;
            // Uses the fromPage and fromSubPage saved by the latest ShowPlayerInfo call.
            ShowPage(profile);
        }
        
        // Runs even when the reply was invalid, and copies aliases only from the pool of the
        // client's own region.
        if(MonoSingleton<TeamManager>.inst.IsInTeam)
        {
	        if (MonoSingleton<GameConfigManager>.inst.IsChinaRegion)
	        {
		        foreach (var kv in pools_china)
		        {
			        if (MonoSingleton<TeamManager>.inst.IsInMyTeam(kv.Key, ServerRegion.China))
			        {
				        MonoSingleton<TeamManager>.inst.TeamMembers[kv.Key].UserAlias = kv.Value.UserAlias;
				        
			        }
		        }    
	        }
	        else
	        {
		        foreach (var kv in pools_global)
		        {
			        if (MonoSingleton<TeamManager>.inst.IsInMyTeam(kv.Key,ServerRegion.Global))
			        {
				        MonoSingleton<TeamManager>.inst.TeamMembers[kv.Key].UserAlias = kv.Value.UserAlias;
				        
			        }
		        }
	        }
        }
    }

    void ShowPage(PlayerProfile profile)
    {
	    var fromPage = this.fromPage;
	    // The chat and room page can't host the popup, so PopPage hosts it, while FromPage still
	    // passes on the original name.
	    if (this.fromPage == "ChatAndPVPRoomPage")
	    {
		    fromPage = "PopPage";
	    }

        MonoSingleton<PageController>.inst.ShowPopPage(fromPage, PageData.Hash("PageName", "ProfilePage", "FromPage", this.fromPage, "FromSubPage", fromSubPage, "SubPage", "Profile", "PlayerProfile", profile));
    }
}
