/*
 * Runs a spy mission in which the player flies a plane chosen by the mission data, not the
 * player's selected plane. That plane's properties are reset to the configured level. After the
 * intro delay one enemy plane is spawned per entry in aiPlaneList. The mission completes when an
 * "AIDestroy" finds no enemy left. It fails on timeout, player death or surrender.
 */
using UnityEngine;

public class CareerCtl_Spy : CareerCtl
{
    private Career_SpyData spyData;

    void Start()
    {
        AddListener();
        MissionStart();
    }

    void OnDestroy()
    {
        RemoveListener();
    }

    void Update()
    {
        if (FightTimeMgr.Inst.IsTimeOut()) { Timeout(); }
    }

    protected override void MissionStart()
    {
        base.MissionStart();

        int missionId = missionID;
        spyData = DataMgrSingleton<Career_SpyDataMgr>.Inst.GetSpyData(missionId);
        // Scheduled before the player exists, but the delay lets CreatePlayer run first, so
        // FirstWave can aim enemies at PlayerPosition.
        Invoke("FirstWave", BattlefieldMsgNotifier.FirstWaveWaitTime + BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime);

        CreatePlayer();

        // The first evaluation parameter is the fight time limit that Update checks.
        int fightTime = spyData.evalParam[0];
        FightTimeMgr.Inst.Timing(fightTime);
    }

    private void CreatePlayer()
    {
        Vector3 pos = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerPoint(gameMode, terrain);
        string planeId = spyData.playerPlane;
        PlayerInfo playerInfo = new PlayerInfo(planeId, pos, Quaternion.identity);
        GameObjectCreator.CreatePlayerPlane(ref playerInfo, true);
        playerPlaneAction = MonoSingleton<GameInfo>.inst.Player.GetComponent<PlayerPlaneAction>();
        // Must follow CreatePlayerPlane and the playerPlaneAction lookup, because the reset writes
        // into that component.
        ResetPlayerPlaneData();
    }

    private void ResetPlayerPlaneData()
    {
        // Applies the spy level to the plane properties first; the agility, speed-control and
        // target-locker refreshes after it re-read those properties.
        PropertyCfg.ConfigSpyPlane(spyData.playerPlaneLev, playerPlaneAction.planeProperty);
        playerPlaneAction.ExeOrder.playerControl.speedControl.initAgilityData();
        playerPlaneAction.ExeOrder.speedControl.StartOfSpeedControl();

        playerPlaneAction.RefreshTargetLockerManagerPara();
    }

    private void FirstWave()
    {
        System.Collections.Generic.List<string> planes = spyData.aiPlaneList;
        int lvl = spyData.aiPlaneLev;
        // Only the list's count is used: every enemy is a generic plane at aiPlaneLev, placed at
        // spawn points 1 to Count.
        for (int i = 0; i < planes.Count; i++)
        {
            UnitPos unitPos = new UnitPos();
            unitPos.specificType = SpecificType.Planes;
            unitPos.grade = lvl;
            unitPos.camp = Camps.Red;
            unitPos.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, i + 1);
            unitPos.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - unitPos.position);
            GameObjectCreator.CreateUnit(unitPos);
        }
        // The time display starts only with the first wave, unlike most other modes, which start
        // it in MissionStart.
        MonoSingleton<BattlefieldMsgNotifier>.inst.RepeatUpdateDisplayTime();
    }

    private void Timeout()
    {
        MissionFailed();
    }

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
        // do nothing
    }

    private void OnAIDestroy()
    {
        // The mission completes once no enemy remains, whatever type the last destroyed unit was.
        if (!BattleManager.Inst.IsEnemyExist())
        {
            MissionCompleted();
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
}
