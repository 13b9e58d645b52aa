/*
 * Turns server leaderboard payloads into cached lists per category and announces them over the
 * messenger. UpdateLeaderboard and UpdateLeaderboardFriend parse each entry with
 * ParseLeaderboardItemData, sort the list with CompareMedal, store it and broadcast it.
 * GetTopPlayersLeaderboard throttles server requests per category; inside the interval it
 * rebroadcasts the cached lists instead of asking again. GetFriendsLeaderboard sends a request
 * only when there are ids and the friends interval has passed.
 */
using System.Collections.Generic;
using UnityEngine;
using CYBEVIO;

public class LeaderboardManager : Singleton<LeaderboardManager>
{
	private const int MAX_TOP_PLAYERS_COUNT = 100;
	private const int MAX_RELATE_PLAYERS_COUNT = 5;
	private const float TIME_INTERVAL = 120f;

	private Dictionary<string, List<Leaderboard>> cachedTopPlayers = new Dictionary<string, List<Leaderboard>>(MAX_TOP_PLAYERS_COUNT);
	private Dictionary<string, List<Leaderboard>> cachedRelatePlayers = new Dictionary<string, List<Leaderboard>>(MAX_RELATE_PLAYERS_COUNT);
	private Dictionary<string, List<Leaderboard>> cachedLastTopPlayers = new Dictionary<string, List<Leaderboard>>(3);

	private List<Leaderboard> friendPlayers = new List<Leaderboard>(10);


	/// <summary>
	/// These keys are the only categories GetTopPlayersLeaderboard accepts; any other category
	/// raises KeyNotFoundException. Each starts at -TIME_INTERVAL, so the first request passes at
	/// once: -120 + 60 = -60, which is below any realtimeSinceStartup.
	/// </summary>
	private Dictionary<string, float> lastGetTopPlayersLeaderboardTime = new Dictionary<string, float>(){
		{"C", -TIME_INTERVAL},
		{"B", -TIME_INTERVAL},
		{"A", -TIME_INTERVAL},
		{"S", -TIME_INTERVAL},
		{"T", -TIME_INTERVAL}
	};
	private float getTopPlayersLeaderboardInterval = 60;

	private float lastGetFriendsLeaderboardTime = -TIME_INTERVAL;
	private float getFriendsLeaderboardInterval = 60;

	/// <summary>
	/// Every key read without a check must exist and, except UserAlias, hold an integer string, or
	/// the indexer or int.Parse throws. Region is optional and falls back to ServerRegion.unknow.
	/// </summary>
	private void ParseLeaderboardItemData (ref Leaderboard item, Dictionary<string, object> tempDict)
	{
		item.id = int.Parse (tempDict["id"].ToString());
		item.userAlias = tempDict["UserAlias"].ToString();
		item.medal = int.Parse (tempDict["Medal"].ToString());
		item.totalMedal = int.Parse (tempDict["TotalMedal"].ToString());
		item.exp = int.Parse (tempDict["Exp"].ToString());
		item.rank = int.Parse (tempDict["Rank"].ToString());
		item.teamId = int.Parse (tempDict["TeamId"].ToString());
		if (tempDict.ContainsKey("region"))
		{
			item.region = (ServerRegion)(int.Parse (tempDict["region"].ToString()));
		}
		else
		{
			item.region = ServerRegion.unknow;
		}
	}

	public void UpdateLeaderboard(Dictionary<string, object> dict)
	{
		// Without a Category key nothing is cached or broadcast.
		if (dict.ContainsKey("Category"))
		{
			string category = dict["Category"].ToString();
			if (dict.ContainsKey("TopPlayers"))
			{
				List<Leaderboard> topPlayers = new List<Leaderboard>(MAX_TOP_PLAYERS_COUNT);
				// Entries that are not dictionaries are skipped rather than failing the whole
				// list.
				List<object> tempList = dict["TopPlayers"] as List<object>;
				for (int i = 0; i < tempList.Count; ++i)
				{
					Dictionary<string, object> tempDict = tempList[i] as Dictionary<string, object>;
					if (tempDict != null)
					{
						Leaderboard item;
						item = new Leaderboard();
						ParseLeaderboardItemData(ref item, tempDict);
						topPlayers.Add(item);
					}
				}
				topPlayers.QuikSort(CompareMedal);
				cachedTopPlayers[category] = topPlayers;
			}
			else
			{
				// A missing section replaces the cached list with an empty one, so data from an
				// earlier response does not survive.
				cachedTopPlayers[category] = new List<Leaderboard>(0);
			}
			if (dict.ContainsKey("LastTopPlayers"))
			{
				List<Leaderboard> topPlayers = new List<Leaderboard>(3);
				List<object> tempList = dict["LastTopPlayers"] as List<object>;
				for (int i = 0; i < tempList.Count; ++i)
				{
					Dictionary<string, object> tempDict = tempList[i] as Dictionary<string, object>;
					if (tempDict != null)
					{
						Leaderboard item;
						item = new Leaderboard();
						ParseLeaderboardItemData(ref item, tempDict);
						topPlayers.Add(item);
					}
				}
				topPlayers.QuikSort(CompareMedal);
				cachedLastTopPlayers[category] = topPlayers;
			}
			else
			{
				cachedLastTopPlayers[category] = new List<Leaderboard>(0);
			}
			if (dict.ContainsKey("RelatePlayers"))
			{
				List<Leaderboard> relatePlayers = new List<Leaderboard>(MAX_RELATE_PLAYERS_COUNT);
				List<object> tempList = dict["RelatePlayers"] as List<object>;
				for (int i = 0; i < tempList.Count; ++i)
				{
					Dictionary<string, object> tempDict = tempList[i] as Dictionary<string, object>;
					if (tempDict != null)
					{
						Leaderboard item;
						item = new Leaderboard();
						ParseLeaderboardItemData(ref item, tempDict);
						relatePlayers.Add(item);
					}
				}
				relatePlayers.QuikSort(CompareMedal);
				cachedRelatePlayers[category] = relatePlayers;
			}
			else
			{
				cachedRelatePlayers[category] = new List<Leaderboard>(0);
			}
			// The third list is always the one cached under "T", whatever category arrived. It is
			// an empty list until a "T" response has been parsed.
			Messenger<List<Leaderboard>, List<Leaderboard>, List<Leaderboard>, string>.Broadcast("UpdateLeaderboard", cachedTopPlayers[category], cachedRelatePlayers[category], cachedLastTopPlayers.ContainsKey("T") ? cachedLastTopPlayers["T"] : new List<Leaderboard>(0), category);
		}
	}

