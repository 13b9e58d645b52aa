/*
 * Runs a one-on-one duel in which the player and a single configured enemy each get revivalTimes +
 * 1 lives. Every spawn of either side increments that side's counter. Each death respawns the side
 * 3 seconds later while lives remain, or otherwise ends the mission: a win when the enemy runs out
 * and a loss when the player does. On timeout the side with more lives left wins, and a tie counts
 * as a loss. Surrender also fails the mission.
 */
using UnityEngine;

public class CareerCtl_Duel : CareerCtl
{
    private Career_DuelData duelData;

    private XInt __revivalLimit = new XInt();
    private XInt __playerRevival = new XInt();
    private XInt __aiRevival = new XInt();

    /// <summary>
    /// revivalLimit is the total number of spawns each side may have; playerRevival and aiRevival
    /// count spawns already used, including the first one.
    /// </summary>
    private int revivalLimit { get { return __revivalLimit.Value; } set { __revivalLimit.Value = value; } }
    private int playerRevival { get { return __playerRevival.Value; } set { __playerRevival.Value = value; } }
    private int aiRevival { get { return __aiRevival.Value; } set { __aiRevival.Value = value; } }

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

        duelData = DataMgrSingleton<Career_DuelDataMgr>.Inst.GetDuelData(missionID);
        // The first spawn counts as a revival, so revivalTimes 2 gives a limit of 3 spawns per
        // side.
        revivalLimit = duelData.revivalTimes + 1;
        playerRevival = 0;
        aiRevival = 0;
        CreatePlayer();
        // The enemy appears 3 seconds after the player; CreateNPC and CreatePlayer are named by
        // string in Invoke, so they must keep these names.
        Invoke("CreateNPC", 3);
        FightTimeMgr.Inst.Timing(duelData.time);
        MonoSingleton<BattlefieldMsgNotifier>.inst.RepeatUpdateDisplayTime();
        MonoSingleton<BattlefieldMsgNotifier>.inst.UpdateFightStatus(fightStatus.kills + string.Empty);
    }

    private void CreatePlayer()
    {
        Vector3 pos = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerPoint(gameMode, terrain);
        PlayerInfo playerInfo = new PlayerInfo(Singleton<PlaneRecordMgr>.inst.CurrentPlane, pos, Quaternion.identity);
        GameObjectCreator.CreatePlayerPlane(ref playerInfo, true);
        playerPlaneAction = MonoSingleton<GameInfo>.inst.Player.GetComponent<PlayerPlaneAction>();
        // Counted here so that every respawn through OnPlayerDestroy uses up one life.
        playerRevival++;
    }

    private void CreateNPC()
    {
        UnitPos unitPos = new UnitPos();
        string unitCode = duelData.aiID;
        unitPos.unitCode = unitCode;
        unitPos.specificType = SpecificType.RobotPlanes;
        unitPos.grade = duelData.aiLev;
        unitPos.camp = Camps.Red;
        unitPos.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, 1);
        unitPos.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - unitPos.position);
        GameObjectCreator.CreateUnit(unitPos);
        aiRevival++;
    }

    private void Timeout()
    {
        // Example: limit 3, player spawned twice (1 left), enemy spawned 3 times (0 left) gives a
        // win; equal remaining lives fall to MissionFailed.
        int playerLeft = revivalLimit - playerRevival;
        int aiLeft = revivalLimit - aiRevival;
        if (playerLeft > aiLeft)
        {
            MissionCompleted();
        }
        else
        {
            MissionFailed();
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
        // do nothing
    }

    private void OnAIDestroy()
    {
        MonoSingleton<BattlefieldMsgNotifier>.inst.UpdateFightStatus(fightStatus.kills + string.Empty);

        // aiRevival has already counted the dead enemy's spawn, so with limit 3 the third enemy
        // kill completes the mission.
        if (aiRevival < revivalLimit)
        {
            Invoke("CreateNPC", 3f);
        }
        else
        {
            MissionCompleted();
        }
    }

    private void OnPlayerDestroy()
    {
        if (playerRevival < revivalLimit)
        {
            Invoke("CreatePlayer", 3f);
            // The fade runs alongside the 3-second respawn delay.
            MonoSingleton<FadeControl>.inst.FadeoutThenFadein(2.5f);
        }
        else
        {
            MissionFailed();
        }
    }

    private void OnSurrender()
    {
        MissionFailed();
    }
}
