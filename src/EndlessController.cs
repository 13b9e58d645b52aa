/*
 * Runs an endless survival mission: it spawns the player and plays the waves configured in
 * EndlessWaveDataMgr in order, until a wave past the configured maximum completes the mission.
 * Whenever an AI is destroyed and no mission targets remain, the cleared wave is recorded in
 * fightStatus.MaxWave, its rewards are granted, and NextWave is scheduled by Invoke. Player death,
 * surrender and timeout end the fight as a failure. FinishFight grants a final reward, looked up
 * by the highest cleared wave, for both outcomes, and its isFighting guard turns later calls into
 * no-ops.
 */
using UnityEngine;
using System.Collections.Generic;
using MyDebug;

public class EndlessController : BaseMissionController
{
    /// <summary>
    /// Backing store for currentWave; NextWave increments it, and the wave-clear check treats
    /// values above 0 as a finished wave that earns rewards.
    /// </summary>
    XInt __currentWave = new XInt();
    int currentWave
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
    /// <summary>
    /// Data for the wave in progress. NextWave sets it, and CreateAI, ShowBossDialog and the wave
    /// reward read it.
    /// </summary>
    EndlessWaveData curWaveData;

    /// <summary>
    /// Chooses between one countdown per wave and a single run-wide timer; UIMsgAtStart sets it to
    /// false.
    /// </summary>
    bool timingEveryWave = false;


    void Start()
	{
        AddListener();
        MissionStart();
    }

    void OnDestroy()
    {
        RemoveListener();
    }

    /// <summary>
    /// This component stays enabled after FinishFight, so Timeout can be called again each frame;
    /// FinishFight's isFighting guard turns those calls into no-ops.
    /// </summary>
    void Update()
    {
        if (!FightTimeMgr.Inst.IsTimeOut())
        {
            return;
        }

        Timeout();
    }

    void Timeout()
    {
        FinishFight(false);
    }

    protected override void MissionStart()
    {
        base.MissionStart();

        CreatePlayer();
        // NextWave is invoked by name after the intro delays, so renaming it breaks the schedule
        // without a compile error.
        Invoke("NextWave", BattlefieldMsgNotifier.FirstWaveWaitTime + BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime);

        UIMsgAtStart();
    }

