/*
 * Runs a mission in which aiUnit.amount red-camp planes spawn at once and each "AIDestroy" counts
 * a kill. Each kill either completes the mission or spawns one replacement 3 seconds later. The
 * player's destruction or a surrender fails it at once. Listeners are added in Start and removed
 * in OnDestroy.
 */
using UnityEngine;

public class MissionController_T9 : BaseMissionControllerEF5
{
	
	protected MissionAiUnit aiUnit;
	
	
	#region 启动销毁
	// Use this for initialization
	void Start ()
	{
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
		aiUnit = DataMgrSingleton<AiUnitMgr_T9>.Inst.GetAiUnit(categoryItem.secIdx);
	}
	
	protected override void MissionStart () 
	{
		base.MissionStart ();
		
		CreatePlayerPlane ();
		missionID = MonoSingleton<BeforeGameInfo>.inst.MissionIndex;
		
		InitAiUnitsData();
		
		CreateNPC ();
	}
	
	
	void CreateNPC()
	{
		// Uses AI birth points 1 to amount, so an amount of 3 spawns at points 1, 2 and 3; zero or
		// a negative amount spawns none.
		for (int index = 0; index < aiUnit.amount; index++)
		{
			CreateSingleAi(index+1);
		}
	}
		
	private void CreatePlayerPlane()
	{
		Vector3 birthPos = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerPoint( gameMode, terrain);
		PlayerInfo info = new PlayerInfo(Singleton<PlaneRecordMgr>.inst.CurrentPlane, birthPos, Quaternion.identity);
		GameObjectCreator.CreatePlayerPlane(ref info, true);
		playerPlaneAction = MonoSingleton<GameInfo>.inst.Player.GetComponent<PlayerPlaneAction>();
		revivalTimes--;
	}
	
	private void CreateSingleAi(int idxInBunch)
	{
		UnitPos pos = new UnitPos()
		{
			unitCode = aiUnit.code,
			specificType = SpecificType.Planes,
			grade = aiUnit.level,
			camp = Camps.Red,
			position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint( gameMode, idxInBunch )
		};
		pos.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - pos.position);
		
		GameObject go = GameObjectCreator.CreateUnit( pos );
	}
	
	void DelayCreateSingleAi()
	{
		// Replacements always use AI birth point 1.
		CreateSingleAi(1);
	}
	
		
		
	#region 事件处理
	private void AddListener()
	{
		Messenger.AddListener("AIDestroy", OnAIDestroy);
		Messenger.AddListener("PlayerDestroy", OnPlayerDestroy);
		Messenger.AddListener("Surrender", OnSurrender);
	}
	
	private void RemoveListener()
	{
		Messenger.RemoveListener("AIDestroy", OnAIDestroy);
		Messenger.RemoveListener("PlayerDestroy", OnPlayerDestroy);
		Messenger.RemoveListener("Surrender", OnSurrender);
	}
	
	
	private void OnAIDestroy()
	{
		// Each AI loss adds one plane kill before the mission targets are re-checked.
		targetStatus.KillsPlaneTimes++;
		if( IsAchieveAllMissionTarget() )
		{	
			MissionCompleted();					
		}
		else
		{
			// Invoked by method name, so renaming DelayCreateSingleAi stops replacements.
			Invoke("DelayCreateSingleAi",3);
		}
	}
	
	private void OnPlayerDestroy()
	{
		// Fails on the first player loss; this class never respawns the player.
		MissionFailed();
	}
	
	private void OnSurrender()
	{
		MissionFailed();
	}
	#endregion
}
