/*
 * Runs a duel: the player plane respawns until revivalTimes runs out, and a single red-camp robot
 * NPC respawns 3 seconds after each of its deaths. Kills on both sides are counted in
 * DuelScoreData, and the score and the WinDuel flag are updated after every "ApplyResult" event.
 * Start registers listeners and then starts the mission; OnDestroy removes them. Subclasses change
 * the AI data source by overriding InitAiUnitsData.
 */
using UnityEngine;

public class MissionController_T7 : BaseMissionControllerEF5
{
	private string npcObjName;

	
	private DuelScoreData scoreData;
	
	protected MissionAiUnit aiUnit;
	
	
	#region 启动销毁
	// Use this for initialization
	void Start ()
	{
		// Created before MissionStart, which writes into it.
		scoreData = new DuelScoreData();
		AddListener ();
		MissionStart ();
	}
	
	void OnDestroy()
	{
		RemoveListener ();
	}
	#endregion
	
	protected virtual void InitAiUnitsData()
	{
		// categoryItem.secIdx selects the AI entry; MissionController_T8 overrides this method to
		// read a different manager.
		aiUnit = DataMgrSingleton<AiUnitMgr_T7>.Inst.GetAiUnit(categoryItem.secIdx);
	}
	
	
	protected override void MissionStart () 
	{
		base.MissionStart ();
		scoreData.killedTimes = 0;
		CreatePlayerPlane ();
		missionID = MonoSingleton<BeforeGameInfo>.inst.MissionIndex;
		
		InitAiUnitsData();
		
		scoreData.enemyName = aiUnit.code;
		
		// Invoke resolves the method by name string, so renaming CreateNPC, CreatePlayerPlane or
		// RefreshScore silently stops these delayed calls.
		Invoke("CreateNPC",3);
	}
	
	void CreateNPC()
	{
		scoreData.enemyName = aiUnit.code;
		UnitPos pos = new UnitPos()
		{
			unitCode = aiUnit.code,
			specificType = SpecificType.RobotPlanes,
			grade = aiUnit.level,
			camp = Camps.Red,
			position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint( gameMode, 1 )
		};
		// Faces the spawn toward where the player is at the moment of spawning.
		pos.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - pos.position);
		
		GameObject go = GameObjectCreator.CreateUnit( pos );
		// Kept so OnApplyResult can recognise the NPC as the attacker.
		npcObjName = go.name;
	}
		
	private void CreatePlayerPlane()
	{
		Vector3 birthPos = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerPoint( gameMode, terrain);
		PlayerInfo info = new PlayerInfo(Singleton<PlaneRecordMgr>.inst.CurrentPlane,birthPos, Quaternion.identity);
		GameObject go = GameObjectCreator.CreatePlayerPlane(ref info, true);
		playerPlaneAction = MonoSingleton<GameInfo>.inst.Player.GetComponent<PlayerPlaneAction>();
		scoreData.playerPlaneName = go.name;
		// Every spawn uses one revival, the first included. Starting from 3, the planes spawn at
		// 3→2, 2→1 and 1→0, and the third death then fails the mission.
		revivalTimes--;
	}
	
	private void RefreshScore()
	{
		Messenger<int, int>.Broadcast("RefreshFightScore", scoreData.enemyKilledTimes, scoreData.killedTimes );
	}
	
	private bool IsPlayerKillsMore()
	{
		return scoreData.kills > scoreData.enemyKills;
	}
		
		
	#region 事件处理
	private void AddListener()
	{
		Messenger<string, string>.AddListener("ApplyResult", OnApplyResult);
		Messenger.AddListener("RequestRefreshDuelScore", OnRequestRefreshDuelScore);
		Messenger.AddListener("Surrender", OnSurrender);
	}
	
	private void RemoveListener()
	{
		Messenger<string, string>.RemoveListener("ApplyResult", OnApplyResult);
		Messenger.RemoveListener("RequestRefreshDuelScore", OnRequestRefreshDuelScore);
		Messenger.RemoveListener("Surrender", OnSurrender);
	}
	
	
	/// <summary>
	/// attackName is the killer and antiName the victim. A victim whose name is not the player
	/// plane's is counted as an enemy death, and a new NPC is queued.
	/// </summary>
	private void OnApplyResult(string attackName,string antiName)
	{
		if( !isFighting )return;
		
		
		
		
		if( antiName == scoreData.playerPlaneName )
		{
			scoreData.killedTimes ++;
			
			if (revivalTimes > 0)
			{
				Invoke("CreatePlayerPlane",3f);
				MonoSingleton<FadeControl>.inst.FadeoutThenFadein(2.5f);
			}
			else
			{
				MissionFailed();
				
			}
		}
		else
		{
			scoreData.enemyKilledTimes ++;
			Invoke("CreateNPC",3f);
		}
		
		
		
		if ( attackName == scoreData.playerPlaneName )
		{
			scoreData.kills++;
			
			fightStatus.AddUnitKills(SpecificType.Planes,1);
			fightStatus.BroadcastRefeshKills();
			targetStatus.KillsPlaneTimes = scoreData.kills;
		}
		else if( attackName == npcObjName )
		{
			scoreData.enemyKills ++;
		}

		// The score broadcast is deferred by 0.1 seconds.
		Invoke("RefreshScore", 0.1f);

		// True only when player kills strictly exceed enemy kills, so a tie counts as not winning.
		targetStatus.WinDuel = IsPlayerKillsMore();
		
		if( IsAchieveAllMissionTarget() )
		{	
			MissionCompleted();	
		}
		
	}
	
	private void OnRequestRefreshDuelScore()
	{
		// Answers a score request with the full score data and the player's alias.
		Messenger<DuelScoreData, string>.Broadcast("RefreshDuelScore", scoreData, UserProfile.inst.UserAlias);
	}
	
	private void OnSurrender()
	{
		MissionFailed();
	}
	#endregion
}
