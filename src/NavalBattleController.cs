/*
 * Runs a naval battle mission. On Start it registers message listeners, loads the mission and
 * level data, spawns the player and the first warships, and queues drama text and camera clips.
 * After each drama sequence, EnterNextSubtask advances the 1-based subtaskIdx, sets the timer mode
 * and spawns enemies. Unit-destroyed events recheck the remaining enemies to complete the subtask,
 * while timers, player deaths and surrender can end the mission. Steps are chained through Invoke
 * by method name, and IsSwitching depends on those same names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Naval battle controller.
/// 海战的战斗控制器
/// </summary>
public class NavalBattleController : BaseMissionController{

	/// <summary>
	/// Static copy of the current mission level, so other code can read it without a controller
	/// reference; MissionStart sets it.
	/// </summary>
	private static int _MISSION_LEV=1;
	public static int MISSION_LEV{
		get{ return _MISSION_LEV; }
	}

	/// <summary>
	/// Remaining player planes. It starts at the number of chosen planes and drops by one on each
	/// player death.
	/// </summary>
	private XInt __life = new XInt();
	private int life
	{
		get{ return __life.Value;}
		set{__life.Value=value; }
	}

	private int missionLevel;

	private NavalBattleBean nbBean;

	private NavalBattleLevelBean nbLevBean;

	/// <summary>
	/// Index of the next chosen plane to spawn; CreatePlayerPlane reads it and then increments it.
	/// </summary>
	private XInt __activePlaneIdx=new XInt();
	private int activePlaneIdx{
		get{ return __activePlaneIdx.Value;}
		set{ __activePlaneIdx.Value=value;}
	}

	/// <summary>
	/// Stays 0 during the opening drama, then runs 1..SubtaskCnt for the active subtask; going past
	/// SubtaskCnt ends the mission.
	/// </summary>
	private XInt __subtaskIdx = new XInt();
	  private int subtaskIdx
	  {
		get{ return __subtaskIdx.Value;}
		set{__subtaskIdx.Value=value; }
	}

	private NavalBattleSubtaskBean curSubtaskBean;

	private NavalBattleRewardBean curRewardBean;

	private string playerObjName;

	private int wingmanSlot;
	private string wingmanObjName;

	/// <summary>
	/// Drama text lines for the upcoming subtask, taken one per ShowDramaTxtMsg; an empty queue
	/// ends the drama sequence.
	/// </summary>
	private Queue<string> dramaMsgQueue=new Queue<string>();

	private enum SubtaskTimeType{
		None = 0,

		/// <summary>
		/// 保护型 - 持续经过时间超过限时表示任务成功
		/// </summary>
		Increase = 1,

		/// <summary>
		/// 攻击型 - 持续经过时间超过限时表示任务失败
		/// </summary>
		Decrease = 2,

	}
	private SubtaskTimeType subtaskTimeType = SubtaskTimeType.None;

	/// <summary>
	/// Seconds allowed for the current timed subtask, taken from the subtask's taskArg.
	/// </summary>
	private float subtaskTimeLimit;

	/// <summary>
	/// Seconds elapsed in the current timed subtask; it resets to 0 when a timed subtask starts.
	/// </summary>
	private float subtaskSustainTime;
	
	private float lastRefeshTime=0;

	/// <summary>
	/// True while the current drama step has a camera clip. It decides whether a text fade-out or a
	/// clip finish starts the next step.
	/// </summary>
	private bool withDramaCameraAnim=false;

	/// <summary>
	/// Remaining time at the previous check, used to detect when the countdown crosses the 31 s and
	/// 11 s marks.
	/// </summary>
	private float lastTimeRemain;

	// Use this for initialization
	void Start () 
	{
		AddListener();

		MissionStart();
	}

	protected override void MissionStart()
	{
		// Clears the passed-subtask record for this battle before any subtask can add to it.
		NavalBattleRecordMgr.Inst.ClearPassedSubtaskInBattlefield();

		missionID = MonoSingleton<BeforeGameInfo>.inst.MissionIndex;
		
		missionLevel=NavalBattleRecordMgr.Inst.GetMissionLevel(this.missionID);
		_MISSION_LEV=this.missionLevel;

		nbBean = DataMgrSingleton<NavalBattleDataMgr>.Inst.GetNavalBattleBean(missionID);
		// missionLevel must exist in the mission's level list, because the lines below read
		// nbLevBean directly.
		nbLevBean = nbBean.GetLevelBean(missionLevel);
		curRewardBean=DataMgrSingleton<NavalBattleDataMgr>.Inst.GetNavalBattleRewardBean(missionID,missionLevel,1);

		subtaskIdx = 0;
		activePlaneIdx = 0;
		wingmanSlot = 0;
		// One life per chosen plane, so each death can respawn with the next chosen plane.
		life = NavalBattlePlaneRecordMgr.Inst.GetChoosedPlaneCnt(missionID,nbLevBean.planeCategory);
		base.MissionStart();

		CreatePlayerPlane();

		CreateFirstTaskWarship();

		// subtaskIdx is still 0 here, so this queues the drama text for subtask ID 1.
		PrepareDramaMsg();

		PrepareDramaAnim();
		// Timeline from here: the title at 2 s through RealTimeInvoker, the screen fade-out at 4 s
		// and the first drama step at 4.5 s.
		DelayDisplayDrama(NBGUIData.firstDramaDelay);

		Invoke("FadeoutScreen",NBGUIData.screenFadeoutDelay);

		FightTimeMgr.Inst.Timing();

		// hide hud page
		SetHUDVisible(false);

		RealTimeInvoker.InvokeDelay(new System.Action(ShowMissionTitle),NBGUIData.timeTitleDelay);
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
		if(!isFighting)
		{
			return;
		}
		UpdateSubtaskTime();
	}
	
	void OnDestroy()
	{
		RemoveListener();
	}

	private void PrepareDramaMsg()
	{
		// Drama text is keyed by the 1-based subtask ID, so subtaskIdx+1 loads the text shown
		// before the next subtask.
		int subtaskID=subtaskIdx+1;
		List<string> txtList=DataMgrSingleton<NavalBattleDramaTxtMgr>.Inst.GetDramaTxt(missionID,missionLevel,subtaskID);
		foreach(string txt in txtList)
		{
			dramaMsgQueue.Enqueue(txt);
		}
	}

	private void PrepareDramaAnim()
	{
		List<string> animClipNameList=DramaAnimationClipMgr.Inst.GetNavalBattleEntryClipNameList(missionID,missionLevel);
		MovieCameraAnimator.Inst.PrepareAnimQueue(animClipNameList);
	}

	private void ShowMissionTitle()
	{
		string missionName=UIDataUtils.GetNavalBattleMissionName(missionID);
		MonoSingleton<TextManager>.inst.ShowNavalBattleTitle(missionName);
	}

	private void FadeoutScreen()
	{
		float duration=0.500f;
		MonoSingleton<FadeControl>.inst.Fadeout(duration);
	}

	private void SetHUDVisible(bool isVisiable)
	{
		if(isVisiable)
		{
			MonoSingleton<HUDPageLogic>.inst.BringIn();
		}
		else{
			MonoSingleton<HUDPageLogic>.inst.BringOut();
		}
	}

	private void DelayDisplayDrama(float delay)
	{
		Invoke("DisplayDrama",delay);
	}

	/// <summary>
	/// Display Drama First Try Drama Animation, if failed`then play drama text msg sequence.
	/// </summary>
	private void DisplayDrama()
	{
		// Only the text queue decides when the sequence ends; camera clips still queued when the
		// text runs out are not played.
		if(dramaMsgQueue.Count>0)
		{
			// If a camera clip is available it plays, and its StartDisplayMsg event later shows
			// the text; otherwise the text is shown at once.
			withDramaCameraAnim=MovieCameraAnimator.Inst.HasNext();
			if(withDramaCameraAnim)
			{
				ShowDramaAnim();	
			}
			else{
				ShowDramaTxtMsg();
			}
		}
		else{
			DramaDisplayComplete();
		}
	}

	private void DramaDisplayComplete()
	{
		MyDebug.Debug.Log(Time.time+" >>> DramaDisplayComplete  "+subtaskIdx);
		// The next subtask starts 1 s after the drama ends. After the opening drama (subtaskIdx
		// 0), the HUD is also brought in and zooms in 0.2 s later.
		DelayEnterNextSubtask(NBGUIData.enterSubtaskDelayAfterDramaFinish);
		if(subtaskIdx<=0)
		{
			// display hud page
			SetHUDVisible(true);
			
			Invoke("HUDPartZoomIn",0.2f);
		}
	}

	private void HUDPartZoomIn()
	{
		Messenger.Broadcast("HUDPartZoomIn");
	}
	
	private void ShowDramaAnim()
	{
		MovieCameraAnimator.Inst.PlayNext();
	}

	private void ShowDramaTxtMsg()
	{
		// Dequeue needs a non-empty queue; DisplayDrama checks the count before starting either
		// path.
		string txt=dramaMsgQueue.Dequeue();

		UnitsAudioHelper.PlayeUIClip("DramaTxtMsg");

		bool fromMid=true;
		// OnDramaMsgFadeout chains the next text-only step; OnTapSkipDrama skips a running camera
		// clip.
		DramaPageMgr.Inst.ShowMsg(txt,OnDramaMsgFadeout,OnTapSkipDrama,fromMid);
	}

	void OnDramaMsgFadeout()
	{
		// In text-only mode the next step starts 1 s after each message fades; camera mode waits
		// for the clip to finish instead.
		if(!withDramaCameraAnim)
		{
			DelayDisplayDrama(NBGUIData.delayBetweenDramaWithoutAnim);
		}
	}

	void OnTapSkipDrama()
	{
		if(withDramaCameraAnim)
		{
			if(MovieCameraAnimator.Inst.IsPlaying)
			{
				MovieCameraAnimator.Inst.Skip();		
			}
		}
	}

	void OnMovieCameraAnimFinishClip()
	{
		// In camera mode the next drama step starts with no delay once a clip finishes.
		if(withDramaCameraAnim)
		{
			DelayDisplayDrama(NBGUIData.delayBetweenDramaWithinAnim);
		}
	}

	void OnDramaAnimEvt(DramaAnimEvtType evtType)
	{
		if(withDramaCameraAnim)
		{
			if(evtType==DramaAnimEvtType.StartDisplayMsg)
			{
				ShowDramaTxtMsg();		
			}
		}
	}

	/// <summary>
	/// Determines whether this instance is switching.
	/// </summary>
	/// <returns><c>true</c> if this instance is switching; otherwise, <c>false</c>.</returns>
	bool IsSwitching()
	{
		// True while a drama step, subtask entry or enemy spawn is scheduled. OnAIDestroy uses it
		// to skip completion checks in between; CreateEnemyNpc runs its own check after spawning.
		return IsInvoking("DisplayDrama")||IsInvoking("EnterNextSubtask") ||IsInvoking("CreateEnemyNpc");
	}

	/// <summary>
	/// Delays the enter next subtask.
	/// </summary>
	/// <param name="delay">Delay.</param>
	private void DelayEnterNextSubtask(float delay)
	{
		Invoke("EnterNextSubtask",delay);
	}

	void EnterNextSubtask()
	{
		if(!isFighting)
		{
			return;
		}
		// With 3 subtasks, successive calls move subtaskIdx to 1, 2 and 3, and a fourth call
		// completes the mission.
		subtaskIdx++;

		if(subtaskIdx<=nbLevBean.SubtaskCnt)
		{
			if(subtaskIdx==1)
			{
				CreateWingman();
			}

			UpdateSubtask();
		}
		else{

			CompleteLastSubtask();

		}
	}

	private void CompleteLastSubtask()
	{
		HideWaringTime();

		bool isMissionLevelPassed=NavalBattleRecordMgr.Inst.IsMissionLevelPassedIncludeThisBout(missionID,missionLevel);
		if(isMissionLevelPassed)
		{
			battleMgr.MissionComplete();
		}
		else
		{
			battleMgr.GameFailed();
		}

		battleMgr.PostGameResult();
	}

	void UpdateSubtaskTime()
	{
		// Untimed subtasks skip all timing: type A, unknown types, and subtasks already reset to
		// None.
		if(subtaskTimeType==SubtaskTimeType.None)
		{
			return;
		}

		subtaskSustainTime+=Time.deltaTime;

		if(subtaskSustainTime<subtaskTimeLimit)
		{
			// Warning checks run only when more than 0.9 s have passed since lastRefeshTime.
			if(Time.time-lastRefeshTime>0.9f)
			{
				if(subtaskTimeType==SubtaskTimeType.Decrease)
				{
					float remainTime=subtaskTimeLimit-subtaskSustainTime;
					// Each warning fires when the remaining time crosses its mark between two
					// checks. For example, 31.2 s then 30.8 s gives the 30 s warning, and 11.1 s
					// then 10.9 s gives the 10 s warning.
					if(remainTime<31f)
					{
						if(lastTimeRemain>=31f)
						{
							WarningTime(30f);
						}

						if(remainTime<11f && lastTimeRemain>=11f)
						{
							WarningTime(10f);
						}
					}

					lastTimeRemain=remainTime;
				}
			}
		}
		else{
			SubtaskTimeout();
		}
	}

	void WarningTime(float time)
	{
	}
	
	void HideWaringTime()
	{
		MonoSingleton<HUDPageLogic>.inst.HideWaringTime();
	}

	/// <summary>
	/// Handler of time limit out
	/// </summary>
	void SubtaskTimeout()
	{
		HideWaringTime();

		if(!isFighting)
		{
			return;
		}

		if(subtaskTimeType==SubtaskTimeType.Increase)
		{
			// complete current subtask, display drama
			subtaskTimeType=SubtaskTimeType.None;

			// In a protect subtask, lasting until the limit passes it. An earlier subtask moves on
			// to the next drama; the last one records the pass and ends the mission.
			if(subtaskIdx<nbLevBean.SubtaskCnt)
			{
				PrepareDramaMsg();
				DelayDisplayDrama(NBGUIData.nextSubtaskDramaDelay);
			}
			else{
				NavalBattleRecordMgr.Inst.AddPassedSubtaskInBattlefield(subtaskIdx);
				CompleteLastSubtask();
			}
		}
		else if(subtaskTimeType==SubtaskTimeType.Decrease)
		{
			// subtask failed, mission failed
			subtaskTimeType=SubtaskTimeType.None;

			GameFailed();
		}
	}

	void UpdateSubtask()
	{
		HideWaringTime();

		MonoSingleton<HUDPageLogic>.inst.UpdateFightStatus(subtaskIdx+"/"+nbLevBean.SubtaskCnt);

		curSubtaskBean=nbLevBean.GetSubtaskBean(subtaskIdx);
		curRewardBean=DataMgrSingleton<NavalBattleDataMgr>.Inst.GetNavalBattleRewardBean(missionID,missionLevel,subtaskIdx);

		// The letter sets the timer mode: A is untimed, B counts up to a pass and C counts down to
		// a failure. The digit picks which enemies CheckEnemyInBattlefield waits on.
		switch(curSubtaskBean.taskType)
		{
		case NavalBattleSubtaskType.A1:
		case NavalBattleSubtaskType.A2:
		case NavalBattleSubtaskType.A3:
			subtaskTimeType=SubtaskTimeType.None;
			break;

		case NavalBattleSubtaskType.B1:
		case NavalBattleSubtaskType.B2:
		case NavalBattleSubtaskType.B3:
			subtaskTimeType=SubtaskTimeType.Increase;
			break;

		case NavalBattleSubtaskType.C1:
		case NavalBattleSubtaskType.C2:
		case NavalBattleSubtaskType.C3:
			subtaskTimeType=SubtaskTimeType.Decrease;
			break;

		default:
			subtaskTimeType=SubtaskTimeType.None;
			break;
		}

		if(subtaskTimeType!=SubtaskTimeType.None)
		{
			// For timed subtasks, taskArg is the limit in seconds, and the elapsed time restarts
			// at 0.
			subtaskTimeLimit=curSubtaskBean.taskArg;
			subtaskSustainTime=0;
		}

		string tipsTxt = DataMgrSingleton<NavalBattleDramaTxtMgr>.Inst.GetSubtaskTxt(missionID,missionLevel,subtaskIdx);

		// Enemies appear 0.5 s later; CreateEnemyNpc then runs the first completion check.
		DelayCreateEnemyNpc();
	}

	void CheckEnemyInBattlefield()
	{
		if(!isFighting)
		{
			return;
		}
		int nPlaneCnt=0;
		int nWarshipCnt=0;

		foreach(UnitManager unitManager in MonoSingleton<GameInfo>.inst.enemyUnitMangerList)
		{
			// Missile and cannon batteries count as warship parts; any other enemy unit counts as
			// a plane.
			if(unitManager.unitAction.specificType ==SpecificType.MissileBattery || unitManager.unitAction.specificType==SpecificType.CannonBattery)
			{
				nWarshipCnt++;
			}
			else{
				nPlaneCnt++;
			}
		}

		bool isClearRequest=false;
		// In every letter group, digit 1 needs no planes left, 2 no batteries and 3 neither. For
		// example, C2 with 3 planes and 0 batteries is cleared.
		switch(curSubtaskBean.taskType)
		{
		case NavalBattleSubtaskType.A1:
			isClearRequest=nPlaneCnt==0;
			break;
		case NavalBattleSubtaskType.A2:
			isClearRequest=nWarshipCnt==0;
			break;
		case NavalBattleSubtaskType.A3:
			isClearRequest=(nPlaneCnt+nWarshipCnt)==0;
			break;

		case NavalBattleSubtaskType.B1:
			isClearRequest=nPlaneCnt==0;
			break;
		case NavalBattleSubtaskType.B2:
			isClearRequest=nWarshipCnt==0;
			break;
		case NavalBattleSubtaskType.B3:
			isClearRequest=(nPlaneCnt+nWarshipCnt)==0;
			break;

		case NavalBattleSubtaskType.C1:
			isClearRequest=nPlaneCnt==0;
			break;
		case NavalBattleSubtaskType.C2:
			isClearRequest=nWarshipCnt==0;
			break;
		case NavalBattleSubtaskType.C3:
			isClearRequest=(nPlaneCnt+nWarshipCnt)==0;
			break;

		default:
			isClearRequest=false;
			break;
		}

		if(isClearRequest)
		{
			// complete subtask
			HideWaringTime();
			
			// Resetting the timer mode stops UpdateSubtaskTime from later timing out this finished
			// subtask.
			subtaskTimeType=SubtaskTimeType.None;
			
			// The major reward is granted only the first time a subtask is passed; replays still
			// record the pass for this battle below.
			bool isTaskPassed=NavalBattleRecordMgr.Inst.IsTaskPassed(missionID,missionLevel,subtaskIdx);
			if(!isTaskPassed)
			{
				NavalBattleRecordMgr.Inst.AddNewPassedSubtaskInBattlefield(subtaskIdx);

				NavalBattleTaskReward reward=curRewardBean.GetMajorReward();
				int rewardAmount=reward.rewardAmount;
				switch(reward.rewardType)
				{
				case NavalBattleTaskRewardType.exp:
					this.fightStatus.AddRewardExp(rewardAmount);
					break;
				case NavalBattleTaskRewardType.gold:
					this.fightStatus.AddRewardGold(rewardAmount);
					break;
				}

				//最后一关一次性地过，这个奖励时间应该是不统一的
				if(nbLevBean.level==nbBean.LevelCnt && curSubtaskBean.id==nbLevBean.SubtaskCnt)
				{
					NavalBattleRewardTimeMgr.Inst.SetRewardTime(missionID);
				}
			}
			
			NavalBattleRecordMgr.Inst.AddPassedSubtaskInBattlefield(subtaskIdx);
			
			// The final subtask ends the mission directly. Otherwise the next subtask's text is
			// queued and shown 0.5 s later, and the end of that drama enters the subtask.
			if(subtaskIdx>=nbLevBean.SubtaskCnt)
			{
				// complete last subtask
				CompleteLastSubtask();
			}
			else{
				// pull drama
				PrepareDramaMsg();
				DelayDisplayDrama(NBGUIData.nextSubtaskDramaDelay);
			}
			
		}
	}

	void CreatePlayerPlane()
	{
		// The spawn point always comes from subtask 1's first player coordinate, respawns
		// included.
		NavalBattleSubtaskBean taskBean=nbLevBean.GetSubtaskBean(1);

		NavalBattleUnitCoord coord=DataMgrSingleton<NavalBattleUnitCoordMgr>.Inst.GetCoord(taskBean.playerCoordList[0]);

		string playerPlane = GetCurrentActivePlane();
		PlayerInfo info = new PlayerInfo(playerPlane,coord.position,coord.rotation);//初始化一个玩家信息类
		GameObjectCreator.CreatePlayerPlane(ref info,true);

		playerPlaneAction = MonoSingleton<GameInfo>.inst.Player.GetComponent<PlayerPlaneAction>();

		playerObjName=info.id;

		activePlaneIdx++;
	}

	string GetCurrentActivePlane()
	{
		if(activePlaneIdx<NavalBattlePlaneRecordMgr.Inst.GetChoosedPlaneCnt(missionID,nbLevBean.planeCategory))
		{
			return NavalBattlePlaneRecordMgr.Inst.GetChoosePlane(activePlaneIdx,missionID,nbLevBean.planeCategory);
		}
		else{
			MyDebug.Debug.LogError("invalid activePlaneIdx >>>"+activePlaneIdx);
			return NavalBattlePlaneRecordMgr.Inst.GetChoosePlane(0,missionID,nbLevBean.planeCategory);
		}
	}

	void CreateWingman()
	{
		// Fills wingman slots from wingmanSlot up to WingmanPlaneCnt, each at a random birth point
		// facing the player; wingmanObjName keeps only the last one created.
		while(wingmanSlot<NavalBattlePlaneRecordMgr.Inst.WingmanPlaneCnt)
		{
			Vector3 pos=DataMgrSingleton<BirthPointMgr>.Inst.GetRandomPoint();
			Quaternion	rot=Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition-pos);
			string planeName=NavalBattlePlaneRecordMgr.Inst.GetWingmanChoosedPlane(wingmanSlot);
			
			GameObject wingman =NavalBattleNpcPlaneCreator.inst.CreatePartner(planeName,pos,rot);
			wingmanObjName=wingman.name;
			
			wingmanSlot++;
		}
	}

	/// <summary>
	/// Delay the create enemy npc.
	/// </summary>
	void DelayCreateEnemyNpc()
	{
		Invoke("CreateEnemyNpc",0.5f);
	}

	/// <summary>
	/// Creates the enemy npc.
	/// </summary>
	void CreateEnemyNpc()
	{
		// Spawns enemyPlaneAmt planes of the subtask's model and level, each at a random birth
		// point facing the player.
		int cnt=curSubtaskBean.enemyPlaneAmt;

		int lev=curSubtaskBean.enemyPlaneLev;
		for(int i=0;i<cnt;i++)
		{
			Vector3 pos=DataMgrSingleton<BirthPointMgr>.Inst.GetRandomPoint();
			Quaternion	rot=Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition-pos);
			NavalBattleNpcPlaneCreator.inst.CreateEnemyNpc(curSubtaskBean.enemyPlaneModel,lev,pos,rot);
		}

		// Subtask 1's warships were already created in MissionStart, so only later subtasks spawn
		// them here.
		if(subtaskIdx !=1)
		{
			CreateTaskWarship(curSubtaskBean);
		}

		CheckEnemyInBattlefield();
	}

	void CreateTaskWarship(NavalBattleSubtaskBean taskBean)
	{
		if(taskBean==null)
		{
			return;
		}
		
		// enemyWarshipList and enemyWarshipCoordList are read at the same index, so the coordinate
		// list must be at least as long.
		int amt = taskBean.enemyWarshipList.Count;
		
		for(int i=0;i<amt;i++)
		{
			string warship = DataMgrSingleton<NavalBattleDataMgr>.Inst.GetWarshipPrefabName(taskBean.enemyWarshipList[i]);
			
			NavalBattleUnitCoord coord=DataMgrSingleton<NavalBattleUnitCoordMgr>.Inst.GetCoord(taskBean.enemyWarshipCoordList[i]);
			
			
			GameObject	resource = Resources.Load("Prefabs/Warship/"+warship, typeof(GameObject)) as GameObject;
			GameObject warshipObj = GameObject.Instantiate(resource,coord.position,coord.rotation) as GameObject;
			
			Warship warshipComponet=warshipObj.GetComponent<Warship>();
			string warshipCode=DataMgrSingleton<NavalBattleDataMgr>.Inst.GetWarshipCode(taskBean.enemyWarshipList[i]);
			warshipComponet.Init(warshipCode,taskBean.enemyCannonBatteryLev,taskBean.enemyMissileBatteryLev);
		}
	}

	void CreateFirstTaskWarship()
	{
		NavalBattleSubtaskBean taskBean=nbLevBean.GetSubtaskBean(1);
		CreateTaskWarship(taskBean);
	}

	/******************************************事件监听*******************************************/
	void AddListener()
	{
		// Each listener added here is removed in RemoveListener with the same handler, so keep the
		// two lists matched.
		Messenger.AddListener("AIDestroy",OnAIDestroy);
		Messenger<UnitManager>.AddListener("AIDestroyByMission",OnAIDestroyByMission);
		Messenger.AddListener("PlayerDestroy",OnPlayerDestroy);
		Messenger.AddListener("Surrender", OnSurrender);
		Messenger<DramaAnimEvtType>.AddListener("DramaAnimEvt",OnDramaAnimEvt);
		Messenger.AddListener("MovieCameraAnimFinishClip",OnMovieCameraAnimFinishClip);
	}
	
	void RemoveListener()
	{
		Messenger.RemoveListener("AIDestroy",OnAIDestroy);
		Messenger<UnitManager>.RemoveListener("AIDestroyByMission",OnAIDestroyByMission);
		Messenger.RemoveListener("PlayerDestroy",OnPlayerDestroy);
		Messenger.RemoveListener("Surrender", OnSurrender);
		Messenger<DramaAnimEvtType>.RemoveListener("DramaAnimEvt",OnDramaAnimEvt);
		Messenger.RemoveListener("MovieCameraAnimFinishClip",OnMovieCameraAnimFinishClip);
	}

	/// <summary>
	/// Raises the AI destroy by mission event.
	/// </summary>
	/// <param name="unitManager">Unit manager.</param>
	void OnAIDestroyByMission(UnitManager unitManager)
	{
		// An enemy death pays a floating reward only when the player's current plane made the last
		// hit; a friendly death may respawn the wingman.
		if(unitManager.unitAction.camp !=MonoSingleton<GameInfo>.inst.camp)
		{
			// AIDestroy event will be call  after this event
			
			if(unitManager.unitAction.LastAttackerName==playerObjName)
			{
				// floating reward
				int expReward=0;
				int goldReward=0;

				switch(unitManager.unitAction.specificType)
				{
				case SpecificType.AWEnemyPlane:
					expReward=curRewardBean.npcPlaneExp;
					goldReward=curRewardBean.npcPlaneGold;
					break;
				case SpecificType.CannonBattery:
					expReward=curRewardBean.cannonBatteryExp;
					goldReward=curRewardBean.cannonBatteryGold;
					break;
				case SpecificType.MissileBattery:
					expReward=curRewardBean.missileBatteryExp;
					goldReward=curRewardBean.missileBatteryGold;
					break;
				}

				fightStatus.AddRewardExp(expReward);
				fightStatus.AddRewardGold(goldReward);
				
				MonoSingleton<TextManager>.inst.ShowRewardInfo("xp",expReward);
				
				RewardCraystal();
			}
		}
		else{

			// Only the most recently created wingman is tracked; if more slots remain,
			// CreateWingman runs 3 s later.
			if(wingmanObjName==unitManager.gameObject.name)
			{
				if(wingmanSlot<NavalBattlePlaneRecordMgr.Inst.WingmanPlaneCnt)
				{
					Invoke("CreateWingman",3);
				}
			}
		}
	}

	/// <summary>
	/// Raises the AI destroy event.
	/// </summary>
	void OnAIDestroy()
	{
		// Skips the check while a drama step, subtask entry or spawn is scheduled, or while drama
		// text is showing, so kills in between do not complete a subtask early.
		bool isSwitching=IsSwitching();
		if(!isSwitching && !DramaPageMgr.Inst.IsPlaying)
		{
			CheckEnemyInBattlefield();
		}

	}

	void RewardCraystal()
	{
	}

	/// <summary>
	/// Handle actions while player plane dead
	/// </summary>
	void OnPlayerDestroy()
	{
		// With 3 chosen planes, the first two deaths respawn after 3 s with a 2.5 s fade, and the
		// third fails the mission.
		life--;
		if(life<=0)
		{
			GameFailed();
		}
		else{
			Invoke ("CreatePlayerPlane", 3);
			MonoSingleton<FadeControl>.inst.FadeoutThenFadein(2.5f);
		}
	}

	void OnSurrender()
	{
		GameFailed();
	}

	/// <summary>
	/// Handler of game failed
	/// </summary>
	void GameFailed()
	{
		HideWaringTime();

		// Only the first call acts. It stops fighting, cancels all pending Invoke calls and
		// coroutines, then reports the failure.
		if(!isFighting)
		{
			return;
		}
		
		isFighting=false;
		CancelInvoke();
		StopAllCoroutines();
		
		battleMgr.GameFailed();
		battleMgr.PostGameResult();
	}
	
}
