/*
 * Loads achievement definitions from the achievementData JSON config into lists grouped by unlock
 * type. LoadConfig fills the one dictionary that GetAchievementData returns by reference and
 * GetAchievement scans for an id.
 */
using System.Collections.Generic;
using MiniJSON;

//成就条件
public enum AchievementUnlockType
{
    /// <summary>
    /// Values start at 1 and count up, so Team is 2 and FreeBonusPkgCnt is 3; a config type of "3"
    /// or "FreeBonusPkgCnt" parses to the same member.
    /// </summary>
    GenKillCnt = 1, Team, FreeBonusPkgCnt, PvpBonusPkgCnt, BossKill, PVP1KillCnt, PVP2KillCnt, PVP1WinCount, PVP2WinCount, Medal, CritCnt,
    TotalTime, Level, Tech, A, S, S2, ReclEpicCnt, SpendAXCnt, SpendPxCnt, TeamBattleCnt, NormalLevWinCnt,
}

public class Achievement
{
	public string id;
	public AchievementUnlockType type;
	public int condition;
	public int reward;
}

public class AchievementDataMgr : DataMgrSingleton<AchievementDataMgr>
{
	Dictionary<AchievementUnlockType, List<Achievement>> achievementData = new Dictionary<AchievementUnlockType, List<Achievement>> (21);

	protected override void LoadConfig()
	{
		string content = ConfigDataHelper.ReadFileContent ("achievementData");

		var dict = Json.Deserialize(content) as Dictionary<string, object>;
		// Content that is not a JSON object leaves earlier data untouched; a missing key or a
		// non-numeric value below throws instead.
		if(dict != null)
		{
			achievementData.Clear ();
			foreach (var item in dict)
			{
				Achievement achievement = new Achievement ();
				achievement.id = item.Key;

				var data = item.Value as Dictionary<string, object>;
				achievement.type = (AchievementUnlockType)(System.Enum.Parse (typeof(AchievementUnlockType), data["type"].ToString()));
				achievement.condition = int.Parse (data ["condition"].ToString ());
				achievement.reward = int.Parse (data ["reward"].ToString ());

				if (achievementData.ContainsKey (achievement.type))
				{
					achievementData [achievement.type].Add (achievement);
				}
				else
				{
					achievementData.Add (achievement.type, new List<Achievement>(3){achievement});
				}
			}
		}
	}

	public Dictionary<AchievementUnlockType, List<Achievement>> GetAchievementData()
	{
		return achievementData;
	}

	/// <summary>
	/// Scans every list in turn and returns the first achievement whose id matches, or null when
	/// none does.
	/// </summary>
	public Achievement GetAchievement(string id)
	{
		foreach (var item in achievementData)
		{
			foreach (var achievement in item.Value)
			{
				if (achievement.id == id)
					return achievement;
			}
		}

		return null;
	}
}
