/*
 * Runs survival mode: the player fights successive waves of enemy planes until every configured
 * wave is cleared or the player dies or surrenders. Start subscribes to battle messages and calls
 * MissionStart, which spawns the player and schedules the first NextWave after the intro delays.
 * Each NextWave loads that wave's data and spawns its planes half a second later. Every enemy
 * destruction checks whether targets remain; clearing a wave pays its rewards and schedules the
 * next NextWave. Waves are chained with Invoke by method name, and isFighting gates each step so a
 * finished battle stops advancing.
 */
using UnityEngine;
using MyDebug;

public class SurvivalController : BaseMissionController
{
    private SurvivalWaveData curWaveData;
    /// <summary>
    /// The wave counter is kept in an XInt and read through the currentWave property; it is 0
    /// before the first wave.
    /// </summary>
    private XInt __currentWave = new XInt();
    private int currentWave {
        get {
            return __currentWave.Value;
        }
        set {
            __currentWave.Value = value;
        }
    }
	void Start ()
    {
        AddListener();
        MissionStart();
	}
    private void OnDestroy()
    {
        // Removes the listeners added in Start so a destroyed controller gets no more messages.
        RemoveListener();
    }

    protected override void MissionStart()
    {
        base.MissionStart();
        CreatePlayer();
        // Invoke finds methods by name, so renaming NextWave or CreateAI breaks the scheduling
        // without any compile error.
        Invoke("NextWave", BattlefieldMsgNotifier.FirstWaveWaitTime + BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime);
        FightTimeMgr.Inst.Timing();  //-count time for cmd 802.
        MonoSingleton<BattlefieldMsgNotifier>.inst.RepeatUpdateDisplayTime();
    }

    private void CreatePlayer()
    {
        //　根据个人设置 获取玩家出生位置和当前选择的飞机
        Vector3 playerPos = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerPoint(gameMode, terrain);
        PlayerInfo info = new PlayerInfo(Singleton<PlaneRecordMgr>.inst.CurrentPlane, playerPos, Quaternion.identity);
        GameObjectCreator.CreatePlayerPlane(ref info, true);
        playerPlaneAction = MonoSingleton<GameInfo>.inst.Player.GetComponent<PlayerPlaneAction>();
    }

    void NextWave()
    {
        if (!isFighting) return;

        // The first call raises the counter from 0 to 1.
        ++currentWave;
        MyDebug.Debug.LogWarning("currenWave :" +currentWave + "  maxWave:" + DataMgrSingleton<SurvivalWaveDataMgr>.Inst.MaxWave);
        if (currentWave > 1)
        {
            int lastWaveID = currentWave - 1;
            if (lastWaveID > Singleton<BattleRecordMgr>.inst.MaxWave && curWaveData.Diamond > 0)
            {
            }
        }
        // MaxWave is the highest wave ID loaded, so with MaxWave 5 the sixth call ends the mission
        // as a completion.
        if (currentWave <= DataMgrSingleton<SurvivalWaveDataMgr>.Inst.MaxWave)
        {
            //是否有下一波
            MonoSingleton<HUDPageLogic>.inst.UpdateFightStatus(currentWave + string.Empty);
            //显示波次信息 波次 默认时间
            MonoSingleton<BattlefieldMsgNotifier>.inst.ShowWaveInfo(currentWave, 0);
            //预备波次
            curWaveData = DataMgrSingleton<SurvivalWaveDataMgr>.Inst.GetWaveData(currentWave);

            DelayCreateAI();
        }
        else
        {
            //生存模式结束
            battleMgr.MissionComplete();
            battleMgr.PostGameResult();
        }
    }

    private void DelayCreateAI()
    {
        // Waits half a second after the wave info appears before planes are spawned.
        Invoke("CreateAI", 0.5f);
    }

    private void CreateAI()
    {
        // A running count across all wave items, used as the 1-based AI birth point and to detect
        // an empty wave. Items (level 3, amount 2) and (level 5, amount 1) spawn at points 1, 2
        // and 3.
        int index = 0;

        for (int i = 0; i < curWaveData.WaveItemList.Count; i++)
        {
            var wItem = curWaveData.WaveItemList[i];
            for (int j = 0; j < wItem.Amount; j++)
            {
                UnitPos unitPos = new UnitPos();
                unitPos.specificType = SpecificType.Planes;
                unitPos.grade = wItem.Level;
                unitPos.camp = Camps.Red;
                unitPos.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, index + 1);
                // Each plane is turned to face the player's current position.
                unitPos.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - unitPos.position);
                GameObjectCreator.CreateUnit(unitPos);
                ++index;
            }
        }

        // A wave with no planes would never get a destroy message, so completion is checked at
        // once to move on.
        if (index == 0)
        {
            MyDebug.Debug.LogWarning("survival " + curWaveData.WaveID + "  did not config NPC!");
            WaveCompleteOrMissionFinish();
        }
    }

    void WaveCompleteOrMissionFinish()
    {
        // Runs on every AI destruction but acts only once no mission targets remain.
        if (!battleMgr.IsMissionTargetExist(MonoSingleton<GameInfo>.inst.enemyUnitMangerList))
        {

            // After a death or surrender, no rewards are paid and no further wave is scheduled.
            if (!isFighting) return;

            fightStatus.AddRewardExp(curWaveData.Exp);
            fightStatus.AddRewardGold(curWaveData.Gold);


            MonoSingleton<BattlefieldMsgNotifier>.inst.ShowWaveCompeleteInfo(currentWave, BattlefieldMsgNotifier.XpTotalTime + BattlefieldMsgNotifier.WaveFixedWaitTime);
            // Waits for the wave-complete display and the fixed gap, then the same info and start
            // delays used before the first wave.
            Invoke("NextWave", BattlefieldMsgNotifier.XpTotalTime + BattlefieldMsgNotifier.WaveFixedWaitTime + BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime);

            return;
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
        // Experience for each kill depends on the destroyed unit's grade; GetKillExp gives 0 for
        // unknown grades.
        int npcLevel = unitManager.unitAction.GetGrade();
        int exp = DataMgrSingleton<SurvivalWaveDataMgr>.Inst.GetKillExp(npcLevel);
        fightStatus.AddRewardExp(exp);
        //显示击败敌机的经验。
        MonoSingleton<TextManager>.inst.ShowRewardInfo("xp", exp);
    }

    private void OnAIDestroy()
    {
        WaveCompleteOrMissionFinish();
    }

    private void OnPlayerDestroy()
    {
        if (!isFighting) return;

        // Cleared first so that later messages find isFighting false and return; CancelInvoke
        // drops any pending NextWave or CreateAI.
        isFighting = false;
        CancelInvoke();
        StopAllCoroutines();
        battleMgr.GameFailed();
        battleMgr.PostGameResult();
    }

    void OnSurrender()
    {
        if (!isFighting) return;
        // Shuts down exactly as a player death does, reporting the battle as failed.
        isFighting = false;

        CancelInvoke();
        StopAllCoroutines();
        battleMgr.GameFailed();
        battleMgr.PostGameResult();
    }


}
