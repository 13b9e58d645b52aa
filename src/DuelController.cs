/*
 * Runs a timed one-on-one respawn duel between the player and one configured NPC plane, and holds
 * the score kept for it. MissionStart spawns the player, loads the duel data, spawns the NPC after
 * 3 s and starts a timer of the configured length. Each "ApplyResult" event names an attacker and
 * a victim: the victim respawns after 3 s, the counts in DuelScoreData change by matching object
 * names, and player kills pay xp and gold. Update polls the timer, and Timeout decides by death
 * counts.
 */
using UnityEngine;

/// <summary>
/// 扫荡战任务控制器 决斗
/// 玩家只跟一个设定的角色进行时间段内的战斗，重生赛。
/// </summary>
public class DuelScoreData
{
    /// <summary>
    /// kills and killedTimes are the player's kills and deaths; enemyKills and enemyKilledTimes are
    /// the NPC's.
    /// </summary>
    XInt __kills = new XInt();
    XInt __killedTimes = new XInt();
    XInt __enemyKills = new XInt();
    XInt __enemyKilledTimes = new XInt();

    /// <summary>
    /// Object name of the current player plane, rewritten on each respawn; enemyName holds the
    /// configured NPC plane code.
    /// </summary>
    public string playerPlaneName;
    public string enemyName;
    public int kills { get { return __kills.Value; } set { __kills.Value = value; } }
    public int killedTimes { get { return __killedTimes.Value; } set { __killedTimes.Value = value; } }
    public int enemyKills { get { return __enemyKills.Value; } set { __enemyKills.Value = value; } }
    public int enemyKilledTimes { get { return __enemyKilledTimes.Value; } set { __enemyKilledTimes.Value = value; } }
}

public class DuelController : BaseCareerController
{
    private DuelData duelData;
    /// <summary>
    /// Object name of the living NPC, rewritten by CreateNPC on each spawn so the attacker name can
    /// be matched.
    /// </summary>
    private string npcObjName;


    private DuelScoreData scoreData;

    #region UnityEngine

    /// <summary>
    /// 脚本 初始化，挂载之后调用
    /// </summary>
    void Start()
    {
        // Created before MissionStart, which writes into it through CreatePlayerPlane.
        scoreData = new DuelScoreData();
        AddListener();
        MissionStart();

        MonoSingleton<BattlefieldMsgNotifier>.inst.RepeatUpdateDisplayTime();
    }

    /// <summary>
    /// 脚本销毁的时候 卸载委托
    /// </summary>
    void OnDestroy()
    {
        RemoveListener();
    }

    /// <summary>
    /// 更新，每一帧调用
    /// </summary>
    void Update()
    {
        // Polled every frame; Timeout disables the component, which stops the polling once the
        // result is posted.
        if (FightTimeMgr.Inst.IsTimeOut())
        {
            Timeout();
        }
    }
    #endregion

    #region BaseCareerController override

    protected override void MissionStart()
    {
        base.MissionStart();
        
        scoreData.killedTimes = 0;
        CreatePlayerPlane(); //创建玩家飞机
        //创建比赛NPC
        missionID = MonoSingleton<BeforeGameInfo>.inst.MissionIndex;

        duelData = DataMgrSingleton<DuelDataMgr>.Inst.GetDuelData(missionID);
		scoreData.enemyName = duelData.NpcPlane;
        Invoke("CreateNPC", 3f);

		//start the fight timer
		FightTimeMgr.Inst.Timing(duelData.GameTime);
    }