	public void UpdateLeaderboardFriend(Dictionary<string, object> dict)
	{
		if (dict.ContainsKey("FriendPlayers"))
		{
			// The shared list is cleared and refilled in place, so listeners receive the same list
			// instance each time.
			friendPlayers.Clear();
			List<object> tempList = dict["FriendPlayers"] as List<object>;
			for (int i = 0; i < tempList.Count; ++i)
			{
				Dictionary<string, object> tempDict = tempList[i] as Dictionary<string, object>;
				if (tempDict != null)
				{
					Leaderboard item;
					item = new Leaderboard();
					ParseLeaderboardItemData(ref item, tempDict);
					friendPlayers.Add(item);
				}
			}
			friendPlayers.QuikSort(CompareMedal);
			// Server ranks are replaced by position after sorting, so three friends get ranks 1, 2
			// and 3 in list order. The element is read, changed and stored back so the change
			// reaches the list even if Leaderboard is a value type.
			for (int i = 0; i < friendPlayers.Count; ++i)
			{
				Leaderboard tempItem = friendPlayers[i];
				tempItem.rank = i + 1;
				friendPlayers[i] = tempItem;
			}
			Messenger<List<Leaderboard>>.Broadcast("UpdateLeaderboardFriend", friendPlayers);
		}
	}

	/// <summary>
	/// Compares rank, not medals: returns true only when l1.rank is greater than l2.rank, and equal
	/// ranks give false.
	/// </summary>
	private bool CompareMedal(Leaderboard l1, Leaderboard l2)
	{
		if (l1.rank > l2.rank)
		{
			return true;
		}
		return false;
	}

	public void GetTopPlayersLeaderboard(string category)
	{
		// Example with the 60 s interval: a first call for "S" at 10 s sends a request and stores
		// 10. A call at 50 s fails 10 + 60 < 50 and rebroadcasts the cache. A call at 71 s
		// requests again.
		if (lastGetTopPlayersLeaderboardTime[category] + getTopPlayersLeaderboardInterval < Time.realtimeSinceStartup)
		{
			lastGetTopPlayersLeaderboardTime[category] = Time.realtimeSinceStartup;
			MonoSingleton<Client>.inst.RequestWithoutMask("GetTopPlayersLeaderboard", new object[]{category});
		}
		else
		{
			// Nothing is broadcast while this category's first response is still pending, since
			// both caches must hold the key.
			if (cachedTopPlayers.ContainsKey(category) && cachedRelatePlayers.ContainsKey(category))
			{
				Messenger<List<Leaderboard>, List<Leaderboard>, List<Leaderboard>, string>.Broadcast("UpdateLeaderboard", cachedTopPlayers[category], cachedRelatePlayers[category], cachedLastTopPlayers.ContainsKey("T") ? cachedLastTopPlayers["T"] : new List<Leaderboard>(0), category);
			}
		}
	}

	public void GetFriendsLeaderboard(List<string> ids)
	{
		// The request goes out only for a non-empty id list and only when
		// lastGetFriendsLeaderboardTime plus the interval lies before the current realtime.
		if (ids.Count > 0 && lastGetFriendsLeaderboardTime + getFriendsLeaderboardInterval < Time.realtimeSinceStartup)
		{
			MonoSingleton<Client>.inst.RequestWithoutMask("GetFriendsLeaderboard", new object[]{ids});
		}
	}
}
