/*
 * Runs a wave-based survival mission. After the intro delay NextWave advances currentWave, shows
 * the wave info and spawns that wave's planes from survivalData.waveList. When "AIDestroy" finds
 * no mission target left, either the next wave is scheduled after the completion info has shown,
 * or, after the last wave, the mission completes. There is no time limit; player death or
 * surrender fails the mission.
 */
using UnityEngine;

public class CareerCtl_Survival : CareerCtl
{
    private Career_SurvivalData survivalData;
    /// <summary>
    /// currentWave is 1-based once NextWave has run and indexes waveList at currentWave - 1.
    /// </summary>
    private XInt __currentWave = new XInt();

    public int currentWave
    {
        get { return __currentWave.Value; }
        set { __currentWave.Value = value; }
    }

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

        int missionId = missionID;
        survivalData = DataMgrSingleton<Career_SurvivalDataMgr>.Inst.GetSurvivalData(missionId);
        MonoSingleton<BattlefieldMsgNotifier>.inst.UpdateFightStatus(currentWave + "/" + survivalData.MaxWave);
        // NextWave is named by string here and in OnAIDestroy, so it must keep that name.
        Invoke("NextWave", BattlefieldMsgNotifier.FirstWaveWaitTime + BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime);

        FightTimeMgr.Inst.Timing();
        MonoSingleton<BattlefieldMsgNotifier>.inst.RepeatUpdateDisplayTime();
        CreatePlayer();
    }

    private void CreatePlayer()
    {
        Vector3 pos = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerPoint(gameMode, terrain);
        PlayerInfo playerInfo = new PlayerInfo(Singleton<PlaneRecordMgr>.inst.CurrentPlane, pos, Quaternion.identity);
        GameObjectCreator.CreatePlayerPlane(ref playerInfo, true);
        playerPlaneAction = MonoSingleton<GameInfo>.inst.Player.GetComponent<PlayerPlaneAction>();
    }

    private void NextWave()
    {
        // A NextWave still pending after the fight ends does nothing.
        if (!isFighting) { return; }
        
        currentWave++;
        MonoSingleton<BattlefieldMsgNotifier>.inst.UpdateFightStatus(currentWave + "/" + survivalData.MaxWave);
        // Earlier waves show wave info and spawn 0.5 seconds later, while the final wave spawns at
        // once without wave info; a wave number beyond MaxWave spawns nothing.
        if (currentWave < survivalData.MaxWave)
        {
            MonoSingleton<BattlefieldMsgNotifier>.inst.ShowWaveInfo(currentWave, 0f);
            DelayCreateAI();
        }
        else if (currentWave == survivalData.MaxWave)
        {
            CreateAI();
        }
    }

    private void DelayCreateAI()
    {
        Invoke("CreateAI", 0.5f);
    }

    private void CreateAI()
    {
        AiWave aiWave = survivalData.waveList[currentWave - 1];
        // idxInWave runs across all unit entries, so entries with amounts 2 and 3 fill spawn
        // points 1 to 5 in order.
        int idxInWave = 0;
        for (int i = 0; i < aiWave.unitList.Count; i++)
        {
            AiWaveUnit unit = aiWave.unitList[i];
            for (int j = 0; j < unit.amount; j++)
            {
                UnitPos unitPos = new UnitPos();
                unitPos.specificType = SpecificType.Planes;
                unitPos.grade = unit.level;
                unitPos.camp = Camps.Red;
                unitPos.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, idxInWave + 1);
                unitPos.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - unitPos.position);
                GameObjectCreator.CreateUnit(unitPos);
                idxInWave++;
            }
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
        // Acts only once no mission target remains among the enemies.
        if (!battleMgr.IsMissionTargetExist(MonoSingleton<GameInfo>.inst.enemyUnitMangerList))
        {
            if (currentWave < survivalData.MaxWave)
            {
                MonoSingleton<BattlefieldMsgNotifier>.inst.ShowWaveCompeleteInfo(currentWave, BattlefieldMsgNotifier.XpTotalTime + BattlefieldMsgNotifier.WaveFixedWaitTime);
                // The delay equals the time passed to the completion info plus the info and
                // wave-start timings, so the next wave begins after the messages finish.
                Invoke("NextWave", BattlefieldMsgNotifier.XpTotalTime + BattlefieldMsgNotifier.WaveFixedWaitTime + BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime);
            }
            else
            {
                MissionCompleted();
            }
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
