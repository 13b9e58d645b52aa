/*
 * Runs a career boss mission made of numbered waves from Career_BossData, where the final wave
 * also brings in the boss. MissionStart schedules the first NextWave after the intro delay,
 * creates the player and starts the time limit. NextWave moves currentWave forward and spawns that
 * wave's units. When an AIDestroy leaves no mission targets, either another NextWave is scheduled
 * or, after the final wave, the mission completes. Timeout, player death or surrender fails the
 * mission.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 生涯 Boss战
/// </summary>
public class CareerCtl_Boss : CareerCtl
{
    #region 生涯Boss数据字段
    Career_BossData bossData;
    private XInt __currentWave = new XInt();
    /// <summary>
    /// Starts at 0, so the first NextWave makes it 1. CreateAI reads waveList at currentWave - 1.
    /// </summary>
    public int currentWave { get { return __currentWave.Value; } set { __currentWave.Value = value; } }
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
        
        // missionID is also used as the boss data id.
        int bossId = missionID;
        bossData = DataMgrSingleton<Career_BossDataMgr>.Inst.GetBossData(bossId);

        // The HUD shows wave 1 before the first wave actually begins.
        MonoSingleton<BattlefieldMsgNotifier>.inst.UpdateFightStatus(1 + "/" + bossData.MaxWave);

        Invoke("NextWave", BattlefieldMsgNotifier.FirstWaveWaitTime + BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime);
        CreatePlayer();

        // The first evalParam entry is the time limit.
        int timeOut = bossData.evalParam[0];
        FightTimeMgr.Inst.Timing(timeOut);
        MonoSingleton<BattlefieldMsgNotifier>.inst.RepeatUpdateDisplayTime();
    }

    void CreatePlayer()
    {
        // playerPlaneAction
        Vector3 pPoint = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerPoint(gameMode, terrain);
        PlayerInfo planeInfo = new PlayerInfo(Singleton<PlaneRecordMgr>.inst.CurrentPlane, pPoint, Quaternion.identity);

        GameObjectCreator.CreatePlayerPlane(ref planeInfo, true);
        playerPlaneAction = MonoSingleton<GameInfo>.inst.Player.GetComponent<PlayerPlaneAction>();
    }

    void NextWave()
    {
        if (!isFighting)
        {
            return;
        }
            
        currentWave++;
        MonoSingleton<HUDPageLogic>.inst.UpdateFightStatus(currentWave + "/" + bossData.MaxWave);
        
        // Earlier waves spawn after a 0.5-second delay, and the final wave spawns at once. A wave
        // number past MaxWave spawns nothing.
        if (currentWave < bossData.MaxWave)
        {
            MonoSingleton<BattlefieldMsgNotifier>.inst.ShowWaveInfo(currentWave);
            DelayCreateAI();
        }
        else if (currentWave == bossData.MaxWave)
        {
            MonoSingleton<BattlefieldMsgNotifier>.inst.ShowWaveInfo(currentWave); 
            CreateAI();
        }
    }

    void DelayCreateAI()
    {
        Invoke("CreateAI", 0.5f);
    }

    void CreateAI()
    {
        // waveList needs an entry for every wave from 1 to MaxWave.
        AiWave aiWave = bossData.waveList[currentWave - 1];

        int idxInWave = 0;
        for (int i = 0; i < aiWave.unitList.Count; ++i)
        {
            AiWaveUnit unit = aiWave.unitList[i];
            for (int k = 0; k < unit.amount; ++k)
            {
                UnitPos unitData = new UnitPos();
                unitData.specificType = SpecificType.Planes;
                unitData.grade = unit.level;
                unitData.camp = Camps.Red;
                // Birth points are numbered across the whole wave. For example, two unit entries
                // with amounts 2 and 3 use points 1 to 5.
                unitData.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, idxInWave + 1);
                unitData.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - unitData.position);

                GameObjectCreator.CreateUnit(unitData);

                idxInWave++;
            }
        }

        if (currentWave == bossData.MaxWave)
        {
            int bossId = bossData.bossID;

            UnitPos unitData = new UnitPos();
            unitData.specificType = SpecificType.BossPlanes;
            // For the boss, grade carries the boss id.
            unitData.grade = bossId;
            unitData.camp = Camps.Red;
            // The boss shares birth point 1 with the wave's first unit.
            unitData.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, 1);

            Vector3 tmpP = MonoSingleton<GameInfo>.inst.PlayerPosition;
            // The player position is flattened to the boss's height so the boss only turns left or
            // right, with no pitch.
            tmpP.y = unitData.position.y;
            unitData.rotation = Quaternion.LookRotation(tmpP - unitData.position);

            GameObjectCreator.CreateUnit(unitData);
            Invoke("ShowBossDialog", 3.0f);
        }
    }

    void ShowBossDialog()
    {
        // Four scripted lines that alternate between the AI side and the player side.
        List<DialogText> bossTalkTexts = new List<DialogText>()
        {
            new DialogText("傻逼坨子你终于来了", (int)DialogText.TalkingSide.AI),
            new DialogText("今天我很忙,我们速战速决", (int)DialogText.TalkingSide.Me),
            new DialogText("那就试试看", (int)DialogText.TalkingSide.AI),
            new DialogText("长官,干掉这个嚣张的家伙!", (int)DialogText.TalkingSide.Me),
        };

        // The dialog blocks input, continues by itself and cannot be skipped.
        PageData pd = PageData.Hash(
			"dialogText", bossTalkTexts,
			"block", true,
			"alpha", 0.0f,
			"autoContinue", true,
			"allowSkip", false,
            "activeCollider", false);
        TalkDialog.ShowDialog(pd);

    }


    void Timeout()
    {
        MissionFailed();
    }

    #region 监听方法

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
    }

    void OnAIDestroy()
    {
        // On every AI destruction, the enemy list is checked for remaining mission targets.
        if (!battleMgr.IsMissionTargetExist(MonoSingleton<GameInfo>.inst.enemyUnitMangerList))
        {
            // 进入下一波(小怪全灭之后会出现Boss，这时不应该还显示“第YY波，XX秒后出现”)
            if (currentWave < bossData.MaxWave)
            {
                MonoSingleton<BattlefieldMsgNotifier>.inst.ShowWaveCompeleteInfo(currentWave, BattlefieldMsgNotifier.XpTotalTime + BattlefieldMsgNotifier.WaveFixedWaitTime);
                // The next wave waits for the XP display, the fixed wait, the info display and the
                // start delay. The wave-complete banner covers the first two of these.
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

    #endregion
}