    private void CreateNPC()
    {
        UnitPos unitPos = new UnitPos();
        scoreData.enemyName = duelData.NpcPlane;
		unitPos.unitCode = duelData.NpcPlane;
        unitPos.specificType = SpecificType.RobotPlanes;
        unitPos.grade = duelData.NpcLev;
        unitPos.camp = Camps.Red;
        unitPos.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, 1);
        unitPos.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - unitPos.position);
        GameObject go = GameObjectCreator.CreateUnit(unitPos);
        npcObjName = go.name;
    }

    /// <summary>
    /// 创建玩家飞机
    /// </summary>
    private void CreatePlayerPlane()
    {
        Vector3 point = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerPoint(gameMode, terrain);
        PlayerInfo playerInfo = new PlayerInfo(Singleton<PlaneRecordMgr>.inst.CurrentPlane, point, Quaternion.identity);
        GameObject playerObj = GameObjectCreator.CreatePlayerPlane(ref playerInfo, true);
        playerPlaneAction = MonoSingleton<GameInfo>.inst.Player.GetComponent<PlayerPlaneAction>();
        scoreData.playerPlaneName = playerObj.name;
    }

    private void Timeout()
    {
		if (!isFighting)
		{
			return;
		}

		isFighting = false;
		CancelInvoke();
		StopAllCoroutines();
		
        // Fewer deaths than the NPC wins; more deaths or a tie fails: 2 player deaths against 3
        // NPC deaths completes, 3 against 3 fails. Subtask rewards are added either way.
        if (scoreData.killedTimes < scoreData.enemyKilledTimes)
        {
            battleMgr.MissionComplete();
        }
        else if (scoreData.killedTimes > scoreData.enemyKilledTimes)
        {
            battleMgr.GameFailed();
        }
        else
        {
            //平局，玩家算输
            battleMgr.GameFailed();
        }
		// 叠加额外奖励(如 副任务等)
		AddSubtaskReward();
        battleMgr.PostGameResult(); //发送游戏结束
		enabled = false;
    }
	
	/// <summary>
	/// Fails at once, still adds subtask rewards and disables the component like Timeout.
	/// </summary>
	private void Surrender()
	{
		if (!isFighting)
		{
			return;
		}
		
		isFighting = false;
		CancelInvoke();
		StopAllCoroutines();
        battleMgr.GameFailed();
		// 叠加额外奖励(如 副任务等)
		AddSubtaskReward();
        battleMgr.PostGameResult(); //发送游戏结束
		enabled = false;
	}

	private void RefreshScore()
	{
		// Sends the NPC's deaths first and the player's second, i.e. the points each side has
		// scored.
		Messenger<int, int>.Broadcast("RefreshFightScore", scoreData.enemyKilledTimes, scoreData.killedTimes);
	}
    #endregion //End: BaseCareerController override

    #region events handle

    /// <summary>
    /// 添加事件监听
    /// </summary>
    private void AddListener()
    {
        Messenger<string, string>.AddListener("ApplyResult", OnApplyResult);
        Messenger.AddListener("RequestRefreshDuelScore", RequestRefreshDuelScore);
		Messenger.AddListener("Surrender", Surrender);
    }

    /// <summary>
    /// 卸载事件监听
    /// </summary>
    private void RemoveListener()
    {
        Messenger<string, string>.RemoveListener("ApplyResult", OnApplyResult);
        Messenger.RemoveListener("RequestRefreshDuelScore", RequestRefreshDuelScore);
		Messenger.RemoveListener("Surrender", Surrender);
    }

    /// <summary>
    /// The victim name decides who died: the player's object name counts a player death with a
    /// respawn and white fade after 3 s, and any other victim counts as an NPC death and respawns
    /// the NPC. The attacker name then credits the kill, and only player kills add kill stats, xp
    /// and gold.
    /// </summary>
    private void OnApplyResult(string attackName, string antiName)
    {
		if (!isFighting)
		{
			return;
		}
		
        MyDebug.Debug.LogWarning(" attackName>> " + attackName + "     antiName>>" + antiName + "  npcObjName :" + npcObjName);
        if (antiName == scoreData.playerPlaneName)
        {
            scoreData.killedTimes++;
            Invoke("CreatePlayerPlane", 3f);
            MonoSingleton<FadeControl>.inst.FadeoutThenFadein(2.5f); //获得击杀之后的白屏
        }
        else
        {
            scoreData.enemyKilledTimes++;
            Invoke("CreateNPC", 3f);
        }

        if (attackName == scoreData.playerPlaneName)
        {
            scoreData.kills++;
            // 增加击杀敌机数
            fightStatus.AddUnitKills(SpecificType.Planes, 1);
            fightStatus.BroadcastRefeshKills();
            // 增加任务积分
            fightStatus.AddRewardExp(duelData.Exp);
            fightStatus.AddRewardGold(duelData.Gold);
            MonoSingleton<TextManager>.inst.ShowRewardInfo("xp", duelData.Exp);
        }
        else if (attackName == npcObjName)
        {
            scoreData.enemyKills++;
        }

        // The score display is refreshed 0.1 s later through Invoke.
        Invoke("RefreshScore", 0.1f);
    }

    /// <summary>
    /// 请求重新打 双方的比分信息
    /// </summary>
    private void RequestRefreshDuelScore()
    {
        // Answers a request with the whole score object plus the player's alias.
        Messenger<DuelScoreData, string>.Broadcast("RefreshDuelScore", scoreData, UserProfile.inst.UserAlias);
    }

    #endregion //End: events handle

}
