/*
 * Runs a blitz mission. Once level data is loaded, the player plane is spawned and a fight timer
 * starts. After the opening messages, a first wave of red planes up to maxAICnt is spawned, one
 * per frame. Each AIDestroy message lowers the live count. The mission then either completes once
 * kills reach targetAICnt or respawns one plane three seconds later, which keeps refilling the
 * field up to the cap. Player destruction or surrender fails the mission.
 */
using System.Collections;
using UnityEngine;

public class MapCtl_Blitz : MapModeBasicCtl
{
    private Map_BlitzData blitzData;

    private XInt __existAICnt = new XInt();
    private XInt __maxAICnt = new XInt();
    private XInt __targetAICnt = new XInt();

    private int existAICnt
    {
        get { return __existAICnt.Value; }
        set { __existAICnt.Value = value; }
    }

    private int maxAICnt
    {
        get { return __maxAICnt.Value; }
        set { __maxAICnt.Value = value; }
    }

    private int targetAICnt
    {
        get { return __targetAICnt.Value; }
        set { __targetAICnt.Value = value; }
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

    /// <summary>
    /// Fetches this mission's blitz settings by missionID. blitzData stays null until this runs, so
    /// MissionStart calls it before CreatePlayer and before reading any count.
    /// </summary>
    protected override void InitLevelData()
    {
        blitzData = DataMgrSingleton<Map_BlitzDataMgr>.Inst.GetBlitzData(missionID);
        basicLevelData = blitzData;  //父类使用的统一数据结构
    }

    protected override void MissionStart()
    {
        base.MissionStart();
        InitLevelData();         
        CreatePlayer();

        //计数
        maxAICnt = blitzData.maxAiAmt;
        targetAICnt = blitzData.tgtAiAmt;
        // The first wave waits for the opening messages: FirstWaveWaitTime plus InfoTotalTime plus
        // WaveStartDelayTime seconds. The coroutine is started by its name string, so that string
        // must match the method name.
        float delay = BattlefieldMsgNotifier.FirstWaveWaitTime + BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime;
        StartCoroutine("CreateAIFirstWave",delay);

        //计时
        int waveTime = blitzData.time;
        FightTimeMgr.Inst.Timing(waveTime);

        UIMsgAtStart();
    }
    
    private void UIMsgAtStart()
    {
        MonoSingleton<BattlefieldMsgNotifier>.inst.RepeatUpdateDisplayTime();

        MonoSingleton<HUDPageLogic>.inst.InitFightStatus("Plane_Versus_E", 0 + "/" + targetAICnt);

        string chineseName = LocalizeUtils.GetGameModeName(gameMode);
        string gameinfo = LocalizeUtils.GetGameModeInfo(gameMode, targetAICnt);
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

    /// <summary>
    /// 生成第一波AI
    /// </summary>
    /// <returns></returns>
    private IEnumerator CreateAIFirstWave(float delay)
    {
        yield return Yielders.GetWaitForSeconds(delay);
        // The live count is reset just before spawning. Spawn points are 1-based, so a cap of 3
        // uses points 1, 2 and 3, one per frame.
        existAICnt = 0;
        for (int i = 0; i < maxAICnt; i++)
        {
            CreatAI(i + 1);
            yield return null;
        }
    }

    /// <summary>
    /// 击毁后创建飞机
    /// </summary>
    private void CreatAIAfterAIDestroy()
    {
        // A respawn always uses spawn point 1, and the incoming-enemy text appears only when the
        // cap allowed a plane to be created.
        bool isCreateUnit = CreatAI(1);
        if (isCreateUnit)
        {
            MonoSingleton<TextManager>.inst.ShowNewEnemyComing();
        }
    }

    /// <summary>
    /// Spawns one red plane of the level's AI grade at the given spawn point, turned toward the
    /// player's current position. It does nothing once existAICnt has reached maxAICnt, and returns
    /// whether a plane was created.
    /// </summary>
    private bool CreatAI(int idxInWave)
    {
        int aiLev = blitzData.aiLev;
        if (existAICnt < maxAICnt)
        {
            UnitPos unitPos = new UnitPos();
            unitPos.specificType = SpecificType.Planes;
            unitPos.grade = aiLev;
            unitPos.camp = Camps.Red;
            unitPos.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, idxInWave);
            unitPos.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - unitPos.position);

            GameObjectCreator.CreateUnit(unitPos);
            existAICnt++;
            return true;
        }

        return false;
    }
    #endregion

    #region  Event Response
    private void AddListener()
    {
        Messenger.AddListener("AIDestroy", OnAIDestroy);
        // AIDestroyByMission carries the destroyed unit and only grants rewards; kill bookkeeping
        // happens in OnAIDestroy.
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
        // Frees a slot under the cap, then compares the base class's kill tally with the goal.
        // With a goal of 10 and a cap of 3, kills 1 to 9 each drop the live count to 2 and
        // schedule a respawn that restores it to 3. The tenth kill completes the mission.
        existAICnt--;
       
        MonoSingleton<BattlefieldMsgNotifier>.inst.UpdateFightStatus(fightStatus.kills + "/" + targetAICnt);
        if (fightStatus.kills >= targetAICnt)
        {
            MissionCompleted();
        }
        else
        {
            // Invoke finds the method by name, so renaming CreatAIAfterAIDestroy would silently
            // stop respawns.
            Invoke("CreatAIAfterAIDestroy", 3);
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
