/*
 * Runs a sweep mission in which the player must destroy a set number of balloon bombs.
 * MissionStart loads the data, starts a coroutine that waits out the intro delay and then spawns
 * the first planes and balloons one per frame, creates the player, sets the kill target, starts
 * the timer and shows the UI. Each mission kill gives a reward, and balloon kills advance the
 * counter until the target completes the mission. Otherwise the destroyed unit's type is queued,
 * and a replacement is spawned 3 seconds later. The replacement type depends on the queue and on
 * the per-type caps. Player destruction or surrender fails the mission.
 */
using System.Collections;
using System.Collections.Generic;
using MyDebug;
using UnityEngine;

/// <summary>
/// 游荡模式专用控制器
/// </summary>
public class MapCtl_Sweep : MapModeBasicCtl
{
    /// <summary>
    /// 地图数据
    /// </summary>
    private Map_SweepData sweepData;
    /// <summary>
    /// 总目标数
    /// </summary>
    private int targetCnt
    {
        get
        {
            return __targetCnt.Value;
        }
        set
        {
            __targetCnt.Value = value;
        }
    }

    /// <summary>
    /// Holds the value behind targetCnt, which is read and written through its Value.
    /// </summary>
    XInt __targetCnt = new XInt();
    /// <summary>
    /// 当前击杀数
    /// </summary>
    private int currentKillCnt
    {
        get
        {
            return __currentKillCnt.Value;
        }
        set
        {
            __currentKillCnt.Value = value;
        }
    }

    /// <summary>
    /// Holds the value behind currentKillCnt. This counter rises only for balloon bomb kills.
    /// </summary>
    XInt __currentKillCnt = new XInt();

    /// <summary>
    /// 击毁的飞机
    /// </summary>
    Queue<SpecificType> destroyAiTypeQueue = new Queue<SpecificType>();

    void Start()
    {
        // Listeners are added before MissionStart so the handlers exist before any unit is
        // created.
        AddListener();
        MissionStart();
    }
    
    private void OnDestroy()
    {
        // Removes the handlers added in Start so that messages no longer reach a destroyed
        // controller.
        RemoveListener();
    }

    protected override void InitLevelData()
    {
        sweepData = DataMgrSingleton<Map_SweepDataMgr>.Inst.GetSweepData(missionID);
        // The same object is also kept in the base class field basicLevelData.
        basicLevelData = sweepData;
    }

    protected override void MissionStart()
    {
        base.MissionStart();
        InitLevelData();

        float delay = BattlefieldMsgNotifier.FirstWaveWaitTime + BattlefieldMsgNotifier.InfoTotalTime + BattlefieldMsgNotifier.WaveStartDelayTime;
        // The coroutine is started by its name string, so renaming FirstWave would break this
        // call. Its first step is the delay, so no AI spawns before CreatePlayer below has run.
        StartCoroutine("FirstWave", delay);

        CreatePlayer();

        // The target and the counter are set before UIMsgAtStart, which displays them as
        // "0/target".
        targetCnt = sweepData.killTgtAmt;
        currentKillCnt = 0;

        int time = sweepData.time;
        FightTimeMgr.Inst.Timing(time);
        UIMsgAtStart();         
    }


    /// <summary>
    /// 开战时显示的UI
    /// </summary>
    private void UIMsgAtStart()
    {
        MonoSingleton<BattlefieldMsgNotifier>.inst.RepeatUpdateDisplayTime();
        MonoSingleton<HUDPageLogic>.inst.InitFightStatus("Icon_Balloonbomb", currentKillCnt + "/" + targetCnt);

        string modelName = LocalizeUtils.GetGameModeName(gameMode);
        string modelInfo = LocalizeUtils.GetGameModeInfo(gameMode, targetCnt);
        MonoSingleton<BattlefieldMsgNotifier>.inst.DelayShowGameMode(modelName, modelInfo);
    }    

    /// <summary>
    /// 创建玩家
    /// </summary>
    private void CreatePlayer()
    {
        Vector3 playerPoint = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerPoint(gameMode, terrain);
        Quaternion playerRot = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerRotation(gameMode, terrain);
        PlayerInfo playerInfo = new PlayerInfo(Singleton<PlaneRecordMgr>.inst.CurrentPlane, playerPoint, playerRot);
        GameObjectCreator.CreatePlayerPlane(ref playerInfo, true);

        playerPlaneAction = GameInfo.inst.Player.GetComponent<PlayerPlaneAction>();
    }

    IEnumerator FirstWave(float delay)
    {
        yield return Yielders.GetWaitForSeconds(delay);
        for (int i = 0; i < sweepData.aiPlaneAmt1; i++)
        {
            CreateAiPlane();
            // Yielding null after each unit spreads the first wave over frames: one unit per
            // frame, planes first, then balloons.
            yield return null;
        }
        for (int j = 0; j < sweepData.tgtAmt1; j++)
        {
            CreateBalloon();
            yield return null;
        }
    }

