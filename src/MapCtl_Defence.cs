/*
 * Runs a defence mission. It spawns the player, then, once the opening messages have played, fills
 * the map with up to a capped number of red-camp AI planes. It keeps replacing destroyed planes
 * until a target total has been spawned. XInt-backed properties track how many AI are alive, the
 * live cap, the kill target and how many have been spawned in all. Listeners registered in Start
 * drive the rest: each AI kill updates the kill readout and either completes the mission or
 * schedules a replacement, while player death or surrender fails it.
 */
using System.Collections;
using UnityEngine;

public class MapCtl_Defence : MapModeBasicCtl
{
    private Map_DefenceData defenceData;

    /// <summary>
    /// Number of AI planes alive now. CreatAI raises it and each AIDestroy message lowers it.
    /// </summary>
    private XInt __existAICnt = new XInt();
    private int existAICnt
    {
        get
        {
            return this.__existAICnt.Value;
        }
        set
        {
            this.__existAICnt.Value = value;
        }
    }

    private XInt __maxAICnt = new XInt();
    private int maxAICnt
    {
        get
        {
            return this.__maxAICnt.Value;
        }
        set
        {
            this.__maxAICnt.Value = value;
        }
    }

    private XInt __targetAICnt = new XInt();
    private int targetAICnt
    {
        get
        {
            return this.__targetAICnt.Value;
        }
        set
        {
            this.__targetAICnt.Value = value;
        }
    }

    /// <summary>
    /// Total AI spawned this mission. Once it reaches targetAICnt no more AI are created, so the
    /// target caps spawns as well as kills.
    /// </summary>
    private XInt __createdCnt = new XInt();
    private int createdCnt
    {
        get
        {
            return this.__createdCnt.Value;
        }
        set
        {
            this.__createdCnt.Value = value;
        }
    }

    /// <summary>
    /// Listeners are added before MissionStart so that destruction messages raised after the
    /// mission begins are caught.
    /// </summary>
    private void Start()
    {
        this.AddListener();
        this.MissionStart();
    }

    private void OnDestroy()
    {
        this.RemoveListener();
    }

    protected override void InitLevelData()
    {
        this.defenceData = DataMgrSingleton<Map_DefenceDataMgr>.Inst.GetDefenceData(this.missionID);
        base.basicLevelData = this.defenceData;
    }

    protected override void MissionStart()
    {
        base.MissionStart();
        // InitLevelData must run before the lines below read defenceData.
        this.InitLevelData();
        this.CreatePlayer();
        this.maxAICnt = this.defenceData.maxAiAmt;
        this.targetAICnt = this.defenceData.tgtAiAmt;
        this.createdCnt = 0;
        // The first wave waits until the opening notifier messages have played. StartCoroutine and
        // the later Invoke call find their methods by name, so renaming those methods breaks the
        // calls.
        float delay = BattlefieldMsgNotifier.FirstWaveWaitTime
            + BattlefieldMsgNotifier.InfoTotalTime
            + BattlefieldMsgNotifier.WaveStartDelayTime;
        base.StartCoroutine("CreateAIFirstWave", delay);
        int missionTime = this.defenceData.time;
        FightTimeMgr.Inst.Timing((float)missionTime);
        this.UIMsgAtStart();
    }

    private void UIMsgAtStart()
    {
        MonoSingleton<BattlefieldMsgNotifier>.inst.RepeatUpdateDisplayTime();
        MonoSingleton<HUDPageLogic>.inst.InitFightStatus("Plane_Versus_E", 0 + "/" + this.targetAICnt);
        string gameModeName = LocalizeUtils.GetGameModeName(gameMode);
        string gameModeInfo = LocalizeUtils.GetGameModeInfo(gameMode);
        MonoSingleton<BattlefieldMsgNotifier>.inst.DelayShowGameMode(gameModeName, gameModeInfo);
    }

    private void CreatePlayer()
    {
        Vector3 birthPos = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerPoint(gameMode, terrain);
        Quaternion birthRot = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerRotation(gameMode, terrain);

        PlayerInfo _playerInfo = new PlayerInfo(Singleton<PlaneRecordMgr>.inst.CurrentPlane, birthPos, birthRot);

        GameObjectCreator.CreatePlayerPlane(ref _playerInfo, true);

        playerPlaneAction = MonoSingleton<GameInfo>.inst.Player.GetComponent<PlayerPlaneAction>();
    }

    IEnumerator CreateAIFirstWave(float delay)
    {
        yield return Yielders.GetWaitForSeconds(delay);

        existAICnt = 0;
        // Spawns maxAICnt planes, one per frame, at spawn points 1 to maxAICnt; for example, a cap
        // of 3 uses points 1, 2 and 3.
        for (int ait = 0, aic = 0; aic < maxAICnt; ait++, aic++)
        {
            CreatAI(ait + 1);
            yield return null;
        }
    }

    private void CreatAIAfterAIDestroy()
    {
        bool created = CreatAI(1);
        if (created)
        {
            MonoSingleton<TextManager>.inst.ShowNewEnemyComing();
        }
    }

    /// <summary>
    /// Returns false once targetAICnt planes have been spawned in all; the live cap only decides
    /// whether this call places a plane. Each plane is turned to face the player's current
    /// position.
    /// </summary>
    private bool CreatAI(int idxInWave)
    {
        if (createdCnt >= targetAICnt)
            return false;

        int defenceLev = defenceData.aiLev;

        if (existAICnt < maxAICnt)
        {
            UnitPos unitPos = new UnitPos();
            unitPos.specificType = SpecificType.Planes;
            unitPos.grade = defenceLev;
            unitPos.camp = Camps.Red;

            unitPos.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, idxInWave);
            unitPos.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - unitPos.position);

            GameObjectCreator.CreateUnit(unitPos);

            ++existAICnt;
            ++createdCnt;
        }
        return true;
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
        RewardAfterAiDestroy(unitManager);
    }

    private void OnAIDestroy()
    {
        // Example with a target of 10 and a cap of 3: the first wave spawns 3. Each kill frees a
        // slot, and 3 seconds later one replacement appears at spawn point 1, until 10 have been
        // spawned. Reaching 10 kills completes the mission.
        --existAICnt;

        MonoSingleton<BattlefieldMsgNotifier>.inst.UpdateFightStatus(fightStatus.kills + "/" + targetAICnt);

        if (fightStatus.kills >= targetAICnt)
        {
            MissionCompleted();
        }
        else
        {
            Invoke("CreatAIAfterAIDestroy", 3f);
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
