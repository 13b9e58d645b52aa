/*
 * Drives the endless-mode building on the map. Awake creates a bindable model with name, level,
 * remaining time and visibility, and binds it to the view. RefreshUI runs every second and updates
 * the countdown and visibility from EndlessModeRecordMgr. Tapping opens MapDialog_Endless, whose
 * confirm callback starts a battle only when attack times remain. Starting a battle flags the
 * building as attacked, waits briefly for the map camera focus if a map controller exists, fills
 * BeforeGameInfo, and loads the battle level. SetBuildingData must come first, because the battle
 * path reads posId from the building data.
 */
using EZData;
using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// Bindable model. Each value lives in a Property that is exposed both as the Property itself and
/// as a plain getter/setter pair.
/// </summary>
public class UIMapBuildingModel_Endless : Context
{
    private readonly Property<string> _privateNameProperty = new Property<string>();
    private readonly Property<string> _privateLevelProperty = new Property<string>();
    private readonly Property<string> _privateTimeLeftProperty = new Property<string>();
    private readonly Property<bool> _privateIsVisibleProperty = new Property<bool>();
    
    public Property<string> NameProperty
    {
        get
        {
            return _privateNameProperty;
        }
    }
    public string Name
    {
        get
        {
            return NameProperty.GetValue();
        }
        set
        {
            NameProperty.SetValue(value);
        }
    }
    
    public Property<string> LevelProperty
    {
        get
        {
            return _privateLevelProperty;
        }
    }
    public string Level
    {
        get
        {
            return LevelProperty.GetValue();
        }
        set
        {
            LevelProperty.SetValue(value);
        }
    }
    
    public Property<string> TimeLeftProperty
    {
        get
        {
            return _privateTimeLeftProperty;
        }
    }
    public string TimeLeft
    {
        get
        {
            return TimeLeftProperty.GetValue();
        }
        set
        {
            TimeLeftProperty.SetValue(value);
        }
    }

