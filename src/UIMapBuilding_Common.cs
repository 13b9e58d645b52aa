/*
 * Drives one map building's UI for normal and boss levels. Once SetBuildingData supplies data, it
 * fills the UIMapBuildingModel_Common that Awake bound to the view, choosing the icon, level text
 * and name by building type. The first time a newly unlocked building appears, it plays an appear
 * tween. Tapping opens a MapDialog_Common popup; confirming marks the building attacked, waits for
 * the map camera to focus on it, then fills BeforeGameInfo and loads the battle scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIMapBuilding_Common : UIMapBuilding_Basic
{
    public NguiRootContext view;
    public UIMapBuildingModel_Common model;
    MapBuilding_Common buildingData;
    public UISimplePlayTween appearTween;
    /// <summary>
    /// Together with isStarted, gates TryPlayAppearTween so the tween runs only after both Start
    /// and SetBuildingData have happened, in either order.
    /// </summary>
    private bool isSettedData;
    private bool isStarted;

    public GameObject tutorialStepPrefab;
    GameObject stepObj;

    /// <summary>
    /// Maps a normal level's game mode to its sprite name; a mode missing here leaves the icon
    /// unchanged, and ShowNormal logs an error.
    /// </summary>
    static Dictionary<GameModes, string> normalLevelIcon = new Dictionary<GameModes, string>() {
        { GameModes.Map_Defence,    "Icon_Mission1_Defensive" },
        { GameModes.Map_Duel,       "Icon_Mission2_Duel" },
        { GameModes.Map_Survival,   "Icon_Mission3_Survival" },
        { GameModes.Map_Blitz,      "Icon_Mission4_Blitz" },
        { GameModes.Map_Spy,        "Icon_Mission5_SPY" },
        { GameModes.Map_Sweep,      "Icon_Mission6_Cleaning" },
        { GameModes.Map_Pilotless,  "Icon_Mission7_UAV" },
        { GameModes.Map_AirRaid,    "Icon_Mission8_Air_raid" },
    };

    /// <summary>
    /// Per-icon offset for boss icons; ShowBoss falls back to (-2, 142, 0), the same value as
    /// Icon_Boss, for any icon not listed.
    /// </summary>
    static Dictionary<string, Vector3> iconPositionDic = new Dictionary<string, Vector3>() {
        {"Icon_Boss", new Vector3(-2, 142, 0)},

        { "Icon_Boss_Common", new Vector3(-9.5f, 136.5f, 0) },
        { "Icon_Boss_Rare", new Vector3(0, 143, 0) },
        { "Icon_Boss_Epic", new Vector3(-4, 142, 0) },
    };

    public MapBuilding_Common BuildingData
    {
        get
        {
            return this.buildingData;
        }
    }

    /// <summary>
    /// ShowNormal and ShowBoss write to model, so SetBuildingData must run after Awake or model is
    /// null.
    /// </summary>
    void Awake()
    {
        model = new UIMapBuildingModel_Common();
        view.SetContext(model);
    }

    void Start()
    {
        isStarted = true;
        TryPlayAppearTween();
    }

    /// <summary>
    /// Other building types leave the model untouched; if Start has not run yet, the tween attempt
    /// here does nothing and Start retries it.
    /// </summary>
    public void SetBuildingData(MapBuilding_Common data)
    {
        buildingData = data;
        isSettedData = true;

        switch (data.buildingType)
        {
            case MapBuildingType.Normal:// 战役
                ShowNormal();
                break;
            case MapBuildingType.Boss:// boss
                ShowBoss();
                break;
        }

        TryPlayAppearTween();
    }

    /// <summary>
    /// Called from both Start and SetBuildingData; the coroutine starts only on a call where the
    /// object is active, started and has data.
    /// </summary>
    void TryPlayAppearTween()
    {
        if (this.gameObject.activeInHierarchy && this.isStarted && this.isSettedData)
        {
            StartCoroutine("PlayAppearTween");
        }
    }

    IEnumerator PlayAppearTween()
    {
        if (appearTween != null && buildingData != null)
        {
            // 新解锁
            var isNewAppear = MapBuildingRecordMgr.Inst.IsNewAppearBuilding(buildingData.posId);
            // During a tutorial the shake is skipped, but the building is still flagged as shown,
            // so it will not shake later either.
            if (isNewAppear && TutorialMgr.Inst.IsWork)
            {
                isNewAppear = false;// 正在做新手流程时不做晃动
                MapBuildingRecordMgr.Inst.FlagShowedNewAppearBuilding(buildingData.posId);
            }

            if (isNewAppear)
            {
                // Reset, then wait one frame before Play, so the tween starts from its beginning
                // state.
                appearTween.ResetToBeginning();
                yield return null;

                appearTween.Play();
                // Flagged after playing, so each newly unlocked building shakes once.
                MapBuildingRecordMgr.Inst.FlagShowedNewAppearBuilding(buildingData.posId);
            }
        }
        yield return null;
    }

    #region Show Common
    void ShowNormal()
    {
        // buildingData is already typed MapBuilding_Common, so this check only fails on null.
        var data = buildingData as MapBuilding_Common;
        if (data != null)
        {
            if( normalLevelIcon.ContainsKey(data.gameMode) )
            {
                model.Icon = normalLevelIcon[data.gameMode];
            }
            else
            {
                MyDebug.Debug.LogError(data.gameMode + " icon 未配置");
            }
            model.BuildingSprite = "Build_Enemy_Base";
            model.IsShowFrame = true;
            model.IsShowLevelFrame = true;
            model.Level = data.matchLevel.ToString();
            model.Name = LanguageManager.inst.GetValue(buildingData.gameMode.ToString());
            // IsNew stays true until FocusThenStartBattle flags this position as attacked.
            model.IsNew = !MapBuildingRecordMgr.Inst.IsAttackedBuilding(buildingData.posId);
        }
    }
    #endregion

    #region ShowBoss
    void ShowBoss()
    {
        var data = (MapBuilding_Boss)buildingData;
        // A captured boss leaves the model as it was.
        if (data.IsCaptured)
        {// 已被攻占
        }
        else
        {// 未攻占
            // 普通boss icon单独处理，和能力之间的对应关系是以格子对应的，不是boss数据..
            if (data.IsCommonBoss)
            {
                model.Icon = "Icon_Boss";
            }
            else if (data.posId == "bx1")
            {// 三格普通boss
                model.Icon = "Icon_Boss_Common";
            }
            else if (data.posId == "bx2")
            {
                model.Icon = "Icon_Boss_Rare";
            }
            else if (data.posId == "bx3")
            {
                model.Icon = "Icon_Boss_Epic";
            }

            Vector3 pos = Vector3.zero;
            // Example: Icon_Boss_Rare gives (0, 143, 0); an icon not in the table uses (-2, 142,
            // 0).
            if( !iconPositionDic.TryGetValue(model.Icon, out pos) )
            {
                pos = new Vector3(-2, 142, 0);
            }


            model.IconPosition = pos;
            model.BuildingSprite = "Build_Enemy_Base";
            model.IsShowFrame = true;
            model.IsShowLevelFrame = true;
            // Level and name come from the boss config looked up by matchLevel, not from
            // matchLevel directly as for normal levels.
            var mapBossData = DataMgrSingleton<Map_BossDataMgr>.Inst.GetBossData(data.matchLevel);
            model.Level = mapBossData.displayLev.ToString();
            model.Name = LocalizeUtils.GetBossName(mapBossData.level);
            model.IsNew = !MapBuildingRecordMgr.Inst.IsAttackedBuilding(buildingData.posId);
        }
    }
    #endregion

    public void OnTapBuilding()
    {
        UnitsAudioHelper.PlayeUIClip("ClickBuilding");

        // Other building types play the click sound but open nothing.
        switch (buildingData.buildingType)
        {
            case MapBuildingType.Normal:// 战役
                OnTapNormalLevel();
                break;
            case MapBuildingType.Boss:// boss
                OnTapBossLevel();
                break;
        }
    }

    void OnTapNormalLevel()
    {
        if (buildingData is MapBuilding_Common)
        {// 已被攻占,所有信息已知
            PopMapDialog();
        }
        else
        {
            MyDebug.Debug.LogError("数据有误");
        }
    }

    void OnTapBossLevel()
    {
        if (buildingData is MapBuilding_Boss)
        {
            var data = (MapBuilding_Boss)buildingData;
            // Tapping a captured boss does nothing beyond the click sound.
            if (data.IsCaptured)
            {// 已被攻占
            }
            else
            {
                PopMapDialog();
            }
        }
        else
        {
            MyDebug.Debug.LogError("数据有误");
        }
    }

    public void StartBattle()
    {
        var data = buildingData;
        MonoSingleton<BeforeGameInfo>.inst.GameMode = data.gameMode;
        MonoSingleton<BeforeGameInfo>.inst.IsTeamBattle = false;
        MonoSingleton<BeforeGameInfo>.inst.MissionIndex = data.matchLevel;
        // The scene is looked up by position id in MapBuildingCfgMgr.
        MonoSingleton<BeforeGameInfo>.inst.TerrainName = DataMgrSingleton<MapBuildingCfgMgr>.Inst.GetScene(data.posId);
        MonoSingleton<BeforeGameInfo>.inst.MapPosId = data.posId;
        UserProfile.inst.TakeSnapshot();
        TutorialMgr.Inst.StopWork();
        CYBEVIO.Utils.LoadLevel("Level4");
    }

    public void FocusThenStartBattle()
    {
        // Flagged before the battle, so this building shows IsNew as false afterwards.
        MapBuildingRecordMgr.Inst.FlagAttackedBuilding(BuildingData.posId);

        // 如果场景单例实例存在，则进行视角移动
        if (MapController.Exist)
        {
            MapController.Inst.FocusMissionBuilding(BuildingData.posId, -1f);

            // With a map controller, the battle starts only after the focus movement ends; without
            // one, it starts at once.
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
            // One frame passes before the first check, then the flag is polled every 0.6 s, so the
            // battle can start up to 0.6 s after the movement stops.
            yield return Yielders.GetWaitForSeconds(0.6f);
        }

        StartBattle();
    }

    void PopMapDialog()
    {
        // 是否已经弹出
        var go = MonoSingleton<PageController>.inst.GetActivePage("MapDialog_Common");
        // If the open MapDialog_Common already targets this building, a repeat tap does nothing;
        // otherwise, open map dialogs are told to close with DontNeed before the new one is shown.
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
        // The initial Top is overwritten through the out parameter.
        var pos = FindPopDialogPos(out direction);

        string title = string.Empty;
        if (buildingData.buildingType == MapBuildingType.Boss)
        {
            // The title uses matchLevel here, while ShowBoss names the boss from the config's
            // level field.
            title = LocalizeUtils.GetBossName(BuildingData.matchLevel);
        }
        else
        {
            title = LanguageManager.inst.GetValue(BuildingData.gameMode.ToString());
        }

        var popDialog = MonoSingleton<PageController>.inst.ShowPopPage("MapDialog_Common", PageData.Hash(
            "Title", title,
           "scaleFrom", new Vector3(0.2f, 0.2f, 0.2f),
            "scaleTo", new Vector3(1.0f, 1.0f, 1.0f),
            "dontTweenOnDismiss", true
        ));
        var dialogScript = popDialog.GetComponent<MapDialog_Common>();

        dialogScript.SetDirection(direction);
        // The first callback starts the focus-then-battle path; the second shows a tip dialog with
        // the mode's info text, formatted with the title.
        dialogScript.SetCallback(this, () =>
        {
            FocusThenStartBattle();
        }, () =>
        {
            PageData dataHash = null;

            DialogPage.Show(LanguageManager.inst.GetValue("Tip"), LanguageManager.inst.GetValue(BuildingData.gameMode + "_Info", title), LanguageManager.inst.GetValue("OK"), null, dataHash);
        });

        popDialog.transform.position = pos;
    }

    #region tutorial逻辑 guide
    public void AddGuideUI()
    {
        // 没有已经创建的引导界面
        if (stepObj == null && tutorialStepPrefab != null)
        {
            // Created only once; later calls keep the existing guide object.
            stepObj = GameObject.Instantiate(tutorialStepPrefab) as GameObject;
            stepObj.transform.parent = this.transform;
            stepObj.transform.localScale = Vector3.one;
            stepObj.transform.localPosition = new Vector3(0, 230, 0);
            var script = stepObj.GetComponent<BindHangarGuideStateObj>();
            script.controlVisibility = true;
            script.reverse = false;
            script.tag = string.Empty;
            // Ties the guide to the single state EF5_A02_WaitTapBuilding.
            script.careState = new HangarGuideState[1] { HangarGuideState.EF5_A02_WaitTapBuilding };
        }
    }
    #endregion
}
