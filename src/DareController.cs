/*
 * Runs a timed challenge mission: it spawns the player, starts a countdown from the level data,
 * and releases numbered enemy waves until the last one, which adds a boss. Progress is driven by
 * Invoke timers and the AIDestroy message: when no mission targets remain, the next wave is
 * scheduled or, after the final wave, the mission completes. Player death, surrender or the timer
 * running out fail the mission. Both results go through FinishFight, whose isFighting guard turns
 * later calls into no-ops.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class DareController : BaseMissionController
{
    private DareModeLevelData levelData;

    /// <summary>
    /// Backing store for currentWave. CreateAI reads waveList[currentWave - 1], so wave N uses list
    /// entry N-1.
    /// </summary>
    XInt __currentWave = new XInt();
    public int currentWave
    {
        get
        {
            return __currentWave.Value;
        }
        set
        {
            __currentWave.Value = value;
        }
    }

    void Start()
    {
        AddListener();
        MissionStart();
    }

    /// <summary>
    /// Polls the timer every frame and fails the mission on timeout; FinishFight disables this
    /// component, so polling stops after the first result.
    /// </summary>
    void Update()
    {
        if (!FightTimeMgr.Inst.IsTimeOut())
        {
            return;
        }

        MissionFailed();
    }

    void OnDestroy()
    {
        RemoveListener();
    }

    /// <summary>
    /// 任务开始
    /// </summary>
    protected override void MissionStart()
    {
        base.MissionStart();

        // Level data must be loaded first, because the timer and HUD calls below read its time and
        // MaxWave.
        levelData = DataMgrSingleton<DareModeDataMgr>.Inst.GetLevelData(missionID);
        // Invoke calls by method name, so renaming NextWave breaks scheduling without a compile
        // error; the delay covers the intro messages.
        Invoke("NextWave", BattlefieldMsgNotifier.FirstWaveWaitTime + BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime);

        CreatePlayer();

        int time = levelData.time;
        FightTimeMgr.Inst.Timing(time);

        UIMsgAtStart();
    }

    void UIMsgAtStart()
    {
        MonoSingleton<BattlefieldMsgNotifier>.inst.RepeatUpdateDisplayTime();

        // Shows wave 1 of the total before the first wave starts, e.g. "1/5" when MaxWave is 5.
        MonoSingleton<HUDPageLogic>.inst.InitFightStatus("Icon_Wave", 1 + "/" + levelData.MaxWave);
        string name = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("LcSato");
        string description = LocalizeUtils.GetGameModeInfo(gameMode, name);
        MonoSingleton<BattlefieldMsgNotifier>.inst.DelayShowGameMode(name, description);
    }

    void CreatePlayer()
    {
        Vector3 birthPosition = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerPoint(gameMode, terrain);
        Quaternion birthRotation = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerRotation(gameMode, terrain);
        PlayerInfo playerInfo = new PlayerInfo(Singleton<PlaneRecordMgr>.inst.CurrentPlane, birthPosition, birthRotation);
        GameObjectCreator.CreatePlayerPlane(ref playerInfo);
        playerPlaneAction = MonoSingleton<GameInfo>.inst.Player.GetComponent<PlayerPlaneAction>();
    }

    /// <summary>
    /// The final wave (currentWave == MaxWave) gets a boss announcement and spawns at once; earlier
    /// waves show plain wave info and spawn 0.5 s later. For example, with MaxWave 3, calls 1 and 2
    /// take the delayed path and call 3 the boss path. The isFighting check stops a pending Invoke
    /// from starting a wave after the result.
    /// </summary>
    void NextWave()
    {
        if (!isFighting)
        {
            return;
        }

        currentWave++;
        MonoSingleton<HUDPageLogic>.inst.UpdateFightStatus(currentWave + "/" + levelData.MaxWave);
        if (currentWave == levelData.MaxWave)
        {
            string name = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("LcSato");
            string description = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("BossComing", name);
            string wave = string.Format("{0} {1}", MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Wave"), currentWave);
            MonoSingleton<BattlefieldMsgNotifier>.inst.ShowGameInfoUseGameModeRes(wave, description);
            CreateAI();
        }
        else if (currentWave < levelData.MaxWave)
        {
            MonoSingleton<BattlefieldMsgNotifier>.inst.ShowWaveInfo(currentWave);
            DelayCreateAI();
        }
    }

    void DelayCreateAI()
    {
        Invoke("CreateAI", 0.5f);
    }

    void CreateAI()
    {
        // birthPointIndex counts every plane across all entries, so spawn points are 1-based and
        // consecutive: amounts 2 and 1 use points 1, 2 and 3.
        AiWave wave = levelData.waveList[currentWave - 1];
        int birthPointIndex = 0;
        for (int i = 0; i < wave.unitList.Count; i++)
        {
            AiWaveUnit aiUnit = wave.unitList[i];
            for (int j = 0; j < aiUnit.amount; j++)
            {
                UnitPos aiPos = new UnitPos();
                aiPos.specificType = SpecificType.Planes;
                aiPos.grade = aiUnit.level;
                aiPos.camp = Camps.Red;
                aiPos.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, birthPointIndex + 1);
                aiPos.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - aiPos.position);
                GameObjectCreator.CreateUnit(aiPos);
                birthPointIndex++;
            }
        }

        // On the last wave, a boss graded by bossID is added at point 1. Its look target is
        // levelled to the boss's height, so it faces the player horizontally, unlike regular
        // planes.
        if (currentWave == levelData.MaxWave)
        {
            int aiGrade = levelData.bossID;
            UnitPos aiPos = new UnitPos();
            aiPos.specificType = SpecificType.BossPlanes;
            aiPos.grade = aiGrade;
            aiPos.camp = Camps.Red;
            aiPos.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, 1);
            Vector3 lookPos = MonoSingleton<GameInfo>.inst.PlayerPosition; lookPos.y = aiPos.position.y;
            aiPos.rotation = Quaternion.LookRotation(lookPos - aiPos.position);
            GameObjectCreator.CreateUnit(aiPos);
            // Dialog follows one second after the boss appears; CancelInvoke in FinishFight drops
            // it if the fight ends first.
            Invoke("ShowBossDialog", 1.0f);
        }
    }

    void ShowBossDialog()
    {
        List<DialogText> dialogList = DataMgrSingleton<StoryDramaMgr>.Inst.GetTalkDareModeDrama(missionID);
        if(dialogList.Count <= 0)
        {
            return;
        }

        PageData pageData = PageData.Hash(
            "dialogText", dialogList,
            "leftFigure", FigureTextureEnum.ChallengeSmall,
            "autoContinue", true,
            "allowSkip", true,
            "activeCollider", false,
            "alpha", 0f);
        StoryDialog.ShowDialogSmall(pageData);
    }
    /// <summary>
    /// Gold only comes from AI planes whose grade has attributes with positive Gold; a null manager
    /// or an ended fight adds nothing.
    /// </summary>
    void RewardAfterAiDestroy(UnitManager unitManager)
    {
        if (unitManager == null)
        {
            return;
        }

        if(!isFighting)
        {
            return;
        }

        int aiGrade = unitManager.unitAction.GetGrade();

        int gold = 0;
        if (unitManager.unitAction.unitType == UnitType.AIPlane)
        {
            AIPlaneAttr aiPlaneAttr = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetAttr(aiGrade);
            if (aiPlaneAttr != null)
            {
                gold = aiPlaneAttr.Gold;
            }
        }
        if (gold > 0)
        {
           MonoSingleton<FightStatusDataMgr>.inst.AddRewardGold(gold);
        }
    }

    /// <summary>
    /// Runs only on completion. It adds the level's fixed rewards, then a diamond amount from
    /// GetRndRD, then the mission's reward parts.
    /// </summary>
    void AddFinishReward() 
    {
        for (int i = 0; i < levelData.reward.Count; i++) 
        {
            MonoSingleton<FightStatusDataMgr>.inst.AddRewardRes(levelData.reward[i].CostType, levelData.reward[i].CostValue);
        }
        MonoSingleton<FightStatusDataMgr>.inst.AddRewardRes(CostType.diamond, levelData.GetRndRD());

        List<Cost> list = DataMgrSingleton<DareModeDataMgr>.Inst.GetRewardParts(missionID);
        for (int i = 0; i < list.Count; i++)
        {
            MonoSingleton<FightStatusDataMgr>.inst.AddRewardRes(list[i].CostType, list[i].CostValue);
        }
    }


    void MissionCompleted()
    {
        FinishFight(true);
    }

    void MissionFailed()
    {
        FinishFight(false);
    }

    /// <summary>
    /// Clearing isFighting first makes repeated calls return early, e.g. a timeout after surrender.
    /// CancelInvoke and StopAllCoroutines stop pending waves and dialogs.
    /// </summary>
    void FinishFight(bool isCompleted)
    {
        if (!isFighting)
        {
            return;
        }

        isFighting = false;
        CancelInvoke();
        StopAllCoroutines();
        if (isCompleted)
        {
            AddFinishReward();
            battleMgr.MissionComplete();
        }
        else
        {
            battleMgr.GameFailed();
        }
        battleMgr.PostGameResult();
        this.enabled = false;
    }

    void AddListener()
    {
        Messenger.AddListener("AIDestroy", OnAIDestroy);
        Messenger<UnitManager>.AddListener("AIDestroyByMission", OnAIDestroyByMission);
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
    {
        RewardAfterAiDestroy(unitManager);
    }

    void OnAIDestroy()
    {
        // Acts only once no mission targets remain among enemy units. Before the last wave, it
        // schedules NextWave after the wave-complete info plus the start delays; after the last
        // wave, it completes the mission.
        if (!battleMgr.IsMissionTargetExist(MonoSingleton<GameInfo>.inst.enemyUnitMangerList))
        {
            if (currentWave < levelData.MaxWave)
            {
                MonoSingleton<BattlefieldMsgNotifier>.inst.ShowWaveCompeleteInfo(currentWave, BattlefieldMsgNotifier.XpTotalTime + BattlefieldMsgNotifier.WaveFixedWaitTime);
                Invoke("NextWave", BattlefieldMsgNotifier.XpTotalTime + BattlefieldMsgNotifier.WaveFixedWaitTime + BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime);
            }
            else
            {
                MissionCompleted();
            }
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
}
