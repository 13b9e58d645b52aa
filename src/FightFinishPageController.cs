/*
 * GameOver_Enum is a coroutine the caller must run. It records the completion flag, calls
 * HUDPageLogic.BringOut, waits two seconds and opens the result page for the current mode. It then
 * adds the level-up page when needed and tells BattleManager the over page is ready.
 */
using System.Collections;

// 战斗结束: 看完最后的爆炸后弹出该模式的结算页 (升级时其上再弹出升级页); 弹出之前 IsBlocked
public class FightFinishPageController
{
	public static readonly FightFinishPageController Inst = new FightFinishPageController();

	public bool IsBlocked { get; private set; }

	public bool IsCompelete { get; private set; }

	public IEnumerator GameOver_Enum(bool isCompelete, PvpResult result)
	{
		IsCompelete = isCompelete;
		IsBlocked = true;
		MonoSingleton<HUDPageLogic>.inst.BringOut();
		yield return Yielders.GetWaitForSeconds(2f);
		if (MonoSingleton<BeforeGameInfo>.inst.PvpMode)
		{
			MonoSingleton<PageController>.inst.ShowPvpRewardPage();
		}
		else
		{
			MonoSingleton<PageController>.inst.ShowPopPage(GetOverPageName(MonoSingleton<BeforeGameInfo>.inst.GameMode), PageData.Hash("block", true, "alpha", 0.67f));
		}
		if (MonoSingleton<FightStatusDataMgr>.inst.IsLevelUp)
		{
			MonoSingleton<PageController>.inst.ShowPopPage("LevelUpPage", PageData.Hash("block", true, "alpha", 0.67f));
		}
		// BattleManager is signalled only after both pages have been requested.
		BattleManager.Inst.SetOverPageReady(true);
		IsBlocked = false;
	}

	private static string GetOverPageName(GameModes gameMode)
	{
		// The range checks depend on enum order: everything from Map_Defence up to NULL, then from
		// Career_Defence up to Map_Defence, maps to one page each. Only the remaining modes reach
		// the switch, and any mode it lacks gets SurvivalRewardPage.
		if (gameMode >= GameModes.Map_Defence && gameMode < GameModes.NULL)
		{
			return "MapCommonModeOverPage";
		}
		if (gameMode >= GameModes.Career_Defence && gameMode < GameModes.Map_Defence)
		{
			return "CareerGameOverPage";
		}
		switch (gameMode)
		{
			case GameModes.MISSION:
				return "MissionGameOverPage";
			case GameModes.Endless:
			case GameModes.Dare:
				return "ActivityModeOverPage";
			case GameModes.LABS_NAVAL_BATTLE:
				return "NavalBattleRewardPage";
		}
		return "SurvivalRewardPage";
	}
}