    void UIMsgAtStart()
    {
        MonoSingleton<HUDPageLogic>.inst.InitFightStatus("Icon_Wave", "1");
        MonoSingleton<HUDPageLogic>.inst.UpdateFightStatus("1");

        string name = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("DrGhost");
        string description = LocalizeUtils.GetGameModeInfo(gameMode);
        MonoSingleton<BattlefieldMsgNotifier>.inst.DelayShowGameMode(name, description);

        timingEveryWave = false;
        // With the flag false, the else branch runs: the HUD clock shows 0 and Timing() is called
        // without a length, and Update polls its IsTimeOut.
        if (timingEveryWave)
        {
            EndlessWaveData waveData = DataMgrSingleton<EndlessWaveDataMgr>.Inst.GetWaveData(1);
            MonoSingleton<HUDPageLogic>.inst.UpdateTime(waveData.time);
        }
        else
        {
            MonoSingleton<HUDPageLogic>.inst.UpdateTime(0);
            FightTimeMgr.Inst.Timing();
            MonoSingleton<BattlefieldMsgNotifier>.inst.RepeatUpdateDisplayTime();
        }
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
    /// Example: with MaxWave 10, the eleventh call ends the fight as completed. Waves with bossID
    /// above 0 get the boss announcement instead of plain wave info, and every wave spawns 0.5 s
    /// later.
    /// </summary>
    void NextWave()
    {
        if (!isFighting)
        {
            return;
        }

        currentWave++;

        if (currentWave <= DataMgrSingleton<EndlessWaveDataMgr>.Inst.MaxWave)
        {
            MonoSingleton<HUDPageLogic>.inst.UpdateFightStatus(currentWave + string.Empty);
            curWaveData = DataMgrSingleton<EndlessWaveDataMgr>.Inst.GetWaveData(currentWave);
            if (curWaveData.bossID > 0)
            {
                string name = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("DrGhost");
                string description = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("BossComing", name);
                string wave = string.Format("{0} {1}", MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Wave"), currentWave);
                MonoSingleton<BattlefieldMsgNotifier>.inst.ShowGameInfoUseGameModeRes(wave, description);
            }
            else
            {
                MonoSingleton<BattlefieldMsgNotifier>.inst.ShowWaveInfo(currentWave);
            }
            DelayCreateAI();
            
            // Per-wave timing: the first wave starts a fresh countdown, and later waves resume the
            // timer stopped at the last wave clear and restart it with this wave's time.
            if (timingEveryWave)
            {
                if (currentWave == 1)
                {
                    FightTimeMgr.Inst.Timing(curWaveData.time);
                    MonoSingleton<BattlefieldMsgNotifier>.inst.RepeatUpdateDisplayTime();
                }
                else
                {
                    FightTimeMgr.Inst.ResumeTiming();
                    FightTimeMgr.Inst.ReTiming(curWaveData.time);
                }
            }
        }
        else
        {
            FinishFight(true);
        }


    }

    void DelayCreateAI()
    {
        Invoke("CreateAI", 0.5f);
    }

    void CreateAI()
    {
        // birthPointIndex counts every regular plane across entries, so spawn points are 1-based
        // and consecutive: amounts 3 and 2 use points 1 to 5.
        int birthPointIndex = 0;
        AiWave wave = curWaveData.wave;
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

        // A bossID above 0 adds a boss at point 1, facing the player on a levelled line, with its
        // dialog one second later.
        if (curWaveData.bossID > 0)
        {
            int aiGrade = curWaveData.bossID;
            UnitPos aiPos = new UnitPos();
            aiPos.specificType = SpecificType.BossPlanes;
            aiPos.grade = aiGrade;
            aiPos.camp = Camps.Red;
            aiPos.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, 1);
            Vector3 lookPos = MonoSingleton<GameInfo>.inst.PlayerPosition; lookPos.y = aiPos.position.y;
            aiPos.rotation = Quaternion.LookRotation(lookPos - aiPos.position);
            GameObjectCreator.CreateUnit(aiPos);
            Invoke("ShowBossDialog", 1.0f);
        }

        // With no regular planes spawned, the wave-clear check runs here directly; it advances
        // only if IsMissionTargetExist reports no targets.
        if (birthPointIndex == 0)
        {
            MyDebug.Debug.LogWarning("endless " + curWaveData.waveIndex + "  did not config NPC!");
            WaveCompleteOrMissionFinish();
        }
    }

    void ShowBossDialog()
    {
        // The dialog is chosen by the wave's waveIndex; an empty list shows nothing.
        List<DialogText> dialogList = DataMgrSingleton<StoryDramaMgr>.Inst.GetTalkEndlessModeDrama(curWaveData.waveIndex);
        if(dialogList.Count <= 0)
        {
            return;
        }

        PageData pageData = PageData.Hash(
            "dialogText", dialogList,
            "leftFigure", FigureTextureEnum.InfiniteSmall,
            "autoContinue", true,
            "allowSkip", true,
            "activeCollider", false,
            "alpha", 0f);

        StoryDialog.ShowDialogSmall(pageData);
    }

    /// <summary>
    /// Shared by OnAIDestroy and CreateAI. Only when no targets remain and the fight is on does it
    /// record the wave, grant its reward (skipped at wave 0), stop a per-wave timer and schedule
    /// NextWave after the wave-complete info and start delays.
    /// </summary>
    void WaveCompleteOrMissionFinish()
    {
        if (!battleMgr.IsMissionTargetExist(MonoSingleton<GameInfo>.inst.enemyUnitMangerList))
        {
            if (!isFighting) return;

            // Written before the next wave starts, so a fight that ends during the delay still
            // counts this wave in the final reward.
            fightStatus.MaxWave = currentWave;
            if (currentWave > 0)
            {
                AddWaveCompleteReward();
                if (timingEveryWave)
                    FightTimeMgr.Inst.StopTiming();
            }
            MonoSingleton<BattlefieldMsgNotifier>.inst.ShowWaveCompeleteInfo(currentWave, BattlefieldMsgNotifier.XpTotalTime + BattlefieldMsgNotifier.WaveFixedWaitTime);
            Invoke("NextWave", BattlefieldMsgNotifier.XpTotalTime + BattlefieldMsgNotifier.WaveFixedWaitTime + BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime);
        }
    }

    /// <summary>
    /// curWaveData still holds the cleared wave here, because NextWave has not run yet.
    /// </summary>
    void AddWaveCompleteReward()
    {
        for (int i = 0; i < curWaveData.reward.Count; i++)
        {
            MonoSingleton<FightStatusDataMgr>.inst.AddRewardRes(curWaveData.reward[i].CostType, curWaveData.reward[i].CostValue);
        }
    }

    /// <summary>
    /// Both lookups use the highest cleared wave: clearing wave 7 and then dying gives the reward
    /// parts and the terrain resource amount for wave 7.
    /// </summary>
    void AddFinishReward()
    {
        List<Cost> list = DataMgrSingleton<EndlessWaveDataMgr>.Inst.GetRewardParts(fightStatus.MaxWave);
        for (int i = 0; i < list.Count; i++)
        {
            MonoSingleton<FightStatusDataMgr>.inst.AddRewardRes(list[i].CostType, list[i].CostValue);
        }

        CostType relativeRewardType = DataMgrSingleton<EtcRewardDataMgr>.Inst.GetTerrainRelativeRewardType(MonoSingleton<BeforeGameInfo>.inst.TerrainName);
        int fragmentAmount = DataMgrSingleton<EndlessWaveDataMgr>.Inst.GetRewardModulesAmount(fightStatus.MaxWave);
        MonoSingleton<FightStatusDataMgr>.inst.AddRewardRes(relativeRewardType, fragmentAmount);

    }

    /// <summary>
    /// Both outcomes get AddFinishReward here, unlike DareController, which rewards only a win. The
    /// isFighting check comes first, so timeout, death and surrender cannot post a second result;
    /// CancelInvoke drops any scheduled NextWave, CreateAI or boss dialog.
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

        AddFinishReward();

        if (isCompleted)
        {
            battleMgr.MissionComplete();
        }
        else
        {
            battleMgr.GameFailed();
        }
        battleMgr.PostGameResult();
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
    /// <summary>
    /// Gold only comes from AI planes whose grade has attributes with positive Gold; a null manager
    /// or an ended fight adds nothing.
    /// </summary>
    protected void RewardAfterAiDestroy(UnitManager unitManager)
    {
        if(unitManager == null)
        {
            return;
        }

        if (!isFighting)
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
    /// Every AI destruction re-runs the wave-clear check, which does nothing while targets remain.
    /// </summary>
    void OnAIDestroy()
    {
        WaveCompleteOrMissionFinish();
    }

    void OnPlayerDestroy()
    {
        FinishFight(false);
    }

    void OnSurrender()
    {
        FinishFight(false);
    }
}
