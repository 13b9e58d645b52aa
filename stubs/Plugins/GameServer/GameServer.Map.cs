// Stand-in for the game's back end, the world map: a refresh puts a new mission at each mission position of mapPosCfg
// ("scene,building type") and opens a boss where there is none, of its base's level; a won map fight clears its building or captures the boss,
// whose resources are then collected; bonus packages come after fights at the bonus positions of mapPosCfg (building type None) and are received.
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

public static partial class GameServer
{
	// "<mode - 300>_<level>", a level the mode's data has
	static string MapCode(GameModes mode)
	{
		string name = mode.ToString();
		var levels = ((Dictionary<string, object>)Json.Deserialize(ConfigDataHelper.ReadFileContent("map_" + char.ToLower(name[4]) + name.Substring(5)))).Keys.ToList();
		return ((int)mode - 300) + "_" + levels[UnityEngine.Random.Range(0, levels.Count)];
	}

	// The map part of a fight's result (FightResult's JSON): a won mission's building goes, a won boss is captured with the resource drawn.
	static void MapFightResult(Dictionary<string, object> result)
	{
		if (!result.ContainsKey("posId") || Int(result, "vic") == 0) return;
		var buildings = Table(Rec("MapBuilding"), "pos");
		string posId = result["posId"].ToString();
		if (!result.ContainsKey("resType"))
		{
			buildings.Remove(posId);
			return;
		}
		var boss = Table(buildings, posId);
		boss["state"] = MapBuilding_Boss.BOSS_STATE_CAPTURE;
		boss["res"] = result["resType"];
		boss["t1"] = boss["t2"] = Now;
	}

	// A fight whose client finds a bonus package due (TGRB, as RndBonusPkgRecordMgr.IsNeedTryToGenerate) brings one of the data's bonuses
	// to a free bonus position, when rndBonusPkg's interval, count of the day and limit allow.
	static void BonusPackage(Dictionary<string, object> result)
	{
		var cfg = DataMgrSingleton<RndBonusPkgCfgMgr>.Inst;
		var pkg = Rec("RndBonusPkg");
		var bonus = Table(pkg, "bonus");
		double last = Convert.ToDouble(pkg.GetValueOrDefault("last", 0));
		if (Math.Floor((last + TimeManager.PRCZoomOffsetSeconds) / Day) != Math.Floor((Now + TimeManager.PRCZoomOffsetSeconds) / Day)) pkg["times"] = 0;
		var free = ((Dictionary<string, object>)Json.Deserialize(ConfigDataHelper.ReadFileContent("mapPosCfg")))
			.Where(p => p.Value.ToString().Split(',')[1] == ((int)MapBuildingType.None).ToString() && !bonus.ContainsKey(p.Key)).Select(p => p.Key).ToList();
		if (!"1".Equals(result.GetValueOrDefault("TGRB")) || Now - last < cfg.Interval || Int(pkg, "times") >= cfg.MaxCnt || bonus.Count >= cfg.LimitCnt || free.Count == 0) return;
		var ids = ((Dictionary<string, object>)Data("rndBonusPkg")["bonus"]).Keys.ToList();
		bonus[free[dice.Next(free.Count)]] = int.Parse(ids[dice.Next(ids.Count)]);
		pkg["last"] = Now;
		Add(pkg, "times", 1);
		Echo("RndBonusPkg");
	}

	static partial class Requests
	{
		static void RefreshMap(List<object> a)
		{
			var map = Rec("MapBuilding");
			var buildings = Table(map, "pos");
			foreach (var cfg in (Dictionary<string, object>)Json.Deserialize(ConfigDataHelper.ReadFileContent("mapPosCfg")))
			{
				var type = (MapBuildingType)int.Parse(cfg.Value.ToString().Split(',')[1]);
				if (type == MapBuildingType.Normal)
				{
					buildings[cfg.Key] = new Dictionary<string, object> { { "bt", (int)type }, { "code", MapCode((GameModes)UnityEngine.Random.Range((int)GameModes.Map_Defence, (int)GameModes.Map_Boss)) } };
				}
				else if (type == MapBuildingType.Boss && !buildings.ContainsKey(cfg.Key))
				{
					// the boss's level is its base's, as the client names the base by its position (LocalizeUtils.GetResourceBaseName): bx<n> the n-th kind after gold
					string level = cfg.Key.StartsWith("bx") ? (int.Parse(cfg.Key.Substring(2)) + 1).ToString() : "1";
					buildings[cfg.Key] = new Dictionary<string, object> { { "bt", (int)type }, { "code", ((int)GameModes.Map_Boss - 300) + "_" + level }, { "state", MapBuilding_Boss.BOSS_STATE_ACTIVE } };
					Reply("OpenNewBoss", cfg.Key);
				}
			}
			map["refreshTime"] = Now;
			Echo("MapBuilding");
		}

		// What the base made since the last collection (up to its capacity) is given; the client's new collection time and resource are kept.
		static void CollectResource(List<object> a)
		{
			var building = Peek(Peek(Rec("MapBuilding"), "pos"), S(a, 0));
			double last = building.ContainsKey("t2") ? Convert.ToDouble(building["t2"]) : Now, next = Convert.ToDouble(a[2]);
			Allow(Int(building, "state") == MapBuilding_Boss.BOSS_STATE_CAPTURE && next >= last && next <= Now);
			var produce = DataMgrSingleton<Map_ResourceProduceMgr>.Inst.GetResourcesProduceData(int.Parse(building["code"].ToString().Split('_')[1]));
			int amount = Math.Min(produce.capacity, (int)((Now - last) / produce.interval) * produce.amount);
			Allow(amount > 0);
			Give(CostHelper.ConvertCostType(building["res"].ToString()), amount);
			building["t2"] = next;
			building["res"] = S(a, 3);
		}

		static void ReceiveRndBonusPackage(List<object> a)
		{
			var bonus = Table(Rec("RndBonusPkg"), "bonus");
			Allow(bonus.ContainsKey(S(a, 0)));
			Cost cost = DataMgrSingleton<RndBonusPkgCfgMgr>.Inst.GetBonus(Convert.ToInt32(bonus[S(a, 0)]));
			Give(cost.CostType, cost.CostValue);
			bonus.Remove(S(a, 0));
			Add(Rec("BattleRecord"), "FreeBonusPkgCnt", 1);
		}
	}
}
