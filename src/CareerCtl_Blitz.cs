/*
 * Runs a career blitz mission. Start registers message listeners, then spawns the player plane and
 * loads this mission's blitz settings by mission index. It then starts the countdown and, after
 * the intro delay, fills the field with red AI planes up to the cap. Each AI destruction lowers
 * the live count and refreshes the kills/target display. It then either completes the mission or
 * schedules one replacement. Timeout, player death and surrender each fail the mission.
 */
using UnityEngine;

/// <summary>
/// 生涯 闪电战 控制器
/// </summary>
public class CareerCtl_Blitz : CareerCtl
{
    #region 生涯 闪电战 数据字段
    Career_BlitzData blitzData;
    /// <summary>
    /// Live, maximum and target AI counts are held in XInt wrappers and read or written only
    /// through the int properties below.
    /// </summary>
    private XInt __existAICnt = new XInt();
    private XInt __maxAICnt = new XInt();
    private XInt __targetAICnt = new XInt();

    private int existAICnt {
        get
        {
            return __existAICnt.Value;
        }
        set
        {
            __existAICnt.Value = value;
        }
    }
    private int maxAICnt {
        get
        {
            return __maxAICnt.Value;
        }
        set
        {
            __maxAICnt.Value = value;
        }
    }
    private int targetAICnt {
        get
        {
            return __targetAICnt.Value;
        }
        set
        {
            __targetAICnt.Value = value;
        }
    }



    #endregion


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
        if (FightTimeMgr.Inst.IsTimeOut())
        {
            Timeout();
        }
    }

    protected override void MissionStart()
    {
        base.MissionStart();

        CreatePlayer();

        blitzData = DataMgrSingleton<Career_BlitzDataMgr>.Inst.GetBlitzData(MonoSingleton<BeforeGameInfo>.inst.MissionIndex);
        maxAICnt = blitzData.maxAiAmt;
        targetAICnt = blitzData.tgtAiAmt;

        // The delay is the sum of three notifier timings. Invoke finds the method by its string
        // name, so renaming CreateAIFirstWave breaks this call without a compile error.
        Invoke("CreateAIFirstWave", BattlefieldMsgNotifier.FirstWaveWaitTime + BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime);

        // The first evalParam entry is the time limit handed to FightTimeMgr; Update polls
        // IsTimeOut against it.
        int timeOut = blitzData.evalParam[0];
        FightTimeMgr.Inst.Timing(timeOut);

        MonoSingleton<BattlefieldMsgNotifier>.inst.RepeatUpdateDisplayTime();

        // Shows zero kills against the target, for example "0/10" when tgtAiAmt is 10.
        MonoSingleton<BattlefieldMsgNotifier>.inst.UpdateFightStatus(0 + "/" + targetAICnt);
    }

    void CreatePlayer()
    {
        // playerPlaneAction
        Vector3 pPoint = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerPoint(gameMode, terrain);
        PlayerInfo planeInfo = new PlayerInfo(Singleton<PlaneRecordMgr>.inst.CurrentPlane, pPoint, Quaternion.identity);

        GameObjectCreator.CreatePlayerPlane(ref planeInfo, true);
        playerPlaneAction = MonoSingleton<GameInfo>.inst.Player.GetComponent<PlayerPlaneAction>();
    }

    void CreateAIFirstWave()
    {
        int idxInWave = 0;
        // Resetting the live count lets every loop iteration pass the cap check in CreatAI, so
        // exactly maxAICnt planes spawn.
        existAICnt = 0;
        // Spawn indices run 1 to maxAICnt, selecting distinct AI birth points for the wave.
        for(int i=0; i<maxAICnt; ++i)
        {
            CreatAI(idxInWave + 1);
            idxInWave++;
        }
    }

    void CreatAIAfterAIDestroy()
    {
        // Replacements always use birth point index 1; the message shows only when a plane was
        // actually created.
        bool ret = CreatAI(1);
        if(ret)
            MonoSingleton<TextManager>.inst.ShowNewEnemyComing();
    }

    bool CreatAI(int idxInWave)
    {
        int aiLevel = blitzData.aiLev;
        // At the cap nothing is spawned and false is returned.
        if (existAICnt < maxAICnt)
        {
            UnitPos unitData = new UnitPos();
            unitData.specificType = SpecificType.Planes;
            unitData.grade = aiLevel;
            unitData.camp = Camps.Red;
            unitData.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, idxInWave);
            // Orients the new plane from its spawn point toward the player's current position.
            unitData.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - unitData.position);

            GameObjectCreator.CreateUnit(unitData);
            existAICnt++;
            return true;
        }
        return false;
    }

    void Timeout()
    {
        MissionFailed();
    }

    #region 监听方法

    void AddListener()
    {
        Messenger.AddListener("AIDestroy", OnAIDestroy);
        Messenger<UnitManager>.AddListener("AIDestroyByMission",OnAIDestroyByMission);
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
    { }

    void OnAIDestroy()
    {
        // Frees a slot under the cap so the delayed replacement can pass the check in CreatAI.
        existAICnt--;
        MonoSingleton<BattlefieldMsgNotifier>.inst.UpdateFightStatus(fightStatus.kills + "/" + targetAICnt);

        // Kills come from the base class fightStatus. With a target of 10, the tenth kill
        // completes the mission and no replacement is scheduled.
        if (fightStatus.kills >= targetAICnt)
        {
            MissionCompleted();
        }
        else
        {
            Invoke("CreatAIAfterAIDestroy", 3.0f);
        }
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
