/*
 * Drives the in-game map page. It binds a MapUIPageModel to the view and fills the title and the
 * daily chest counter each time the page is created or brought in. While the page is enabled, it
 * refreshes the top bar hint once a second. Once the page has finished coming in, a coroutine
 * first shows the resource-base capture prompt left by a defeated boss, waiting for the map's own
 * animations to finish. It then shows at most one story dialog, tried in a fixed priority order.
 * Several steps read and clear one-shot values held by record managers or SGData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏内地图主界面逻辑层
/// </summary>
public class MapUIPageLogic : BasePage
{
    private MapUIPageModel model;

    //左侧位置
    public Transform popDialogPosTrans;

    /// <summary>
    /// Awake runs before OnEnable, so the model exists before the repeating hint update first
    /// fires.
    /// </summary>
    private void Awake()
    {
        model = new MapUIPageModel();
        View.SetContext(model);
    }

    private void Update()
    {
    }


    private void OnEnable()
    {
        // Starts at once and repeats every second; OnDisable cancels it, so the hint ticks only
        // while the page is enabled.
        InvokeRepeating("UpdateHintPerSeconds", 0f, 1f);
    }

    private void OnDisable()
    {
        // With no argument this cancels every pending Invoke on this behaviour, not only the hint
        // update.
        CancelInvoke();
    }


    public override void OnBringIn(PageData data)
    {
        // OnBringIn and OnCreate both call InitPage, so the title and chest counter are recomputed
        // on every showing.
        InitPage();
    }

    public override void OnCreate(PageData data)
    {
        InitPage();
    }


    /// <summary>
    /// 页面显示的时候刷新数据
    /// </summary>
    private void InitPage()
    {
        //顶部
        model.Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Map");
        //刷新模块数据
        RefreshChestStatus();
    }

    public override void OnFinishBringIn(PageData data)
    {
        base.OnFinishBringIn(data);
        // The popups start only after the page has finished its bring-in.
        StartCoroutine("DelayPopMsg");
    }

    /// <summary>
    /// 刷新宝箱今日可用次数
    /// </summary>
    private void RefreshChestStatus()
    {
        int rankId = Singleton<MedalRecordMgr>.inst.GetMilitaryRank();
        RankDataCfgItem rankData = DataMgrSingleton<RankDataMgr>.Inst.GetRankDataCfgItem(rankId);
        int avaiableTimes = Singleton<BlueprintBonusPkgRecordMgr>.inst.GetComOccurTimesThisDay();
        // Clamps the day's count into 0..comBp; for example, with comBp 5 a count of 7 shows "5/5"
        // and a count of -1 shows "0/5".
        avaiableTimes = Mathf.Clamp(avaiableTimes, 0, rankData.comBp);
        model.ChestStatus = string.Format("{0}/{1}", avaiableTimes, rankData.comBp);
    }

    #region 弹窗

    /// <summary>
    /// 延迟弹窗口，等地图自动弹窗显示完成之后再弹窗
    /// </summary>
    /// <returns></returns>
    private IEnumerator DelayPopMsg()
    {
        // Waits one frame before taking the timestamp that the one-second minimum below is
        // measured from.
        yield return null;
        var timeStamp = Time.realtimeSinceStartup;
        // A non-empty value under DefeateBoss means a capture prompt is due, and the value gives
        // the resource base name used in the message.
        var strKilledBoss = SGData.GetString("DefeateBoss", null, SGData.DataScope.Game);
        //占领资源点
        if (!string.IsNullOrEmpty(strKilledBoss))
        {
            // After a one-second pause, holds the prompt until both the mission-complete collect
            // animation and the resource building's appear tween have finished. These are the same
            // two flags that block the back button in MapUIPageModel.
            yield return Yielders.GetWaitForSeconds(1f);
            while (!CollectResAnimMgr.IsMissionCompleteAnimFinished)
            {
                yield return null;
            }

            while (!UIMapBuilding_Resource.IsAppearTweenFinished)
            {
                yield return null;
            }

            var resBaseName = LocalizeUtils.GetResourceBaseName(strKilledBoss);
            var msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("CaptureResourceBase", resBaseName);
            MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash(
                "text", msg,
                "color", UIDataUtils.GREEN_TXT_COLOR,
                "keepDepthIfExist", false,
                //2.5秒+2秒动画播放时间=4.5秒，再加上打章节地图动画播放时间2.5秒=7，7-HIDE_GRADUALLY_DURATION(4)=3
                "sustain", 3f)
            );
            // Gives the prompt two seconds on screen before any story dialog is considered.
            yield return Yielders.GetWaitForSeconds(2f);
        }

        //消除缓存
        SGData.Pop("DefeateBoss", SGData.DataScope.Game);

        //保证在一秒后弹窗
        var timePast = Time.realtimeSinceStartup - timeStamp;
        // The DefeateBoss key is cleared whether or not it held a value. Story dialogs then wait
        // until at least one second has passed since the timestamp: 0.3 s elapsed leaves a 0.7 s
        // wait, and after a capture prompt the remainder is negative, so there is no wait.
        var timeRemain = 1f - timePast;
        if (timeRemain > 0)
        {
            yield return Yielders.GetWaitForSeconds(timeRemain);
        }

        //有新Boss开启
        var hasPopping = TryShowNewBossOpenDialog();
        // The first dialog that reports it showed ends the chain; the order is new boss, defeated
        // dare boss, dare mode, then endless mode.
        if (!hasPopping)
        {
            hasPopping = TryShowDefeatDareBossStoryDialog();
        }

        if (!hasPopping)
        {
            hasPopping = TryShowDareModeStoryDialog();
        }

        if (!hasPopping)
        {
            hasPopping = TryShowEndlessModeStoryDialog();
        }
    }


    /// <summary>
    /// 显示新开Boss对话框
    /// </summary>
    private bool TryShowNewBossOpenDialog()
    {
        // NewOpenedBoss holds a position id; an empty value means there is nothing to show.
        string newBossPosId = MapBuildingRecordMgr.Inst.NewOpenedBoss;
        if (string.IsNullOrEmpty(newBossPosId))
            return false;
        // Cleared before the type and dialog checks, so the id is used up even when no dialog ends
        // up shown.
        MapBuildingRecordMgr.Inst.NewOpenedBoss = string.Empty;
        MapBuilding building = MapBuildingRecordMgr.Inst.GetMapBuilding(newBossPosId);
        if (!(building is MapBuilding_Boss))
            return false;
        MapBuilding_Boss boss = (MapBuilding_Boss) building;
        List<DialogText> dialogText = DataMgrSingleton<StoryDramaMgr>.Inst.GetOpenBossDialogText(boss.matchLevel);
        // With no configured lines it logs an error and returns false, letting the next dialog in
        // the chain try.
        if (dialogText.Count <= 0)
        {
            MyDebug.Debug.LogError("剧情未配置");
            return false;
        }

        PageData data = PageData.Hash("dialogText", dialogText, "block", true, "alpha", 0.8f);
        data["leftFigure"] = FigureTextureEnum.Teammate_Female;
        data["rightFigure"] = UIDataUtils.GetBossFigure(boss.posId);
        // When the dialog closes, its callback passes the new boss id to
        // MapController.FocusMissionBuilding.
        StoryDialog.ShowDialog(data, () =>
        {
            MapController.Inst.FocusMissionBuilding(newBossPosId, 1.0f);
        });
        return true;
    }

    /// <summary>
    /// 显示挑战模式对话框
    /// </summary>
    private bool TryShowDareModeStoryDialog()
    {
        // The dare mode story shows only when its record manager reports it fresh on the map; it
        // returns false if no drama lines are configured.
        bool isFresh = Singleton<DareModeRecordMgr>.inst.IsFreshOnMap();
        if (isFresh)
        {
            var doList = DataMgrSingleton<StoryDramaMgr>.Inst.GetOpenNewActivityModeDrama(GameModes.Dare);
            if (doList.Count <= 0)
                return false;
            PageData data = PageData.Hash(
                "dialogText", doList,
                "leftFigure", FigureTextureEnum.Teammate_Female,
                "rightFigure", FigureTextureEnum.Challenge,
                "block", true,
                "alpha", 0.8f
            );
            StoryDialog.ShowDialog(data, () => { MapController.Inst.FocusMissionBuilding("v2", 1f); });
        }

        return isFresh;
    }

    /// <summary>
    /// 无尽模式对话框
    /// </summary>
    private bool TryShowEndlessModeStoryDialog()
    {
        // Follows the same steps as the dare mode method, using the endless mode record manager,
        // drama list and figure.
        bool isFresh = Singleton<EndlessModeRecordMgr>.inst.IsFreshOnMap();
        if (isFresh)
        {
            var doList = DataMgrSingleton<StoryDramaMgr>.Inst.GetOpenNewActivityModeDrama(GameModes.Endless);
            if (doList.Count <= 0)
                return false;
            PageData data = PageData.Hash(
                "dialogText", doList,
                "leftFigure", FigureTextureEnum.Teammate_Female,
                "rightFigure", FigureTextureEnum.Infinite,
                "block", true,
                "alpha", 0.8f
            );
            StoryDialog.ShowDialog(data, () => { MapController.Inst.FocusMissionBuilding("v1", 1f); });
        }

        return isFresh;
    }

    /// <summary>
    /// 挑战模式击杀Boss剧情
    /// </summary>
    private bool TryShowDefeatDareBossStoryDialog()
    {
        bool hasPopUp = false;
        // Reads the level id stored under DefeatDareBossFlag, with -1 as the default; only a
        // positive id leads to a drama lookup.
        int levelId = SGData.PopInt("DefeatDareBossFlag", -1, SGData.DataScope.Game);
        if (levelId > 0)
        {
            List<DialogText> texts = DataMgrSingleton<StoryDramaMgr>.Inst.GetKillDareModeBossDrama(levelId);
            if (texts.Count > 0)
            {
                hasPopUp = true;
                PageData data = PageData.Hash("dialogText", texts, "block", true, "alpha", 0.8f);
                data["leftFigure"] = FigureTextureEnum.Teammate_Female;
                data["rightFigure"] = FigureTextureEnum.Challenge;
                // The empty callback means nothing follows when this dialog closes.
                StoryDialog.ShowDialog(data, () => { });
            }
        }

        return hasPopUp;
    }

    /// <summary>
    /// 测试Boss对话
    /// </summary>
    private void TestShowBossDialog()
    {
        // Builds a fixed three-line sample dialog and shows it with no close callback.
        List<DialogText> testDialogText = new List<DialogText>
        {
            new DialogText("你来了吗？让我们尽早解决这些事吧，我比较忙。", 0),
            new DialogText("我说话不太直接。你思考好了吗？", 0),
            new DialogText("你以为你能击败我？好吧，本章节预告…恐怖！", 1),
        };
        PageData data = PageData.Hash("dialogText", testDialogText, "block", true, "alpha", 0.8f);
        StoryDialog.ShowDialog(data, null);
    }

    #endregion

    private void UpdateHintPerSeconds()
    {
        // Called once a second by the InvokeRepeating set up in OnEnable.
        model.UpdateTopBarHint();
    }
}
