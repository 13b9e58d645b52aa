/// <summary>
/// 扫荡战任务控制器 纯机炮
/// 由波次组成，中途角色不能离开炮台。
/// </summary>
using UnityEngine;

/// <summary>
/// Runs a wave mission that pays per kill and per cleared wave, and tracks the player's cannon hit
/// rate from fire and hit events. A wave advances once no mission target remains, and clearing the
/// last wave completes the mission.
/// </summary>
public class CannonOnlyController : BaseCareerController
{
    COWaveData waveData;

    XInt __currentWave = new XInt();
    /// <summary>
    /// Shots fired and shots that hit, the divisor and the dividend of the hit rate.
    /// </summary>
    XInt __fireCannonNum = new XInt();
    XInt __hitTargetCannonNum = new XInt();

    /// 玩家当前在第几波(就算玩家死了之后也是死掉的那波)
    private int currentWave { get { return __currentWave.Value;  } set { __currentWave.Value = value; } }
    private int fireCannonNum { get { return __fireCannonNum.Value; } set { __fireCannonNum.Value = value; } }
    private int hitTargetCannonNum { get { return __hitTargetCannonNum.Value; } set { __hitTargetCannonNum.Value = value; } }

    // 当前任务途中机炮命中率
    private static float hitRate = 0;

    #region Public APIs

    /// <summary>
    /// Last rate computed by GetCannonHitRate; static, so it is readable without the controller
    /// instance.
    /// </summary>
    public static float HitRate { get { return hitRate; } }

    #endregion //End: APIs

    void Start()
    {
        AddListener();
        MissionStart();
    }

    /// <summary>
    /// 脚本销毁的时候 卸载委托
    /// </summary>
    void OnDestroy()
    {
        RemoveListener();
    }

    #region BaseCareerController override

    protected override void MissionStart()
    {
        // Cleared before base.MissionStart so the static value of an earlier mission is dropped.
        hitRate = 0f;
        base.MissionStart();
        
        // The mission's wave table; its MaxWave drives the HUD counter and the end check.
        waveData = DataMgrSingleton<COWaveDataMgr>.Inst.GetCOWaveData(missionID);
        MonoSingleton<HUDPageLogic>.inst.UpdateFightStatus(1 + "/" + waveData.MaxWave);
        Vector3 point = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerPoint(gameMode, terrain);
        PlayerInfo playerInfo = new PlayerInfo(Singleton<PlaneRecordMgr>.inst.CurrentPlane, point, Quaternion.identity);
        GameObjectCreator.CreatePlayerPlane(ref playerInfo, true);
        playerPlaneAction = MonoSingleton<GameInfo>.inst.Player.GetComponent<PlayerPlaneAction>();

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
        // The counter rises first, so the wave spawned is the new value; once it passes MaxWave
        // nothing more is spawned.
        currentWave++;
        if (currentWave <= waveData.MaxWave)
        {
            MonoSingleton<BattlefieldMsgNotifier>.inst.ShowWaveInfo(currentWave, 0f);
            MonoSingleton<HUDPageLogic>.inst.UpdateFightStatus(currentWave + "/" + waveData.MaxWave);
            DelayCreateAI();
        }
    }

    private void DelayCreateAI()
    {
        Invoke("CreateAI", 0.5f);
    }

