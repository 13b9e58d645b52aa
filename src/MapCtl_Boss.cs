/*
 * Runs a boss mission as a series of waves read from the mission's boss data. Setup spawns the
 * player, starts the fight timer and schedules NextWave. Each NextWave call advances currentWave,
 * updates the HUD and spawns that wave's planes, and the last wave also brings the boss. When an
 * AIDestroy message finds no mission target left, the next wave is scheduled after the completion
 * messages, or on the last wave the mission completes. Player destruction or surrender fails the
 * mission.
 */
using UnityEngine;

public class MapCtl_Boss : MapModeBasicCtl
{
    private Map_BossData bossData;

    /// <summary>
    /// Current wave number, kept in an XInt wrapper. waveList is read at currentWave - 1, so wave
    /// numbers are treated as 1-based.
    /// </summary>
    private XInt __currentWave = new XInt();

    public int currentWave
    {
        get { return __currentWave.Value; }
        set { __currentWave.Value = value; }
    }

    #region  UnityMethod

    private void Start()
    {
        AddListener();
        MissionStart();
    }

    private void OnDestroy()
    {
        RemoveListener();
    }

    #endregion
    
    #region  Logic

    protected override void InitLevelData()
    {
        bossData = DataMgrSingleton<Map_BossDataMgr>.Inst.GetBossData(missionID);
        basicLevelData = bossData; //父类使用的统一数据结构
    }

    protected override void MissionStart()
    {
        base.MissionStart();
        InitLevelData();
    
        // Schedules the first NextWave by name after the opening messages: FirstWaveWaitTime plus
        // InfoTotalTime plus WaveStartDelayTime seconds.
        Invoke("NextWave", BattlefieldMsgNotifier.FirstWaveWaitTime  + BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime);

        CreatePlayer();
        int waveTime = bossData.time;
        FightTimeMgr.Inst.Timing(waveTime);

        UIMsgAtStart();
    }
    
    private void UIMsgAtStart()
    {
        MonoSingleton<BattlefieldMsgNotifier>.inst.RepeatUpdateDisplayTime();

        // The HUD shows wave 1 of MaxWave from the start, before NextWave has run.
        MonoSingleton<HUDPageLogic>.inst.InitFightStatus("Icon_Wave", 1 + "/" + bossData.MaxWave);

        string chineseName = LocalizeUtils.GetBossName(missionID);
        string gameinfo = LocalizeUtils.GetGameModeInfo(gameMode, chineseName);
        MonoSingleton<BattlefieldMsgNotifier>.inst.DelayShowGameMode(chineseName, gameinfo);
    }

    /// <summary>
    /// 创建玩家
    /// </summary>
    private void CreatePlayer()
    {
        Vector3 pos = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerPoint(gameMode, terrain);
        Quaternion rotation = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerRotation(gameMode, terrain);
        PlayerInfo playerInfo = new PlayerInfo(Singleton<PlaneRecordMgr>.inst.CurrentPlane, pos, rotation);
        GameObjectCreator.CreatePlayerPlane(ref playerInfo, true);
        playerPlaneAction = MonoSingleton<GameInfo>.inst.Player.GetComponent<PlayerPlaneAction>();
    }

    private void NextWave()
    {
        // Skips the call entirely when isFighting is false, so a pending Invoke spawns nothing and
        // changes no counter.
        if (!isFighting)
            return;

        currentWave++;
        MonoSingleton<HUDPageLogic>.inst.UpdateFightStatus(currentWave + "/" + bossData.MaxWave);

        // Ordinary waves show the wave banner and spawn 0.5 seconds later, while the last wave
        // shows the boss announcement and spawns at once. With MaxWave 3, calls 1 and 2 take the
        // first branch and call 3 takes the second; any later call only updates the HUD.
        if (currentWave < bossData.MaxWave)
        {
            MonoSingleton<BattlefieldMsgNotifier>.inst.ShowWaveInfo(currentWave, 0);
            DelayCreateAI();
        }
        else if (currentWave == bossData.MaxWave)
        {
            string bossName = LocalizeUtils.GetBossName(missionID);
            string info1 = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("BossComing", bossName);
            string info2 = string.Format("{0} {1}", MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Wave"), currentWave);
            MonoSingleton<BattlefieldMsgNotifier>.inst.ShowGameInfoUseGameModeRes(info2, info1,0);
            CreateAI();
        }
    }

    private void DelayCreateAI()
    {
        Invoke("CreateAI", 0.5f);
    }

    private void CreateAI()
    {
        // Spawn points are numbered across the whole wave starting at 1. Unit entries with amounts
        // 2 and 3 place five planes at points 1 to 5, each turned toward the player.
        AiWave aiWave = bossData.waveList[currentWave - 1];
        int aiIndex = 0;
        for (int i = 0; i < aiWave.unitList.Count; i++)
        {
            AiWaveUnit unit = aiWave.unitList[i];
            for (int j = 0; j < unit.amount; j++)
            {
                UnitPos unitPos = new UnitPos();
                unitPos.specificType = SpecificType.Planes;
                unitPos.grade = unit.level;
                unitPos.camp = Camps.Red;
                unitPos.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, aiIndex + 1);
                unitPos.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - unitPos.position);

                GameObjectCreator.CreateUnit(unitPos);
                aiIndex++;
            }
        }

        // On the last wave the boss is added at spawn point 1, the same point the wave's first
        // plane uses, with its grade set to bossID.
        if (currentWave == bossData.MaxWave)
        {
            int bossId = bossData.bossID;
            UnitPos unitPos = new UnitPos();
            unitPos.specificType = SpecificType.BossPlanes;
            unitPos.grade = bossId;
            unitPos.camp = Camps.Red;
            unitPos.position =DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, 1);

            Vector3 targetPosition = MonoSingleton<GameInfo>.inst.PlayerPosition;
            // Setting the target's height to the spawn height makes the boss face the player
            // horizontally, with no pitch up or down.
            targetPosition.y = unitPos.position.y;
            unitPos.rotation = Quaternion.LookRotation(targetPosition - unitPos.position);

            GameObjectCreator.CreateUnit(unitPos);
        }
    }
    #endregion

    #region  Event Response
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
        RewardAfterAiDestroy(unitManager);
    }

    private void OnAIDestroy()
    {
        // Acts only once no mission target remains in the enemy list, so kills that leave targets
        // standing do nothing here.
        if (!battleMgr.IsMissionTargetExist(MonoSingleton<GameInfo>.inst.enemyUnitMangerList))
        {

            if (currentWave < bossData.MaxWave)
            {
                MonoSingleton<BattlefieldMsgNotifier>.inst.ShowWaveCompeleteInfo(currentWave, BattlefieldMsgNotifier.XpTotalTime + BattlefieldMsgNotifier.WaveFixedWaitTime);
                // The next wave waits for the completion message (XpTotalTime plus
                // WaveFixedWaitTime), then for the same InfoTotalTime plus WaveStartDelayTime that
                // precede the first wave.
                Invoke("NextWave", BattlefieldMsgNotifier.XpTotalTime +BattlefieldMsgNotifier.WaveFixedWaitTime+ BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime);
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
