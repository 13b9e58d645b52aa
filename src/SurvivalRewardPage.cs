/*
 * Survival-mode result page. It builds its own SurvivalRewardModel and makes it the view's
 * context, fills it from the fight data when the page is initialised, then lays out the grid and
 * starts the reward reveal. Both exit buttons cancel the reveal before loading a level.
 */
using UnityEngine;
using EZData;
using CYBEVIO;
using Debug = MyDebug.Debug;

/// <summary>
/// 生存模式奖励界面
/// </summary>
public class SurvivalRewardPage : CommonPage
{
    SurvivalRewardModel rootDataModel;
	public UIGridExtend grid;
	public GameObject timeObj;
	public GameObject expObj;
	public GameObject goldObj;
	public GameObject shardObj;
	public GameObject fragmentObj;
	public GameObject crystalObj;
	public RewardPageAnim pageAnim;

	void Awake()
	{
		// The model must exist and be set on the view before InitPage runs RefreshPage, which
		// writes to it.
		rootDataModel = new SurvivalRewardModel();
		root = rootDataModel;
        View.SetContext(root);
	}

	void OnDestroy()
	{
	}

	public override void InitPage()
	{
		RefreshPage();
	}

	private void RefreshPage()
	{
		// A replay is offered only when TestFly is false.
		rootDataModel.CanPlayAgain = !rootDataModel.TestFly;
		var fightDataMgr = MonoSingleton<FightStatusDataMgr>.inst;
		rootDataModel.Title = LanguageManager.inst.GetValue("GAMEOVER");
		rootDataModel.WaveComplete = LanguageManager.inst.GetValue("WaveCompleted");
		rootDataModel.GameTime = (int)FightTimeMgr.Inst.TotalFightTime;
		rootDataModel.RewardExp = fightDataMgr.RewardExp;
		rootDataModel.RewardGold = fightDataMgr.RewardGold;
		// Repositions after the values are set, so the grid is laid out before the reveal
		// animation starts.
		grid.Reposition();
		
		pageAnim.Play();
	}

	//触摸菜单
	public void OnTapMenu()
	{
		Debug.Log("OnTapMenu");
		// Cancelling first snaps the tweens to their end and fires any finish callback before the
		// scene changes.
		pageAnim.CancelPlay();
		Utils.LoadLevel("Level2_3D");
	}

	//触摸再来一次
	public void OnTapPlayAgain()
	{
		Debug.Log("OnTapPlayAgain");
		pageAnim.CancelPlay();
		// The profile snapshot is taken and a new random terrain is chosen before Level4 loads.
		UserProfile.inst.TakeSnapshot();
        MonoSingleton<BeforeGameInfo>.inst.TerrainName = Utils.GenerateRandomTerrain();
		Utils.LoadLevel("Level4");
	}
}
