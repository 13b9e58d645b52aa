/*
 * Runs a wave-based EF5 mission: after the base setup it spawns the player, then NextWave raises
 * the wave counter, records the waves passed, and either ends the mission or spawns that wave's
 * enemies half a second later. Each AIDestroy event checks for remaining mission targets and, once
 * none are left, schedules the next wave. Timed steps use Invoke with method names as strings, so
 * renaming NextWave or CreateAI breaks scheduling silently, and CancelInvoke in Finish stops them.
 */
using UnityEngine;
using MyDebug;

/// <summary> EF5，生存 Mode，模式 </summary>
public class MissionController_T1 : BaseMissionControllerEF5
{
    /// <summary>
    /// Wave table supplied by InitAiUnitsData; subclasses override that method to pick a different
    /// manager.
    /// </summary>
    protected WaveUnitDataContainer dataContainer;    
    /// <summary> 当前波次 </summary>
    XInt __currentWave = new XInt();
    private int currentWave
    {
        get { return __currentWave.Value; }
        set { __currentWave.Value = value; }
    }


    void Start()
    {
        // Listeners are registered before the mission starts, so a destroy or surrender event
        // raised during setup is already handled; OnDestroy removes the same four handlers.
        AddListener();
        MissionStart();
    }

    void OnDestroy()
    {
        RemoveListener();
    }

    /// <summary> 读取AI机群数据 </summary>
    protected virtual void InitAiUnitsData()
    {
        dataContainer = AiUnitMgr_T1.Inst.DataContainer;
    }

    /// <summary> 
    /// 任务开始 
    /// </summary>
    protected override void MissionStart()
    {
        base.MissionStart();

        InitAiUnitsData();
        CreatePlayer();

        currentWave = 0;
        // Wave one starts after the first-wave wait plus the notifier's info and wave-start
        // delays.
        Invoke("NextWave", BattlefieldMsgNotifier.FirstWaveWaitTime + BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime);
        FightTimeMgr.Inst.Timing();
    }


    private void CreatePlayer()
    {
        Vector3 birthPoint = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerPoint(gameMode, terrain);

        Quaternion rot = Quaternion.identity;
        PlayerInfo player = new PlayerInfo(Singleton<PlaneRecordMgr>.inst.CurrentPlane, birthPoint, rot);
        GameObjectCreator.CreatePlayerPlane(ref player, true);

        playerPlaneAction = MonoSingleton<GameInfo>.inst.Player.GetComponent<PlayerPlaneAction>();
    }


    /// <summary>
    /// 下一波。
    /// </summary>
    private void NextWave()
    {
        if (isFighting == false)
        {
            return;
        }

        currentWave++;
        // PassWave counts waves fully cleared: the third call sets currentWave to 3 and PassWave
        // to 2.
        targetStatus.PassWave = currentWave - 1;

        if (currentWave <= dataContainer.MaxWave)
        {
            // Targets are checked at the start of each wave, so a PassWave target of 2 completes
            // when wave 3 would begin, without spawning it.
            var isAchieveAllMissionTarget = IsAchieveAllMissionTarget();

            if (isAchieveAllMissionTarget)
            {
                MissionCompleted();
            }
            else {
                MonoSingleton<HUDPageLogic>.inst.UpdateFightStatus("" + currentWave);
                MonoSingleton<BattlefieldMsgNotifier>.inst.ShowWaveInfo(currentWave, 0f);

                DelayCreateAI(); 
            }            
        }
        else
        {
            // Past the last configured wave the mission completes; with MaxWave 5, that happens
            // when currentWave reaches 6.
            MissionCompleted();
        }
    }

    private void DelayCreateAI()
    {
        Invoke("CreateAI", 0.5f);
    }

    /// <summary> 生成AI </summary>
    private void CreateAI()
    {
        int aiCount = 0;

        var aiUnitList = dataContainer.GetAiUnitList(currentWave); // 获取当前波次的 AI 机群

        foreach (var aiUnit in aiUnitList)
        {
            for (int i = 0; i < aiUnit.amount; i++)
            {
                UnitPos pos = new UnitPos();
                pos.specificType = SpecificType.Planes;
                pos.grade = aiUnit.level;
                pos.camp = Camps.Red;
                // Spawn points are numbered from 1, one per unit across all groups of the wave,
                // and each unit is turned to face the player.
                pos.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, aiCount + 1);
                pos.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - pos.position);

                GameObjectCreator.CreateUnit(pos);
                aiCount++;
            }
        }

        if (aiCount == 0)
        {
            MyDebug.Debug.LogWarning("任务模式,波次:" + currentWave + "  没有配置 NPC!");
            // An empty wave would never raise an AIDestroy event, so progress is triggered here
            // directly.
            WaveCompleteOrMissionFinish();
        }
    }


    private void WaveCompleteOrMissionFinish()
    {
        // The wave ends only when no mission target enemy remains; the banner and the next-wave
        // delay share the XP and fixed wait times.
        if (!battleMgr.IsMissionTargetExist(MonoSingleton<GameInfo>.inst.enemyUnitMangerList))
        {
            if (isFighting == false)
            {
                return;
            }
            MonoSingleton<BattlefieldMsgNotifier>.inst.ShowWaveCompeleteInfo(currentWave, BattlefieldMsgNotifier.XpTotalTime+BattlefieldMsgNotifier.WaveFixedWaitTime);
            Invoke("NextWave", BattlefieldMsgNotifier.XpTotalTime + BattlefieldMsgNotifier.WaveFixedWaitTime + BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime);
        }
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
    }

    private void OnAIDestroy()
    {
        WaveCompleteOrMissionFinish();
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
