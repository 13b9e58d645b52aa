/*
 * Keeps the set of completed tutorial stages and decides which guide to run. LoadRecordData fills
 * the set from saved JSON, CompleteStage adds to it and reports new stages to the server, and
 * IsComplete answers queries. StartWork turns the guide flag on and starts the matching
 * HangarGuider state for hangar stages; StopWork turns it off and broadcasts TutorialMgrStopWork.
 * A single instance is created on first use and survives scene loads.
 */
using UnityEngine;
using System.Collections.Generic;
using MyDebug;
using MiniJSON;
using CYBEVIO;



public class TutorialMgr : MonoBehaviour {
	//教学关内的飞机 && 地形
	private const string TUTORIAL_PLANE = "B08";
	private const TerrainNames TUTORIAL_TERRAIN = TerrainNames.HY;
	
	//是否处于引导状态
	private bool isWork = false;
	
	//已完成的教学阶段
	private List<TutorialStage> completeStage = new List<TutorialStage>();
	
	//唯一实例
	private static TutorialMgr _inst = null;
	
	/// <summary>
	/// Finds an existing instance or creates one on a new GameObject; Awake then keeps it across
	/// loads and destroys any later duplicate.
	/// </summary>
	public static TutorialMgr Inst {
		get { 
			if (_inst == null) {
				_inst = FindObjectOfType(typeof(TutorialMgr)) as TutorialMgr;
				if (_inst == null) {
					var tger = new GameObject("TutorialMgr");
					_inst = tger.AddComponent<TutorialMgr>();
				}
			}
			return _inst;
		}
	}
	
	public bool IsWork {
		get { return _inst.isWork; }
	}

	void Awake() {
		if (_inst != null && _inst != this) {
			Destroy(gameObject);
			return;
		}
		_inst = this;
		DontDestroyOnLoad(gameObject);
	}


	//加载记录的数据
	public void LoadRecordData(string _jsonData) {
		// Rebuilds the set. A key counts only if it names a TutorialStage member and its value
		// parses to 1, so {"LearnFight":1,"BuyPlane":0} yields just LearnFight.
		completeStage.Clear();
		
		if (!string.IsNullOrEmpty(_jsonData)) {
			var dictInfo = Json.Deserialize(_jsonData) as Dictionary<string, System.Object>;
			System.Type _res = typeof(TutorialStage);
			foreach (var pair in dictInfo) {
				string key = pair.Key;
				int value = 0;
				if (int.TryParse(pair.Value.ToString(), out value) && value == 1 && System.Enum.IsDefined(_res, key)) {
					var stage = (TutorialStage)((int)System.Enum.Parse(_res, key));
					if (!completeStage.Contains(stage)) completeStage.Add(stage);
				}
			}
		}
	}

	//查看某个新手引导阶段是否已经完成
	public bool IsComplete(TutorialStage stage) {
		return completeStage.Contains(stage);
	}
	
	//完成了某个阶段的指导
	public void CompleteStage(TutorialStage stage, bool syn = true) {
		// Duplicates are ignored, so the server request is sent only the first time a stage
		// completes, and only when syn is true.
		if (!completeStage.Contains(stage)) {
			completeStage.Add(stage);
			if (syn) {
				MonoSingleton<Client>.inst.RequestWithoutMask("CompleteTutorialStage",
					stage.ToString());
			}
		}
	}

	//飞机改名后开始新手引导
	public void StartWork(TutorialStage _stage) {
		isWork = true;
		
		// LearnFight and any other stage without a branch here only set the flag.
		if (_stage == TutorialStage.ChangeName) {
			HangarGuider.Inst.EnterState(HangarGuideState.EF5_Han_Init);
		}
		else if (_stage == TutorialStage.EnterBattlefield) {
			HangarGuider.Inst.EnterState(HangarGuideState.EF5_A01_WaitEnterMap);
		}
		else if (_stage == TutorialStage.BuyPlane) {
			HangarGuider.Inst.EnterState(HangarGuideState.Sa00_InitGuideStage1);
		}
		else if (_stage == TutorialStage.BuyMissile) {
			HangarGuider.Inst.EnterState(HangarGuideState.Sb01_InitGuideStage2);
		}
		else if (_stage == TutorialStage.BuyEngine) {
			HangarGuider.Inst.EnterState(HangarGuideState.Sc01_InitGuideStage3);
		}
	}
	
	//正常推出战场则停止引导
	public void StopWork() {
		isWork = false;
		Messenger.Broadcast("TutorialMgrStopWork");
	}
	
	//进入机库检查是否需要进行新手引导
	public void EnterHangar() {
		MyDebug.Debug.LogWarning("进入机库,判断是否需要进行引导!");
		//进行改名引导
		if (!IsComplete(TutorialStage.ChangeName)) {
			StartWork(TutorialStage.ChangeName);
		}
		else if (!IsComplete(TutorialStage.EnterBattlefield)) {
			StartWork(TutorialStage.EnterBattlefield);
		}
	}

	//点击“教你操作”进入教学
	public void LearnHowToFight() {
		Singleton<PlaneRecordMgr>.inst.CurrentPlane = GetTutorialPlane();
		UserProfile.inst.TakeSnapshot();
		MonoSingleton<LocalUserProfileManager>.inst.IsControlPad = false;
		MonoSingleton<BeforeGameInfo>.inst.GameMode = GameModes.TUTORIAL;
		MonoSingleton<BeforeGameInfo>.inst.TerrainName = TerrainNames.HY;
		StartWork(TutorialStage.LearnFight);
		MonoSingleton<BeforeGameInfo>.inst.IsTeamBattle = false;
		Utils.LoadLevel("Level4");
	}

	//改名后游戏做出的请求 && 新手引导还未完成
	public bool AfterService_Rename() {
		// True only when no guide is running, BuyMissile is complete and Rename is not.
		if (!IsWork && IsComplete(TutorialStage.BuyMissile) && !IsComplete(TutorialStage.Rename)) {
			return true;
		}
		else return false;
	}

	//新手训练关内的飞机和地形
	public string GetTutorialPlane() {
		return TUTORIAL_PLANE;
	}

	//新手训练关内的的敌机等级
	public int GetNPCLevel() {
		return 1;
	}
}
