// Stand-in for the game's back end, activity modes and naval battles: the week of Endless and Dare, their progress, the naval battle levels passed.
using System;
using System.Collections.Generic;
using System.Linq;

public static partial class GameServer
{
	// What a fight of these modes keeps: the week the client asks for (ex1) when its own is out of date, the best Endless wave, the Dare
	// stage and the naval battle level won.
	static void ModeRecords(GameModes mode, Dictionary<string, object> r, bool vic)
	{
		var activity = Rec("ActivityMode");
		if (r.ContainsKey("ex1"))
		{
			DateTime week = TimeManager.GetWeekFirstDay(DateTime.UtcNow.AddSeconds(TimeManager.PRCZoomOffsetSeconds));
			activity["week"] = new Dictionary<string, object> { { "day", week.ToString("yyyy-MM-dd") }, { "seed", new Random().Next(1, 10000) } };
			Echo("ActivityMode");
		}
		if (mode == GameModes.Endless)
		{
			var endless = Table(activity, "endless");
			endless["wav"] = Math.Max(Int(endless, "wav"), Int(r, "wave"));
		}
		else if (mode == GameModes.Dare && vic)
		{
			var dare = Table(activity, "dare");
			dare["stg"] = Math.Max(Int(dare, "stg"), Int(r, "missionID") + 1);
		}
		else if (mode == GameModes.LABS_NAVAL_BATTLE && vic)
		{
			var mission = Table(Rec("NavalBattle"), "M" + Int(r, "missionID"));
			NavalBattleLevelBean level = Levels(Int(r, "missionID")).FirstOrDefault(l => Int(mission, l.level.ToString()) != AllSubtasks(l));
			if (level != null) mission[level.level.ToString()] = AllSubtasks(level);
			Echo("NavalBattle");
		}
	}

	static IEnumerable<NavalBattleLevelBean> Levels(int mission)
	{
		NavalBattleBean bean = DataMgrSingleton<NavalBattleDataMgr>.Inst.GetNavalBattleBean(mission);
		return bean == null ? Enumerable.Empty<NavalBattleLevelBean>() : Enumerable.Range(1, bean.LevelCnt).Select(bean.GetLevelBean);
	}

	static int AllSubtasks(NavalBattleLevelBean level)
	{
		return (1 << level.SubtaskCnt) - 1;
	}

	static partial class Requests
	{
		// A mission whose levels are all passed starts again from its first level with its subtask rewards; it stays passed once.
		static void ResetNBReward(List<object> a)
		{
			var naval = Rec("NavalBattle");
			var mission = Peek(naval, "M" + S(a, 0));
			var levels = Levels(I(a, 0)).ToList();
			Allow(levels.Any() && levels.All(l => Int(mission, l.level.ToString()) == AllSubtasks(l)));
			naval["M" + S(a, 0)] = new Dictionary<string, object> { { "-1", 1 } };
			Echo("NavalBattle");
		}
	}
}