    /// <summary>
    /// index runs across all items of the wave, so each unit gets its own AI birth point: items of
    /// 2 and 3 units use points 1 to 5.
    /// </summary>
    private void CreateAI()
    {
        //创建波次的地面NPC
        System.Collections.Generic.List<NPCWaveItem> waveItem = waveData.GetNpcList(currentWave);
        int index = 0; //npc的bornPoint
        for (int i = 0; i < waveItem.Count; i++)
        {
            NPCWaveItem item = waveItem[i];
            for (int j = 0; j < item.Amount; j++)
            {
                UnitPos unitPos = new UnitPos();
                unitPos.specificType = SpecificType.Planes;
                unitPos.grade = item.Level;
                unitPos.camp = Camps.Red;
                unitPos.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, index + 1);
                unitPos.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.Player.transform.position - unitPos.position);
                GameObjectCreator.CreateUnit(unitPos);
                index++;
            }
        }

        // Nothing was spawned, so no destroy event will arrive to end this wave; it is logged and
        // handed straight to WaveCompleteOrMissionFinish.
        if(index == 0)
        {
            MyDebug.Debug.LogWarning("cannon only missionID:"+missionID + "  wave:"+currentWave + " did not config NPC!");
            WaveCompleteOrMissionFinish();
        }
    }

    /// <summary>
    /// Divides hits by shots and caps the result at 1: 3 hits from 4 shots gives 0.75, 5 from 4
    /// gives 1, no shots gives 0. The result is also stored in the static hitRate.
    /// </summary>
    private float GetCannonHitRate()
    {
        float newRate = 0f;
        if(fireCannonNum != 0)
        {
            newRate = (float)hitTargetCannonNum / (float)fireCannonNum;
            if (newRate > 1f)
                newRate = 1f;
        }
        hitRate = newRate;

        return newRate;
    }

    #endregion //End: BaseCareerController override


    /// <summary>
    /// 某一波，消灭所有NPC之后发生
    /// </summary>
    private void WaveCompleteOrMissionFinish()
    {
        // Acts only when no mission target remains. A cleared wave pays its xp and gold while
        // fighting and once a wave has started (counter above 0), then either schedules the next
        // wave or completes the mission.
        if (!battleMgr.IsMissionTargetExist(MonoSingleton<GameInfo>.inst.enemyUnitMangerList))
        {
			if(isFighting && currentWave > 0)
			{
				fightStatus.AddRewardExp(waveData.GetWaveExp(currentWave));
				fightStatus.AddRewardGold(waveData.GetWaveGold(currentWave));
			}

            //最后一波之前，有下一波
            if (currentWave < waveData.MaxWave)
            {
                MonoSingleton<BattlefieldMsgNotifier>.inst.ShowWaveCompeleteInfo(currentWave, BattlefieldMsgNotifier.XpTotalTime +
                BattlefieldMsgNotifier.WaveFixedWaitTime);

                Invoke("NextWave", BattlefieldMsgNotifier.XpTotalTime + BattlefieldMsgNotifier.WaveFixedWaitTime + 
                BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime);
            }
            //最后一波
            else
            {
				// Completion runs once; pending Invoke calls and coroutines are stopped before the
				// result is posted.
				if(!isFighting)
				{
					return;
				}
				isFighting = false;
				CancelInvoke();
				StopAllCoroutines();
                
                // 直接任务成功了
                battleMgr.MissionComplete();
				// 叠加额外奖励(如 副任务等)
				AddSubtaskReward();
                battleMgr.PostGameResult(); //发送游戏结束
            }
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

        Messenger<string>.AddListener("PlayerFireCannon", OnPlayerFireCannon);
        Messenger.AddListener("PlayerCannonHitTarget", OnPlayerCannonHitTarget);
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
		
        Messenger<string>.RemoveListener("PlayerFireCannon", OnPlayerFireCannon);
        Messenger.RemoveListener("PlayerCannonHitTarget", OnPlayerCannonHitTarget);
		Messenger.RemoveListener("Surrender", OnPlayerDestroy);
    }

	/// <summary>
	/// 一架NPC飞机被击毁，玩家获得奖励
	/// </summary>
	private void OnAIDestroyByMission(UnitManager unitManager)
	{
		// Kill reward looked up by the destroyed unit's grade; only xp is shown as text.
		int grade = unitManager.unitAction.GetGrade();
		int xp = DataMgrSingleton<COWaveDataMgr>.Inst.GetKillNpcExp(grade);
		int gold = DataMgrSingleton<COWaveDataMgr>.Inst.GetKillNpcGold(grade);
		
		fightStatus.AddRewardGold(gold);
		fightStatus.AddRewardExp(xp);
		MonoSingleton<TextManager>.inst.ShowRewardInfo("xp", xp);
    }
	
    private void OnAIDestroy()
    {
        WaveCompleteOrMissionFinish();
    }

    /// <summary>
    /// 玩家死亡
    /// </summary>
    private void OnPlayerDestroy()
    {
		// Death and surrender both fail the mission here, and the guard keeps a second event from
		// posting another result.
		if (!isFighting)
		{
			return;
		}
		
		isFighting = false;
		CancelInvoke();
		StopAllCoroutines();
		
        battleMgr.GameFailed();
        battleMgr.PostGameResult();//发送游戏结束
    }

    /// <summary>
    /// 玩家开炮
    /// </summary>
    /// <param name="cannonName"></param>
    private void OnPlayerFireCannon(string cannonName)
    {
        // Every fire event counts one shot whatever the cannonName, and the new rate is broadcast
        // at once.
        fireCannonNum++;
        Messenger<float>.Broadcast("RefreshHitRate", GetCannonHitRate());
    }

    /// <summary>
    /// 玩家炮弹击中目标
    /// </summary>
    private void OnPlayerCannonHitTarget()
    {
        // A hit raises the dividend: after 4 shots, going from 2 to 3 hits moves the broadcast
        // rate from 0.5 to 0.75.
        hitTargetCannonNum++;
        Messenger<float>.Broadcast("RefreshHitRate", GetCannonHitRate());
    }
    #endregion //End: events handle
}
