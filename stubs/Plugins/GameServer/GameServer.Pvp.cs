// Stand-in for the game's back end, PvP: a fight's medals for the plane's class in the current season, the PvP battle
// counts, the team chest's kills, and the PvP chest (pvpBonusPkg.json): its target of wins within its interval unlocks one bonus of the player's choice.
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

public static partial class GameServer
{
	// The current season's medals; a past season's are kept as the last (with the player's place on its board) and as the best if higher.
	static Dictionary<string, object> SeasonNow()
	{
		var medals = Rec("MedalRecord");
		var cur = Table(medals, "cur");
		object start = Season()["startAt"];
		if (!start.Equals(cur.GetValueOrDefault("startAt")))
		{
			if (cur.ContainsKey("startAt"))
			{
				var last = new Dictionary<string, object>(cur) { ["rank"] = Board(cur["startAt"], "T").Cast<Dictionary<string, object>>().First(x => x["id"].Equals(caller["id"]))["Rank"] };
				medals["last"] = last;
				if (Int(last, "T") > Int(Peek(medals, "best"), "T")) medals["best"] = last;
			}
			cur.Clear();
			cur["startAt"] = start;
			foreach (string c in new[] { "C", "B", "A", "S" }) cur[c] = 0;
		}
		return cur;
	}

	// The season's total as the game counts it, its highest, and the profile's medal total.
	static void Total(Dictionary<string, object> cur)
	{
		cur["T"] = DataMgrSingleton<MedalCfgMgr>.Inst.CalculateTotolePoint(MedalRecordMgr.ParseSeason(cur));
		cur["max"] = Math.Max(Int(cur, "max"), Int(cur, "T"));
		caller["VSPoint"] = cur["T"];
		Echo("MedalRecord", "VSPoint");
	}

	static void PvpFight(Dictionary<string, object> r, GameModes mode)
	{
		var cur = SeasonNow();
		string cat = r["BL"].ToString();
		cur[cat] = Math.Max(0, Int(cur, cat) + Int(r, "vsPoint"));
		Total(cur);

		bool win = r["pvpResult"].ToString() == PvpResult.Win.ToString();
		var battle = Rec("BattleRecord");
		if (Int(r, "isTeamBattle") == 1)
		{
			Add(battle, "TeamBattleCnt", 1);
			return;
		}
		TeamKills(Int(r, "kills"));
		string n = mode == GameModes.PHOTON_VER_1V1 ? "PVP1" : "PVP2";
		Add(battle, n + "Count", 1);
		Add(battle, n + "WinCount", win ? 1 : 0);
		Add(battle, n + "TotalTime", Int(r, "gameTime"));
		Add(battle, n + "KillCnt", Int(r, "kills"));
		if (!win) return;

		var cfg = DataMgrSingleton<PvpBonusPkgCfgMgr>.Inst;
		var pkg = Rec("PvpBonusPkg");
		bool over = Now - Convert.ToDouble(pkg.GetValueOrDefault("start", 0)) > cfg.Interval;
		if (Int(pkg, "achi") == 1 && (Int(pkg, "rcv") == 0 || !over)) return;
		if (Int(pkg, "achi") == 1 || Int(pkg, "cur") == 0 || over)
		{
			pkg.Clear();
			pkg["start"] = Now;
		}
		pkg["itv"] = cfg.Interval;
		pkg["tgt"] = cfg.Target;
		Add(pkg, "cur", 1);
		if (Int(pkg, "cur") >= cfg.Target)
		{
			pkg["achi"] = 1;
			pkg["bonus"] = ((Dictionary<string, object>)Json.Deserialize(ConfigDataHelper.ReadFileContent("pvpBonusPkg")))["bonus"];
		}
		Echo("PvpBonusPkg");
	}

	static partial class Requests
	{
		static void ReceivePvpBonusPackage(List<object> a)
		{
			var pkg = Rec("PvpBonusPkg");
			Allow(Int(pkg, "achi") == 1 && Int(pkg, "rcv") == 0);
			var type = (CostType)Enum.Parse(typeof(CostType), S(a, 0), true);
			Cost bonus = DataUtil.ParseCostList(pkg["bonus"].ToString(), ',', ':').First(c => c.CostType == type);
			Give(bonus.CostType, bonus.CostValue);
			pkg["rcv"] = 1;
			Add(Rec("BattleRecord"), "PvpBonusPkgCnt", 1);
		}
	}
}
