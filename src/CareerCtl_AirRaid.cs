/*
 * Runs a career air-raid mission. After the intro delay it spawns one wave of enemy planes plus
 * the first stage of units from coordinate data, then moves to the next stage when that stage's
 * units are gone. Kills reported through "AIDestroyByMission" are counted per SpecificType against
 * the level's targets and shown on the HUD as killed/target pairs. Meeting every target completes
 * the mission, and so does clearing the stage after the last configured one. Player destruction or
 * surrender fails the mission.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 生涯 空袭 控制器
/// </summary>
public class CareerCtl_AirRaid : CareerCtl
{
    #region 生涯空袭数据字段

    private Career_AirRaidData levelData;
    /// <summary>
    /// Holds the current stage number, starting at 1, and curStage reads and writes through it.
    /// </summary>
    private XInt __curStage = new XInt(1);

    private int curStage { get { return __curStage.Value; } set{ __curStage.Value = value; } }
    /// <summary>
    /// Lists the unit types spawned in the current stage. OnAIDestroy uses it to tell whether any
    /// of this stage's units are still alive.
    /// </summary>
    private List<SpecificType> etcUnitTypeList = new List<SpecificType>();
    private Dictionary<SpecificType, int> targetAmt;                         // 通关(任务)目标数
    /// <summary>
    /// A type gets an entry here only after its first counted kill.
    /// </summary>
    private Dictionary<SpecificType, XInt> killedAmt = new Dictionary<SpecificType,XInt>();          // 已击毁个数
    #endregion
    
    protected override void MissionStart()
    {
        base.MissionStart();
        curStage = 1;

        levelData = DataMgrSingleton<Career_AirRaidDataMgr>.Inst.GetAirRaidData(missionID);
        targetAmt = levelData.tagetAmt;

        // Both spawns wait for the sum of the three notifier delays.
        float delayTime = BattlefieldMsgNotifier.FirstWaveWaitTime + BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime;
        Invoke("CreateAIPlaneWave", delayTime);
        Invoke("CreateEtcAI", delayTime);

        FightTimeMgr.Inst.Timing();

        MonoSingleton<BattlefieldMsgNotifier>.inst.RepeatUpdateDisplayTime();

        // The player is created at once, before the delayed spawns, so that each spawned unit can
        // be turned to face the player's position.
        CreatePlayer();
    }

    void CreatePlayer()
    {
        // playerPlaneAction
        Vector3 pPoint = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerPoint(GameModes.SURVIVAL, MonoSingleton<BeforeGameInfo>.inst.TerrainName);
        PlayerInfo planeInfo = new PlayerInfo(Singleton<PlaneRecordMgr>.inst.CurrentPlane, pPoint, Quaternion.identity);

        GameObjectCreator.CreatePlayerPlane(ref planeInfo, true);
        playerPlaneAction = MonoSingleton<GameInfo>.inst.Player.GetComponent<PlayerPlaneAction>();
    }

    void CreateAIPlaneWave()
    {
        for (int i = 0; i < levelData.aiPlaneAmt; i++)
        {
            UnitPos unitData = new UnitPos();
            unitData.specificType = SpecificType.Planes;
            unitData.grade = levelData.aiPlaneLev;
            unitData.camp = Camps.Red;
            // Birth points are numbered from 1, so plane i takes point i+1.
            unitData.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, i+1);
            unitData.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - unitData.position);

            GameObjectCreator.CreateUnit(unitData);
        }
    }

    void CreateEtcAI()
    {
        // A stage number past levelData.stage means every stage has been cleared. For example,
        // with stage = 3, the call after stage 3 is cleared sees curStage 4 and completes the
        // mission.
        if (curStage > levelData.stage)
        {
            // 战场完成
            MissionCompleted();
        }
        else
        {
            etcUnitTypeList.Clear();
            var unitCoords = DataMgrSingleton<Career_BattlefieldUnitCoordMgr>.Inst.GetUnitCoordList(GameModes.Career_AirRaid,missionID, curStage);
            // A stage with no coordinates spawns nothing and leaves etcUnitTypeList empty. The
            // next AIDestroy then finds none of its types and advances again.
            if (unitCoords.Count > 0)
            {
                for (int i = 0; i < unitCoords.Count; i++)
                {
                    BattlefieldUnitCoord value = unitCoords[i];

                    UnitPos unitData = new UnitPos();
                    etcUnitTypeList.Add(value.unitType);
                    unitData.specificType = value.unitType;
                    unitData.grade = value.unitLev;
                    unitData.camp = Camps.Red;
                    // Stage units reuse the same AI birth points as the plane wave, starting from
                    // index 1.
                    unitData.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, i + 1);
                    unitData.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - unitData.position);

                    GameObjectCreator.CreateUnit(unitData);
                }
            }
        }
    }

    void Start()
    {
        // Listeners are subscribed before MissionStart so no early destruction event is missed.
        AddListener();
        MissionStart();
    }

    void OnDestroy()
    {
        RemoveListener();
    }

    void AddKilledAmt(SpecificType sType)
    {
        if (killedAmt.ContainsKey(sType))
        {
            killedAmt[sType].Value += 1;
            
        }
        else
        {
            killedAmt[sType] = new XInt(1);
        }

        // HUD状态
        string status = string.Empty;
        bool bCompleted = true;
        // Builds one killed/target pair per target type. For example, targets of 5 and 2 with 3
        // and 2 kills give "3/5 2/2" and leave bCompleted false.
        foreach (KeyValuePair<SpecificType, int> value in targetAmt)
        {
            int amt = 0;
            if (killedAmt.ContainsKey(value.Key))
            {
                amt = killedAmt[value.Key].Value;
            }
            if (amt < value.Value)
            {
                // Any type below its target blocks completion. An empty target dictionary
                // completes the mission on the first counted kill.
                bCompleted = false;
            }
            status += amt + "/" + value.Value + " ";
        }
        status = status.Trim();

        MonoSingleton<BattlefieldMsgNotifier>.inst.UpdateFightStatus(status);
        if (bCompleted)
        {
            MissionCompleted();
        }
    }

    #region 监听方法

    void AddListener()
    {
        Messenger.AddListener("AIDestroy", OnAIDestroy);
        Messenger<UnitManager>.AddListener("AIDestroyByMission", OnAIDestroyByMission);
        Messenger.AddListener("PlayerDestroy", OnPlayerDestroy);
        Messenger.AddListener("Surrender", OnSurrender);
    }

    void RemoveListener() 
    {
        Messenger.RemoveListener("AIDestroy", OnAIDestroy);
        Messenger<UnitManager>.RemoveListener("AIDestroyByMission", OnAIDestroyByMission);
        Messenger.RemoveListener("PlayerDestroy", OnPlayerDestroy);
        Messenger.RemoveListener("Surrender", OnSurrender);
    }

    void OnAIDestroyByMission(UnitManager unitManager)
    {
        AddKilledAmt(unitManager.unitAction.specificType);
    }

    void OnAIDestroy()
    {
        bool bEtcExist = false;
        // Null entries are skipped. Any remaining enemy whose type belongs to this stage keeps the
        // stage going.
        foreach (UnitManager item in MonoSingleton<GameInfo>.inst.enemyUnitMangerList)
        {
            if (item!=null && etcUnitTypeList.Contains(item.unitAction.specificType))
            {
                bEtcExist = true;
                break;
            }
        }

        if (!bEtcExist)
        {
            //开始下一关
            if (!isFighting || IsInvoking("CreateEtcAI"))
            {
                return;
            }

            // The stage is increased before CreateEtcAI runs, so it loads the next stage's
            // coordinates, or completes the mission when past the last stage.
            curStage++;

            Invoke("CreateEtcAI", 3.0f);
            Invoke("ShowNewEnemyComing", 3.0f);
        }
    }

    void ShowNewEnemyComing()
    {
        MonoSingleton<TextManager>.inst.ShowNewEnemyComing();
    }

    void OnPlayerDestroy()
    {
        MissionFailed();
    }

    void OnSurrender()
    {
        MissionFailed();
    }
    #endregion
}
