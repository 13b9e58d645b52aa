using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleManager : MonoBehaviour
{
	private static BattleManager _instance;

	private FightStatusDataMgr fightStatus;

	public bool isInMovie;

	private TerrainNames terrainName;

	private List<UnitManager> waveEnemys = new List<UnitManager>();

	private List<UnitManager> waveFriends = new List<UnitManager>();

	private bool isFinished;

	private bool overPageReady;

	private bool isRequested;

	private bool quit;

	private GameModes[] selfHandleEnemyKillsModeArray = new GameModes[]
	{
		GameModes.PHOTON_VER_1V1,
		GameModes.PHOTON_VER_2V2
	};

	public static BattleManager Inst
	{
		get
		{
			if (_instance == null)
			{
				_instance = (UnityEngine.Object.FindObjectOfType(typeof(BattleManager)) as BattleManager);
			}
			return _instance;
		}
	}

	public static bool Exist()
	{
		return _instance != null;
	}

	public bool IsFinished
	{
		get
		{
			return this.isFinished;
		}
	}

	public bool OverPageReady
	{
		get
		{
			return this.overPageReady;
		}
	}

	public static bool IsGameOver
	{
		get
		{
			return BattleManager.Exist() && BattleManager._instance.IsFinished;
		}
	}

	public bool IsRequested
	{
		get
		{
			return this.isRequested;
		}
	}

	public static string GetBattlefieldLevel(string planeCode)
	{
		PlaneCategory planeCategory = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneCategory(planeCode);
		string result = "C";
		switch (planeCategory)
		{
		case PlaneCategory.A:
			result = "A";
			break;
		case PlaneCategory.B:
			result = "B";
			break;
		case PlaneCategory.C:
			result = "C";
			break;
		case PlaneCategory.S:
		case PlaneCategory.S2:
			result = "S";
			break;
		}
		return result;
	}

	private void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
	}

	private void OnEnable()
	{
		this.AddListener();
	}

	private void OnDisable()
	{
		this.RemoveListener();
	}

	private void OnDestroy()
	{
		_instance = null;
		this.fightStatus = null;
		if (Application.isPlaying && !this.quit)
		{
			MonoSingleton<PoolManager>.inst.UnspawnObjectPoolWhenLeaveBattlefield();
		}
	}

	private void OnApplicationQuit()
	{
		this.quit = true;
	}

	private IEnumerator Start()
	{
		MyDebug.Debug.Log("BattleManager.Start");
		this.fightStatus = MonoSingleton<FightStatusDataMgr>.inst;
		GameModes gameMode = MonoSingleton<BeforeGameInfo>.inst.GameMode;
		bool isManage = DataMgrSingleton<LuaScriptMgr>.Inst.FuncMgr.StartBattle();
		MyDebug.Debug.Log("BattleManager.isManage : " + isManage);
		if (isManage)
		{
			base.enabled = true;
			this.terrainName = MonoSingleton<BeforeGameInfo>.inst.TerrainName;
			MonoSingleton<TerrainManager>.inst.CreateTerrain(this.terrainName);
			while (!MonoSingleton<TerrainManager>.inst.IsTerrainLoaded)
			{
				yield return null;
			}
			switch (gameMode)
			{
			case GameModes.Map_Defence:
				base.gameObject.AddComponent<MapCtl_Defence>();
				break;
			case GameModes.Map_Duel:
				base.gameObject.AddComponent<MapCtl_Duel>();
				break;
			case GameModes.Map_Survival:
				base.gameObject.AddComponent<MapCtl_Survival>();
				break;
			case GameModes.Map_Blitz:
				base.gameObject.AddComponent<MapCtl_Blitz>();
				break;
			case GameModes.Map_Spy:
				base.gameObject.AddComponent<MapCtl_Spy>();
				break;
			case GameModes.Map_Sweep:
				base.gameObject.AddComponent<MapCtl_Sweep>();
				break;
			case GameModes.Map_Pilotless:
				base.gameObject.AddComponent<MapCtl_Pilotless>();
				break;
			case GameModes.Map_AirRaid:
				base.gameObject.AddComponent<MapCtl_AirRaid>();
				break;
			case GameModes.Map_Boss:
				base.gameObject.AddComponent<MapCtl_Boss>();
				break;
			case GameModes.TUTORIAL:
				base.gameObject.AddComponent<TutorialController>();
				break;
			case GameModes.PHOTON_VER_1V1:
			case GameModes.PHOTON_VER_2V2:
				base.gameObject.AddComponent<PvpController>();
				break;
			case GameModes.Endless:
				Singleton<EndlessModeRecordMgr>.inst.RecordAttack();
				base.gameObject.AddComponent<EndlessController>();
				break;
			case GameModes.Dare:
				base.gameObject.AddComponent<DareController>();
				break;
			case GameModes.SURVIVAL:
				base.gameObject.AddComponent<SurvivalController>();
				break;
			case GameModes.DUEL:
				base.gameObject.AddComponent<DuelController>();
				break;
			case GameModes.BOSS:
				base.gameObject.AddComponent<BossController>();
				break;
			case GameModes.CANNON_ONLY:
				base.gameObject.AddComponent<CannonOnlyController>();
				break;
			case GameModes.SCUFFLE:
				base.gameObject.AddComponent<ScuffleController>();
				break;
			case GameModes.LEVEL_RACE:
				break;
			case GameModes.LABS_NAVAL_BATTLE:
				base.gameObject.AddComponent<NavalBattleController>();
				break;
			case GameModes.MISSION:
			{
				MissionCategoryItem missionCategoryItem = DataMgrSingleton<MissionCategoryMgr>.Inst.GetMissionCategoryItem(MonoSingleton<BeforeGameInfo>.inst.missionCategoryCode);
				switch (missionCategoryItem.majorIdx)
				{
				case 1:
					base.gameObject.AddComponent<MissionController_T1>();
					break;
				case 2:
					base.gameObject.AddComponent<MissionController_T2>();
					break;
				case 3:
					base.gameObject.AddComponent<MissionController_T3>();
					break;
				case 4:
					base.gameObject.AddComponent<MissionController_T4>();
					break;
				case 5:
					base.gameObject.AddComponent<MissionController_T5>();
					break;
				case 6:
					base.gameObject.AddComponent<MissionController_T6>();
					break;
				case 7:
					base.gameObject.AddComponent<MissionController_T7>();
					break;
				case 8:
					base.gameObject.AddComponent<MissionController_T8>();
					break;
				case 9:
					base.gameObject.AddComponent<MissionController_T9>();
					break;
				case 10:
					base.gameObject.AddComponent<MissionController_T10>();
					break;
				}
				break;
			}
			case GameModes.Career_AirRaid:
				base.gameObject.AddComponent<CareerCtl_AirRaid>();
				break;
			case GameModes.Career_Blitz:
				base.gameObject.AddComponent<CareerCtl_Blitz>();
				break;
			case GameModes.Career_Boss:
				base.gameObject.AddComponent<CareerCtl_Boss>();
				break;
			case GameModes.Career_Defence:
				base.gameObject.AddComponent<CareerCtl_Defence>();
				break;
			case GameModes.Career_Duel:
				base.gameObject.AddComponent<CareerCtl_Duel>();
				break;
			case GameModes.Career_Pilotless:
				base.gameObject.AddComponent<CareerCtl_Pilotless>();
				break;
			case GameModes.Career_Survival:
				base.gameObject.AddComponent<CareerCtl_Survival>();
				break;
			case GameModes.Career_Sweep:
				base.gameObject.AddComponent<CareerCtl_Sweep>();
				break;
			case GameModes.Career_Spy:
				base.gameObject.AddComponent<CareerCtl_Spy>();
				break;
			default:
				MyDebug.Debug.LogError(gameMode + " 游戏模式控制");
				break;
			}
		}
		else
		{
			base.enabled = false;
		}
		this.isFinished = false;
		this.isRequested = false;
		FlightAcceleration.setNeutralVector();
		Singleton<RecordAnalyzer>.inst.BeginFight();
		Singleton<BattleAnalyzer>.inst.Reset();
		this.fightStatus.StartBattle();
		Singleton<BattleAnalyzer>.inst.EnterBattlefield();
		if (!MonoSingleton<BeforeGameInfo>.inst.PvpMode)
		{
			MonoSingleton<PageController>.inst.DisactiveWaitOpponentPage();
		}
		yield break;
	}

	public void MissionComplete()
	{
		if (this.isFinished)
		{
			return;
		}
		this.GameOver(true, PvpResult.None);
	}

	public void GameFailed()
	{
		if (this.isFinished)
		{
			return;
		}
		this.GameOver(false, PvpResult.None);
	}

	public void PvpOver(PvpResult result)
	{
		this.GameOver(false, result);
	}

	public void SetOverPageReady(bool overPageReady)
	{
		this.overPageReady = overPageReady;
	}

	private void GameOver(bool isCompelete, PvpResult result = PvpResult.None)
	{
		if (!MonoSingleton<BeforeGameInfo>.inst.PvpMode)
		{
			SGData.Put("DirectEnterMapUI", true, SGData.DataScope.Game);
		}
		MonoSingleton<PageController>.inst.DismissAllPopPage();
		FightTimeMgr.Inst.StopTiming();
		Messenger.Broadcast("GameOver");
		this.isFinished = true;
		this.fightStatus.PvpResult = result;
		this.fightStatus.IsComplete = isCompelete;
		base.StartCoroutine(FightFinishPageController.Inst.GameOver_Enum(isCompelete, result));
	}

	public bool IsMissionTargetExist(List<UnitManager> unitList)
	{
		for (int i = 0; i < unitList.Count; i++)
		{
			UnitManager unitManager = unitList[i];
			if (unitManager != null)
			{
				return true;
			}
		}
		return false;
	}

	public bool IsEnemyExist()
	{
		return this.IsMissionTargetExist(MonoSingleton<GameInfo>.inst.enemyUnitMangerList);
	}

	public bool IsFlagTarget(GameObject targetObj)
	{
		bool result = false;
		GameModes gameMode = MonoSingleton<BeforeGameInfo>.inst.GameMode;
		if (gameMode != GameModes.Map_Pilotless)
		{
			if (gameMode != GameModes.Map_AirRaid)
			{
				if (gameMode == GameModes.Map_Sweep)
				{
					UnitManager component = targetObj.GetComponent<UnitManager>();
					if (component != null && component.unitAction.specificType == SpecificType.BalloonBomb)
					{
						result = true;
					}
				}
			}
			else if (MapCtl_AirRaid.Inst != null && MapCtl_AirRaid.Inst.IsFlagTarget(targetObj))
			{
				result = true;
			}
		}
		else if (MapCtl_Pilotless.Inst != null && MapCtl_Pilotless.Inst.IsFlagTarget(targetObj))
		{
			result = true;
		}
		return result;
	}

	private void AddListener()
	{
		Messenger<UnitManager>.AddListener("AIDestroyByMission", new Callback<UnitManager>(this.OnAIDestroyByMission));
		Messenger<UnitManager, PlayerType>.AddListener("AIUnitInit", new Callback<UnitManager, PlayerType>(this.OnAIUnitInit));
		Messenger.AddListener("PlayerCriticalStrike", new Callback(this.OnPlayerCriticalStrike));
		Messenger.AddListener("PlayerDestroy", new Callback(this.OnPlayerDestroy));
	}

	private void RemoveListener()
	{
		Messenger<UnitManager>.RemoveListener("AIDestroyByMission", new Callback<UnitManager>(this.OnAIDestroyByMission));
		Messenger<UnitManager, PlayerType>.RemoveListener("AIUnitInit", new Callback<UnitManager, PlayerType>(this.OnAIUnitInit));
		Messenger.RemoveListener("PlayerCriticalStrike", new Callback(this.OnPlayerCriticalStrike));
		Messenger.RemoveListener("PlayerDestroy", new Callback(this.OnPlayerDestroy));
	}

	private void OnAIDestroyByMission(UnitManager unitManager)
	{
		if (this.waveEnemys.Contains(unitManager))
		{
			this.waveEnemys.Remove(unitManager);
		}
		if (this.waveFriends.Contains(unitManager))
		{
			this.waveFriends.Remove(unitManager);
		}
		if (unitManager.unitAction.camp != MonoSingleton<GameInfo>.inst.camp)
		{
			if (!this.SelfHandleEnemyKills())
			{
				this.fightStatus.AddUnitKills(unitManager.unitAction.specificType, 1);
				this.fightStatus.BroadcastRefeshKills();
			}
			if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.BOSS && unitManager.unitAction.specificType == SpecificType.BossPlanes)
			{
				this.fightStatus.killsBoss++;
			}
		}
		Singleton<BattleAnalyzer>.inst.AIDestroy(unitManager);
	}

	private bool SelfHandleEnemyKills()
	{
		GameModes gameMode = MonoSingleton<BeforeGameInfo>.inst.GameMode;
		for (int i = 0; i < this.selfHandleEnemyKillsModeArray.Length; i++)
		{
			if (this.selfHandleEnemyKillsModeArray[i] == gameMode)
			{
				return true;
			}
		}
		return false;
	}

	private void OnAIUnitInit(UnitManager unitManager, PlayerType playerType)
	{
		if (playerType == PlayerType.Enemy)
		{
			if (!this.waveEnemys.Contains(unitManager))
			{
				this.waveEnemys.Add(unitManager);
			}
		}
		else if (!this.waveFriends.Contains(unitManager))
		{
			this.waveFriends.Add(unitManager);
		}
	}

	private void OnPlayerCriticalStrike()
	{
		this.fightStatus.CriCnt++;
	}

	private void OnPlayerDestroy()
	{
		this.fightStatus.PlayerKilledCnt++;
	}

	public void PostGameResult()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		GameModes gameMode = MonoSingleton<BeforeGameInfo>.inst.GameMode;
		int missionIndex = MonoSingleton<BeforeGameInfo>.inst.MissionIndex;
		if (this.fightStatus.IsLevelUp)
		{
			this.fightStatus.AddRewardDiamond(DataMgrSingleton<UtilArgs>.Inst.UpgradeRwdDmd);
		}
		FightStatusDataMgr.StatisticsNewPlane();
		dictionary.Add("planeName", Singleton<PlaneRecordMgr>.inst.CurrentPlane);
		dictionary.Add("gameMode", gameMode.ToString());
		dictionary.Add("isTeamBattle", (!MonoSingleton<BeforeGameInfo>.inst.IsTeamBattle) ? "0" : "1");
		dictionary.Add("channelId", MonoBehaviourSingleton<ChannelManager>.inst.GetChannelId());
		dictionary.Add("gmId", ((int)gameMode).ToString());
		dictionary.Add("missionID", missionIndex.ToString());
		dictionary.Add("kills", this.fightStatus.kills.ToString());
		dictionary.Add("kills_P", this.fightStatus.killsPlanes.ToString());
		dictionary.Add("rewardExp", this.fightStatus.RewardExpIgnoreInbox.ToString());
		dictionary.Add("rewardRes", this.fightStatus.ExportRewardResToJson());
		dictionary.Add("gameTime", FightTimeMgr.Inst.TotalFightTime.ToString("F0"));
		dictionary.Add("criCnt", this.fightStatus.CriCnt.ToString());
		bool flag = Singleton<RndBonusPkgRecordMgr>.inst.IsNeedTryToGenerate();
		dictionary.Add("TGRB", (!flag) ? "0" : "1");
		if (this.fightStatus.Blueprint.Count > 0)
		{
			dictionary.Add("bp", MiniJSON.Json.Serialize(this.fightStatus.Blueprint));
		}
		if (this.fightStatus.BrsCfgItem != null)
		{
			dictionary.Add("brs", this.fightStatus.BrsCfgItem.id.ToString());
		}
		if (!Singleton<ActivityModeRecordMgr>.inst.IsUpdated)
		{
			dictionary.Add("ex1", "1");
		}
		Dictionary<string, int> consumeWeaponDic = BaseWeanponRecordMgr<MissileRecordMgr>.Inst.GetConsumeWeaponDic();
		Dictionary<string, int> consumeWeaponDic2 = CannonRecordMgr.Inst.GetConsumeWeaponDic();
		Dictionary<string, int> dictionary2 = new Dictionary<string, int>();
		dictionary2.Merge(consumeWeaponDic);
		dictionary2.Merge(consumeWeaponDic2);
		if (dictionary2.Count > 0)
		{
			string text = MiniJSON.Json.Serialize(dictionary2);
			if (!string.IsNullOrEmpty(text))
			{
				dictionary.Add("csmMG", text);
			}
		}
		switch (gameMode)
		{
		case GameModes.Map_Defence:
		case GameModes.Map_Duel:
		case GameModes.Map_Survival:
		case GameModes.Map_Blitz:
		case GameModes.Map_Spy:
		case GameModes.Map_Sweep:
		case GameModes.Map_Pilotless:
		case GameModes.Map_AirRaid:
		{
			string mapPosId = MonoSingleton<BeforeGameInfo>.inst.MapPosId;
			dictionary.Add("posId", mapPosId);
			int num = (!this.fightStatus.IsComplete) ? 0 : 1;
			dictionary.Add("vic", num.ToString());
			if (this.fightStatus.IsComplete)
			{
				MapBuildingRecordMgr.Inst.ClearBuildingAtPosition(mapPosId);
				SGData.Put("CompleteMission", mapPosId, SGData.DataScope.Game);
				MapBuildingRecordMgr.Inst.RemoveShowedNewAppearBuilding(mapPosId);
				MapBuildingRecordMgr.Inst.RemoveAttackedBuilding(mapPosId);
			}
			break;
		}
		case GameModes.Map_Boss:
		{
			string mapPosId = MonoSingleton<BeforeGameInfo>.inst.MapPosId;
			dictionary.Add("posId", mapPosId);
			int num = (!this.fightStatus.IsComplete) ? 0 : 1;
			dictionary.Add("vic", num.ToString());
			if (this.fightStatus.IsComplete)
			{
				CostType value = MapBuildingRecordMgr.Inst.WinBoss(mapPosId, missionIndex);
				dictionary.Add("resType", value.ToString());
				SGData.Put("CompleteMission", mapPosId, SGData.DataScope.Game);
				SGData.Put("DefeateBoss", mapPosId, SGData.DataScope.Game);
				MapBuildingRecordMgr.Inst.RemoveShowedNewAppearBuilding(mapPosId);
				MapBuildingRecordMgr.Inst.RemoveAttackedBuilding(mapPosId);
			}
			break;
		}
		case GameModes.PHOTON_VER_1V1:
		case GameModes.PHOTON_VER_2V2:
			dictionary.Add("vsPoint", this.fightStatus.VsPoint.ToString());
			dictionary.Add("pvpResult", this.fightStatus.PvpResult.ToString());
			dictionary.Add("oldVsPoint", Singleton<MedalRecordMgr>.inst.GetCurrentSeasonMedal().ToString());
			dictionary.Add("BL", BattleManager.GetBattlefieldLevel(Singleton<PlaneRecordMgr>.inst.CurrentPlane));
			break;
		case GameModes.Endless:
		{
			int num = (!this.fightStatus.IsComplete) ? 0 : 1;
			dictionary.Add("vic", num.ToString());
			dictionary.Add("wave", this.fightStatus.MaxWave.ToString());
			int maxWave = Singleton<EndlessModeRecordMgr>.inst.GetMaxWave();
			if (this.fightStatus.MaxWave > maxWave)
			{
				Singleton<EndlessModeRecordMgr>.inst.SetMaxWave(this.fightStatus.MaxWave);
			}
			break;
		}
		case GameModes.Dare:
		{
			int num = (!this.fightStatus.IsComplete) ? 0 : 1;
			dictionary.Add("vic", num.ToString());
			if (this.fightStatus.IsComplete)
			{
				Singleton<DareModeRecordMgr>.inst.PassCurrentLevel();
			}
			break;
		}
		}
		if (DataMgrSingleton<GameEtcCfgMgr>.Inst.DelayFightResultRequest)
		{
			base.StartCoroutine(this.Request(dictionary));
		}
		else
		{
			this.DoRequest(dictionary);
		}
		Singleton<RecordAnalyzer>.inst.FinishFight();
		Singleton<BattleAnalyzer>.inst.Log();
		this.CheckIfNeedBlockActivityMode();
	}

	private void InsertBeforeRequest(Dictionary<string, string> paramDic)
	{
	}

	private void CheckIfNeedBlockActivityMode()
	{
		int num;
		if (this.fightStatus.IsNewAchievePlayerLevel(DataMgrSingleton<ActivityModeLimitDataMgr>.Inst.MinPlayerLev_Endless))
		{
			int num2 = 0;
			num = Singleton<EndlessModeRecordMgr>.inst.CalcOpenTimeOffset(out num2);
			if (num >= 0)
			{
				Singleton<EndlessModeRecordMgr>.inst.BlockInThisPeriod();
			}
		}
		if (this.fightStatus.IsNewAchievePlayerLevel(DataMgrSingleton<ActivityModeLimitDataMgr>.Inst.MinPlayerLev_Dare))
		{
			int num3 = 0;
			num = Singleton<DareModeRecordMgr>.inst.CalcOpenTimeOffset(out num3);
			if (num >= 0)
			{
				Singleton<DareModeRecordMgr>.inst.BlockInThisPeriod();
			}
		}
	}

	private void TestPlayDefeateBossUIAnimAfterBackToMap()
	{
		SGData.Put("FocusBuilding", "b1", SGData.DataScope.Game);
		SGData.Put("CompleteMission", "b1", SGData.DataScope.Game);
		SGData.Put("DefeateBoss", "b1", SGData.DataScope.Game);
	}

	private IEnumerator Request(Dictionary<string, string> paramDic)
	{
		yield return null;
		while (!this.overPageReady)
		{
			yield return null;
		}
		while (FightFinishPageController.Inst.IsBlocked)
		{
			yield return null;
		}
		this.DoRequest(paramDic);
		yield break;
	}

	private void DoRequest(Dictionary<string, string> paramDic)
	{
		paramDic.Add("srvTm", MonoBehaviourSingleton<TimeManager>.inst.ServerTime.ToString());
		this.InsertBeforeRequest(paramDic);
		string info = MiniJSON.Json.Serialize(paramDic);
		DataMgrSingleton<LuaScriptMgr>.Inst.FuncMgr.RequestFightResult(info);
		this.isRequested = true;
	}

	public void AddLocalReward()
	{
		UserProfile.inst.Exp += this.fightStatus.RewardExp;
		BattleRewardScaleCfgItem brsCfgItem = this.fightStatus.BrsCfgItem;
		Dictionary<CostType, int> allRewardRes = this.fightStatus.GetAllRewardRes();
		foreach (KeyValuePair<CostType, int> pair in allRewardRes)
		{
			float num = (brsCfgItem != null) ? ((!brsCfgItem.IsRelativeReward(pair.Key)) ? 1f : brsCfgItem.scale) : 1f;
			int num2 = Mathf.FloorToInt((float)pair.Value * num);
			CostHelper.IncreaseMoney(pair.Key, num2);
		}
		Dictionary<string, int> blueprint = this.fightStatus.Blueprint;
		if (blueprint != null)
		{
			foreach (KeyValuePair<string, int> pair2 in blueprint)
			{
				Singleton<BlueprintRecordMgr>.inst.AddBlueprint(pair2.Key, pair2.Value);
			}
		}
		if (MonoSingleton<BeforeGameInfo>.inst.PvpMode)
		{
			string currentPlane = Singleton<PlaneRecordMgr>.inst.CurrentPlane;
			PlaneCategory planeCategory = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneCategory(currentPlane);
			int vsPoint = this.fightStatus.VsPoint;
			Singleton<MedalRecordMgr>.inst.UpdateMedal(planeCategory, vsPoint);
		}
		foreach (KeyValuePair<string, int> pair3 in BaseWeanponRecordMgr<MissileRecordMgr>.Inst.GetConsumeWeaponDic())
		{
			BaseWeanponRecordMgr<MissileRecordMgr>.Inst.ReduceWeaponLeftAmount(pair3.Key, -pair3.Value);
		}
		foreach (KeyValuePair<string, int> pair4 in CannonRecordMgr.Inst.GetConsumeWeaponDic())
		{
			CannonRecordMgr.Inst.ReduceWeaponLeftAmount(pair4.Key, -pair4.Value);
		}
		WeaponRecordHelper.TakeSnapshot();
		this.UpdateLocalBattleRecord();
		RoleDataManager.SubmitUserData();
	}

	private void UpdateLocalBattleRecord()
	{
		GameModes gameMode = MonoSingleton<BeforeGameInfo>.inst.GameMode;
		int num = Mathf.CeilToInt(FightTimeMgr.Inst.TotalFightTime);
		BattleRecordMgr inst = Singleton<BattleRecordMgr>.inst;
		if (this.IsTeamBattle())
		{
			inst.TeamBattleCnt++;
			Singleton<AchievementManager>.inst.UnlockAllAchievements();
		}
		else
		{
			inst.CritCnt += this.fightStatus.CriCnt;
			inst.TotalTime += num;
			if (MonoSingleton<BeforeGameInfo>.inst.PvpMode)
			{
				bool flag = this.fightStatus.PvpResult == PvpResult.Win;
				if (gameMode == GameModes.PHOTON_VER_1V1)
				{
					if (flag)
					{
						inst.PVP1WinCount++;
					}
					inst.PVP1TotalTime += num;
					inst.PVP1Count++;
					inst.PVP1KillCnt += this.fightStatus.kills;
				}
				else if (gameMode == GameModes.PHOTON_VER_2V2)
				{
					if (flag)
					{
						inst.PVP2WinCount++;
					}
					inst.PVP2TotalTime += num;
					inst.PVP2Count++;
					inst.PVP2KillCnt += this.fightStatus.kills;
				}
			}
			else
			{
				inst.GenKillCnt += this.fightStatus.kills;
			}
			Singleton<AchievementManager>.inst.UnlockAllAchievements();
		}
	}

	private bool IsTeamBattle()
	{
		return MonoSingleton<BeforeGameInfo>.inst.PvpMode && MonoSingleton<BeforeGameInfo>.inst.IsTeamBattle;
	}
}
