/*
 * Runs a defence mission. Start subscribes to battle messages, spawns the player, and after the
 * intro delay spawns up to maxAICnt enemy planes. Each "AIDestroy" lowers the live count and
 * refreshes the kills/target display. It then either completes the mission once kills reach
 * targetAICnt or schedules one replacement plane. Timeout, player death or surrender fail the
 * mission, and OnDestroy removes the listeners.
 */
using UnityEngine;

public class CareerCtl_Defence : CareerCtl
{
    private Career_DefenceData defenceData;

    /// <summary>
    /// existAICnt is the number of enemies alive now, maxAICnt caps how many may be alive at once,
    /// targetAICnt is both the total to spawn and the kills needed, and createdCnt counts spawns so
    /// far; each is read and written through the int property below it.
    /// </summary>
    private XInt __existAICnt = new XInt();
    private XInt __maxAICnt = new XInt();
    private XInt __targetAICnt = new XInt();
    private XInt __createdCnt = new XInt();

    private int existAICnt { get { return __existAICnt.Value; } set { __existAICnt.Value = value; } }
    private int maxAICnt { get { return __maxAICnt.Value; } set { __maxAICnt.Value = value; } }
    private int targetAICnt { get { return __targetAICnt.Value; } set { __targetAICnt.Value = value; } }
    private int createdCnt { get { return __createdCnt.Value; } set { __createdCnt.Value = value; } }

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

        CreatePlayer();

        int missionId = missionID;
        defenceData = DataMgrSingleton<Career_DefenceDataMgr>.Inst.GetDefenceData(missionId);
        maxAICnt = defenceData.maxAiAmt;
        targetAICnt = defenceData.tgtAiAmt;
        createdCnt = 0;
        // The first wave waits for the notifier's opening timings to finish; the method is named
        // by string, so renaming CreateAIFirstWave breaks this call without a compile error.
        Invoke("CreateAIFirstWave", BattlefieldMsgNotifier.FirstWaveWaitTime + BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime);

        // The first evaluation parameter is the fight time limit that Update later polls through
        // IsTimeOut.
        int fightTime = defenceData.evalParam[0];
        FightTimeMgr.Inst.Timing(fightTime);
        MonoSingleton<BattlefieldMsgNotifier>.inst.RepeatUpdateDisplayTime();
        MonoSingleton<BattlefieldMsgNotifier>.inst.UpdateFightStatus(fightStatus.kills + "/" + targetAICnt.ToString());
    }

    private void CreatePlayer()
    {
        Vector3 pos = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerPoint(gameMode, terrain);
        PlayerInfo playerInfo = new PlayerInfo(Singleton<PlaneRecordMgr>.inst.CurrentPlane, pos, Quaternion.identity);
        GameObjectCreator.CreatePlayerPlane(ref playerInfo, true);
        playerPlaneAction = MonoSingleton<GameInfo>.inst.Player.GetComponent<PlayerPlaneAction>();
    }

    private void CreateAIFirstWave()
    {
        int idxInWave = 0;
        // Spawn points are numbered from 1, so a wave uses points 1 to maxAICnt; CreatAI stops
        // once createdCnt reaches the target, e.g. target 3 with max 5 spawns only 3 planes.
        existAICnt = 0;
        for (int i = 0; i < maxAICnt; i++)
        {
            CreatAI(idxInWave + 1);
            ++idxInWave;
        }
    }

    private void CreatAIAfterAIDestroy()
    {
        bool success = CreatAI(1);
        if (success) { MonoSingleton<TextManager>.inst.ShowNewEnemyComing(); }
    }

    /// <summary>
    /// Returns false only after targetAICnt units have been created; otherwise it returns true,
    /// even when existAICnt already equals maxAICnt and nothing is spawned.
    /// </summary>
    private bool CreatAI(int idxInWave)
    {
        if (createdCnt >= targetAICnt) { return false; }

        int aiLev = defenceData.aiLev;
        if (existAICnt < maxAICnt)
        {
            UnitPos unitPos = new UnitPos();
            unitPos.specificType = SpecificType.Planes;
            unitPos.grade = aiLev;
            unitPos.camp = Camps.Red;
            unitPos.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, idxInWave);
            // Each enemy starts facing the player's current position.
            unitPos.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - unitPos.position);
            GameObjectCreator.CreateUnit(unitPos);
            existAICnt++;
            createdCnt++;
        }
        return true;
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
        // The live count drops before the kill check so that a replacement fits under maxAICnt;
        // when kills reach targetAICnt the mission completes and no replacement is scheduled,
        // otherwise one is invoked 3 seconds later.
        existAICnt--;
        MonoSingleton<BattlefieldMsgNotifier>.inst.UpdateFightStatus(fightStatus.kills + "/" + targetAICnt.ToString());
        if (fightStatus.kills >= targetAICnt)
        {
            MissionCompleted();
            return;
        }

        Invoke("CreatAIAfterAIDestroy", 3f);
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
