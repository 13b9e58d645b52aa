// Stand-in for the game's back end, career missions: the plays of a mission won with every star count against its repeat limit.
using System;

public static partial class GameServer
{
	// As the game's CareerProfileMgr.RecordPlayTime: a repeatable mission counts up to the limit, and from one again once cooled.
	static void CareerReplay(GameModes mode, int mission)
	{
		if (Int(Peek(Peek(caller, "CareerTask"), ((int)mode).ToString()), mission.ToString()) < CareerDataHelper.GetCareerLevelData(mode, mission).GetTotalStar()) return;
		CareerChapterLevelInfo info = DataMgrSingleton<CareerChapterDataMgr>.Inst.GetCareerChapterLevelInfo(mode, mission);
		var rec = Table(Rec("Chapter"), info.chapterIdx + "_" + info.levelIdx);
		int r = Int(rec, "r");
		if (!info.isRepeat || r < CareerProfileMgr.REPEAT_TIMES) rec["r"] = r + 1;
		else if (Now - Int(rec, "t") >= CareerProfileMgr.REPEAT_INTERVAL) rec["r"] = 1;
		rec["t"] = Now;
	}
}
