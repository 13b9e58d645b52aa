/*
 * Runs a wave mission that ends with a boss wave. MissionStart loads the mission's wave table,
 * spawns the player and schedules the first NextWave, and each NextWave spawns its units through
 * CreateAI. Messenger events drive the rest: "AIDestroyByMission" pays kill rewards, "AIDestroy"
 * either schedules the next wave or completes the mission once no target remains, and
 * "PlayerDestroy" or "Surrender" fail it. isFighting gates every ending so only the first one
 * posts a result, and the static armorRemain keeps the player's final HP rate readable after this
 * object is gone.
 */
using UnityEngine;

/// <summary>
/// 扫荡战任务控制器 Boss
/// Boss任务模式由波次组成，最后一波出现Boss。
/// Boss任务胜利之后有机体维修度奖励可领取，
/// 机提维修度的奖励与任务结束时奸项机体的耐久/血量相关。
/// </summary>
public class BossController : BaseCareerController
{
    BossWaveData waveData;

    XInt __currentWave = new XInt();
    // 玩家当前在第几波(就算玩家死了之后也是死掉的那波)
    private int currentWave { get { return __currentWave.Value;  } set { __currentWave.Value = value; } }

    // boss任务剩余的HP百分比
    private static float armorRemain = 1f;

    #region Public APIs

    /// <summary>
    /// 当前玩家机体耐久 占比 [0~1]
    /// </summary>
    public static float ARMOR_REMAIN { get { return armorRemain; } }

    #endregion //End: APIs

    void Start()
    {
        AddListener();
        MissionStart();
    }

    /// <summary>
    /// 脚本销毁的时候也卸载委托
    /// </summary>
    void OnDestroy()
    {
        RemoveListener();
    }

    #region BaseCareerController override

    protected override void MissionStart()
    {
        base.MissionStart();
        
        // Reset each start because the field is static and would otherwise keep the previous
        // mission's value.
        armorRemain = 1f;
        missionID = MonoSingleton<BeforeGameInfo>.inst.MissionIndex;
        waveData = DataMgrSingleton<BossWaveDataMgr>.Inst.GetBossWaveData(missionID);
        MonoSingleton<HUDPageLogic>.inst.UpdateFightStatus(1 + "/" + waveData.MaxWave);
        Vector3 point = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerPoint(gameMode, terrain);
        PlayerInfo playerInfo = new PlayerInfo(Singleton<PlaneRecordMgr>.inst.CurrentPlane, point, Quaternion.identity);
        GameObjectCreator.CreatePlayerPlane(ref playerInfo, true);
        playerPlaneAction = MonoSingleton<GameInfo>.inst.Player.GetComponent<PlayerPlaneAction>();

        //在最后一波要播放bgm
        if(currentWave + 1 == waveData.MaxWave)
        {
            // Fades only when the wave about to start (currentWave + 1) is the last one, e.g. a
            // table with MaxWave 1 and a counter of 0.
            MonoSingleton<BGMController>.inst.FadeOut();
        }
		
        // The first wave waits for the first-wave wait, the info display time and the wave start
        // delay added together.
        Invoke("NextWave", BattlefieldMsgNotifier.FirstWaveWaitTime + BattlefieldMsgNotifier.InfoTotalTime + 
			BattlefieldMsgNotifier.WaveStartDelayTime);

		//start the fight timer
		FightTimeMgr.Inst.Timing();
    }

    /// <summary>
    /// 进入下一波
    /// </summary>
    private void NextWave()
    {
        // A NextWave still pending from Invoke does nothing once the mission has ended.
        if(!isFighting)
        {
            return;
        }

        currentWave++;
        // Ordinary waves spawn through the 0.5 s delay of DelayCreateAI, and the wave that reaches
        // MaxWave shows its message with a 6 s value and spawns at once. Past MaxWave nothing
        // happens.
        if (currentWave < waveData.MaxWave)
        {
            MonoSingleton<HUDPageLogic>.inst.UpdateFightStatus(currentWave + "/" + waveData.MaxWave);
            MonoSingleton<BattlefieldMsgNotifier>.inst.ShowWaveInfo(currentWave, 0f);
            DelayCreateAI();
        }
        else if(currentWave == waveData.MaxWave)
        {
            MonoSingleton<HUDPageLogic>.inst.UpdateFightStatus(currentWave + "/" + waveData.MaxWave);
            MonoSingleton<BattlefieldMsgNotifier>.inst.ShowWaveInfo(currentWave, 6f);

            //最后一波，只创建boss
            CreateAI();
        }
    }

    private void DelayCreateAI()
    {
        Invoke("CreateAI", 0.5f);
    }