    public Property<bool> IsVisibleProperty
    {
        get
        {
            return _privateIsVisibleProperty;
        }
    }
    public bool IsVisible
    {
        get
        {
            return IsVisibleProperty.GetValue();
        }
        set
        {
            IsVisibleProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Same pattern as the others, but here the Property is a public writable field.
    /// </summary>
    public Property<string> LevelStatusProperty = new Property<string>();
    public string LevelStatus { get { return LevelStatusProperty.GetValue(); } set { LevelStatusProperty.SetValue(value); } }
}


public class UIMapBuilding_Endless : UIMapBuilding_Basic 
{
    public NguiRootContext view;

    public UIMapBuildingModel_Endless model;

    private MapBuilding buildingData;

	/// <summary>
	/// The model is created and bound in Awake so it exists before Start's first RefreshUI. The
	/// name comes from localization and the level is fixed at "90".
	/// </summary>
	private void Awake() 
	{
		model = new UIMapBuildingModel_Endless();
		view.SetContext(model);

		model.Name = LanguageManager.inst.GetValue("DrGhost");
		model.Level = "90";
	}

    private void Start()
    {
        // RefreshUI is invoked by its method name, immediately and then every second. Renaming the
        // method would silently stop the refresh.
        InvokeRepeating("RefreshUI", 0f, 1f);
    }

    /// <summary>
    /// Must be called before any battle path, since FocusThenStartBattle and StartBattle
    /// dereference buildingData.posId.
    /// </summary>
    public void SetBuildingData(MapBuilding buildingData)
    {
        this.buildingData = buildingData;
    }

    public void OnTapBuilding()
    {
        UnitsAudioHelper.PlayeUIClip("ClickBuilding");
        PopMapDialog();
    }

    public void FocusThenStartBattle()
    {
        // The attack is recorded before any camera focus or level load begins.
        MapBuildingRecordMgr.Inst.FlagAttackedBuilding(buildingData.posId);

        if(MapController.Exist)
        {
            MapController.Inst.FocusMissionBuilding(buildingData.posId, -1f);

            StartCoroutine(WaitForFocusFinishAndThenStartBattle());
        }
        else 
        {
            // With no map controller there is nothing to focus, so the battle starts immediately.
            StartBattle();
        }
    }

    /// <summary>
    /// Waits one frame so the focus movement can begin. If the camera is still moving, it waits 0.6
    /// s once; the break means the loop body runs at most one time. The battle therefore starts
    /// within about 0.6 s even if the focus has not finished.
    /// </summary>
    IEnumerator WaitForFocusFinishAndThenStartBattle()
    {
        yield return null;

        while(MapController.Inst.IsMovingToFocus)
        {
            yield return Yielders.GetWaitForSeconds(0.6f);
            break;
        }

        StartBattle();
    }

    private void RefreshUI()
    {
        var isInMode = Singleton<EndlessModeRecordMgr>.inst.IsModeVisible();
        if (isInMode)
        {
            int timeOffset = 0;
            // Fills timeOffset through the out parameter. The value is formatted and appended to
            // the localized "EndsIn" prefix.
            Singleton<EndlessModeRecordMgr>.inst.CalcOpenTimeOffset(out timeOffset);
            model.TimeLeft = LanguageManager.inst.GetValue("EndsIn") + TimeFormatter.FormatTime(timeOffset, TimeFormatter.TimeUnitType.t1);
            model.IsVisible = true;
        }
        else
        {
            model.IsVisible = false;
        }
    }

    private void StartBattle()
    {
        BeforeGameInfo.inst.GameMode = GameModes.Endless;
        BeforeGameInfo.inst.IsTeamBattle = false;
        // Each endless run uses mission index 1 and a freshly generated random terrain.
        BeforeGameInfo.inst.MissionIndex = 1;
        BeforeGameInfo.inst.TerrainName = CYBEVIO.Utils.GenerateRandomTerrain();
        BeforeGameInfo.inst.MapPosId = buildingData.posId;

        // The profile snapshot is taken before leaving the map scene.
        UserProfile.inst.TakeSnapshot();

        TutorialMgr.Inst.StopWork();
        CYBEVIO.Utils.LoadLevel("Level4");
    }

    private void PopMapDialog()
    {
        // If the open endless dialog already targets this building, a repeat tap does nothing. A
        // dialog for another target falls through and is closed by the broadcast below.
        var activeMapDialog = MonoSingleton<PageController>.inst.GetActivePage("MapDialog_Endless");
        if (activeMapDialog != null)
        {
            MapDialog_Endless tmpDialog = activeMapDialog.GetComponent<MapDialog_Endless>();
            if (tmpDialog.IsMatchTarget(this))
            {
                return; 
            }
        }

        // Asks any open map dialog to close, passing DontNeed for its close animation.
        Messenger<UIMapCloseDialogPlayAni>.Broadcast("CloseMapDialogMsg", UIMapCloseDialogPlayAni.DontNeed);

        string content = model.Name;
        PopMsgDialogDirection direction = PopMsgDialogDirection.Top;
        // FindPopDialogPos overwrites the initial Top value through the out parameter.
        Vector3 pos = FindPopDialogPos(out direction);
        GameObject popPage = MonoSingleton<PageController>.inst.ShowPopPage("MapDialog_Endless", PageData.Hash(
            "Title", content,
            "scaleFrom", new Vector3(0.2f, 0.2f, 0.2f),
            "scaleTo", new Vector3(1f, 1f, 1f),
            "dontTweenOnDismiss", true
        ));
        MapDialog_Endless mapDialog = popPage.GetComponent<MapDialog_Endless>();
        mapDialog.SetDirection(direction);
        // Confirming starts a battle only while rest attack times are above zero. At zero, the
        // callback does nothing.
        mapDialog.SetCallback(this, () => {
            if (Singleton<EndlessModeRecordMgr>.inst.GetRestAttackTimes() > 0)
            {
                FocusThenStartBattle();
            }
        }, null);
        popPage.transform.position = pos;
    }
}
