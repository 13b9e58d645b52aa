/*
 * Runs a wave-based survival mission. On Start it subscribes to battle messages and starts the
 * mission: it loads the level data by mission ID, starts the fight timer, spawns the player, shows
 * the opening UI and schedules the first wave. Each wave raises currentWave, updates the HUD and,
 * half a second later, spawns every plane listed for that wave. When an AIDestroy message finds no
 * mission target left, the next wave is scheduled, or the mission completes after the last wave.
 * Player destruction or surrender fails the mission.
 */
using UnityEngine;
/// <summary>
/// 生存模式专用控制器
/// </summary>
public class MapCtl_Survival : MapModeBasicCtl
{
    /// <summary>
    /// 地图数据
    /// </summary>
    private Map_SurvivalData survivalData;

    /// <summary>
    /// The wave number counts from 1 and is 0 until the first NextWave. CreateAI reads
    /// waveList[currentWave - 1], so after the first wave starts it uses entry 0.
    /// </summary>
    public int currentWave
    {
        get
        {
            return __currentWave.Value;
        }
        set
        {
            __currentWave.Value = value;
        }
    }

    /// <summary>
    /// Holds the value behind currentWave; the property only reads and writes its Value.
    /// </summary>
    XInt __currentWave = new XInt();

	private void Start()
    {
        // Listeners are added before MissionStart so that the handlers are in place before any
        // unit is created.
        AddListener();
        MissionStart();
    }

    private void OnDestroy()
    {
        // Undoes AddListener so the messenger no longer calls handlers on a destroyed controller.
        RemoveListener();
    }

    protected override void InitLevelData()
    {
        survivalData = DataMgrSingleton<Map_SurvivalDataMgr>.Inst.GetSurvivalData(missionID);
        // The same data object is also stored in the base class field basicLevelData.
        basicLevelData = survivalData;
    }

    protected override void MissionStart()
    {
        base.MissionStart();
        InitLevelData();
        // Invoke looks the method up by its name string, so renaming NextWave would silently stop
        // the first wave. The delay is the sum of the notifier's first-wave wait, info display and
        // wave-start delays.
        Invoke("NextWave", BattlefieldMsgNotifier.FirstWaveWaitTime + BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime);

        int time = survivalData.time;
        FightTimeMgr.Inst.Timing(time);
        
        CreatePlayer();
        UIMsgAtStart();
    }


    /// <summary>
    /// 开战时显示的UI
    /// </summary>
    private void UIMsgAtStart()
    {
        MonoSingleton<BattlefieldMsgNotifier>.inst.RepeatUpdateDisplayTime();
        // currentWave is still 0 here, so the HUD starts at "0/MaxWave".
        MonoSingleton<HUDPageLogic>.inst.InitFightStatus("Icon_Wave", currentWave + "/" + survivalData.MaxWave);

        string modelName = LocalizeUtils.GetGameModeName(gameMode);
        string modelInfo = LocalizeUtils.GetGameModeInfo(gameMode, survivalData.MaxWave);
        MonoSingleton<BattlefieldMsgNotifier>.inst.DelayShowGameMode(modelName, modelInfo);
    }


    /// <summary>
    /// 创建玩家
    /// </summary>
    private void CreatePlayer()
    {
        Vector3 playerPoint = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerPoint(gameMode, terrain);
        Quaternion playerRot = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerRotation(gameMode, terrain);
        PlayerInfo playerInfo = new PlayerInfo(Singleton<PlaneRecordMgr>.inst.CurrentPlane, playerPoint, playerRot);
        GameObjectCreator.CreatePlayerPlane(ref playerInfo, true);

        playerPlaneAction = GameInfo.inst.Player.GetComponent<PlayerPlaneAction>();
    }

    private void NextWave()
    {
        // If the fight ended while this Invoke was pending, no new wave starts.
        if (!isFighting) return;

        currentWave++;
        MonoSingleton<BattlefieldMsgNotifier>.inst.UpdateFightStatus(currentWave + "/" + survivalData.MaxWave);

        MonoSingleton<BattlefieldMsgNotifier>.inst.ShowWaveInfo(currentWave, 0);
        DelayCreateAI();
    }

    private void DelayCreateAI()
    {
        Invoke("CreateAI", 0.5f);
    }

    /// <summary>
    /// 生存模式中生存飞机生成控制
    /// </summary>
    private void CreateAI()     
    {
        // This requires waveList to have at least MaxWave entries, because currentWave can reach
        // MaxWave.
        AiWave aiWave = survivalData.waveList[currentWave - 1];
      
        // index runs across all unit groups of the wave, so each plane asks for a different spawn
        // point, from 1 upward. For example, groups with amounts 2 and 3 use points 1 to 5.
        int index = 0;
        for (int i = 0; i < aiWave.unitList.Count; i++)
        {
            AiWaveUnit aiWaveUnit = aiWave.unitList[i];

            for (int j = 0; j < aiWaveUnit.amount; j++)
            {
                UnitPos unitInfo = new UnitPos();
                unitInfo.specificType = SpecificType.Planes;
                unitInfo.grade = aiWaveUnit.level;
                unitInfo.camp = Camps.Red;
                unitInfo.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, index + 1);                
                // Each plane is turned to face the player's position at spawn time.
                unitInfo.rotation = Quaternion.LookRotation(GameInfo.inst.PlayerPosition - unitInfo.position);
                GameObjectCreator.CreateUnit(unitInfo);
                index++;
            }
        }
    }

    #region Messager

    private void AddListener()
    {
        Messenger.AddListener("AIDestroy", OnAIDestroy);
        Messenger<UnitManager>.AddListener("AIDestroyByMission", OnAIDestroyByMission);
        Messenger.AddListener("PlayerDestroy", OnPlayerDestroy);
        Messenger.AddListener("Surrender", OnSurrender);
    }

    private void RemoveListener()
    {
        Messenger.RemoveListener("AIDestroy", OnAIDestroy);
        Messenger<UnitManager>.RemoveListener("AIDestroyByMission", OnAIDestroyByMission);
        Messenger.RemoveListener("PlayerDestroy", OnPlayerDestroy);
        Messenger.RemoveListener("Surrender", OnSurrender);
    }

    private void OnAIDestroyByMission(UnitManager unitManager)
    {
        // Kills reported this way only give a reward; wave progress is driven by OnAIDestroy.
        RewardAfterAiDestroy(unitManager);
    }

    private void OnAIDestroy()
    {
        // Nothing happens while any mission target remains among the enemy units.
        if (battleMgr.IsMissionTargetExist(GameInfo.inst.enemyUnitMangerList) == false)
        {
            // With MaxWave 5, clearing waves 1 to 4 schedules the next wave, and clearing wave 5
            // completes the mission.
            if (currentWave < survivalData.MaxWave)
            {
                MonoSingleton<BattlefieldMsgNotifier>.inst.ShowWaveCompeleteInfo(currentWave, BattlefieldMsgNotifier.XpTotalTime + BattlefieldMsgNotifier.WaveFixedWaitTime);

                // The wait covers the completion banner time plus the same info and start delays
                // used before the first wave.
                Invoke("NextWave", BattlefieldMsgNotifier.XpTotalTime + BattlefieldMsgNotifier.WaveFixedWaitTime + BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime);
            }
            else
            {
               MissionCompleted();
            }
        }
    }

    private void OnPlayerDestroy()
    {
        MissionFailed();
    }

    private void OnSurrender()
    {
        MissionFailed();
    }

    #endregion
}