    /// <summary>
    /// The current wave's ordinary planes are spawned on every wave, the last included; plane i
    /// takes AI birth point i + 1 and faces the player.
    /// </summary>
    private void CreateAI()
    {
        {
            //创建波次的平民机
            NPCWaveItem waveItem = waveData.GetNPCWaveItem(currentWave);
            for (int i = 0; i < waveItem.Amount; i++)
            {
                UnitPos unitPos = new UnitPos();
                unitPos.specificType = SpecificType.Planes;
                unitPos.grade = waveItem.Level;
                unitPos.camp = Camps.Red;
                unitPos.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, i + 1);
                unitPos.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - unitPos.position);
                GameObjectCreator.CreateUnit(unitPos);
            }
        }
        
        //最后一波
        if(currentWave == waveData.MaxWave)
        {
            // The boss plane ID is passed as the unit grade, and the boss spawns at AI point 1,
            // the same point as the first ordinary plane. The aim point is lowered or raised to
            // the spawn height, so the facing is level: spawn at y 200 with the player at y 150
            // still gives a horizontal rotation.
            int bossPlaneID = waveData.BossPlaneID;
            UnitPos unitPos = new UnitPos();
            unitPos.specificType = SpecificType.BossPlanes;
            unitPos.grade = bossPlaneID;
            unitPos.camp = Camps.Red;
            unitPos.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, 1);
            Vector3 aimPos = MonoSingleton<GameInfo>.inst.PlayerPosition;
            aimPos.y = unitPos.position.y;
            unitPos.rotation = Quaternion.LookRotation(aimPos - unitPos.position);
            GameObjectCreator.CreateUnit(unitPos);
        }
    }
    #endregion //End: BaseCareerController override

    /// <summary>
    /// 玩家的机体耐久/死亡后失败 都要更新机提耐久剩余值
    /// 并且要及时更新，因为任务结束后，对应的GameObject会被回收
    /// </summary>
    private void UpdateArmorRemain()
    {
        UnitManager playerUnitManager = MonoSingleton<GameInfo>.inst.Player.GetComponent<UnitManager>();
        if(playerUnitManager != null)
        {
            armorRemain = playerUnitManager.GetHpRate();
        }
    }

    #region events handle

    /// <summary>
    /// 添加事件监听
    /// </summary>
    private void AddListener()
    {
        Messenger.AddListener("AIDestroy", OnAIDestroy);
		Messenger<UnitManager>.AddListener("AIDestroyByMission", OnAIDestroyByMission);
        Messenger.AddListener("PlayerDestroy", OnPlayerDestroy);
		Messenger.AddListener("Surrender", OnPlayerDestroy);
    }

    /// <summary>
    /// 卸载事件监听
    /// </summary>
    private void RemoveListener()
    {
        Messenger.RemoveListener("AIDestroy", OnAIDestroy);
        Messenger<UnitManager>.RemoveListener("AIDestroyByMission", OnAIDestroyByMission);
        Messenger.RemoveListener("PlayerDestroy", OnPlayerDestroy);
		Messenger.RemoveListener("Surrender", OnPlayerDestroy);
    }

	/// <summary>
	/// 一架NPC飞机被击毁，玩家获得奖励
	/// </summary>
	private void OnAIDestroyByMission(UnitManager unitManager)
	{
		// A boss kill pays the table's fixed boss rewards; any other unit pays by its grade. Both
		// are added to the fight status, but only xp is shown as text.
		SpecificType specificType = unitManager.unitAction.specificType;
		int grade = unitManager.unitAction.GetGrade();
		int xp = 0;
		int gold = 0;
		if (specificType == SpecificType.BossPlanes)
		{
			xp = waveData.BossExp;
			gold = waveData.BossGold;
		}
		else
		{
			xp = DataMgrSingleton<BossWaveDataMgr>.Inst.GetKillOrdinaryNpcExp(grade);
			gold = DataMgrSingleton<BossWaveDataMgr>.Inst.GetKillOrdinaryNpcGold(grade);
		}
		
		fightStatus.AddRewardGold(gold);
		fightStatus.AddRewardExp(xp);
		MonoSingleton<TextManager>.inst.ShowRewardInfo("xp", xp);
    }
	
    private void OnAIDestroy()
    {
        // Runs on every AI destruction but acts only once no mission target remains among the
        // enemy units.
        if (!battleMgr.IsMissionTargetExist(MonoSingleton<GameInfo>.inst.enemyUnitMangerList))
        {
            //最后一波之前，有下一波
            if (currentWave < waveData.MaxWave)
            {
                // The next wave starts after the xp display, fixed wait, info time and start delay
                // have all passed.
                MonoSingleton<BattlefieldMsgNotifier>.inst.ShowWaveCompeleteInfo(currentWave, BattlefieldMsgNotifier.XpTotalTime +
                BattlefieldMsgNotifier.WaveFixedWaitTime);

                Invoke("NextWave", BattlefieldMsgNotifier.XpTotalTime + + BattlefieldMsgNotifier.WaveFixedWaitTime + 
                    BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime);
            }
            //最后一波
            else
            {
				// The last wave is cleared; the guard makes success run once, and the cancels stop
				// any pending NextWave or CreateAI.
				if(!isFighting)
				{
					return;
				}
				isFighting = false;
				CancelInvoke();
				StopAllCoroutines();
				
				UpdateArmorRemain();
                // 直接任务成功了
                battleMgr.MissionComplete();
				// 叠加额外奖励(如 副任务等)
				AddSubtaskReward();
				battleMgr.PostGameResult(); //发送游戏结束
			}
        }
    }

    /// <summary>
    /// 玩家死亡
    /// </summary>
    private void OnPlayerDestroy()
    {
		// Player death and surrender share this path, so either fails the mission once; the HP
		// rate is taken before the failure is posted.
		if (!isFighting)
		{
			return;
		}

		MyDebug.Debug.Log("OnPlayerDestroy");
		CancelInvoke();
		StopAllCoroutines();
		isFighting = false;		

		UpdateArmorRemain();
        battleMgr.GameFailed();
        battleMgr.PostGameResult();//发送游戏结束
    }

    #endregion //End: events handle
}
