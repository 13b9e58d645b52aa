/*
 * Shows the Dare-mode building on the map. Its model reuses the endless-mode fields, gets a fixed
 * localised name in Awake, and is refreshed every second from DareModeRecordMgr with the current
 * level, stage text and remaining open time. Tapping opens a MapDialog_Common whose confirm
 * callback marks the building attacked and waits for the camera focus when a MapController exists.
 * It then fills BeforeGameInfo for GameModes.Dare and loads the battle scene.
 */
using System.Collections;
using UnityEngine;

public class UIMapBuildingModel_Dare : UIMapBuildingModel_Endless
{
}
public class UIMapBuilding_Dare : UIMapBuilding_Basic
{
    public NguiRootContext view;
    public UIMapBuildingModel_Dare model;
    MapBuilding buildingData;

    void Awake()
    {
        model = new UIMapBuildingModel_Dare();
        view.SetContext(model);
        model.Name = LanguageManager.inst.GetValue("LcSato");
    }

    void Start()
    {
        // Runs RefreshUI now and then every second, so the countdown updates without any outside
        // call.
        InvokeRepeating("RefreshUI", 0f, 1f);
    }

    public void SetBuildingData(MapBuilding buildingData)
    {
        // Must be set before tapping, because the battle path reads posId from it.
        this.buildingData = buildingData;
    }

    public void OnTapBuilding()
    {
        UnitsAudioHelper.PlayeUIClip("ClickBuilding");
        PopMapDialog();
    }

    public void FocusThenStartBattle()
    {
        MapBuildingRecordMgr.Inst.FlagAttackedBuilding(buildingData.posId);

        // 如果场景单例实例存在，则进行视角移动
        if (MapController.Exist)
        {
            MapController.Inst.FocusMissionBuilding(buildingData.posId, -1f);

            StartCoroutine(WaitForFocusFinishAndThenStartBattle());
        }
        else
        {
            StartBattle();
        }

    }

    IEnumerator WaitForFocusFinishAndThenStartBattle()
    {
        // 等待视角移动结束
        yield return null;
        // 等待大地图视角
        while (MapController.Inst.IsMovingToFocus)
        {
            // One frame passes, then the flag is polled every 0.6 s before StartBattle.
            yield return Yielders.GetWaitForSeconds(0.6f);
        }

        StartBattle();
    }
    void RefreshUI()
    {
        var currentLevel = Singleton<DareModeRecordMgr>.inst.GetCurrentLevel();
        var levelData = DataMgrSingleton<DareModeDataMgr>.Inst.GetLevelData(currentLevel);
        // Level shows the table's displayLev, while LevelStatus formats the raw current level.
        this.model.Level = levelData.displayLev.ToString();
        this.model.LevelStatus = LanguageManager.inst.GetValue("LcSato_InStage", currentLevel);
        var visible = Singleton<DareModeRecordMgr>.inst.IsModeVisible();
        if (visible)
        {
            var timeOffset = 0;
            Singleton<DareModeRecordMgr>.inst.CalcOpenTimeOffset(out timeOffset);
            // The offset is formatted as the remaining time; while the mode is hidden, TimeLeft
            // keeps its last text.
            this.model.TimeLeft = LanguageManager.inst.GetValue("EndsIn") + TimeFormatter.FormatTime(timeOffset, TimeFormatter.TimeUnitType.t1);
            this.model.IsVisible = true;
        }
        else
        {
            this.model.IsVisible = false;
        }
    }


    void StartBattle()
    {
        var currentLevel = Singleton<DareModeRecordMgr>.inst.GetCurrentLevel();
        MonoSingleton<BeforeGameInfo>.inst.GameMode = GameModes.Dare;
        MonoSingleton<BeforeGameInfo>.inst.IsTeamBattle = false;
        MonoSingleton<BeforeGameInfo>.inst.MissionIndex = currentLevel;
        // The terrain is looked up by the current level plus ActivityModeRecordMgr's random seed.
        MonoSingleton<BeforeGameInfo>.inst.TerrainName = DataMgrSingleton<DareModeDataMgr>.Inst.GetTerrain(currentLevel, Singleton<ActivityModeRecordMgr>.inst.RandomSeed);
        MonoSingleton<BeforeGameInfo>.inst.MapPosId = buildingData.posId;
        UserProfile.inst.TakeSnapshot();
        TutorialMgr.Inst.StopWork();
        CYBEVIO.Utils.LoadLevel("Level4");
    }

    void PopMapDialog()
    {
        var go = MonoSingleton<PageController>.inst.GetActivePage("MapDialog_Common");
        if (go != null)
        {
            var dlg = go.GetComponent<MapDialog_Common>();
            if (dlg.IsMatchTarget(this))
            {
                return;
            }
        }

        Messenger<UIMapCloseDialogPlayAni>.Broadcast("CloseMapDialogMsg", UIMapCloseDialogPlayAni.DontNeed);

        var direction = PopMsgDialogDirection.Top;
        var pos = FindPopDialogPos(out direction);

        // Reuses the name set in Awake as the dialog title.
        string title = this.model.Name;

        var popDialog = MonoSingleton<PageController>.inst.ShowPopPage("MapDialog_Common", PageData.Hash(
            "Title", title,
            "scaleFrom", new Vector3(0.2f, 0.2f, 0.2f),
            "scaleTo", new Vector3(1.0f, 1.0f, 1.0f),
            "dontTweenOnDismiss", true
        ));
        var dialogScript = popDialog.GetComponent<MapDialog_Common>();

        dialogScript.SetDirection(direction);
        // No info callback is passed, unlike UIMapBuilding_Common.
        dialogScript.SetCallback(this, () =>
        {
            FocusThenStartBattle();
        }, null);

        popDialog.transform.position = pos;
    }

}
