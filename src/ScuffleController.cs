/*
 * Runs a timed free-for-all where the player and a list of NPC planes respawn after each death,
 * ranked from a record list. Each plane has a ScufflePlaneRecord keyed by an ID (the user ID for
 * the player, the plane code for an NPC) and bound to its current object name; kill events map
 * object names back to IDs through GetPlaneID, RecordKillInfo adds kills and deaths, and
 * CalcRankAndKills re-sorts and broadcasts the player's rank. At timeout the mission completes
 * only if the player ranks first with at least one kill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 扫荡战任务控制器 混战
/// 多人空战，有时间限制，比较击杀数获得排名，没有胜负一说。存在杀机遣返机制。
/// </summary>
public class ScuffleController : BaseCareerController
{
	// 玩家ID
    private static string PLAYER_ID = "PlayerPlane";
	// 混战任务信息
    private ScuffleData scuffleData;

    /// <summary>
    /// Player's 1-based rank and kill count, recomputed by CalcRankAndKills and read by Timeout.
    /// </summary>
    XInt __playerRank = new XInt();
    XInt __playerKillEnemy = new XInt();

    // 排名记录信息 （木有排序）
    List<ScufflePlaneRecord> record = new List<ScufflePlaneRecord>();
    private int playerRank {  get { return __playerRank.Value;  } set { __playerRank.Value = value; } }
    private int playerKillEnemy { get { return __playerKillEnemy.Value; } set { __playerKillEnemy.Value = value; } }

    // 是否允许标记为输赢
    private bool isTimeOut;

    #region UnityEngine

    /// <summary>
    /// 脚本 初始化，挂载之后调用
    /// </summary>
    void Start()
    {
        // Replaces the static default ID with the user's ID before any record exists, so the
        // player's record and every PLAYER_ID comparison use it.
        PLAYER_ID = UserProfile.inst.id.ToString();
        AddListener();
        MissionStart();

        MonoSingleton<BattlefieldMsgNotifier>.inst.RepeatUpdateDisplayTime();
    }

    /// <summary>
    /// 脚本销毁的时候 卸载委托
    /// </summary>
    void OnDestroy()
    {
        RemoveListener();
    }

    /// <summary>
    /// 更新，每一帧调用
    /// </summary>
    void Update()
    {
        // Set by Timeout and OnSurrender, so the timer stops being polled once the mission has
        // ended.
        if (isTimeOut)
        {
            return;
        }

        if(FightTimeMgr.Inst.IsTimeOut())
        {
            Timeout();
        }
    }
    #endregion

    #region BaseCareerController override

    /// <summary>
    /// 时间到，按排名及击杀数判定输赢
    /// </summary>
    private void Timeout()
    {
		if (!isFighting)
		{
			return;
		}

		isFighting = false;
        isTimeOut = true;
        CalcRankAndKills();

        // Both first place and at least one kill are needed: rank 1 with 0 kills still fails.
        if (playerRank == 1 && playerKillEnemy > 0)
        {
            battleMgr.MissionComplete();
        }
        else
        {
            battleMgr.GameFailed();
        }
		// 叠加额外奖励(如 副任务等)
		AddSubtaskReward();
        battleMgr.PostGameResult(); // 发送游戏结束
        StopAllCoroutines();
        CancelInvoke();
    }

    protected override void MissionStart()
    {
        base.MissionStart();
        
        scuffleData = DataMgrSingleton<ScuffleDataMgr>.Inst.GetScuffleData(missionID);
		
		record.Clear();
        //最后的结果（玩家不存在）= 对手的数量 + 玩家
        playerRank = scuffleData.NpcNameList.Count + 1;

        // The player's record is made before the NPCs', which spawn 3 s later.
        CreatePlayerPlane();
        Invoke("CreateNPC", 3f);

		//start the fight timer
		FightTimeMgr.Inst.Timing(scuffleData.GameTime);
    }

    /// <summary>
    /// 创建npc
    /// </summary>
    private void CreateNPC()
    {
        int len = scuffleData.NpcNameList.Count;
        for (int i = 0; i < len; i++)
        {
            string planeId = scuffleData.NpcNameList[i];
            CreateNpc(planeId);
        }
    }

    /// <summary>
    /// 创建单架npc 并绑定记录信息
    /// </summary>
    /// <param name="planeID"></param>
    private void CreateNpc(string planeID)
    {
        UnitPos unitPos = new UnitPos();
        // The plane code doubles as the record's ID, alias and plane code, so two NPCs with the
        // same code share one record bound to the later spawn's object name. Every NPC uses AI
        // birth point 1.
        unitPos.unitCode = planeID;
        unitPos.specificType = SpecificType.RobotPlanes;
        unitPos.grade = scuffleData.NpcLev;
        unitPos.camp = Camps.Red;
        unitPos.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(gameMode, 1);
        unitPos.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - unitPos.position);
        GameObject go = GameObjectCreator.CreateUnit(unitPos);
        RecordBindInfo(planeID, go.name, planeID, planeID);
    }

    /// <summary>
    /// 创建玩家飞机
    /// </summary>
    private void CreatePlayerPlane()
    {
        Vector3 point = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerPoint(gameMode, terrain);
        PlayerInfo playerInfo = new PlayerInfo(Singleton<PlaneRecordMgr>.inst.CurrentPlane, point, Quaternion.identity);
        GameObjectCreator.CreatePlayerPlane(ref playerInfo, true);
        playerPlaneAction = MonoSingleton<GameInfo>.inst.Player.GetComponent<PlayerPlaneAction>();

        // After a respawn the same ID finds the existing record, which only gets the new object
        // name.
        RecordBindInfo(PLAYER_ID, playerPlaneAction.gameObject.name, UserProfile.inst.UserAlias,
            Singleton<PlaneRecordMgr>.inst.CurrentPlane);
    }

    private void RefreshScuffleScore()
    {
        // Sorts in place first, so listeners receive the list in rank order.
        SortRecordList(record);
        Messenger<List<ScufflePlaneRecord>>.Broadcast("RefreshScuffleScore", record);
    }
    #endregion //End: BaseCareerController override

    #region events handle

    /// <summary>
    /// 添加事件监听
    /// </summary>
    private void AddListener()
    {
        Messenger.AddListener("PlayerDestroy", OnPlayerDestroy);
        Messenger<UnitManager>.AddListener("AIDestroyByMission", OnAIDestroyByMission);
        Messenger.AddListener("RequestRefreshScuffleScore", RefreshScuffleScore);
		Messenger.AddListener("Surrender", OnSurrender);
    }

    /// <summary>
    /// 卸载事件监听
    /// </summary>
    private void RemoveListener()
    {
        Messenger.RemoveListener("PlayerDestroy", OnPlayerDestroy);
        Messenger<UnitManager>.RemoveListener("AIDestroyByMission", OnAIDestroyByMission);
        Messenger.RemoveListener("RequestRefreshScuffleScore", RefreshScuffleScore);
		Messenger.RemoveListener("Surrender", OnSurrender);
    }
	
	private void OnAIDestroyByMission(UnitManager unitManager)
	{
		// The destroyed unit's last attacker is mapped to a record ID, and the fixed kill reward
		// is paid only when that ID is the player's.
		string attackerName = unitManager.unitAction.LastAttackerName;
        string attackerID = GetPlaneID(attackerName);
        if (attackerID ==  PLAYER_ID)
        {
            fightStatus.AddRewardExp(scuffleData.KillNpcExp);
			fightStatus.AddRewardGold(scuffleData.KillNpcGold);
            MonoSingleton<TextManager>.inst.ShowRewardInfo("xp", scuffleData.KillNpcExp);
        }

        RecordKillInfo(attackerName, unitManager.gameObject.name);
        // The respawn uses the ID bound to the dead unit's object name, so the NPC returns with
        // the same plane code after 3 s; StopAllCoroutines at the end of the mission cancels
        // pending respawns.
        StartCoroutine("DelayCreateNpc", GetPlaneID(unitManager.unitAction.gameObject.name));
	}

    private IEnumerator DelayCreateNpc(string planeID)
    {
        yield return Yielders.GetWaitForSeconds(3f);
        CreateNpc(planeID);
    }

    private void OnPlayerDestroy()
    {
        // Records the player's death against the last attacker, then respawns the player after 3 s
        // behind a white fade.
        string attackerName = playerPlaneAction.LastAttackerName;
        RecordKillInfo(attackerName, playerPlaneAction.gameObject.name);
        Invoke("CreatePlayerPlane", 3f);
        MonoSingleton<FadeControl>.inst.FadeoutThenFadein(2.5f); //获得击杀之后的白屏
    }

    /// <summary>
    /// 绑定飞机平台 对象与 飞机信息
    /// </summary>
    /// <param name="planeId"></param>
    /// <param name="objName"></param>
    /// <param name="alias"></param>
    /// <param name="planeCode"></param>
    private void RecordBindInfo(string planeId, string objName, string alias, string planeCode)
    {
        // A new ID creates a record with all four values; a known ID only rebinds the object name,
        // so kills and deaths survive respawns. The rank is recomputed in both cases.
        ScufflePlaneRecord thisRecord = null;
        foreach (ScufflePlaneRecord aRecord in record)
        {
            if(aRecord.Id == planeId)
            {
                thisRecord = aRecord;
                break;
            }
        }
        if(thisRecord == null)
        {
            thisRecord = new ScufflePlaneRecord();
            thisRecord.Id = planeId;
            thisRecord.BindObjName = objName;
            thisRecord.Alais = alias;
            thisRecord.PlaneCode = planeCode;
            record.Add(thisRecord);
        }
        else
        {
            thisRecord.BindObjName = objName;
        }
        CalcRankAndKills();
    }

    /// <summary>
    /// 通过飞机平台对象名称 获得飞机信息ID index
    /// </summary>
    /// <param name="objName"></param>
    /// <returns></returns>
    private string GetPlaneID(string objName)
    {
        // Falls back to the object name itself when no record is bound to it, so an unbound
        // attacker usually matches no record and gets no credit.
        string planeId = objName;
        foreach (ScufflePlaneRecord aRecord in record)
        {
            if(aRecord.BindObjName == objName)
            {
                planeId = aRecord.Id;
                break;
            }
        }
        return planeId;
    }

    /// <summary>
    /// 记录击杀调用
    /// </summary>
    /// <param name="killerObjName"></param>
    /// <param name="beKillerObjName"></param>
    private void RecordKillInfo(string killerObjName, string beKillerObjName)
    {

        string killerId = GetPlaneID(killerObjName);
        string beKillerId = GetPlaneID(beKillerObjName);

        // One pass finds both records; because of the else-if, when killer and victim map to the
        // same ID only Kills rises.
        ScufflePlaneRecord isKiller = null;
        ScufflePlaneRecord beKiller = null;
        foreach (ScufflePlaneRecord aRecord in record)
        {
            if (aRecord.Id == killerId)
            {
                isKiller = aRecord;
            }
            else if (aRecord.Id == beKillerId)
            {
                beKiller = aRecord;
            }
        }

        if(isKiller!=null)
        {
            isKiller.Kills++;
			
			// A player kill also raises the fight status kill count and broadcasts the player's
			// kills with 0 as the second value.
			if (killerId == PLAYER_ID)
            {
            	// 增加击杀敌机数
            	fightStatus.AddUnitKills(SpecificType.Planes, 1);
            	fightStatus.BroadcastRefeshKills();
                Messenger<int, int>.Broadcast("RefreshFightScore", isKiller.Kills, 0);
			}
        }
        if(beKiller != null)
        {
            beKiller.Deaths++;
        }

        // 调试log
        {
            MyDebug.Debug.LogWarning(killerId + "  kill a plane at time:" + FightTimeMgr.Inst.TotalFightTime);
        }

        CalcRankAndKills();

    }

    /// <summary>
    /// 计算排名及击杀数（模拟服务器计算逻辑）
    /// </summary>
    private void CalcRankAndKills()
    {
        // Rank is the player's 1-based position after sorting; without a player record it falls
        // back to the record count and kills to 0.
        SortRecordList(record);
        playerRank = record.Count;
        playerKillEnemy = 0;
        for (int i = 0; i < record.Count; i++)
        {
            if(record[i].Id == PLAYER_ID)
            {
                playerRank = i + 1;
                playerKillEnemy = record[i].Kills;
                break;
            }
        }
        Messenger<int>.Broadcast("RefreshPlayerRank", playerRank);
    }
    /// <summary>
    /// 排序规则 击杀数降序 武器类型从大到小
    /// </summary>
    /// <param name="dataList"></param>
    public static void SortRecordList(List<ScufflePlaneRecord> dataList)
    {
        // Orders by Kills minus Deaths descending, then Kills descending, then each plane's Ord
        // ascending, then Id in descending string order. E.g. 4 kills and 1 death (score 3) comes
        // before 3 kills and 0 deaths (score 3, fewer kills).
        dataList.Sort(delegate(ScufflePlaneRecord x,ScufflePlaneRecord y) {
            int scoreA = y.Kills - y.Deaths;
            int scoreB = x.Kills - x.Deaths;
            if (scoreA == scoreB)
            {
                if (y.Kills != x.Kills)
                {
                    return y.Kills - x.Kills;
                }
                else
                {
                    PlaneEtcInfo planeEtcInfoA = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(y.PlaneCode);
                    PlaneEtcInfo planeEtcInfoB = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(x.PlaneCode);
 
                    if (planeEtcInfoA.Ord != planeEtcInfoB.Ord)
                    {
                        return -(planeEtcInfoA.Ord - planeEtcInfoB.Ord);
                    }else
                    {
                        return y.Id.CompareTo(x.Id);
                    }
                }
            }
            else
            {
                return scoreA - scoreB;
            }            
        });
        //当玩家与另一架机子得分一样的时候， 玩家会排在另一架机子的后面
        for (int i = 0; i < dataList.Count-1; i++)
        {
            // Swaps the player below a neighbour with equal score and equal kills; the loop then
            // meets the player again at i + 1, so the player sinks below every consecutive tie.
            // Three records at 5 kills and 0 deaths with the player first end with the player
            // third.
            if (dataList[i].Id == PLAYER_ID)
            {
                if ((dataList[i].Kills - dataList[i].Deaths) == (dataList[i + 1].Kills - dataList[i + 1].Deaths)
                    && dataList[i].Kills == dataList[i+1].Kills)
                {
                    ScufflePlaneRecord tempData = dataList[i];
                    dataList[i] = dataList[i + 1];
                    dataList[i + 1] = tempData;
                }
            }
        }
    }

    /// <summary>
    /// Fails regardless of rank; the rank is still recomputed and isTimeOut set so Update stops
    /// polling.
    /// </summary>
    private void OnSurrender()
    {
		if (!isFighting)
		{
			return;
		}
		
		isFighting = false;
        isTimeOut = true;
        CalcRankAndKills();

        battleMgr.GameFailed();
		// 叠加额外奖励(如 副任务等)
		AddSubtaskReward();
        battleMgr.PostGameResult(); // 发送游戏结束
        StopAllCoroutines();
        CancelInvoke();
    }

    
    /// <summary>
    /// Builds five records, three at 5 kills including the player's, sorts them with SortRecordList
    /// and logs each in the resulting order.
    /// </summary>
    public static void TestSortRecordList()
    {
        List<ScufflePlaneRecord> datalist1 = new List<ScufflePlaneRecord>();
        datalist1.Add(new ScufflePlaneRecord());
        datalist1.Add(new ScufflePlaneRecord());
        datalist1.Add(new ScufflePlaneRecord());
        datalist1.Add(new ScufflePlaneRecord());
        datalist1.Add(new ScufflePlaneRecord());
        datalist1[0].Id = "J7"; datalist1[1].Id = "SU37"; datalist1[2].Id = "SU47"; datalist1[3].Id = PLAYER_ID; datalist1[4].Id = "TYPHOON";
        datalist1[0].Kills = 5; datalist1[1].Kills = 2; datalist1[2].Kills = 1; datalist1[3].Kills = 5; datalist1[4].Kills = 5;
        SortRecordList(datalist1);

        foreach (ScufflePlaneRecord a in datalist1)
        {
            MyDebug.Debug.Log(a);
        }
    }

    #endregion //End: events handle
}
