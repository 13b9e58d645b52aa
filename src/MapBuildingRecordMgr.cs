/*
 * Keeps the player's map buildings, built from a server JSON record, in one persistent component,
 * and answers queries about them. LoadRecord rebuilds the list from scratch, adds the two fixed
 * mode entries, restores the locally saved attacked and already-shown position lists, sorts by
 * position id and then broadcasts "LoadMapRecord". A repeating invoke asks the server for
 * "RefreshMap" once the configured interval has passed since the last refresh time. Queries scan
 * the list in a straight line, by position id or by building type. The file also holds two config
 * managers that parse air-raid level data and air-raid unit coordinates from JSON files and look
 * them up by level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CYBEVIO;
using MyDebug;
using MiniJSON;

/// <summary>
/// 地图建筑数据管理器
/// </summary>
public class MapBuildingRecordMgr : MonoBehaviour
{
	/// <summary>
	/// Set either by Inst, which finds or creates the component, or by the first Awake; any later
	/// component of the same type destroys itself.
	/// </summary>
	private static MapBuildingRecordMgr _inst = null;
	private List<MapBuilding> buildingList = new List<MapBuilding>();
	/// <summary>
	/// Server time of the last refresh; RequestRefresh compares it with RefreshMapInterval, and
	/// each LoadRecord resets it.
	/// </summary>
	private double lastRefreshTime = 0;
	/// <summary>
	/// Replaced wholesale by LoadOpenedBoss on each load; a null parse result becomes an empty
	/// list.
	/// </summary>
	private List<int> openedBossList = new List<int>();
	private List<int> killedBossList = new List<int>();
	/// <summary>
	/// Position ids the player has marked as attacked, saved in the local profile as JSON under
	/// "attackedBuilding".
	/// </summary>
	private List<string> attackedBuildingList = new List<string>();
	/// <summary>
	/// A position counts as new until its id is in this list; saved under
	/// "showedNewAppearBuilding".
	/// </summary>
	private List<string> showedNewAppearBuildingList = new List<string>();
	/// <summary>
	/// Only stored and returned by NewOpenedBoss; nothing in this file reads it.
	/// </summary>
	private string newOpenedBoss;

	//对应boss关卡
	public string NewOpenedBoss {
		get {
			return newOpenedBoss;
		}
		set {
			newOpenedBoss = value;
		}
	}

	public List<MapBuilding> BuildingList {
		get {
			return buildingList;
		}
	}

	public int KilledBossNum {
		get {
			return killedBossList.Count;
		}
	}

	/// <summary>
	/// AddComponent runs Awake at once while _inst is still null, so Awake takes the new component
	/// as the instance and marks it DontDestroyOnLoad before _inst is assigned here.
	/// </summary>
	public static MapBuildingRecordMgr Inst {
		get {
			if (_inst == null)
			{
				_inst = (MapBuildingRecordMgr)UnityEngine.Object.FindObjectOfType(typeof(MapBuildingRecordMgr));
				if (_inst == null)
				{
					GameObject container = new GameObject("MapBuildingRecordMgr");
					_inst = container.AddComponent<MapBuildingRecordMgr>();
				}
			}
			return _inst;
		}
	}

	private void Awake()
	{
		if ( _inst != null && _inst != this)
		{
			UnityEngine.Object.Destroy (base.gameObject);
			return;
		}
		_inst = this;
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	void Start()
	{
		// Cancelling first keeps a second Start from stacking a second schedule; the first check
		// runs after 10 seconds and then once a second.
		CancelInvoke("RequestRefresh");
		InvokeRepeating("RequestRefresh", 10, 1f);
	}
		
	void Update()
	{
	}

	/// <summary>
	/// 读取建筑物存档（登陆大厅时 执行）
	/// </summary>
	/// <param name="json"></param>
	public void LoadRecord(string json)
	{
		// If the JSON has no "refreshTime" or does not parse, the refresh clock starts from the
		// current server time.
		buildingList.Clear();
		lastRefreshTime = MonoBehaviourSingleton<TimeManager>.inst.ServerTime;

		Dictionary<string, object> dic = Json.Deserialize(json) as Dictionary<string, object>;
		// With a null or non-object record, only the two mode entries below end up in the list.
		if (dic != null)
		{
			lastRefreshTime = DataUtil.TryGetDouble(dic, "refreshTime", lastRefreshTime);
			LoadBuilding(dic);
			LoadOpenedBoss(dic);
			LoadKilledBoss(dic);
		}

		// Because the list was just cleared, each load adds exactly one Endless ("v1") and one
		// Dare ("v2") entry.
		InsertEndlessModeBuilding();
		InsertDareModeBuilding();

		// These read the local profile after the server data, so flags survive across logins; they
		// do not drop ids that no longer match a building.
		AnalyzeAttackedBuilding();
		AnalyzeNewAppearBuilding();

		// 建筑物位置id从小到大排序
		buildingList.Sort(delegate(MapBuilding x, MapBuilding y) {
			int xLen = x.posId.Length;
			int yLen = y.posId.Length;
			if (xLen == yLen)
			{
				return x.posId.CompareTo(y.posId);
			}
			else
			{
				return xLen - yLen;
			}
		});

		// Sent only after sorting, so listeners see the final order.
		Messenger.Broadcast("LoadMapRecord");
	}

	// 读取建筑物
	private void LoadBuilding(Dictionary<string, object> dic)
	{
		// Each key under "pos" is a position id whose value object carries the building type in
		// "bt". Values that are not objects, undefined types and None are skipped. Defined types
		// other than Pvp, Normal and Boss are also dropped, because no branch handles them.
		if (!dic.ContainsKey("pos"))
		{
			return;
		}
		Dictionary<string, object> posDic = dic["pos"] as Dictionary<string, object>;
		if (posDic == null)
		{
			return;
		}

		foreach (KeyValuePair<string, object> kvp in posDic)
		{
			string posId = kvp.Key;
			Dictionary<string, object> valDic = kvp.Value as Dictionary<string, object>;
			if (valDic == null)
			{
				continue;
			}
			
			int type = DataUtil.TryGetInt(valDic, "bt", 0);
			if (Enum.IsDefined(typeof(MapBuildingType), type))
			{
				MapBuildingType buildingType = (MapBuildingType)type;
				if (buildingType != MapBuildingType.None)
				{
					if (buildingType == MapBuildingType.Pvp)
					{
						MapBuilding building = new MapBuilding();
						building.buildingType = buildingType;
						ParseBasicBuilding(building, posId, valDic);
						buildingList.Add(building);
					}
					else if (buildingType == MapBuildingType.Normal)
					{
						MapBuilding_Common building = new MapBuilding_Common();
						ParseNormalLevelBuilding(building, posId, valDic);
						building.buildingType = buildingType;
						buildingList.Add(building);
					}
					else if (buildingType == MapBuildingType.Boss)
					{
						// MapBuilding_Boss is passed to the normal-level parser as well, so it
						// gets the "code" fields and then its own boss fields.
						MapBuilding_Boss building = new MapBuilding_Boss();
						building.buildingType = buildingType;
						ParseBossLevelBuilding(building, posId, valDic);
						buildingList.Add(building);
					}
				}
			}
		}
	}

	/// <summary>
	/// 读取大BOSS开启数据
	/// </summary>
	/// <param name="dic"></param>
	private void LoadOpenedBoss(Dictionary<string, object> dic)
	{
		// When "boss" is missing the list stays cleared. When it is present, the parsed result
		// replaces the list object.
		openedBossList.Clear();
		if (dic.ContainsKey("boss"))
		{
			openedBossList = Utils.ReadType(dic["boss"], typeof(List<int>)) as List<int>;
			if (openedBossList == null)
			{
				openedBossList = new List<int>();
			}
		}

	}

	/// <summary>
	/// 读取通关 或 击杀过的 大BOSS数据
	/// </summary>
	/// <param name="dic"></param>
	private void LoadKilledBoss(Dictionary<string, object> dic)
	{
		killedBossList.Clear();
		if (dic.ContainsKey("killedBoss"))
		{
			killedBossList = Utils.ReadType(dic["killedBoss"], typeof(List<int>)) as List<int>;
			if (killedBossList == null)
			{
				killedBossList = new List<int>();
			}
		}
	}

	/// <summary>
	/// Removes only the first building whose posId matches; an unknown position does nothing.
	/// </summary>
	public void ClearBuildingAtPosition(string posId)
	{
		MapBuilding mapBuilding = GetMapBuilding(posId);
		if (mapBuilding != null)
		{
			buildingList.Remove(mapBuilding);
		}
	}

	/// <summary>
	/// Any building found at posId must be a MapBuilding_Boss for the cast to succeed. If no
	/// building is found, nothing changes and CostType.none is returned. On a win both timestamps
	/// are set to the current server time, and the building's resource is drawn at random from the
	/// produce data for the given level.
	/// </summary>
	public CostType WinBoss(string posId, int level)
	{
		CostType randomResType = CostType.none;

		MapBuilding_Boss mapBuilding = (MapBuilding_Boss)GetMapBuilding(posId);
		if (mapBuilding != null)
		{
			mapBuilding.IsCaptured = true;
			mapBuilding.updateStateTime = MonoBehaviourSingleton<TimeManager>.inst.ServerTime;
			mapBuilding.lastCollectTime = MonoBehaviourSingleton<TimeManager>.inst.ServerTime;

			Map_ResourcesProduceData tempData = DataMgrSingleton<Map_ResourceProduceMgr>.Inst.GetResourcesProduceData(level);
			randomResType = tempData.GetRandomResources();
			mapBuilding.resourceType = randomResType;
		}

		return randomResType;
	}

	/// <summary>
	/// 根据坐标 获得 建筑数据（没有则返回null）
	/// </summary>
	/// <param name="posId"></param>
	/// <returns></returns>
	public MapBuilding GetMapBuilding(string posId)
	{
		// Returns the first match in list order, which after LoadRecord is the sorted order.
		for (int i = 0; i < buildingList.Count; i++)
		{
			if (buildingList[i].posId == posId)
			{
				return buildingList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// 获取引导用建筑物数据（依次检索：首个防御关，首个关）
	/// </summary>
	/// <returns></returns>
	public MapBuilding GetTutorialGuideBuilding()
	{
		// Only Normal-type MapBuilding_Common entries are considered, so Boss buildings are
		// excluded. The result is the first such entry in Map_Defence mode, or else the first
		// Normal entry, or null when there are none.
		MapBuilding normalBuilding = null;
		MapBuilding defenceBuilding = null;
		for(int i = 0; i < buildingList.Count; i++)
		{
			if (buildingList[i].buildingType == MapBuildingType.Normal && buildingList[i] is MapBuilding_Common)
			{
				if (normalBuilding == null)
				{
					normalBuilding = buildingList[i];
				}

				MapBuilding_Common tempBuilding = (MapBuilding_Common)buildingList[i];
				if (tempBuilding.gameMode == GameModes.Map_Defence)
				{
					defenceBuilding = buildingList[i];
					// The first Normal entry was already recorded on an earlier pass or this one,
					// so stopping here loses nothing.
					break;
				}
			}
		}

		if (defenceBuilding == null)
		{
			defenceBuilding = normalBuilding;
		}

		return defenceBuilding;
	}

	/// <summary>
	/// 经过刷新时间，取服务器的地图数据刷新
	/// </summary>
	private void RequestRefresh()
	{
		//大厅中 
		if( ! GameInfo.IsInHangar())
		{
			return;
		}

		int refreshTime = DataMgrSingleton<GameEtcCfgMgr>.Inst.RefreshMapInterval;
		// For example, with an interval of 300, lastRefreshTime 1000 and server time 1301, the gap
		// of 301 exceeds 300, so a request is sent. The clock is reset before sending, so the
		// per-second ticks do not resend while the reply is pending.
		if (MonoBehaviourSingleton<TimeManager>.inst.ServerTime - lastRefreshTime > refreshTime)
		{
			lastRefreshTime = MonoBehaviourSingleton<TimeManager>.inst.ServerTime;
			MonoSingleton<Client>.inst.RequestWithoutMask("RefreshMap");
			MyDebug.Debug.LogWarning("请求刷新地图");
		}
	}

	// 插入pvp建筑
	private void InsertPvpBuilding()
	{
		// Adds a Pvp entry at "v1" only if the list holds no Pvp building yet.
		bool find = false;
		foreach( var v in buildingList)
		{
			if (v.buildingType == MapBuildingType.Pvp)
			{
				find = true;
				break;
			}
		}
		if (!find)
		{
			MapBuilding building = new MapBuilding();
			building.buildingType = MapBuildingType.Pvp;
			building.posId = "v1";
			buildingList.Add(building);
		}
	}

	// 插入Endless模式入口
	private void InsertEndlessModeBuilding() {
		// Fixed entry at position "v1", added on every load regardless of server data.
		MapBuilding building = new MapBuilding();
		building.buildingType = MapBuildingType.Endless;
		building.posId = "v1"; 
		buildingList.Add (building);
	}

	// 插入挑战赛建筑
	private void InsertDareModeBuilding()     {
		MapBuilding building = new MapBuilding();
		building.buildingType = MapBuildingType.Dare;
		building.posId = "v2";
		buildingList.Add (building); 
	}

	// 解析基础建筑物数据
	private void ParseBasicBuilding(MapBuilding building, string posId, Dictionary<string, object> valDic)
	{
		building.posId = posId;
	}

	// 解析普通关卡建筑物数据
	private void ParseNormalLevelBuilding(MapBuilding_Common building, string posId, Dictionary<string, object> valDic)
	{
		// "code" holds "gameMode_matchLevel". For example "3_12" gives gameMode (GameModes)303 and
		// matchLevel 12. A missing or malformed code makes the parse throw; the error is logged,
		// the fields keep their defaults and the building is still added.
		ParseBasicBuilding(building, posId, valDic);

		try
		{
			// "gameMode_matchLevel"key转换
			string code = DataUtil.TryGetString(valDic, "code", string.Empty);
			string[] arr = code.Split('_');
			int gameMode = int.Parse(arr[0]);
			int matchLevel = int.Parse(arr[1]);
			building.gameMode = (GameModes)(300 + gameMode);
			building.matchLevel = matchLevel;
		}
		catch (Exception e)
		{
			MyDebug.Debug.LogError(e);
			MyDebug.Debug.LogError("地图数据存档解析出错: " + posId);
		}
	}
	// 解析Boss关卡建筑物数据
	private void ParseBossLevelBuilding(MapBuilding_Boss building, string posId, Dictionary<string, object> valDic)
	{
		ParseNormalLevelBuilding(building, posId, valDic);

		try
		{
			// Missing "state" defaults to 1, and missing timestamps default to the current server
			// time. An exception partway through leaves the later fields unset.
			building.state = DataUtil.TryGetInt(valDic, "state", 1);
			building.resourceType = DataUtil.TryGetCostType(valDic, "res", CostType.none); //资源类型
			building.updateStateTime = DataUtil.TryGetDouble(valDic, "t1", MonoBehaviourSingleton<TimeManager>.inst.ServerTime);
			building.lastCollectTime = DataUtil.TryGetDouble(valDic, "t2", MonoBehaviourSingleton<TimeManager>.inst.ServerTime);
		}
		catch (Exception e)
		{
			MyDebug.Debug.LogError(e);
			MyDebug.Debug.LogError("地图数据存档解析出错: " + posId);
		}
	}

	//是否本人击杀该 boss
	public bool IsKilledBoss(int level)
	{
		// A boss counts as killed if its level is in the saved killed list, or if any captured
		// boss building in the current list has that matchLevel.
		if (killedBossList.Contains(level))
		{
			return true;
		}

		foreach (var mb in buildingList)
		{
			if (mb is MapBuilding_Boss)
			{
				MapBuilding_Boss bossBuilding = (MapBuilding_Boss)mb;
				if (bossBuilding.IsCaptured && bossBuilding.matchLevel == level)
				{
					return true;
				}
			}
		}

		return false;
	}

	public bool IsCapturedPMResourceBase()
	{
		// True as soon as any captured boss building's resource falls in the PrototypeModules cost
		// category.
		for ( int i = 0, count = buildingList.Count; i < count; i++)
		{
			MapBuilding mapBuilding = buildingList[i];

			if (mapBuilding is MapBuilding_Boss)
			{
				MapBuilding_Boss bossBuilding = (MapBuilding_Boss)mapBuilding;

				if (bossBuilding.IsCaptured 
					&& CostHelper.GetCostCategory(bossBuilding.resourceType) == CostCategory.PrototypeModules)
				{

					return true;
				}
			}
		}

		return false;
	}

	//建筑物是否有遭受过玩家攻击
	public bool IsAttackedBuilding(string buildingPos)
	{
		if (attackedBuildingList.Contains(buildingPos))
		{
			return true;
		}

		return false;
	}

	//标记有遭受过玩家攻击的建筑物
	public void FlagAttackedBuilding(string buildingPos)
	{
		// Adds each position once and writes the whole list to the local profile right away.
		if (!attackedBuildingList.Contains(buildingPos))
		{
			attackedBuildingList.Add(buildingPos);
			SaveAttackedBuilding();
		}
	}

	//取消标记遭受过玩家攻击的建筑物
	public void RemoveAttackedBuilding(string buildingPos)
	{
		// Saves only when something was actually removed.
		if (attackedBuildingList.Remove(buildingPos))
		{
			SaveAttackedBuilding();
		}
	}

	//获取未遭受过玩家攻击的建筑物数量
	public int GetNotAttackedBuildingNum()
	{
		// Active positions are every Normal building plus every uncaptured Boss building; Pvp,
		// Endless and Dare entries never count. For example, 3 Normal, 1 captured Boss and 1
		// uncaptured Boss give 4 active positions; if 2 of them are flagged, the result is 2.
		List<string> activePosList = new List<string>();
		for (int i = 0; i < buildingList.Count; i++)
		{
			MapBuilding buildingData = buildingList[i];
			if (buildingData.buildingType == MapBuildingType.Normal)
			{
				activePosList.Add(buildingData.posId);
			}
			else if (buildingData.buildingType == MapBuildingType.Boss && buildingData is MapBuilding_Boss)
			{
				
				MapBuilding_Boss bossBuilding = (MapBuilding_Boss)buildingData;
				if (!bossBuilding.IsCaptured)
				{
					activePosList.Add(buildingData.posId);
				}
			}
		}

		int notAttackedNum = 0;
		for (int i = 0; i < activePosList.Count; i++)
		{
			string pos = activePosList[i];
			if (!IsAttackedBuilding(pos))
			{
				notAttackedNum++;
			}
		}

		return notAttackedNum;
	}

	//保存被玩家攻击的建筑物
	private void SaveAttackedBuilding()
	{
		string profileKey = "attackedBuilding";
		// The whole list is serialized each time, so the stored value always matches memory.
		MonoSingleton<LocalUserProfileManager>.inst.SetString(profileKey, Json.Serialize(attackedBuildingList));

	}

	//分析被玩家攻击的建筑物
	private void AnalyzeAttackedBuilding()
	{
		string profileKey = "attackedBuilding";
		// An empty stored string keeps the in-memory list from the previous load. A parse
		// exception also keeps the previous list. A value that does not read as a string list
		// becomes an empty list.
		string buildingPosStr = MonoSingleton<LocalUserProfileManager>.inst.GetString(profileKey, string.Empty);
		try
		{
			if (!string.IsNullOrEmpty(buildingPosStr))
			{
				object buildingPosListObj = Json.Deserialize(buildingPosStr);
				attackedBuildingList = Utils.ReadType(buildingPosListObj, typeof(List<string>)) as List<string>;
			}
		}
		catch (Exception e)
		{
			MyDebug.Debug.LogError(e);
		}

		if (attackedBuildingList == null)
		{
			attackedBuildingList = new List<string>();
		}
	}

	//建筑物是否是新出现的建筑物
	public bool IsNewAppearBuilding(string buildingPos)
	{
		// True for any position not yet flagged, including positions that hold no building.
		if (!showedNewAppearBuildingList.Contains(buildingPos))
		{
			return true;
		}

		return false;
	}

	//标记已经显示过新出现的建筑物
	public void FlagShowedNewAppearBuilding(string buildingPos)
	{
		if (!showedNewAppearBuildingList.Contains(buildingPos))
		{
			showedNewAppearBuildingList.Add(buildingPos);
			SaveShowedNewAppearBuilding();
		}
	}

	//取消已经显示过新出现的建筑物
	public void RemoveShowedNewAppearBuilding(string buildingPos)
	{
		if (showedNewAppearBuildingList.Remove(buildingPos))
		{
			SaveShowedNewAppearBuilding();
		}
	}

	//分析本地已经显示过的新出现建筑物数据
	private void AnalyzeNewAppearBuilding()
	{
		string profileKey = "showedNewAppearBuilding";
		// Restored the same way as the attacked list, with the same fallbacks.
		string buildingPosStr = MonoSingleton<LocalUserProfileManager>.inst.GetString(profileKey, string.Empty);
		try
		{
			if (!string.IsNullOrEmpty(buildingPosStr))
			{
				object buildingPosListObj = Json.Deserialize(buildingPosStr);
				showedNewAppearBuildingList = Utils.ReadType(buildingPosListObj, typeof(List<string>)) as List<string>;
			}
		}
		catch (Exception e)
		{
			MyDebug.Debug.LogError(e);
		}

		if (showedNewAppearBuildingList == null)
		{
			showedNewAppearBuildingList = new List<string>();
		}
	}

	//保存已经显示过的新出现建筑物数据
	private void SaveShowedNewAppearBuilding()
	{
		string profileKey = "showedNewAppearBuilding";
		MonoSingleton<LocalUserProfileManager>.inst.SetString(profileKey, Json.Serialize(showedNewAppearBuildingList));
	}
}

/// <summary>
/// 地图   空袭数据
/// </summary>
public class Map_AirRaidData : Map_BasicLevelData
{
	/// <summary>
	/// Level of the AI planes, read from "aiPlaneLev".
	/// </summary>
	public int aiPlaneLev;//玩机的等级
	/// <summary>
	/// Read from "aiPlaneAmt1".
	/// </summary>
	public int aiPlaneMaxAmt;//玩机的最大数量
	/// <summary>
	/// Read from "aiPlaneAmt2".
	/// </summary>
	public int aiPlaneInitAmt;//玩机的初始数量

	//木桩 每种数量（工厂）
	public Dictionary<SpecificType, int> tagetAmt = new Dictionary<SpecificType, int>();

	public override string ToString()
	{
		// Appends the plane fields and the target counts, as JSON, to the base level text.
		return string.Format (base.ToString() +  "[Map_AirRaidData: aiPlaneLev={0}, aiPlaneMaxAmt={1}, aiPlaneInitAmt={2}, tagetAmt={3}]", 
			aiPlaneLev, aiPlaneMaxAmt,  aiPlaneInitAmt, Json.Serialize(tagetAmt));
	}
}

/// <summary>
/// 地图   空袭数据管理器
/// </summary>
public class Map_AirRaidDataMgr : DataMgrSingleton<Map_AirRaidDataMgr>
{
	/// <summary>
	/// maxLevel keeps the highest level key parsed; nothing in this file reads it.
	/// </summary>
	List<Map_AirRaidData> dataList = new List<Map_AirRaidData>();
	int maxLevel;

	/// <summary>
	/// 读取配置 表
	/// </summary>
	protected override void LoadConfig()
	{
		// "map_airRaid" is a JSON object keyed by level number. Each value needs "aiPlaneLev",
		// "aiPlaneAmt1", "aiPlaneAmt2", and the parallel lists "tgtType" and "tgtAmt". Any
		// exception stops the load; levels parsed before it stay in the list.
		try
		{
			dataList.Clear();
			string fileContent = ConfigDataHelper.ReadFileContent("map_airRaid"); 
			Dictionary<string, object> root = Json.Deserialize(fileContent) as Dictionary<string, object>;
			foreach (KeyValuePair<string, object> kvp in root)
			{
				Map_AirRaidData data = new Map_AirRaidData();
				Dictionary<string, object> valDic = kvp.Value as Dictionary<string,object>;

				data.level = int.Parse(kvp.Key);
				Map_BasicLevelData.ReadReward(valDic, data);

				data.aiPlaneLev = int.Parse(valDic["aiPlaneLev"].ToString());
				data.aiPlaneMaxAmt = int.Parse(valDic["aiPlaneAmt1"].ToString());
				data.aiPlaneInitAmt = int.Parse(valDic["aiPlaneAmt2"].ToString());

				data.tagetAmt.Clear();
				List<object> typeList = valDic["tgtType"] as List<object>; 
				List<object> ammoList = valDic["tgtAmt"] as List<object>; 
				// The two lists are paired by index, so "tgtAmt" must be at least as long as
				// "tgtType". A repeated type keeps the amount read last.
				for (int i = 0; i < typeList.Count; i++) {
					SpecificType type = (SpecificType)(int)Enum.Parse(typeof(SpecificType), typeList [i].ToString ());
					int ammo = int.Parse (ammoList [i].ToString ());

					data.tagetAmt [type] = ammo; 
				}

				dataList.Add(data);

				if (data.level > maxLevel)
				{
					maxLevel = data.level;
				}
			}			
		}
		catch (Exception e)
		{
			MyDebug.Debug.LogError("大地图-空袭 数据解析错误");
			MyDebug.Debug.LogError(e);
		}
	}

	/// <summary>
	/// 根据级别 得到 数据
	/// </summary>
	/// <param name="level"></param>
	/// <returns></returns>
	public Map_AirRaidData GetAirRaidData(int level)
	{
		// Linear search that returns the first entry with the level, or null.
		foreach(var v in dataList)
		{
			if (v.level == level)
			{
				return v;
			}
		}

		return null;
	}
}


/// <summary>
/// 负责 地图建筑【空袭】用到的地图坐标数据
/// </summary>
public class Map_AirRaidUnitCoordMgr : DataMgrSingleton<Map_AirRaidUnitCoordMgr>
{
	//正式 数据
	List<EtcUnitPack> unitPackList = new List<EtcUnitPack>();

	/// <summary>
	/// "map_airRaidCoord" keys take the form "matchLevel_packIdx", so "3_1" gives level 3, pack 1.
	/// Each value has "ut" (unit type), "ul" (unit level) and "p" (coordinates).
	/// </summary>
	protected override void LoadConfig()
	{
		try
		{
			unitPackList.Clear();

			//读取文件
			string fileContent = ConfigDataHelper.ReadFileContent("map_airRaidCoord");
			Dictionary<string, object> root = Json.Deserialize(fileContent) as Dictionary<string, object>;

			// 解析字典
			foreach (KeyValuePair<string, object> kvp in root)
			{
				Dictionary<string, object> data = kvp.Value as Dictionary<string, object>;
				if (data == null)
				{
					continue;
				}

				EtcUnitPack unitPack = new EtcUnitPack();
				string[] arr = kvp.Key.Split('_');
				unitPack.mactchLevel = int.Parse(arr[0]);
				unitPack.packIdx = int.Parse(arr[1]);
				unitPack.unitType = (SpecificType)(int)Enum.Parse(typeof(SpecificType), data["ut"].ToString());  
				unitPack.unitLev = int.Parse(   data["ul"].ToString() );  

				//  场景:坐标,坐标,坐标  多个场景以#分隔
				string pString = data["p"].ToString();
				// For example "A:1,2#B:5" gives scene A the list [1,2] and scene B the list [5]. A
				// scene that appears twice keeps its last list.
				string[] matchString = pString.Split('#');
				for ( int i = 0; i < matchString.Length; ++i )
				{
					string[] pms = matchString[i].Split(':'); 
					TerrainNames scene = (TerrainNames) (int) Enum.Parse(typeof(TerrainNames), pms[0]); 
					List<int> coords = DataUtil.ParseIntList(pms[1], ',');
					unitPack.coordDic[scene] = coords;
				} 
				unitPackList.Add(unitPack);
			}

		}
		catch (Exception e)
		{
			// One bad entry stops parsing of all later entries; earlier packs remain loaded.
			MyDebug.Debug.LogError(e);
		}

	}



	/// <summary>
	/// 数据结构包装
	/// </summary>
	public class EtcUnitPack
	{
		
		public int mactchLevel;
		public int packIdx;
		public SpecificType unitType;
		public int unitLev;
		/// <summary>
		/// Coordinate index lists per terrain, filled by LoadConfig from the "p" string.
		/// </summary>
		public Dictionary<TerrainNames, List<int>> coordDic = new Dictionary<TerrainNames, List<int>>();


		/// <summary>
		/// Returns the stored list itself for a known scene, so changes by the caller alter the
		/// pack. An unknown scene gets a new empty list.
		/// </summary>
		public List<int>  GetCoordIdxList(TerrainNames scene)
		{
			List<int> indexList = null;
			coordDic.TryGetValue(scene, out indexList); 
			if (indexList == null)
			{
				indexList = new  List<int>();
			}
			return indexList;
		}

		public override string ToString()
		{
			return string.Format("[EtcUnitPack: mactchLevel={0}, packIdx={1}, unitType={2}, unitLev={3}]", 
				mactchLevel, packIdx, unitType, unitLev);
			
		}
	};

	/// <summary>
	/// 根据 关卡  得到相关封包 得到相关的封包
	/// </summary>
	/// <param name="mactchLevel"></param>
	/// <returns></returns>
	public List<EtcUnitPack>  GetEtcUnitPackList(int mactchLevel){
		// Builds a new list on each call, with packs in load order; an unknown level gives an
		// empty list.
		List<EtcUnitPack> packList = new List<EtcUnitPack>();


		for(int i = 0; i < unitPackList.Count; ++i){
			EtcUnitPack pack = unitPackList[i];
			if (pack.mactchLevel == mactchLevel){
				packList.Add(pack);
			}
		}
		return packList;
	}

}
