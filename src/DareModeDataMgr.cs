/*
 * Loads the dare mode's per-level data from the "dareModeData" config: boss, time, display level,
 * fixed rewards, a diamond roll list and the enemy waves. The same file supplies the part rewards
 * by wave and, per level, the terrain choices; GetTerrain seeds UnityEngine.Random so one seed
 * always picks the same terrain.
 */
using System.Collections.Generic;
using System.Linq;
public class DareModeLevelData
{
    public int level;
    public int bossID;
	public int time;
    public int displayLev;
    public List<Cost> reward = new List<Cost>();
	public List<int> rwdD = new List<int>();

    public List<AiWave> waveList = new List<AiWave>();

    /// <summary>
    /// The wave count doubles as the highest wave a player can reach on this level.
    /// </summary>
    public int MaxWave { get { return this.waveList.Count; } }

    public override string ToString()
    {
        return string.Format("[DareModeData: level={0}, bossID={1}, time={2}, displayLev={3}, reward={4}, rwdD={5}, waveList={6}]", level, bossID, time, displayLev, MiniJSON.Json.Serialize(reward), MiniJSON.Json.Serialize(rwdD), MiniJSON.Json.Serialize(waveList));
    }

	/// <summary>
	/// Returns one random entry from rwdD, or 0 when the list is empty; negative entries also come
	/// back as 0.
	/// </summary>
	public int GetRndRD()
	{
		var result = 0;
		if(this.rwdD.Count > 0 )
		{
			result = this.rwdD[UnityEngine.Random.Range(0, this.rwdD.Count)];
		}
		return result > 0 ? result : 0;
	}
}

public class DareModeDataMgr : DataMgrSingleton<DareModeDataMgr>
{
    /// <summary>
    /// Largest level key seen while loading; record managers use it as the upper bound when
    /// clamping levels.
    /// </summary>
    private int maxLevel;
    private List<DareModeLevelData> dataList = new List<DareModeLevelData>();
    private ActivityModeRewardParts rewardParts = new ActivityModeRewardParts();
    private Dictionary<int, List<int>> terrainDic = new Dictionary<int, List<int>>();

    private static Dictionary<int, TerrainNames> TERRAIN_MAP = new Dictionary<int, TerrainNames>()
    {
        { 0,TerrainNames.HL},
        { 1,TerrainNames.HG},
        { 2,TerrainNames.HM},
        { 3,TerrainNames.XS},
        { 4,TerrainNames.HY},
        { 5,TerrainNames.DXG}
    };

    public int MaxLevel { get { return maxLevel; } }

    protected override void LoadConfig()
    {
        this.dataList.Clear();
        var json = ConfigDataHelper.ReadFileContent("dareModeData");
        var rootDic = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
        // The root must hold "levels", "parts" and "terrain" objects; a missing one makes the
        // loader throw rather than skip it.
        var levelsDic = rootDic["levels"] as Dictionary<string, object>;
        rewardParts.LoadFromDic(rootDic["parts"] as Dictionary<string, object>);

        foreach (var kv in levelsDic)
        {
            var data = new DareModeLevelData();
            var dic = kv.Value as Dictionary<string, object>;
            data.level = int.Parse(kv.Key);
            data.bossID = int.Parse(dic["bsID"].ToString());
            data.time = int.Parse(dic["time"].ToString());
            data.displayLev = int.Parse(dic["lv"].ToString());
            data.reward = DataUtil.ParseCostList(dic["rwd"].ToString(), ',', ':');
			data.rwdD = DataUtil.ParseIntList(dic["diamond"].ToString(), '|');
            data.waveList.Clear();

            // Each wave string lists units as level, an optional "x" and an amount, separated by
            // commas: "3x2,5" gives a level-3 unit with amount 2 and a level-5 unit with amount 1.
            var waveArr = CYBEVIO.Utils.ReadType(dic["wave"], typeof(List<string>)) as List<string>;
            foreach (var wave in waveArr)
            {
                var waveData = new AiWave();
                waveData.unitList.Clear();
                var arr = wave.Split(',');
                foreach (var unitWarning in arr)
                {
                    var arr2 = unitWarning.Split('x');
                    var unitLv = int.Parse(arr2[0]);
                    var amount = arr2.Length > 1 ? int.Parse(arr2[1]) : 1;
                    var waveUnit = new AiWaveUnit();
                    waveUnit.level = unitLv;
                    waveUnit.amount = amount;
                    waveData.unitList.Add(waveUnit);
                }
                data.waveList.Add(waveData);
            }

            if (data.level > maxLevel)
            {
                this.maxLevel = data.level;
            }

            dataList.Add(data);
        }


        var terrainDic = rootDic["terrain"] as Dictionary<string, object>;
        foreach (var kv in terrainDic)
        {
            var level = int.Parse(kv.Key);
            // Terrain codes for a level are '&'-separated integers that are later mapped through
            // TERRAIN_MAP.
            var valueList = DataUtil.ParseIntList(kv.Value.ToString(), '&');
            this.terrainDic[level] = valueList;
        }
    }

    public DareModeLevelData GetLevelData(int level)
    {
        // Returns null when no level with that number was loaded.
        return this.dataList.Where(item => item.level == level).FirstOrDefault();
    }

    public List<Cost> GetRewardParts(int wave)
    {
        return this.rewardParts.GetRewardList(wave);
    }

    /// <summary>
    /// Setting the seed first makes the pick repeatable for a given seed and level, and every later
    /// UnityEngine.Random call continues from that seed. A level with no entry gives HY; an empty
    /// list leaves code 0, which maps to HL; a code not in TERRAIN_MAP gives HY.
    /// </summary>
    public TerrainNames GetTerrain(int level, int randomSeed)
    {
        UnityEngine.Random.seed = randomSeed;
        List<int> valueList = new List<int>();
        if (!terrainDic.TryGetValue(level, out valueList))
        {
            return TerrainNames.HY;
        }

        int terrainType = 0;
        if (valueList.Count > 0)
        {
            var rndIdx = UnityEngine.Random.Range(0, valueList.Count);
            terrainType = valueList[rndIdx];
        }

        TerrainNames terrain = TerrainNames.HY;
        if(!TERRAIN_MAP.TryGetValue(terrainType, out terrain))
        {
            terrain = TerrainNames.HY;
        }

        return terrain;
    }
}
