/*
 * Runs a staged mission against units marked Pilotless. After the intro delay it spawns the
 * player's escort-free opposition: one wave of AI planes plus the stage-1 units read from the
 * coordinate table. A Pilotless kill reported by "AIDestroyByMission" adds to a kill count that
 * completes the mission at tgtAmt. Every "AIDestroy" checks whether any Pilotless enemy is still
 * alive; if none is, the stage advances and the next stage spawns 3 seconds later. Once curStage
 * passes the configured stage count, the mission completes. Player death or surrender fails it,
 * and there is no time limit check here.
 */
using System.Collections.Generic;
using UnityEngine;

public class CareerCtl_Pilotless : CareerCtl
{
    private Career_PilotlessData pilotlessData;

    /// <summary>
    /// curStage is 1-based and selects which row set of unit coordinates is spawned; targetCnt and
    /// currentKillCnt track Pilotless kills toward completion.
    /// </summary>
    private XInt __curStage = new XInt(1);
    private XInt __targetCnt = new XInt();
    private XInt __currentKillCnt = new XInt();

    private int targetCnt { get { return __targetCnt.Value; } set { __targetCnt.Value = value; } }
    private int currentKillCnt { get { return __currentKillCnt.Value; } set { __currentKillCnt.Value = value; } }
    private int curStage { get { return __curStage.Value; } set { __curStage.Value = value; } }

    void Start()
    {
        AddListener();
        MissionStart();
    }

    void OnDestroy()
    {
        RemoveListener();
    }

    protected override void MissionStart()
    {
        base.MissionStart();

        curStage = 1;
        pilotlessData = DataMgrSingleton<Career_PilotlessDataMgr>.Inst.GetPilotlessData(missionID);
        targetCnt = pilotlessData.tgtAmt;
        currentKillCnt = 0;
        CreatePlayer();
        // Called without a limit, and this class has no Update timeout check.
        FightTimeMgr.Inst.Timing();
        MonoSingleton<BattlefieldMsgNotifier>.inst.RepeatUpdateDisplayTime();
        float delay = BattlefieldMsgNotifier.FirstWaveWaitTime + BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime;
        // Both invokes use the same delay, so the first stage and the plane wave appear together;
        // the methods are named by string.
        Invoke("CreatePilotless", delay);
        Invoke("CreateAIPlaneWave", delay);
    }

    private void CreateAIPlaneWave()
    {
        // Spawn points 1 to aiPlaneAmt are used for this single wave of planes.
        for (int i = 0; i < pilotlessData.aiPlaneAmt; i++)
        {
            UnitPos unitPos = new UnitPos();
            unitPos.specificType = SpecificType.Planes;
            unitPos.grade = pilotlessData.aiPlaneLev;
            unitPos.camp = Camps.Red;
            unitPos.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, i + 1);
            unitPos.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - unitPos.position);
            GameObjectCreator.CreateUnit(unitPos);
        }
    }

    private void CreatePilotless()
    {
        // Reaching a stage beyond pilotlessData.stage means every stage was cleared, e.g. with 3
        // stages the call for stage 4 completes the mission.
        if (curStage > pilotlessData.stage)
        {
            MissionCompleted();
            return;
        }


        List<BattlefieldUnitCoord> posList = DataMgrSingleton<Career_BattlefieldUnitCoordMgr>.Inst.GetUnitCoordList(GameModes.Career_Pilotless, missionID, curStage);
        if (posList.Count > 0)
        {
            for (int i = 0; i < posList.Count; i++)
            {
                BattlefieldUnitCoord coord = posList[i];
                UnitPos unitPos = new UnitPos();
                unitPos.specificType = coord.unitType;
                unitPos.grade = coord.unitLev;
                unitPos.camp = Camps.Red;
                // These units take spawn points from 1 in list order, the same numbering
                // CreateAIPlaneWave uses.
                unitPos.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, i + 1);
                unitPos.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - unitPos.position);
                GameObjectCreator.CreateUnit(unitPos);
            }
        }

        MonoSingleton<TextManager>.inst.ShowNewEnemyComing();
    }

    private void CreatePlayer()
    {
        Vector3 pos = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerPoint(gameMode, terrain);
        PlayerInfo playerInfo = new PlayerInfo(Singleton<PlaneRecordMgr>.inst.CurrentPlane, pos, Quaternion.identity);
        GameObjectCreator.CreatePlayerPlane(ref playerInfo, true);
        playerPlaneAction = MonoSingleton<GameInfo>.inst.Player.GetComponent<PlayerPlaneAction>();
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
        SpecificType specificType = unitManager.unitAction.specificType;
        // Only Pilotless kills count toward targetCnt; other mission-destroyed units leave the
        // counter unchanged.
        if (specificType == SpecificType.Pilotless)
        {
            currentKillCnt++;
            MonoSingleton<BattlefieldMsgNotifier>.inst.UpdateFightStatus(currentKillCnt + "/" + targetCnt);
            if (currentKillCnt >= targetCnt)
            {
                MissionCompleted();
            }
            else
            {
                return;
            }
        }
    }

    private void OnAIDestroy()
    {
        bool bPilotlessInList = false;
        // Null entries are skipped; finding any living Pilotless enemy stops the scan and keeps
        // the current stage.
        foreach (UnitManager targetUnit in MonoSingleton<GameInfo>.inst.enemyUnitMangerList)
        {
            if (targetUnit != null && targetUnit.unitAction.specificType == SpecificType.Pilotless)
            {
                bPilotlessInList = true;
                break;
            }
        }

        if (!bPilotlessInList)
        {
            // The IsInvoking guard stops several deaths within the 3-second wait from advancing
            // curStage more than once; after the fight ends no new stage is started.
            if (!isFighting || IsInvoking("CreatePilotless")) { return; }

            curStage++;
            Invoke("CreatePilotless", 3f);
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
