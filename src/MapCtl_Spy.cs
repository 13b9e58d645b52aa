/*
 * Runs spy mode: the player flies a configured plane with level-based stats and must destroy every
 * enemy. MissionStart loads data by missionID, schedules the only enemy wave after the intro
 * delays, creates and configures the player, and starts the timer. Enemies are spawned once, one
 * per entry in aiPlaneList, and are not replaced. Every AIDestroy event checks whether enemies
 * remain and completes the mission when none do; player death or surrender fails it.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 间谍模式
/// </summary>
public class MapCtl_Spy : MapModeBasicCtl
{
    /// <summary>
    /// Level config loaded by InitLevelData and read by the wave, player and timer setup.
    /// </summary>
    private Map_SpyData spyData;

    private void Start()
    {
        // Listeners are added before MissionStart so destruction and surrender events are handled
        // once units exist.
        AddListener();

        MissionStart();
    }

    /// <summary>
    /// 销毁时触发
    /// </summary>
    private void OnDestroy()
    {
        RemoveListener();
    }

    /// <summary>
    /// 初始化关卡数据
    /// </summary>
    protected override void InitLevelData()
    {
        spyData = DataMgrSingleton<Map_SpyDataMgr>.Inst.GetSpyData(missionID);
        // Also stored in the base field so base-class logic sees this mode's config.
        basicLevelData = spyData;
    }

    /// <summary>
    /// 游戏开始
    /// </summary>
    protected override void MissionStart()
    {
        base.MissionStart();

        // Data must load before the wave is scheduled and the player is created, since both read
        // spyData; the wave waits for the summed intro message times.
        InitLevelData();

        // 1 创建首波
        Invoke("FirstWave", BattlefieldMsgNotifier.FirstWaveWaitTime + BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime);

        // 2 玩家出生
        CreatePlayer();

        int time = spyData.time;

        FightTimeMgr.Inst.Timing(time);
    }

    /// <summary>
    /// 玩家飞机初始化
    /// </summary>
    private void CreatePlayer()
    {
        Vector3 position = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerPoint(gameMode, terrain);
        Quaternion rotation = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerRotation(gameMode, terrain);

        // 玩家飞机
        string uName = spyData.playerPlane;
        // The plane type comes from spy config, not from the player's own plane record.
        PlayerInfo playerInfo = new PlayerInfo(uName, position, rotation);
        GameObjectCreator.CreatePlayerPlane(ref playerInfo, true);

        playerPlaneAction = MonoSingleton<GameInfo>.inst.Player.GetComponent<PlayerPlaneAction>();

        // Must run after playerPlaneAction is fetched, because it changes that component's
        // properties.
        ResetPlayerPlaneData();
    }

    // 间谍机设置自己的属性
    void ResetPlayerPlaneData()
    {
        // The spy level stats are applied first; agility, speed control and the target locker are
        // then reinitialised so they start from these new properties.
        PropertyCfg.ConfigSpyPlane(spyData.playerPlaneLev, playerPlaneAction.planeProperty);
        playerPlaneAction.ExeOrder.playerControl.speedControl.initAgilityData();
        playerPlaneAction.ExeOrder.speedControl.StartOfSpeedControl();

        playerPlaneAction.RefreshTargetLockerManagerPara();
    }

    /// <summary>
    /// 创建首波敌机
    /// </summary>
    private void FirstWave()
    {
        List<string> aiList = spyData.aiPlaneList;
        int level = spyData.aiPlaneLev;

        // One enemy per list entry, with spawn index i + 1; three entries use points 1, 2 and 3.
        for (int i = 0; i < aiList.Count; i++)
        {
            UnitPos unitPos = new UnitPos();
            unitPos.specificType = SpecificType.Planes;
            unitPos.grade = level;
            unitPos.camp = Camps.Red;
            unitPos.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, i + 1);
            unitPos.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - unitPos.position);
            GameObjectCreator.CreateUnit(unitPos);
        }

        MonoSingleton<BattlefieldMsgNotifier>.inst.RepeatUpdateDisplayTime();
    }

    // 添加事件
    private void AddListener()
    {
        Messenger.AddListener("AIDestroy", OnAIDestroy);
        Messenger<UnitManager>.AddListener("AIDestroyByMission", OnAIDestroyByMission);
        Messenger.AddListener("PlayerDestroy", OnPlayerDestroy);
        Messenger.AddListener("Surrender", OnSurrender);
    }

    // 移除事件
    private void RemoveListener()
    {
        Messenger.RemoveListener("AIDestroy", OnAIDestroy);
        Messenger<UnitManager>.RemoveListener("AIDestroyByMission", OnAIDestroyByMission);
        Messenger.RemoveListener("PlayerDestroy", OnPlayerDestroy);
        Messenger.RemoveListener("Surrender", OnSurrender);
    }

    /// <summary>
    /// 敌方死亡
    /// </summary>
    private void OnAIDestroyByMission(UnitManager unitManager)
    {
        // Mission kills only pay rewards here; completion is checked in OnAIDestroy.
        RewardAfterAiDestroy(unitManager);
    }

    private void OnAIDestroy()
    {
        // This runs on every AI destruction, and the mission ends only once BattleManager reports
        // that no enemy is left.
        if (!BattleManager.Inst.IsEnemyExist())
        {
            MissionCompleted();
        }
    }

    private void OnPlayerDestroy()
    {
        // Losing the player plane fails the mission.
        MissionFailed();
    }

    private void OnSurrender()
    {
        MissionFailed();
    }
}
