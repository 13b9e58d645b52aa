// Stand-in for the game's back end, battles: the result of a fight the client reports is kept in the player's records.
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using UnityEngine;

public static partial class GameServer
{
	static IEnumerable<KeyValuePair<string, int>> Counts(Dictionary<string, object> result, string key)
	{
		object v;
		var counts = result.TryGetValue(key, out v) ? Json.Deserialize(v.ToString()) as Dictionary<string, object> : null;
		return (counts ?? new Dictionary<string, object>()).Select(c => new KeyValuePair<string, int>(c.Key, Convert.ToInt32(c.Value)));
	}

	// A career mission's stars as the game counts them: its goals in turn, while met, and only for a victory.
	static void CareerStars(GameModes mode, int mission, int kills, int time)
	{
		CareerBasicLevelData level = CareerDataHelper.GetCareerLevelData(mode, mission);
		int stars = 0;
		foreach (int goal in level.evalParam.Where(CareerBasicLevelData.IsValidParam))
		{
			if (level.eval == CareerTaskEval.Time ? time > goal : level.eval == CareerTaskEval.KCnt ? kills < goal : level.eval != CareerTaskEval.Vic) break;
			stars++;
		}
		var rec = Table(Rec("CareerTask"), ((int)mode).ToString());
		rec[mission.ToString()] = Math.Max(stars, Int(rec, mission.ToString()));
	}

	static partial class Requests
	{
		// The rewards the client settled (scaled by the reward event active for the mode and plane), the weapons used (of those
		// owned), the battle counts and, for a won career mission, its stars.
		static void FightResult(List<object> a)
		{
			var r = (Dictionary<string, object>)Json.Deserialize(S(a, 0));
			var mode = (GameModes)Int(r, "gmId");
			if (GameEnumHelper.IsPvpMode(mode)) PvpFight(r, mode);
			BattleRewardScaleCfgItem brs = DataMgrSingleton<BattleRewardScaleDataMgr>.Inst.GetActiveItem(Now + TimeManager.PRCZoomOffsetSeconds, mode, r["planeName"].ToString());
			Add(caller, "Exp", Mathf.FloorToInt(Int(r, "rewardExp") * (brs != null && brs.IsRelativeToExp() ? brs.scale : 1f)));
			foreach (var res in Counts(r, "rewardRes"))
			{
				CostType t = CostHelper.ConvertCostType(res.Key);
				Give(t, Mathf.FloorToInt(res.Value * (brs != null && brs.IsRelativeReward(t) ? brs.scale : 1f)));
			}
			foreach (var bp in Counts(r, "bp")) Add(Rec("Blueprint"), bp.Key, bp.Value);
			var weapons = Rec("Weapon");
			foreach (var used in Counts(r, "csmMG").Where(u => weapons.ContainsKey(u.Key))) weapons[used.Key] = Math.Max(0, Int(weapons, used.Key) - used.Value);
			var battle = Rec("BattleRecord");
			Add(battle, "CritCnt", Int(r, "criCnt"));
			Add(battle, "TotalTime", Int(r, "gameTime"));
			if (!GameEnumHelper.IsPvpMode(mode)) Add(battle, "GenKillCnt", Int(r, "kills"));
			if (mode >= GameModes.Career_Defence && mode <= GameModes.Career_Boss) CareerReplay(mode, Int(r, "missionID"));
			if (mode >= GameModes.Career_Defence && mode <= GameModes.Career_Boss && (bool)a[1]) CareerStars(mode, Int(r, "missionID"), Int(r, "kills"), Int(r, "gameTime"));
			MapFightResult(r);
			BonusPackage(r);
			CountTasks(Int(r, "kills"), (bool)a[1]);
			ModeRecords(mode, r, (bool)a[1]);
		}
	}
}
