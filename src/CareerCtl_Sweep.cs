/*
 * Runs a sweep mission whose goal is destroying killTgtAmt balloon bombs. After the intro delay it
 * spawns aiPlaneAmt1 planes and tgtAmt1 balloons. Every unit reported through "AIDestroyByMission"
 * schedules a random replacement 3 seconds later, unless the kill completes the mission. Each
 * replacement is a balloon or a plane, chosen by tgtProb. Player death or surrender fails the
 * mission, and there is no timeout check.
 */
using UnityEngine;

public class CareerCtl_Sweep : CareerCtl
{
    private Career_SweepData sweepData;

    private XInt __targetCnt = new XInt();
    private XInt __currentKillCnt = new XInt();
    
    private int targetCnt { get { return __targetCnt.Value; } set { __targetCnt.Value = value; } }
    private int currentKillCnt { get { return __currentKillCnt.Value; } set { __currentKillCnt.Value = value; } }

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

        // The mission id comes from BeforeGameInfo.MissionIndex instead of the inherited missionID
        // used by the other career controllers.
        int missionId = MonoSingleton<BeforeGameInfo>.inst.MissionIndex;
        sweepData = DataMgrSingleton<Career_SweepDataMgr>.Inst.GetSweepData(missionId);
        Invoke("FirstWave", BattlefieldMsgNotifier.FirstWaveWaitTime + BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime);

        FightTimeMgr.Inst.Timing();

        CreatePlayer();

        targetCnt = sweepData.killTgtAmt;
        currentKillCnt = 0;

        MonoSingleton<BattlefieldMsgNotifier>.inst.RepeatUpdateDisplayTime();
        MonoSingleton<BattlefieldMsgNotifier>.inst.UpdateFightStatus(currentKillCnt + "/" + targetCnt);
    }

    private void CreatePlayer()
    {
        Vector3 pos = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerPoint(gameMode, terrain);
        PlayerInfo playerInfo = new PlayerInfo(Singleton<PlaneRecordMgr>.inst.CurrentPlane, pos, Quaternion.identity);
        GameObjectCreator.CreatePlayerPlane(ref playerInfo, true);
        playerPlaneAction = MonoSingleton<GameInfo>.inst.Player.GetComponent<PlayerPlaneAction>();
    }

    private void FirstWave()
    {
        for (int i = 0; i < sweepData.aiPlaneAmt1; i++)
        {
            CreateAiPlane();
        }
        for (int i = 0; i < sweepData.tgtAmt1; i++)
        {
            CreateBalloonAtRandomPosition();
        }
    }

    private void CreateAiPlane()
    {
        UnitPos unitPos = new UnitPos();
        unitPos.specificType = SpecificType.Planes;
        unitPos.grade = sweepData.aiPlaneLev;
        unitPos.camp = Camps.Red;
        // Every plane uses spawn point 1, including replacements.
        unitPos.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, 1);
        unitPos.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - unitPos.position);
        GameObjectCreator.CreateUnit(unitPos);
    }

    private void CreateBalloonAtRandomPosition()
    {
        UnitPos unitPos = new UnitPos();
        unitPos.specificType = SpecificType.BalloonBomb;
        unitPos.grade = sweepData.tgtLev;
        unitPos.camp = Camps.Red;
        // The integer overload of Random.Range excludes its maximum, so x and z are whole numbers
        // from 0 to 2999 at a fixed height of 2000.
        unitPos.position = new Vector3(UnityEngine.Random.Range(0, 3000), 2000, UnityEngine.Random.Range(0, 3000));
        unitPos.rotation = Quaternion.identity;

        GameObjectCreator.CreateUnit(unitPos);
    }

    private void CreateAfterAIDestroy()
    {
        float rand = UnityEngine.Random.Range(0f, 1f);
        // With tgtProb 0.3, a roll of 0.25 gives a balloon and 0.7 gives a plane; tgtProb 0 or
        // below always gives a plane.
        if (rand < sweepData.tgtProb)
        {
            CreateBalloonAtRandomPosition();
        }
        else
        {
            CreateAiPlane();
        }
        MonoSingleton<TextManager>.inst.ShowNewEnemyComing();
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
        // Only balloon kills count toward targetCnt; destroyed planes still trigger a replacement
        // below.
        if (specificType == SpecificType.BalloonBomb)
        {
            currentKillCnt++;
            MonoSingleton<BattlefieldMsgNotifier>.inst.UpdateFightStatus(currentKillCnt + "/" + targetCnt);
            if (currentKillCnt >= targetCnt)
            {
                MissionCompleted();
                return;
            }
        }

        // Named by string, so CreateAfterAIDestroy must keep its name.
        Invoke("CreateAfterAIDestroy", 3f);
    }

    private void OnAIDestroy()
    {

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
