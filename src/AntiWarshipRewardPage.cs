/*
 * Fills an EZData-bound reward model after a fight and handles the reward page's buttons. Awake
 * binds the model to the view, InitPage copies the title, fight time, experience and gold into it,
 * and CheckTime decides the play-again button's background and whether that button may reload the
 * fight level.
 */
using EZData;
using UnityEngine;

public class AntiWarshipRewardModel : RewardModel
{
	/// <summary>
	/// Backing property the view binds to; the plain PlayAgainBtnBg accessor reads and writes
	/// through it, so bound widgets see each change.
	/// </summary>
	private readonly EZData.Property<string>  _privatePlayAgainBtnBgProperty = new EZData.Property<string>();
	public EZData.Property<string> PlayAgainBtnBgProperty
	{
		get
		{
			return _privatePlayAgainBtnBgProperty;
		}
	}
	
	public string PlayAgainBtnBg
	{
		get
		{
			return this.PlayAgainBtnBgProperty.GetValue();
		}
		set
		{
			this.PlayAgainBtnBgProperty.SetValue(value);
		}
	}
}

public class AntiWarshipRewardPage : CommonPage
{
    private AntiWarshipRewardModel rootDataModel;

    public UIGrid grid;

    public GameObject timeObj;
    public GameObject expObj;
    public GameObject goldObj;
    public GameObject shardObj;
    public GameObject fragmentObj;
 
    public GameObject crystalObj;

    private bool timeActive;

    void Awake()
    {
        // The model is created and bound to the view here, so RefreshPage has a target to write
        // into.
        rootDataModel = new AntiWarshipRewardModel();
        root = rootDataModel;
        View.SetContext(root);
    }

    public override void InitPage()
    { 
        RefreshPage();
    }

    void RefreshPage()
    {
        FightStatusDataMgr fightDataMgr = MonoSingleton<FightStatusDataMgr>.inst;

        rootDataModel.Title = LanguageManager.inst.GetValue("REWARD");

        rootDataModel.GameTime = (int) FightTimeMgr.Inst.TotalFightTime;
        rootDataModel.RewardExp = fightDataMgr.RewardExp;
        rootDataModel.RewardGold = fightDataMgr.RewardGold;
        // The crystal row is shown only for a positive RewardCrystal, and the grid is repositioned
        // afterwards so the visible rows close up any gap.
        crystalObj.SetActive(rootDataModel.RewardCrystal > 0);
        grid.Reposition();
        CheckTime();
    }

    public void OnTapMenu()
    {
        MyDebug.Debug.Log("OnTapMenu");
        CYBEVIO.Utils.LoadLevel("Level2_3D");
    }

    public void OnTapPlayAgain()
    {
        MyDebug.Debug.Log("OnTapPlayAgain");
        // Re-evaluates timeActive before acting; while it is false the tap returns without
        // snapshotting the profile or loading Level4.
        CheckTime();
        if (!timeActive)
		{
			return;
		}

        UserProfile.inst.TakeSnapshot();
        CYBEVIO.Utils.LoadLevel("Level4");
    }

    void CheckTime()
    {
        timeActive = false;
        rootDataModel.PlayAgainBtnBg = timeActive ? "Button_green" : "Button_gray";
    }
}
