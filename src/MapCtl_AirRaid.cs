/*
 * Runs an air raid mission in which the player must destroy set counts of unit types while
 * red-camp AI planes are spawned. Start registers messenger listeners, then MissionStart loads
 * level data, sets the target counts and the AI plane budget, spawns the player and fills the HUD.
 * After the intro delay it spawns the mission units and the first plane wave. Each
 * AIDestroyByMission event updates per-type kill counts and HUD slots, completes the mission once
 * every target count is met, and queues a replacement for a destroyed plane while the budget
 * lasts. Player destruction or surrender fails the mission.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 空中突袭.
/// </summary>
public class MapCtl_AirRaid : MapModeBasicCtl
	{
	// ------Private Vars------

	private static MapCtl_AirRaid _inst = null;
	private Map_AirRaidData levelData;
	private Dictionary<SpecificType, int> targetAmt;
	/// <summary>
	/// Kills per unit type, created on the first kill of each type; this includes types that are
	/// not targets, such as planes.
	/// </summary>
	private Dictionary<SpecificType, XInt> killedAmt = new Dictionary<SpecificType, XInt>();

	private List<GameObject> flagTarget = new List<GameObject>();

	/// <summary>
	/// Budget of AI planes still allowed to spawn, read and written through restAiPlaneAmt.
	/// Example: aiPlaneMaxAmt 5 and aiPlaneInitAmt 3 spawn three planes at start and leave 2; the
	/// next two plane kills each queue a replacement, and later kills spawn none.
	/// </summary>
	private XInt __restAiPlaneAmt = new XInt();
	private int restAiPlaneAmt
	{
		get
		{
			return __restAiPlaneAmt.Value;
		}
		set
		{
			__restAiPlaneAmt.Value = value;
		}
	}

	private Vector3 aiBasePoint = Vector3.zero;

	// ------Public API------

	public static MapCtl_AirRaid Inst
	{
		get
		{
			return _inst;
		}
	}


	// ------Events  Area------

	private void Awake()
	{
		// Exposed through Inst and cleared in OnDestroy, so Inst is null outside this object's
		// lifetime.
		_inst = this;
	}

	private void Start()
	{
		AddListener();
		MissionStart();
	}

	private void OnDestroy()
	{
		_inst = null;
		RemoveListener();
	}


	// ------Private Functions------

	protected override void InitLevelData()
	{
		levelData = DataMgrSingleton<Map_AirRaidDataMgr>.Inst.GetAirRaidData(missionID);
		basicLevelData = levelData;
	}

	protected override void MissionStart()
	{
		base.MissionStart();
		InitLevelData();

		targetAmt = levelData.tagetAmt;
		restAiPlaneAmt = levelData.aiPlaneMaxAmt;

		// Mission units and planes wait for the sum of these three notifier timings before
		// spawning.
		float timePostElapsed = BattlefieldMsgNotifier.FirstWaveWaitTime
			+ BattlefieldMsgNotifier.InfoTotalTime
			+ BattlefieldMsgNotifier.WaveStartDelayTime;
		StartCoroutine("CreateInitAi", timePostElapsed);
		FightTimeMgr.Inst.Timing(levelData.time);


		CreatePlayer();
		UIMsgAtStart();
	}

	private void UIMsgAtStart()
	{
		MonoSingleton<BattlefieldMsgNotifier>.inst.RepeatUpdateDisplayTime();

		SpecificType sType = SpecificType.RadarUnit;
		SpecificType sType2 = SpecificType.RadarUnit;
		int value = 0;
		int value2 = 0;
		int arrayIdx = 0;
		// Each target type gets a HUD slot in dictionary order, and the first two types are
		// remembered for the mode text. Types other than the three listed show Icon_Score.
		foreach (var target in targetAmt)
		{
			string icon = string.Empty;
			if (target.Key == SpecificType.RadarUnit)
				icon = "Icon_Radar";
			else if (target.Key == SpecificType.AAGun)
				icon = "Icon_Anti-aircraft_guns";
			else if (target.Key == SpecificType.AAMissile)
				icon = "Icon_Anti-aircraft_empty_missile";
			else
				icon = "Icon_Score";

			MonoSingleton<HUDPageLogic>.inst.InitFightStatus(arrayIdx, icon, "0/" + target.Value);
			arrayIdx++;

			if (arrayIdx == 1)
			{
				sType = target.Key;
				value = target.Value;
			}
			else if (arrayIdx == 2)
			{
				sType2 = target.Key;
				value2 = target.Value;
			}
		}

		string gameModeName = LocalizeUtils.GetGameModeName(gameMode);
		string mapInfoTxt = string.Empty;
		// Exactly one target type uses the one-target text; any other count uses the two-target
		// text, which names only the first two types.
		if (arrayIdx == 1)
		{
			string targetName = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("EtcUnit_" + sType);
			mapInfoTxt = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Map_AirRaid_Info1", value, targetName);
		}
		else
		{
			string targetName = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("EtcUnit_" + sType);
			string targetName2 = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("EtcUnit_" + sType2);
			mapInfoTxt = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Map_AirRaid_Info2", value, targetName, value2, targetName2);
		}
		MonoSingleton<BattlefieldMsgNotifier>.inst.DelayShowGameMode(gameModeName, mapInfoTxt);
	}

	private void CreatePlayer()
	{
		var birthPoint = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerPoint(gameMode, terrain);
		var birthDir = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerRotation(gameMode, terrain);
		var playerInfo = new PlayerInfo(Singleton<PlaneRecordMgr>.inst.CurrentPlane, birthPoint, birthDir);
		GameObjectCreator.CreatePlayerPlane(ref playerInfo, true);
		playerPlaneAction = MonoSingleton<GameInfo>.inst.Player.GetComponent<PlayerPlaneAction>();
	}

	private IEnumerator CreateInitAi(float delay)
	{
		yield return Yielders.GetWaitForSeconds(delay);
		StartCoroutine("CreateEtcAI", 0);
		StartCoroutine("CreateAIPlaneWave");
	}

	private IEnumerator CreateAIPlaneWave()
	{
		for (int i = 0; i < levelData.aiPlaneInitAmt; i++)
		{
			// Each plane spawned here draws from the shared budget, so the initial wave stops
			// early if aiPlaneInitAmt exceeds aiPlaneMaxAmt.
			if (restAiPlaneAmt <= 0)
				break;
			CreateOneAiPlane(i + 1);
			restAiPlaneAmt--;
			yield return Yielders.EndOfFrame;
		}
	}

	private void CreateOneAiPlane(int idx)
	{
		var unitPos = new UnitPos();
		unitPos.specificType = SpecificType.Planes;
		unitPos.grade = levelData.aiPlaneLev;
		unitPos.camp = Camps.Red;
		var singleAiBirthPointInfo = DataMgrSingleton<BirthPointMgr>.Inst.GetAiBirthPointInfo(gameMode);
		// idx is passed to GetPoint together with aiBasePoint, which stays Vector3.zero. Each
		// plane turns to face the player's position at the moment it spawns.
		unitPos.position = singleAiBirthPointInfo.GetPoint(aiBasePoint, 0f, idx);
		unitPos.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - unitPos.position);
		GameObjectCreator.CreateUnit(unitPos);
	}

	private void CreateAiPlaneDelay()
	{
		// Replacements always use index 1.
		CreateOneAiPlane(1);
		MonoSingleton<TextManager>.inst.ShowNewEnemyComing();
	}

	private IEnumerator CreateEtcAI(float delay)
	{
		yield return Yielders.GetWaitForSeconds(delay);

		foreach (var pack in DataMgrSingleton<Map_AirRaidUnitCoordMgr>.Inst.GetEtcUnitPackList(missionID))
		{
			foreach (int idx in pack.GetCoordIdxList(terrain))
			{
				EtcUnitCoordMgr.UnitCoord coord = DataMgrSingleton<EtcUnitCoordMgr>.Inst.GetUnitCoord(terrain, pack.unitType, idx);
				var unitPos = new UnitPos();
				unitPos.specificType = pack.unitType;
				unitPos.grade = pack.unitLev;
				unitPos.position = coord.position;
				unitPos.rotation = coord.rotation;
				GameObject unitObj = GameObjectCreator.CreateUnit(unitPos);
				// Only units whose type has a target count are tracked as flag targets. Spawning
				// is paced at one unit per frame.
				if (unitObj != null && targetAmt.ContainsKey(pack.unitType))
				{
					flagTarget.Add(unitObj);
				}
				yield return Yielders.EndOfFrame;
			}
		}
	}

	public bool IsFlagTarget(GameObject obj)
	{
		return flagTarget.Contains(obj);
	}

	private void AddKilledAmt(SpecificType sType)
	{
		if (killedAmt.ContainsKey(sType))
			killedAmt[sType].Value++;
		else
			killedAmt[sType] = new XInt(1);

		int idx = 0;
		bool complete = true;
		// Walks the same targetAmt dictionary as UIMsgAtStart, so idx matches the HUD slot.
		// Example: targets Radar 2 and AAGun 3 with 2 kills each show 2/2 and 2/3 and stay
		// incomplete; the next AAGun kill completes the mission. Any kill, including a plane,
		// reruns this check.
		foreach (var target in targetAmt)
		{
			int amt = 0;
			if (killedAmt.ContainsKey(target.Key))
			{
				amt = killedAmt[target.Key].Value;
			}
			if (amt < target.Value)
				complete = false;
			MonoSingleton<BattlefieldMsgNotifier>.inst.UpdateFightStatus(idx, amt + "/" + target.Value);
			idx++;
		}

		if (complete)
		{
			MissionCompleted();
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


	// ------Events  Callback------

	private void OnAIDestroyByMission(UnitManager unitManager)
	{
		// Removed first so IsFlagTarget returns false for this object from here on.
		flagTarget.Remove(unitManager.gameObject);

		RewardAfterAiDestroy(unitManager);
		AddKilledAmt(unitManager.unitAction.specificType);

		// The budget is reduced now, when the replacement is queued, not when CreateAiPlaneDelay
		// runs three seconds later.
		if (unitManager.unitAction.specificType == SpecificType.Planes && restAiPlaneAmt > 0)
		{
			Invoke("CreateAiPlaneDelay", 3.0f);
			restAiPlaneAmt--;
		}
	}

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
}
