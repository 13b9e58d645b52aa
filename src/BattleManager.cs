/*
 * Runs one battle scene: Start builds the terrain, waits for it to load, attaches the mode's
 * controller component, then resets the fight trackers. While the component is enabled, message
 * handlers record unit spawns, AI deaths, critical hits and player deaths into the
 * FightStatusDataMgr fetched in Start. MissionComplete, GameFailed or PvpOver funnel into
 * GameOver, which sets the finished flag and starts the finish page. PostGameResult then sends the
 * result, at once or after the finish page reports ready through SetOverPageReady, and
 * AddLocalReward applies rewards and records locally. The static Inst and IsGameOver let other
 * code reach the live instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake or on the first Inst lookup, cleared in OnDestroy. Exist and IsGameOver read
	/// this field directly, so they return false until one of those has run.
	/// </summary>
	private static BattleManager _instance;

	/// <summary>
	/// Assigned in Start and nulled in OnDestroy; the message handlers and the result methods
	/// dereference it, so they rely on Start having run first.
	/// </summary>
	private FightStatusDataMgr fightStatus;

	public bool isInMovie;

	private TerrainNames terrainName;

	/// <summary>
	/// Units announced through "AIUnitInit" as PlayerType.Enemy, and removed again when
	/// "AIDestroyByMission" reports them.
	/// </summary>
	private List<UnitManager> waveEnemys = new List<UnitManager>();

	/// <summary>
	/// Units announced with any PlayerType other than Enemy; kept the same way as waveEnemys.
	/// </summary>
	private List<UnitManager> waveFriends = new List<UnitManager>();

	private bool isFinished;

	private bool overPageReady;

	private bool isRequested;

	/// <summary>
	/// Set by OnApplicationQuit so that OnDestroy during shutdown skips unspawning the battlefield
	/// pools.
	/// </summary>
	private bool quit;

	/// <summary>
	/// Modes in which OnAIDestroyByMission does not add enemy kills to fightStatus; the two PvP
	/// modes route to PvpController in Start.
	/// </summary>
	private GameModes[] selfHandleEnemyKillsModeArray = new GameModes[]
	{
		GameModes.PHOTON_VER_1V1,
		GameModes.PHOTON_VER_2V2
	};

	public static BattleManager Inst
	{
		// Falls back to a scene search with FindObjectOfType when the field is still null, for
		// example when called before this object's Awake.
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

	/// <summary>
	/// Maps the plane's category to a one-letter level. S and S2 both give "S", and any category
	/// not listed keeps the default "C".
	/// </summary>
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
		// Keeps the first instance if another one already registered.
		if (_instance == null)
		{
			_instance = this;
		}
	}

	/// <summary>
	/// Listeners follow the enabled state, so setting enabled to false in Start also unsubscribes
	/// every handler through OnDisable.
	/// </summary>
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
		// The field is cleared whichever instance is destroyed, so a later Inst access falls back
		// to FindObjectOfType.
		_instance = null;
		this.fightStatus = null;
		// Application.isPlaying is false when the object is torn down outside play mode; together
		// with quit this limits unspawning to leaving the battlefield during play.
		if (Application.isPlaying && !this.quit)
		{
			MonoSingleton<PoolManager>.inst.UnspawnObjectPoolWhenLeaveBattlefield();
		}
	}

	private void OnApplicationQuit()
	{
		this.quit = true;
	}

	/// <summary>
	/// Runs as a coroutine so it can yield each frame while the terrain loads; the mode controller
	/// is attached only after IsTerrainLoaded turns true.
	/// </summary>
	private IEnumerator Start()
	{
		MyDebug.Debug.Log("BattleManager.Start");
		this.fightStatus = MonoSingleton<FightStatusDataMgr>.inst;
		GameModes gameMode = MonoSingleton<BeforeGameInfo>.inst.GameMode;
		// The Lua side decides whether this manager handles the battle. When it returns false, no
		// terrain or controller is created, but the tracker resets after the switch still run.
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
			// LEVEL_RACE attaches no controller component.
			case GameModes.LEVEL_RACE:
				break;
			case GameModes.LABS_NAVAL_BATTLE:
				base.gameObject.AddComponent<NavalBattleController>();
				break;
			case GameModes.MISSION:
			{
				MissionCategoryItem missionCategoryItem = DataMgrSingleton<MissionCategoryMgr>.Inst.GetMissionCategoryItem(MonoSingleton<BeforeGameInfo>.inst.missionCategoryCode);
				// Mission controllers are chosen by the category's majorIdx from 1 to 10; any
				// other index attaches nothing and logs nothing.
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
				// Logs the unhandled mode name as an error; no controller is attached, but the
				// battle start steps below still run.
				MyDebug.Debug.LogError(gameMode + " 游戏模式控制");
				break;
			}
		}
		else
		{
			// Disabling the component fires OnDisable and removes the listeners. The coroutine
			// itself keeps running, since disabling a MonoBehaviour does not stop its coroutines.
			base.enabled = false;
		}
		this.isFinished = false;
		this.isRequested = false;
		// Reset steps run in this order for every mode: neutral acceleration vector, record
		// analyzer, battle analyzer reset, fight status start, then battlefield entry.
		FlightAcceleration.setNeutralVector();
		Singleton<RecordAnalyzer>.inst.BeginFight();
		Singleton<BattleAnalyzer>.inst.Reset();
		this.fightStatus.StartBattle();
		Singleton<BattleAnalyzer>.inst.EnterBattlefield();
		// The wait-for-opponent page is closed here only outside PvP.
		if (!MonoSingleton<BeforeGameInfo>.inst.PvpMode)
		{
			MonoSingleton<PageController>.inst.DisactiveWaitOpponentPage();
		}
		yield break;
	}

	/// <summary>
	/// Ignored once the battle has finished, so only the first of MissionComplete or GameFailed
	/// decides the outcome.
	/// </summary>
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

	/// <summary>
	/// Reports a PvP end as not complete and carries the result; it checks isFinished itself
	/// neither before nor inside GameOver.
	/// </summary>
	public void PvpOver(PvpResult result)
	{
		this.GameOver(false, result);
	}

	/// <summary>
	/// Read by the Request coroutine, which waits for true before sending a delayed fight result.
	/// </summary>
	public void SetOverPageReady(bool overPageReady)
	{
		this.overPageReady = overPageReady;
	}

	private void GameOver(bool isCompelete, PvpResult result = PvpResult.None)
	{
		// Outside PvP, stores a game-scope flag named DirectEnterMapUI set to true.
		if (!MonoSingleton<BeforeGameInfo>.inst.PvpMode)
		{
			SGData.Put("DirectEnterMapUI", true, SGData.DataScope.Game);
		}
		MonoSingleton<PageController>.inst.DismissAllPopPage();
		FightTimeMgr.Inst.StopTiming();
		Messenger.Broadcast("GameOver");
		// Setting this makes later MissionComplete and GameFailed calls return early and makes
		// IsGameOver true. The result fields are set before the finish page coroutine starts, and
		// that coroutine runs on this component.
		this.isFinished = true;
		this.fightStatus.PvpResult = result;
		this.fightStatus.IsComplete = isCompelete;
		base.StartCoroutine(FightFinishPageController.Inst.GameOver_Enum(isCompelete, result));
	}

	/// <summary>
	/// Returns true as soon as any entry is non-null. Unity's overloaded equality treats destroyed
	/// objects as null, so a list that holds only destroyed units, or an empty list, gives false.
	/// </summary>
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

	/// <summary>
	/// Pilotless and AirRaid ask their map controller's instance and give false when it is absent.
	/// Sweep counts a target only if it carries a UnitManager whose specific type is BalloonBomb.
	/// Every other mode gives false.
	/// </summary>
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
					UnitManager unitManager = targetObj.GetComponent<UnitManager>();
					if (unitManager != null && unitManager.unitAction.specificType == SpecificType.BalloonBomb)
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
		// Handlers are built from method groups, so RemoveListener's new delegates compare equal
		// to these and unsubscribe them.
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

	/// <summary>
	/// Drops the unit from both wave lists. A unit whose camp differs from the player's camp counts
	/// as an enemy kill, except in the self-handled PvP modes. The battle analyzer is told about
	/// every destroyed unit regardless.
	/// </summary>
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
			// Boss kills are counted only in the BOSS game mode and only for units of type
			// BossPlanes, even when the PvP rule above skipped the normal kill count.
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

	/// <summary>
	/// Contains checks keep each unit in a list once even if the init message is sent twice for it.
	/// </summary>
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

	/// <summary>
	/// Collects the result as string pairs, adds mode-specific fields, then sends it.
	/// Dictionary.Add throws on a repeated key, so each key may be added only once, including
	/// "srvTm", which DoRequest adds later.
	/// </summary>
	public void PostGameResult()
	{
		Dictionary<string, string> paramDic = new Dictionary<string, string>();
		GameModes gameMode = MonoSingleton<BeforeGameInfo>.inst.GameMode;
		int missionIndex = MonoSingleton<BeforeGameInfo>.inst.MissionIndex;
		// The level-up diamond bonus is added before the reward resources are exported below, so
		// it is part of "rewardRes".
		if (this.fightStatus.IsLevelUp)
		{
			this.fightStatus.AddRewardDiamond(DataMgrSingleton<UtilArgs>.Inst.UpgradeRwdDmd);
		}
		FightStatusDataMgr.StatisticsNewPlane();
		paramDic.Add("planeName", Singleton<PlaneRecordMgr>.inst.CurrentPlane);
		paramDic.Add("gameMode", gameMode.ToString());
		// Uses BeforeGameInfo.IsTeamBattle alone, while the local record's IsTeamBattle also
		// requires PvpMode, so the two can disagree outside PvP.
		paramDic.Add("isTeamBattle", (!MonoSingleton<BeforeGameInfo>.inst.IsTeamBattle) ? "0" : "1");
		paramDic.Add("channelId", MonoBehaviourSingleton<ChannelManager>.inst.GetChannelId());
		paramDic.Add("gmId", ((int)gameMode).ToString());
		paramDic.Add("missionID", missionIndex.ToString());
		paramDic.Add("kills", this.fightStatus.kills.ToString());
		paramDic.Add("kills_P", this.fightStatus.killsPlanes.ToString());
		paramDic.Add("rewardExp", this.fightStatus.RewardExpIgnoreInbox.ToString());
		paramDic.Add("rewardRes", this.fightStatus.ExportRewardResToJson());
		// "F0" rounds to a whole number: a fight time of 61.6 seconds is sent as "62".
		paramDic.Add("gameTime", FightTimeMgr.Inst.TotalFightTime.ToString("F0"));
		paramDic.Add("criCnt", this.fightStatus.CriCnt.ToString());
		bool needTryGenerateRndBonus = Singleton<RndBonusPkgRecordMgr>.inst.IsNeedTryToGenerate();
		paramDic.Add("TGRB", (!needTryGenerateRndBonus) ? "0" : "1");
		if (this.fightStatus.Blueprint.Count > 0)
		{
			paramDic.Add("bp", MiniJSON.Json.Serialize(this.fightStatus.Blueprint));
		}
		if (this.fightStatus.BrsCfgItem != null)
		{
			paramDic.Add("brs", this.fightStatus.BrsCfgItem.id.ToString());
		}
		if (!Singleton<ActivityModeRecordMgr>.inst.IsUpdated)
		{
			paramDic.Add("ex1", "1");
		}
		// Missile and cannon consumption are merged into one map and sent as "csmMG" only when
		// that map is non-empty and serializes to a non-empty string.
		Dictionary<string, int> consumeWeaponDic = BaseWeanponRecordMgr<MissileRecordMgr>.Inst.GetConsumeWeaponDic();
		Dictionary<string, int> cannonConsumeWeaponDic = CannonRecordMgr.Inst.GetConsumeWeaponDic();
		Dictionary<string, int> totalConsumeWeaponDic = new Dictionary<string, int>();
		totalConsumeWeaponDic.Merge(consumeWeaponDic);
		totalConsumeWeaponDic.Merge(cannonConsumeWeaponDic);
		if (totalConsumeWeaponDic.Count > 0)
		{
			string consumeWeaponJson = MiniJSON.Json.Serialize(totalConsumeWeaponDic);
			if (!string.IsNullOrEmpty(consumeWeaponJson))
			{
				paramDic.Add("csmMG", consumeWeaponJson);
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
			paramDic.Add("posId", mapPosId);
			// Victory is sent as "1" when IsComplete is true and "0" otherwise; on a win the
			// building at this map position is cleared and the position is stored as the completed
			// mission.
			int victory = (!this.fightStatus.IsComplete) ? 0 : 1;
			paramDic.Add("vic", victory.ToString());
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
			paramDic.Add("posId", mapPosId);
			int victory = (!this.fightStatus.IsComplete) ? 0 : 1;
			paramDic.Add("vic", victory.ToString());
			if (this.fightStatus.IsComplete)
			{
				// A won boss fight also sends the resource type returned by WinBoss and stores the
				// position as a defeated boss.
				CostType resType = MapBuildingRecordMgr.Inst.WinBoss(mapPosId, missionIndex);
				paramDic.Add("resType", resType.ToString());
				SGData.Put("CompleteMission", mapPosId, SGData.DataScope.Game);
				SGData.Put("DefeateBoss", mapPosId, SGData.DataScope.Game);
				MapBuildingRecordMgr.Inst.RemoveShowedNewAppearBuilding(mapPosId);
				MapBuildingRecordMgr.Inst.RemoveAttackedBuilding(mapPosId);
			}
			break;
		}
		case GameModes.PHOTON_VER_1V1:
		case GameModes.PHOTON_VER_2V2:
			paramDic.Add("vsPoint", this.fightStatus.VsPoint.ToString());
			paramDic.Add("pvpResult", this.fightStatus.PvpResult.ToString());
			// "oldVsPoint" is read from the medal record before AddLocalReward calls UpdateMedal.
			paramDic.Add("oldVsPoint", Singleton<MedalRecordMgr>.inst.GetCurrentSeasonMedal().ToString());
			paramDic.Add("BL", BattleManager.GetBattlefieldLevel(Singleton<PlaneRecordMgr>.inst.CurrentPlane));
			break;
		case GameModes.Endless:
		{
			int victory = (!this.fightStatus.IsComplete) ? 0 : 1;
			paramDic.Add("vic", victory.ToString());
			paramDic.Add("wave", this.fightStatus.MaxWave.ToString());
			int maxWave = Singleton<EndlessModeRecordMgr>.inst.GetMaxWave();
			// Only a higher wave is stored: a best of 12 and a fight reaching 15 saves 15, while a
			// fight reaching 10 leaves 12.
			if (this.fightStatus.MaxWave > maxWave)
			{
				Singleton<EndlessModeRecordMgr>.inst.SetMaxWave(this.fightStatus.MaxWave);
			}
			break;
		}
		case GameModes.Dare:
		{
			int victory = (!this.fightStatus.IsComplete) ? 0 : 1;
			paramDic.Add("vic", victory.ToString());
			if (this.fightStatus.IsComplete)
			{
				Singleton<DareModeRecordMgr>.inst.PassCurrentLevel();
			}
			break;
		}
		}
		// With the delay enabled the request waits in the Request coroutine, but the analyzer
		// calls and activity mode check after this run immediately either way.
		if (DataMgrSingleton<GameEtcCfgMgr>.Inst.DelayFightResultRequest)
		{
			base.StartCoroutine(this.Request(paramDic));
		}
		else
		{
			this.DoRequest(paramDic);
		}
		Singleton<RecordAnalyzer>.inst.FinishFight();
		Singleton<BattleAnalyzer>.inst.Log();
		this.CheckIfNeedBlockActivityMode();
	}

	/// <summary>
	/// DoRequest calls this after adding "srvTm" and before serializing, so any key added here is
	/// included in the request.
	/// </summary>
	private void InsertBeforeRequest(Dictionary<string, string> paramDic)
	{
	}

	/// <summary>
	/// For Endless and Dare separately, when this fight brought the player to that mode's minimum
	/// level and CalcOpenTimeOffset returns zero or more, the mode is blocked for the current
	/// period. The rest-time outputs are not used.
	/// </summary>
	private void CheckIfNeedBlockActivityMode()
	{
		int openTimeOffset;
		if (this.fightStatus.IsNewAchievePlayerLevel(DataMgrSingleton<ActivityModeLimitDataMgr>.Inst.MinPlayerLev_Endless))
		{
			int endlessRestTime = 0;
			openTimeOffset = Singleton<EndlessModeRecordMgr>.inst.CalcOpenTimeOffset(out endlessRestTime);
			if (openTimeOffset >= 0)
			{
				Singleton<EndlessModeRecordMgr>.inst.BlockInThisPeriod();
			}
		}
		if (this.fightStatus.IsNewAchievePlayerLevel(DataMgrSingleton<ActivityModeLimitDataMgr>.Inst.MinPlayerLev_Dare))
		{
			int dareRestTime = 0;
			openTimeOffset = Singleton<DareModeRecordMgr>.inst.CalcOpenTimeOffset(out dareRestTime);
			if (openTimeOffset >= 0)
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

	/// <summary>
	/// Skips one frame first, then waits until SetOverPageReady(true) has been called and the
	/// finish page is no longer blocked, checking once per frame.
	/// </summary>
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
		// Server time is added at send time, so a delayed request carries the time it was actually
		// sent rather than when the result was built.
		paramDic.Add("srvTm", MonoBehaviourSingleton<TimeManager>.inst.ServerTime.ToString());
		this.InsertBeforeRequest(paramDic);
		string info = MiniJSON.Json.Serialize(paramDic);
		DataMgrSingleton<LuaScriptMgr>.Inst.FuncMgr.RequestFightResult(info);
		// Set only after the Lua request call returns; IsRequested reads it.
		this.isRequested = true;
	}

	/// <summary>
	/// Applies rewards locally in order: experience, scaled resources, blueprints, PvP medals,
	/// weapon counts, a weapon snapshot, the battle record, then SubmitUserData last so it runs
	/// after every other local change.
	/// </summary>
	public void AddLocalReward()
	{
		UserProfile.inst.Exp += this.fightStatus.RewardExp;
		BattleRewardScaleCfgItem brsCfgItem = this.fightStatus.BrsCfgItem;
		Dictionary<CostType, int> allRewardRes = this.fightStatus.GetAllRewardRes();
		foreach (KeyValuePair<CostType, int> pair in allRewardRes)
		{
			// A scale other than 1 applies only when a scale config exists and marks this resource
			// type as relative.
			float rewardScale = (brsCfgItem != null) ? ((!brsCfgItem.IsRelativeReward(pair.Key)) ? 1f : brsCfgItem.scale) : 1f;
			// The scaled amount is floored: 7 at scale 1.3 is 9.1 and gives 9; 150 at 1.5 gives
			// 225.
			int rewardAmount = Mathf.FloorToInt((float)pair.Value * rewardScale);
			CostHelper.IncreaseMoney(pair.Key, rewardAmount);
		}
		Dictionary<string, int> blueprint = this.fightStatus.Blueprint;
		if (blueprint != null)
		{
			foreach (KeyValuePair<string, int> blueprintPair in blueprint)
			{
				Singleton<BlueprintRecordMgr>.inst.AddBlueprint(blueprintPair.Key, blueprintPair.Value);
			}
		}
		if (MonoSingleton<BeforeGameInfo>.inst.PvpMode)
		{
			string currentPlane = Singleton<PlaneRecordMgr>.inst.CurrentPlane;
			PlaneCategory planeCategory = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneCategory(currentPlane);
			int vsPoint = this.fightStatus.VsPoint;
			Singleton<MedalRecordMgr>.inst.UpdateMedal(planeCategory, vsPoint);
		}
		// Passes each consumed weapon entry from the missile and cannon managers to their
		// ReduceWeaponLeftAmount, with the count negated.
		foreach (KeyValuePair<string, int> missilePair in BaseWeanponRecordMgr<MissileRecordMgr>.Inst.GetConsumeWeaponDic())
		{
			BaseWeanponRecordMgr<MissileRecordMgr>.Inst.ReduceWeaponLeftAmount(missilePair.Key, -missilePair.Value);
		}
		foreach (KeyValuePair<string, int> cannonPair in CannonRecordMgr.Inst.GetConsumeWeaponDic())
		{
			CannonRecordMgr.Inst.ReduceWeaponLeftAmount(cannonPair.Key, -cannonPair.Value);
		}
		WeaponRecordHelper.TakeSnapshot();
		this.UpdateLocalBattleRecord();
		RoleDataManager.SubmitUserData();
	}

	private void UpdateLocalBattleRecord()
	{
		GameModes gameMode = MonoSingleton<BeforeGameInfo>.inst.GameMode;
		// Fight time is rounded up, so 61.2 seconds counts as 62.
		int totalFightTime = Mathf.CeilToInt(FightTimeMgr.Inst.TotalFightTime);
		BattleRecordMgr battleRecordMgr = Singleton<BattleRecordMgr>.inst;
		// A team battle only raises TeamBattleCnt; crits, time and kills are not added for it.
		// Both branches end by unlocking achievements.
		if (this.IsTeamBattle())
		{
			battleRecordMgr.TeamBattleCnt++;
			Singleton<AchievementManager>.inst.UnlockAllAchievements();
		}
		else
		{
			battleRecordMgr.CritCnt += this.fightStatus.CriCnt;
			battleRecordMgr.TotalTime += totalFightTime;
			if (MonoSingleton<BeforeGameInfo>.inst.PvpMode)
			{
				// Wins are counted only when PvpResult is Win; other results still add the fight's
				// time, count and kills.
				bool isWin = this.fightStatus.PvpResult == PvpResult.Win;
				if (gameMode == GameModes.PHOTON_VER_1V1)
				{
					if (isWin)
					{
						battleRecordMgr.PVP1WinCount++;
					}
					battleRecordMgr.PVP1TotalTime += totalFightTime;
					battleRecordMgr.PVP1Count++;
					battleRecordMgr.PVP1KillCnt += this.fightStatus.kills;
				}
				else if (gameMode == GameModes.PHOTON_VER_2V2)
				{
					if (isWin)
					{
						battleRecordMgr.PVP2WinCount++;
					}
					battleRecordMgr.PVP2TotalTime += totalFightTime;
					battleRecordMgr.PVP2Count++;
					battleRecordMgr.PVP2KillCnt += this.fightStatus.kills;
				}
			}
			else
			{
				// Outside PvP, kills go to the general counter.
				battleRecordMgr.GenKillCnt += this.fightStatus.kills;
			}
			Singleton<AchievementManager>.inst.UnlockAllAchievements();
		}
	}

	private bool IsTeamBattle()
	{
		// Both PvpMode and IsTeamBattle must be true, so a team flag outside PvP counts as a solo
		// battle here.
		return MonoSingleton<BeforeGameInfo>.inst.PvpMode && MonoSingleton<BeforeGameInfo>.inst.IsTeamBattle;
	}
}
