/*
 * Runs a one-on-one duel between the player and a single configured AI robot plane, with each side
 * allowed a set number of spawns. XInt-backed properties hold both sides' spawn counts and scores,
 * and the scores are shown as "player:ai". Destruction messages drive the match: an AI loss scores
 * for the player and respawns the AI, and a player loss scores for the AI and respawns the player.
 * When either side has used all its spawns the mission ends, and a timeout decides by score.
 */
using UnityEngine;

public class MapCtl_Duel : MapModeBasicCtl
{
    private Map_DuelData duelData;

    /// <summary>
    /// Spawns allowed per side, counting the first spawn, which is why MissionStart sets it to
    /// revivalTimes + 1.
    /// </summary>
    private XInt __revivalLimit = new XInt();
    private int revivalLimit
    {
        get
        {
            return this.__revivalLimit.Value;
        }
        set
        {
            this.__revivalLimit.Value = value;
        }
    }

    /// <summary>
    /// Spawns used by the player so far. CreatePlayer raises it, including for the first spawn.
    /// </summary>
    private XInt __playerRevival = new XInt();
    private int playerRevival
    {
        get
        {
            return this.__playerRevival.Value;
        }
        set
        {
            this.__playerRevival.Value = value;
        }
    }

    /// <summary>
    /// Spawns used by the AI so far, raised by each CreateNPC call.
    /// </summary>
    private XInt __aiRevival = new XInt();
    private int aiRevival
    {
        get
        {
            return this.__aiRevival.Value;
        }
        set
        {
            this.__aiRevival.Value = value;
        }
    }

    private XInt __playerScore = new XInt();
    private int playerScore
    {
        get
        {
            return this.__playerScore.Value;
        }
        set
        {
            this.__playerScore.Value = value;
        }
    }

    private XInt __aiScore = new XInt();
    private int aiScore
    {
        get
        {
            return this.__aiScore.Value;
        }
        set
        {
            this.__aiScore.Value = value;
        }
    }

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
        this.duelData = DataMgrSingleton<Map_DuelDataMgr>.Inst.GetDuelData(this.missionID);
        base.basicLevelData = this.duelData;
    }

    protected override void MissionStart()
    {
        base.MissionStart();
        this.InitLevelData();

        this.revivalLimit = duelData.revivalTimes + 1;
        this.playerRevival = 0;
        this.aiRevival = 0;
        this.playerScore = 0;
        this.aiScore = 0;

        this.CreatePlayer();
        // The AI appears 3 seconds after the player and faces the player's position, which exists
        // by then. Invoke finds CreateNPC by name, so renaming it breaks the call.
        Invoke("CreateNPC", 3f);

        int missionTime = this.duelData.time;
        FightTimeMgr.Inst.Timing((float)missionTime);
        this.UIMsgAtStart();
    }

    private void UIMsgAtStart()
    {
        MonoSingleton<BattlefieldMsgNotifier>.inst.RepeatUpdateDisplayTime();
        // The score readout starts at 0:0, in the same player:ai order that RefreshFightStatus
        // uses.
        MonoSingleton<HUDPageLogic>.inst.InitFightStatus("Icon_Score", "0:0");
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

        ++playerRevival;
    }

    private void CreateNPC()
    {
        UnitPos unitPos = new UnitPos();

        unitPos.unitCode = duelData.aiID;
        unitPos.specificType = SpecificType.RobotPlanes;
        unitPos.grade = duelData.aiLev;
        unitPos.camp = Camps.Red;

        unitPos.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, 1);
        unitPos.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - unitPos.position);

        GameObjectCreator.CreateUnit(unitPos);
        ++aiRevival;
    }

    /// <summary>
    /// A tied score counts as a failure.
    /// </summary>
    protected override void Timeout()
    {
        if (playerScore > aiScore)
            MissionCompleted();
        else
            MissionFailed();
    }

    private void RefreshFightStatus()
    {
        MonoSingleton<BattlefieldMsgNotifier>.inst.UpdateFightStatus(playerScore + ":" + aiScore);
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

    /// <summary>
    /// Example with revivalTimes 2: the limit is 3, and the AI's first spawn makes aiRevival 1. Its
    /// first two losses trigger respawns (aiRevival 2, then 3), and its third loss completes the
    /// mission.
    /// </summary>
    private void OnAIDestroy()
    {
        ++playerScore;
        RefreshFightStatus();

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
        ++aiScore;
        RefreshFightStatus();

        // Same rule as for the AI: the player respawns after 3 seconds while the screen fades out
        // and back in over 2.5 seconds. A loss after all spawns are used fails the mission.
        if (playerRevival < revivalLimit)
        {
            Invoke("CreatePlayer", 3f);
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
