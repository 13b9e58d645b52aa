/*
 * Runs a mission in which the player must destroy a configured number of marked enemy planes and
 * marked drones. On Start it subscribes to messenger events and starts the mission: it loads level
 * data by missionID, resets the counters, spawns the player and starts the fight timer. After the
 * intro message delays it spawns a first wave of planes and drones, one unit per frame, and marks
 * the first few of each kind as targets. Each mission kill pays a reward and counts only if the
 * unit was marked. A replacement of the same kind spawns three seconds later and may be marked.
 * The mission completes when both kill counts reach their targets; player death or surrender fails
 * it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// 歼灭敌机与无人机
/// </summary>
public class MapCtl_Pilotless : MapModeBasicCtl
{
    /// <summary>
    /// Static handle set in Awake and cleared in OnDestroy, so it is null before Awake and after
    /// destruction.
    /// </summary>
    private static MapCtl_Pilotless _inst = null;
    public static MapCtl_Pilotless Inst
    {
        get 
        {
            return _inst;
        }
    }

    /// <summary>
    /// Level config loaded by InitLevelData; every spawn method and counter reads it, so it must be
    /// set before any wave starts.
    /// </summary>
    private Map_PilotlessData pilotlessData;

    /// <summary>
    /// Enemy planes currently marked as mission targets; a plane leaves the list when it is
    /// destroyed by mission, so the list holds only live marked planes.
    /// </summary>
    private List<GameObject> flagPlaneTarget = new List<GameObject>();
    /// <summary>
    /// Drones currently marked as targets, kept the same way as the plane list.
    /// </summary>
    private List<GameObject> flagPilotlessTarget = new List<GameObject>();

    /// <summary>
    /// Number of marked plane kills needed to finish, set from config at mission start.
    /// </summary>
    private XInt __targetPlaneCnt = new XInt();
    private int targetPlaneCnt
    {
        get
        {
            return __targetPlaneCnt.Value;
        }
        set
        {
            __targetPlaneCnt.Value = value;
        }
    }

    /// <summary>
    /// Destroyed planes that were marked; kills of unmarked planes never increase it.
    /// </summary>
    private XInt __currentKillPlaneCnt = new XInt();
    private int currentKillPlaneCnt
    {
        get
        {
            return __currentKillPlaneCnt.Value;
        }
        set
        {
            __currentKillPlaneCnt.Value = value;
        }
    }

    private XInt __targetPlilotlessCnt = new XInt();
    private int targetPlilotlessCnt
    {
        get
        {
            return __targetPlilotlessCnt.Value;
        }
        set
        {
            __targetPlilotlessCnt.Value = value;
        }
    }

    private XInt __currentKillPilotlessCnt = new XInt();
    private int currentKillPilotlessCnt
    {
        get
        {
            return __currentKillPilotlessCnt.Value;
        }
        set
        {
            __currentKillPilotlessCnt.Value = value;
        }
    }

    /// <summary>
    /// Awake runs before Start, so Inst is already set when the listeners are added and the mission
    /// begins.
    /// </summary>
    private void Awake()
    {
        _inst = this;
    }

    private void Start()
    {
        // Listeners are added before MissionStart so kill, player death and surrender events are
        // handled once units exist.
        AddListener();

        MissionStart();
    }

    /// <summary>
    /// 销毁时触发
    /// </summary>
    private void OnDestroy()
    {
        _inst = null;

        RemoveListener();
    }

    /// <summary>
    /// 初始化关卡数据
    /// </summary>
    protected override void InitLevelData()
    {
        pilotlessData = DataMgrSingleton<Map_PilotlessDataMgr>.Inst.GetPilotlessData(missionID);
        // The same data object also goes into the base class field, so base-class logic reads this
        // mission's config.
        basicLevelData = pilotlessData;
    }

    /// <summary>
    /// 游戏开始
    /// </summary>
    protected override void MissionStart()
    {
        base.MissionStart();

        // Loads data after base.MissionStart and before the counters below read pilotlessData.
        InitLevelData();
        
        targetPlaneCnt = pilotlessData.targetPlaneAmt;
        targetPlilotlessCnt = pilotlessData.targetPilotlessAmt;

        currentKillPlaneCnt = 0;
        currentKillPilotlessCnt = 0;

        CreatePlayer();

        FightTimeMgr.Inst.Timing((float)pilotlessData.time);

        // The first wave waits for the sum of the notifier's intro phases, so enemies appear only
        // after the start messages finish.
        float delayTime = BattlefieldMsgNotifier.FirstWaveWaitTime + BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime;

        // 创建首波怪
        StartCoroutine("CreateFirstWave", delayTime);

        UIMsgAtStart();
    }

    void UIMsgAtStart()
    {
        MonoSingleton<BattlefieldMsgNotifier>.inst.RepeatUpdateDisplayTime();
        // The HUD starts both counters as "0/target"; UpdateFightStatus later sends the same
        // "kills/target" format.
        MonoSingleton<HUDPageLogic>.inst.InitFightStatus("Plane_Versus_E", "0/" + targetPlaneCnt, "Icon_UAV", "0/" + targetPlilotlessCnt);

        string gameModeName = LocalizeUtils.GetGameModeName(gameMode);
        string gameInfo = LocalizeUtils.GetGameModeInfo(gameMode, targetPlaneCnt,targetPlilotlessCnt);

        MonoSingleton<BattlefieldMsgNotifier>.inst.DelayShowGameMode(gameModeName, gameInfo);
    }

    /// <summary>
    /// 创建首波
    /// </summary>
    private IEnumerator CreateFirstWave(float delay)
    {
        yield return Yielders.GetWaitForSeconds(delay);

        // 生成AI飞机
        StartCoroutine(CreateAIPlaneWave(0));
        // 生成无人机
        StartCoroutine(CreatePilotless(0));
    }

    /// <summary>
    /// 创建AI飞机
    /// </summary>
    private IEnumerator CreateAIPlaneWave(float delay)
    {
        yield return Yielders.GetWaitForSeconds(delay);

        // One plane per frame; with aiPlaneAmt 5 and aiTgtPlaneInitAmt 2, the first two planes are
        // marked and the other three are unmarked enemies.
        for (int i = 0; i < pilotlessData.aiPlaneAmt; i++)
        {
            GameObject obj = CreateOneAiPlane();

            if (flagPlaneTarget.Count < pilotlessData.aiTgtPlaneInitAmt)
            {
                // 标记为任务目标
                flagPlaneTarget.Add(obj);
            }

            yield return null;
        }
    }

    /// <summary>
    /// 创建一架敌机
    /// </summary>
    private GameObject CreateOneAiPlane()
    {
        UnitPos unitPos = new UnitPos();
        unitPos.specificType = SpecificType.Planes;
        unitPos.grade = pilotlessData.aiPlaneLev;
        unitPos.camp = Camps.Red;
        // The spawn point depends on the game mode and the current enemy unit count, and the
        // rotation turns the new unit to face the player.
        unitPos.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, MonoSingleton<GameInfo>.inst.EnemyUnitCount);
        unitPos.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - unitPos.position);
        GameObject obj = GameObjectCreator.CreateUnit(unitPos);

        return obj;
    }

    /// <summary>
    /// AI飞机被击毁3秒后补一架
    /// </summary>
    private void CreateOneAiPlaneDelay()
    {
        // The replacement always spawns; only its marking depends on the check below.
        GameObject obj = CreateOneAiPlane();

        // 如果可摧毁的AI的数量小于配置里定义的最大值，就补
        // AI的总数量配置减当前击毁的数量，也就是还有多少架
        if (flagPlaneTarget.Count < pilotlessData.aiTgtPlaneMaxAmt && flagPlaneTarget.Count + currentKillPlaneCnt < targetPlaneCnt)
        {
            flagPlaneTarget.Add(obj);
        }

        // 显示新的抗击机机补充到战场
        MonoSingleton<TextManager>.inst.ShowNewEnemyComing();
    }


    /// <summary>
    /// 创建无人机
    /// </summary>
    private IEnumerator CreatePilotless(float delay)
    {
        yield return Yielders.GetWaitForSeconds(delay);

        // Same frame-by-frame pattern as the plane wave, using the drone count, level and initial
        // target amount.
        for (int i = 0; i < pilotlessData.pilotlessPlaneAmt; i++)
        {
            GameObject obj = CreateOnePilotless();

            if (flagPilotlessTarget.Count < pilotlessData.pilotlessTgtInitAmt)
            {
                // 标记为任务目标
                flagPilotlessTarget.Add(obj);
            }

            yield return null;
        }
    }

    /// <summary>
    /// 创建一架无人机
    /// </summary>
    private GameObject CreateOnePilotless()
    {
        UnitPos unitPos = new UnitPos();
        unitPos.specificType = SpecificType.Pilotless;
        unitPos.grade = pilotlessData.pilotlessPlaneLev;
        unitPos.camp = Camps.Red;
        unitPos.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, MonoSingleton<GameInfo>.inst.EnemyUnitCount);
        unitPos.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - unitPos.position);
        GameObject obj = GameObjectCreator.CreateUnit(unitPos);

        return obj;
    }

    /// <summary>
    /// 无人机被击毁3秒后补一架
    /// </summary>
    private void CreateOnePilotlessDelay()
    {
        GameObject obj = CreateOnePilotless();

        // 如果可摧毁的无人机的数量小于配置里定义的最大值，就补
        // 无人机的总数量配置减当前击毁的数量，也就是还有多少架
        if (flagPilotlessTarget.Count < pilotlessData.pilotlessTgtMaxAmt && flagPilotlessTarget.Count + currentKillPilotlessCnt < targetPlilotlessCnt)
        {
            flagPilotlessTarget.Add(obj);
        }

        // 显示新的抗击机机补充到战场
        MonoSingleton<TextManager>.inst.ShowNewEnemyComing();
    }

    /// <summary>
    /// 创建玩家飞机
    /// </summary>
    private void CreatePlayer()
    {
        Vector3 position = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerPoint(gameMode, terrain);
        Quaternion rotation = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerRotation(gameMode, terrain);

        // The player flies the plane currently recorded in PlaneRecordMgr.
        PlayerInfo playerInfo = new PlayerInfo(Singleton<PlaneRecordMgr>.inst.CurrentPlane, position, rotation);
        GameObjectCreator.CreatePlayerPlane(ref playerInfo, true);

        // Read after CreatePlayerPlane, because GameInfo's Player is fetched only once the plane
        // exists.
        playerPlaneAction = MonoSingleton<GameInfo>.inst.Player.GetComponent<PlayerPlaneAction>();
    }

    /// <summary>
    /// 更新战况
    /// </summary>
    private void UpdateFightStatus()
    {
        // Sends strings such as "3/10" and "1/5" for planes and drones.
        MonoSingleton<BattlefieldMsgNotifier>.inst.UpdateFightStatus(currentKillPlaneCnt + "/" + targetPlaneCnt, 
                    currentKillPilotlessCnt + "/" + targetPlilotlessCnt);
    }

    /// <summary>
    /// 是否是目标
    /// </summary>
    public bool IsFlagTarget(GameObject obj)
    {
        // Destroyed units are removed from both lists, so this returns true only for live marked
        // units.
        if (flagPlaneTarget.Contains(obj))
            return true;

        if (flagPilotlessTarget.Contains(obj))
            return true;

        return false;
    }

    // 添加事件
    private void AddListener()
    {
        // Each subscription is mirrored in RemoveListener; the event names must match exactly
        // there.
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
        // The reward is paid for every mission kill, whether or not the unit was marked.
        RewardAfterAiDestroy(unitManager);

        SpecificType spType = unitManager.unitAction.specificType;
        if (spType == SpecificType.Pilotless) // 无人机击毁
        {
            // Remove returns true only if the drone was in the list, so unmarked drones add
            // nothing to the count.
            if (flagPilotlessTarget.Remove(unitManager.gameObject))
            {
                currentKillPilotlessCnt ++;
            }

            // Every destroyed drone is replaced after 3 seconds; Invoke calls the method by its
            // name string, so renaming it stops the call.
            Invoke("CreateOnePilotlessDelay", 3f);
        }
        else if (spType == SpecificType.Planes) // 飞机击毁
        {
            if (flagPlaneTarget.Remove(unitManager.gameObject))
            {
                currentKillPlaneCnt++;
            }

            // Planes follow the same rule: count only if marked, always schedule a replacement.
            Invoke("CreateOneAiPlaneDelay", 3f);
        }

        UpdateFightStatus();
        // 任务结束
        if (currentKillPlaneCnt >= targetPlaneCnt && currentKillPilotlessCnt >= targetPlilotlessCnt)
        {
            MissionCompleted();
        }
    }

    /// <summary>
    /// This mode ignores the generic AIDestroy event; completion is driven only by
    /// OnAIDestroyByMission.
    /// </summary>
    private void OnAIDestroy()
    {
    }

    private void OnPlayerDestroy()
    {
        // Losing the player plane fails the mission at once.
        MissionFailed();
    }

    private void OnSurrender()
    {
        MissionFailed();
    }
}
