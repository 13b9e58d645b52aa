/*
 * Builds the end-of-match summary for activity modes from the selected game mode and the fight
 * results. Awake binds a new model to the view, OnCreate fills it through RefreshPage and then
 * starts the RefreshGrid coroutine with it, and OnTapHangar leaves for the hangar.
 */
using EZData;
using UnityEngine;

public class ActivityModeOverPageModel : CommonModeOverPageModel
{
	private readonly EZData.Property<string>  _privateWaveCompleteProperty = new EZData.Property<string>();
	public EZData.Property<string> WaveCompleteProperty
	{
		get
		{
			return _privateWaveCompleteProperty;
		}
	}
	
	public string WaveComplete
	{
		get
		{
			return this.WaveCompleteProperty.GetValue();
		}
		set
		{
			this.WaveCompleteProperty.SetValue(value);
		}
	}
}

public class ActivityModeOverPage : BaseGameOverPage
{
    private ActivityModeOverPageModel model;

    void Awake()
    {
        model = new ActivityModeOverPageModel();
        View.SetContext(model);
    }

    public override void OnCreate(PageData data)
    {
        RefreshPage();

        StartCoroutine(RefreshGrid(model));
    }

    private void RefreshPage()
    {
        GameModes mode = BeforeGameInfo.inst.GameMode;
        model.GameModeName =  LocalizeUtils.GetGameModeName(mode);
        // The generic mode name is overridden for Endless and Dare; other modes keep it and leave
        // WaveComplete untouched.
        if (mode == GameModes.Endless)
        {
            model.GameModeName = LanguageManager.inst.GetValue("DrGhost");
            model.WaveComplete = LanguageManager.inst.GetValue("WaveCompleted", MonoSingleton<FightStatusDataMgr>.inst.MaxWave);
        }
        else if (mode == GameModes.Dare)
        {
            model.GameModeName = LanguageManager.inst.GetValue("LcSato_InStage", BeforeGameInfo.inst.MissionIndex);
            model.WaveComplete = string.Empty;
        }
        
        model.IsVictory = MonoSingleton<FightStatusDataMgr>.inst.IsComplete;
        model.BtnTxt = LanguageManager.inst.GetValue("Return");
        // The title is wrapped in color markup closed by [-]; a victory uses one color, and a loss
        // uses another with GAMEOVER text for Endless and map-failed text otherwise.
        if (model.IsVictory)
        {
            model.Title = "[c1ef72]" + LanguageManager.inst.GetValue("Result_MapComplete") + "[-]";
        }
        else
        {
            if (mode == GameModes.Endless)
            {
                model.Title = "[FF8869]" + LanguageManager.inst.GetValue("GAMEOVER") + "[-]";
            }
            else
            {
                model.Title = "[FF8869]" + LanguageManager.inst.GetValue("Result_MapFailed") + "[-]";
            }
        }
    }

    public void OnTapHangar()
    {
        pageAnim.CancelPlay();
        // This guard keeps repeated taps from starting a second BackToHangar coroutine while one
        // is already running.
        if (!isInBackingCoroutine)
        {
            StartCoroutine(BackToHangar());
        }
    }
}
