/*
 * Drives the PvP result screen and its rematch window. OnCreate fills the title, colors and score
 * table, then starts the grid refresh and the CantRematchCountTime coroutine. Every frame, Update
 * clears CanRematch once one real player or fewer remain or the connection drops. In 2v2 it also
 * polls whether all rematch players have finished, shows a countdown until they have, and grays
 * the rematch button unless CanRematch and AllGameOver are both true. After everyone finishes, the
 * coroutine counts 20 seconds from allGameOverTime, then disconnects and clears CanRematch unless
 * rematch was tapped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EZData;

public class PVPGameOverPage : BaseGameOverPage
{
    private PvpRewardModel rootDataModel;

    /// <summary>
    /// Holds a Time.realtimeSinceStartup value, written once when all players are first seen as
    /// finished.
    /// </summary>
    private float allGameOverTime = 0; //所有人退出游戏的时间
    private bool record2v2GameOverTime = false; //是否记录过2V2全部游戏结束时间
    private bool tapedRematch = false;  //是否点击了重赛按钮， 重赛时，如果其他玩家没有及时退出游戏界面，把当前客户端强制断开，就不会退出进到重赛界面

    private void Awake()
    {
        rootDataModel = new PvpRewardModel();
        View.SetContext(rootDataModel);

        allGameOverTime = 0;
        record2v2GameOverTime = false;
    }

    /// <summary>
    /// Stopping coroutines here keeps the countdown from disconnecting after the page is disabled.
    /// </summary>
    private void OnDisable()
    {
        StopAllCoroutines();
    }

    void OnApplicationPause(bool isPause)
    {
        //当游戏挂到后台时就退出房间
        if (isPause)
        {
            MonoSingleton<PhotonOpMgr>.inst.Disconnect();
        }
    }

    private void Update()
    {
        // Nothing in this class sets CanRematch back to true after this point; only RefreshPage
        // reads it from PhotonDataMgr.
        if (PhotonDataMgr.inst.GetRealyPlayerCount() <= 1 || !MonoSingleton<PhotonOpMgr>.inst.IsConnected())
        {
            rootDataModel.CanRematch = false;
        }

        if (rootDataModel.CanRematch)
        {
            // In 1v1, RefreshPage already sets AllGameOver to true, so only 2v2 needs to poll
            // here.
            if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_2V2)
            {
                rootDataModel.AllGameOver = PhotonDataMgr.inst.AllRematchPlayerGameOver();
            }

            if (rootDataModel.AllGameOver)
            {
                // Only the first frame on which everyone is finished is recorded, and the
                // 20-second countdown runs from it.
                if (!record2v2GameOverTime)
                {
                    allGameOverTime = Time.realtimeSinceStartup;
                    record2v2GameOverTime = true;
                }

                if (PhotonDataMgr.inst.GetReadyRematchNum() >= 1) //全部退出游戏时，还要确定是否有一个玩家准备重赛，有则显示玩家的图标等信息
                {
                    rootDataModel.RecOthersRematchAction = true;
                }
                else
                {
                    rootDataModel.RecOthersRematchAction = false;
                }
            }

            else
            {
                float nowTime = Time.realtimeSinceStartup;
                float nextGameRestTime = PhotonDataMgr.inst.NormalGameOverTime - nowTime;
                // If the normal end is 10 seconds away, the page shows 10 with "GameOverTime".
                // Between 0 and 2 seconds past, the value truncates toward zero and is clamped to
                // 0. More than 2 seconds past, OverTimePvp is added, so with 30 and 5 seconds past
                // the page shows 25 with "GameOverTime2".
                if (nextGameRestTime >= -2)
                {
                    int roundTime = (int)(nextGameRestTime);
                    roundTime = roundTime >= 0 ? roundTime : 0;
                    rootDataModel.GameOverTime = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("GameOverTime", new object[] { roundTime }); 
                }
                else
                {
                    int roundTime = (int)(nextGameRestTime + DataMgrSingleton<UtilArgs>.Inst.OverTimePvp);
                    roundTime = roundTime >= 0 ? roundTime : 0;
                    rootDataModel.GameOverTime = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("GameOverTime2", new object[] { roundTime });
                }
            }
        }

        // The rematch button is active only when a rematch is possible and every player has
        // finished.
        if (rootDataModel.CanRematch && rootDataModel.AllGameOver)
        {
            rootDataModel.ShowRematchGray = false;
        }
        else
        {
            rootDataModel.ShowRematchGray = true;
        }
    }

    public override void OnCreate(PageData data)
    {
        RefreshPage();
        PvpResultDetailPage.inst.OnBringInPvpResultDetailPage(true);
        StartCoroutine(RefreshGrid(rootDataModel));
        StartCoroutine(CantRematchCountTime());
    }

    private void RefreshPage()
    {
        FightStatusDataMgr gameStatus = MonoSingleton<FightStatusDataMgr>.inst;

        // The key is built from the enum name, so PvpResult.Win looks up "Result_Win".
        rootDataModel.Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Result_" + gameStatus.PvpResult.ToString(), new object[0]);
        rootDataModel.TitleColor = GetColorByPvpResult(gameStatus.PvpResult);
        rootDataModel.TitleBG = GetGameOverPageTitleBG(gameStatus.PvpResult);
        if (gameStatus.PvpResult == PvpResult.Win)
            rootDataModel.TitleBGVisible = true;
        else
            rootDataModel.TitleBGVisible = false;

        rootDataModel.Is1V1 = MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_1V1;

        rootDataModel.CanRematch = PhotonDataMgr.inst.CanRematch;
        if (rootDataModel.Is1V1)
        {
            rootDataModel.AllGameOver = true; //1V1时，有一个玩家退出游戏就算全部玩家退出游戏
            allGameOverTime = Time.realtimeSinceStartup;
        }
        else
        {
            // The 2v2 check runs as a coroutine on PhotonOpMgr, and Update reads its result
            // through AllRematchPlayerGameOver.
            StartCoroutine(MonoSingleton<PhotonOpMgr>.inst.CheckAllRematchPlayerGameOver());
        }

        List<PlayerInfo> users = PvpController.Inst.GetAllBattlePlayer();

        List<PvpScoreItem> enemyDatas = new List<PvpScoreItem>();

        int killedNum = 0;
        int killNum = 0;
        // Own-camp players are added to the table first and enemies after, so teammates are always
        // listed above opponents. killedNum sums own-camp deaths, and killNum sums enemy deaths.
        foreach (PlayerInfo playerInfo in users)
        {
            PvpScoreItem item = new PvpScoreItem(playerInfo);

            if (playerInfo.camp == MonoSingleton<GameInfo>.inst.camp)
            {
                killedNum += playerInfo.deadNum;
                rootDataModel.Table.Add(item);
            }
            else
            {
                killNum += playerInfo.deadNum;
                enemyDatas.Add(item);
            }
        }
        for (int i = 0; i < enemyDatas.Count; i++)
        {
            rootDataModel.Table.Add(enemyDatas[i]);
        }

        // If enemies died 5 times and teammates 3 times, the score reads "5 : 3".
        rootDataModel.Score = killNum + " : " + killedNum;
        rootDataModel.SubTitle = MonoSingleton<BeforeGameInfo>.inst.IsTeamBattle ? MonoBehaviourSingleton<LanguageManager>.inst.GetValue("TeamBattleTitle", new object[0]) : MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Versus", new object[0]);
    }

    public void OnTapMenu()
    {
        pageAnim.CancelPlay();
        MonoSingleton<PhotonOpMgr>.inst.Disconnect();
        MonoSingleton<PhotonOpMgr>.inst.Reset();
        // Clearing CanRematch also ends the loop in CantRematchCountTime.
        rootDataModel.CanRematch = false;
        rootDataModel.ShowRematchGray = true;

        if (!isInBackingCoroutine)
        {
            StartCoroutine(BackToHangar());
        }
    }

    public void OnTapRematch()
    {
        pageAnim.CancelPlay();
        // When the controller is blocked, the tap only cancels the page animation.
        if (FightFinishPageController.Inst.IsBlocked)
        {
            return;
        }
        if (rootDataModel.CanRematch)
        {
            // This flag keeps the countdown from disconnecting once its 20 seconds run out.
            tapedRematch = true;
            this.StopCoroutine(CantRematchCountTime());
            MonoSingleton<PhotonOpMgr>.inst.RematchInit();

            // Only the panel is disabled, not this component, so OnDisable does not run and Update
            // keeps running behind the rematch page.
            UIPanel panel = this.gameObject.GetComponent<UIPanel>();
            if (panel)
            {
                panel.enabled = false;
            }
            MonoSingleton<PageController>.inst.ShowPvpRematchPage();
        }
    }

    private IEnumerator CantRematchCountTime()
    {
        float nowTime;
        float diffTime;
        int diffSecond;
        // The loop ends as soon as CanRematch becomes false, whether through Update, OnTapMenu or
        // its own timeout.
        while (rootDataModel.CanRematch)
        {
            if (rootDataModel.AllGameOver)
            {
                nowTime = Time.realtimeSinceStartup;
                diffTime = nowTime - allGameOverTime;
                // At 7.4 seconds after everyone finished, 12.6 seconds remain and the page shows
                // "12".
                if (diffTime < 20f)
                {
                    diffSecond = (int)(20f - diffTime);
                    rootDataModel.CantRematchTime = diffSecond.ToString();
                }
                else
                {
                    if (!tapedRematch) //如果重赛玩家准备战斗这期间又选择了重赛，就保持这个状态
                    {
                        MonoSingleton<PhotonOpMgr>.inst.Disconnect();
                        rootDataModel.CanRematch = false;
                    }
                    yield break;
                }
            }
            // The remaining time is rechecked every 6 frames instead of on every frame.
            for (int i = 0; i < 6; i++)
            {
                yield return null;
            }
        }
    }

    public string GetGameOverPageTitleBG(PvpResult result)
    {
        // Results not listed in the switch keep this default medal.
        string titleBgIcon = "Medal_Gameover1";
        switch (result)
        {
            case PvpResult.Win:
                titleBgIcon = "Medal_Gameover1";
                break;
            case PvpResult.Planish:
                titleBgIcon = "Medal_Gameover3";
                break;
            case PvpResult.Lose:
                titleBgIcon = "Medal_Gameover2";
                break;
        }

        return titleBgIcon;
    }

    public Color GetColorByPvpResult(PvpResult result)
    {
        // Win and Lose get colors converted from RGB values, and any other result stays white.
        Color color = Color.white;

        switch (result)
        {
            case PvpResult.Win:
                color = UIDataUtils.ConvertColor(193, 239, 114, 255);
                break;
            case PvpResult.Planish:
                color = Color.white;
                break;
            case PvpResult.Lose:
                color = UIDataUtils.ConvertColor(255, 136, 105, 255);
                break;
        }

        return color;
    }
}
/// <summary>
/// A separate score context with friend and enemy collections. ClickClose hides the PvP score page
/// through PageController.
/// </summary>
public class PVPScoreMode : Context
{
    private readonly Property<string> _privateScoreProperty = new Property<string>();
    private readonly Collection<CommonItemModel> _privateTableFriends = new Collection<CommonItemModel>(false);
    private readonly Collection<CommonItemModel> _privateTableEnemys = new Collection<CommonItemModel>(false);

    public Property<string> ScoreProperty
    {
        get
        {
            return _privateScoreProperty;
        }
    }

    public string Score
    {
        get { return ScoreProperty.GetValue(); }
        set { ScoreProperty.SetValue(value); }
    }

    public Collection<CommonItemModel> TableFriends
    {
        get
        {
            return _privateTableFriends;
        }
    }

    public Collection<CommonItemModel> TableEnemys
    {
        get
        {
            return _privateTableEnemys;
        }
    }

    public void ClickClose()
    {
        MonoSingleton<PageController>.inst.ShowPvpScorePage(false);
    }
}