    /// <summary>
    /// 创建一架AI飞机
    /// </summary>
    private void CreateAiPlane()
    {
        UnitPos unitInfo = new UnitPos();
        unitInfo.specificType = SpecificType.Planes;
        unitInfo.grade = sweepData.aiPlaneLev;
        unitInfo.camp = Camps.Red;
        // The spawn point index is taken from the current enemy unit count.
        unitInfo.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, GameInfo.inst.EnemyUnitCount);
        // The plane is turned to face the player's position at spawn time.
        unitInfo.rotation = Quaternion.LookRotation(GameInfo.inst.PlayerPosition - unitInfo.position);
        GameObjectCreator.CreateUnit(unitInfo);
    }
    /// <summary>
    /// 创建气球炸弹
    /// </summary>
    private void CreateBalloon()
    {
        Vector3 birthPoint = GetBalloonBombBirthPoint();

        UnitPos unitInfo = new UnitPos();
        unitInfo.specificType = SpecificType.BalloonBomb;
        unitInfo.grade = sweepData.tgtLev;
        unitInfo.camp = Camps.Red;
        unitInfo.position = birthPoint;
        // Balloons are spawned without rotation.
        unitInfo.rotation = Quaternion.identity;
        GameObjectCreator.CreateUnit(unitInfo);
    }
    /// <summary>
    /// 获得气球炸弹生成点
    /// </summary>
    /// <returns></returns>
    private Vector3 GetBalloonBombBirthPoint()
    {
        Vector3 playerPos = GameInfo.inst.PlayerPosition;
        // Candidate points come from the birth point manager, with the player's position and 2000
        // passed as the search range.
        List<Vector3> nearbyPoints = DataMgrSingleton<BirthPointMgr>.Inst.GetNearbyPositionList(playerPos, 2000);
        Vector3 result = Vector3.zero;

        bool findPoint = false;
        // The first candidate in list order that passes the distance check is used.
        for (int i = 0; i < nearbyPoints.Count; i++)
        {
            Vector3 point = nearbyPoints[i];
            if (IsValidBalloonBombBirthPoint(point))
            {
                result = point;
                findPoint = true;
                break;
            }
        }
        // Fallback: a random birth point shifted on x and z by Random.Range(-500, 500). With int
        // arguments the upper bound is excluded, so the shift runs from -500 to 499.
        if (!findPoint)
        {
            result = DataMgrSingleton<BirthPointMgr>.Inst.GetRandomPoint();
            result.x += Random.Range(-500, 500);
            result.z += Random.Range(-500, 500);

            MyDebug.Debug.LogError("未找到合适的气球炸弹生成点");
        }

        // The height shift, from -150 to 149, is applied to both found and fallback points.
        result.y += Random.Range(-150, 150);
        return result;
    }
    /// <summary>
    /// 判断气球炸弹生成点是否合适
    /// 生成距离Ai单位至少大于200
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    private bool IsValidBalloonBombBirthPoint(Vector3 position)
    {
        // With no enemy units, every point counts as valid.
        bool result = true;
        // 40000 is a squared distance, the square of 200, compared with sqrMagnitude to avoid a
        // square root. An enemy 150 away gives 22500 < 40000, so the point is rejected.
        float dis = 40000;
        List<UnitManager> tmpList = GameInfo.inst.enemyUnitMangerList;
        for (int i = 0; i < tmpList.Count; i++)
        {
            // Entries whose transform is null are skipped rather than blocking the point.
            if (tmpList[i].transform == null) continue;
            Vector3 pos = tmpList[i].transform.position;
            Vector3 offset = pos - position;
            if (offset.sqrMagnitude< dis)
            {
                result = false;
                break;
            }
        }
        return result;
    }     

    private void CreateAfterAIDestroy()
    {
        // Counts the planes and balloons still alive, so the caps below can be applied.
        List<UnitManager> tmpList = GameInfo.inst.enemyUnitMangerList;
        int aiPlaneCnt = 0;
        int balloonCnt = 0;
        for (int i = 0; i < tmpList.Count; i++)
        {
            SpecificType specificType = tmpList[i].unitAction.specificType;
            if (specificType == SpecificType.Planes)
            {
                aiPlaneCnt++;
            }
            else if (specificType == SpecificType.BalloonBomb)
            {
                balloonCnt++;
            }
        }

        // If the queue is empty, the destroyed type defaults to Planes.
        SpecificType createType = SpecificType.Planes;
        if (destroyAiTypeQueue.Count>0)
        {
            createType = destroyAiTypeQueue.Dequeue();
        }

        bool createBalloon = false;
        // A destroyed plane is replaced by a balloon, and a destroyed balloon by a plane.
        if (createType == SpecificType.Planes)
        {
            createBalloon = true;
        }
        else
        {
            createBalloon = false;
        }

        // The caps override that swap, and the plane cap is checked first. If planes reach
        // aiPlaneAmt2, a balloon spawns even when balloons are also at tgtAmt2.
        if (aiPlaneCnt >= sweepData.aiPlaneAmt2)
        {
            createBalloon = true;
        }
        else if (balloonCnt >= sweepData.tgtAmt2)
        {
            createBalloon = false;
        }

        if (createBalloon)
        {
            CreateBalloon();
        }
        else
        {
            CreateAiPlane();
            // The new-enemy notice is shown only for planes.
            MonoSingleton<TextManager>.inst.ShowNewEnemyComing();
        }
    }

    #region Messager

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
        // The type is read before the balloon check so that it can be queued below.
        SpecificType specificType = unitManager.unitAction.specificType;
        if (specificType == SpecificType.BalloonBomb)
        {
            currentKillCnt++;
            MonoSingleton<BattlefieldMsgNotifier>.inst.UpdateFightStatus(currentKillCnt + "/" + targetCnt);

            // The return on completion skips the queue and the respawn, so no unit is spawned
            // after the target is met.
            if (currentKillCnt >= targetCnt)
            {
                MissionCompleted();
                return;
            }
        } 

        // Each kill that does not end the mission queues one type. Each delayed
        // CreateAfterAIDestroy dequeues one, so replacements follow the order of the kills.
        destroyAiTypeQueue.Enqueue(specificType);

        // The 3-second Invoke is called by name, so renaming CreateAfterAIDestroy would stop the
        // replacements.
        Invoke("CreateAfterAIDestroy", 3);
    }

    /// <summary>
    /// Left empty: this mode reacts to AIDestroyByMission instead.
    /// </summary>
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

    #endregion
}
