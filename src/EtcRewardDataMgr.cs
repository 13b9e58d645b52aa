/*
 * Loads two reward tables from config files and answers reward queries against them. The pvpReward
 * table gives, per rank, the gold and chip paid for wins and kills, split by 1v1 or 2v2 and by
 * auto or team matching. The terrainReward table gives, per terrain, a reward type and level-gated
 * drop chances for map and pvp modes. LoadConfig rebuilds every dictionary from scratch, and the
 * public getters fall back to 0, null or CostType.none when a key is absent.
 */
using System;
using System.Collections.Generic;
using MyDebug;
using MiniJSON;
using UnityEngine;
using Debug = MyDebug.Debug;

public class EtcRewardDataMgr : DataMgrSingleton<EtcRewardDataMgr>
{
    public class TerrainRwd
    {
        public CostType rewardType;
        public float rewardProb;

        public override string ToString()
        {
            return string.Format("[TerrainRwd: rewardType={0}, rewardProb={1}]", rewardType, rewardProb);
        }
    }


    /// <summary>
    /// These are the keys of the pvp reward tables; their order in the keys array of
    /// LoadPvpRewardData is the column order of each rank's value list.
    /// </summary>
    const string WIN_CHIP = "winChip";


    const string WIN_GOLD_AUTO = "winGoldA";

    const string WIN_GOLD_TEAM = "winGoldT";

    const string KILL_GOLD_1V1_AUTO = "killGold1v1A";
    const string KILL_GOLD_2V2_AUTO = "killGold2v2A";
    const string KILL_GOLD_1V1_TEAM = "killGold1v1T";
    const string KILL_GOLD_2V2_TEAM = "killGold2v2T";
    
    //地形彩蛋类型
    Dictionary<TerrainNames, CostType> terrainRwdTypeDic = new Dictionary<TerrainNames, CostType>();
    //地形彩蛋在地图下获得的概率
    Dictionary<TerrainNames, Dictionary<int, float>> mapModeTerrainRwdProb = new Dictionary<TerrainNames, Dictionary<int, float>>();
    //地形彩蛋在战斗下获得的概率
    Dictionary<TerrainNames, Dictionary<int, float>> pvpModeTerrainRwdProb = new Dictionary<TerrainNames, Dictionary<int, float>>();

    //pvp奖励 第一key是奖励类型  第二key是对战格位等级  值是奖励值
    Dictionary<string, Dictionary<int, int>> pvpRewardDic = new Dictionary<string, Dictionary<int, int>>();

    protected override void LoadConfig()
    {
        try
        {
            // Both loads share one try block, so an exception while reading pvp rewards skips the
            // terrain table entirely.
            LoadPvpRewardData();

            LoadTerrainReward();
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }

    void LoadPvpRewardData()
    {
        pvpRewardDic.Clear();

        string jsonStr = ConfigDataHelper.ReadFileContent("pvpReward");
        Dictionary<string, object> dic = Json.Deserialize(jsonStr) as Dictionary<string, object>;

        // Every key gets an empty table first, so a lookup by any known key finds a dictionary
        // even if the file lists no ranks.
        string[] keys = { WIN_CHIP, WIN_GOLD_AUTO, WIN_GOLD_TEAM, KILL_GOLD_1V1_AUTO, KILL_GOLD_2V2_AUTO, KILL_GOLD_1V1_TEAM, KILL_GOLD_2V2_TEAM };
        for (int i = 0; i < keys.Length; i++)
        {
            string rk = keys[i];

            pvpRewardDic[rk] = new Dictionary<int, int>();
        }

        foreach(var item in dic)
        {
            // Each entry maps a rank to a comma-separated list read by position. For "3":
            // "10,20,..." this sets winChip[3]=10 and winGoldA[3]=20, so each list needs a value
            // for every key.
            var rank = int.Parse(item.Key);
            var valList = DataUtil.ParseIntList(item.Value.ToString(), ',');
            for (int i = 0; i < keys.Length; i++)
            {
                var rk = keys[i];
                var valDic = pvpRewardDic[rk];
                valDic[rank] = valList[i];
            }
        }

       
    }


    void LoadTerrainReward()
    {
        terrainRwdTypeDic.Clear();
        mapModeTerrainRwdProb.Clear();
        pvpModeTerrainRwdProb.Clear();

        string jsonStr = ConfigDataHelper.ReadFileContent("terrainReward");
        Dictionary<string, object> dic = Json.Deserialize(jsonStr) as Dictionary<string, object>;

        foreach (var item in dic)
        {
            // Keys must be TerrainNames names and "rwd" must be a CostType name, since Enum.Parse
            // throws on anything else. "map" and "pvp" hold objects mapping level to chance.
            TerrainNames terrain = (TerrainNames)Enum.Parse(typeof(TerrainNames), item.Key);
            Dictionary<string, object> subDic = item.Value as Dictionary<string, object>;

            CostType type = (CostType)Enum.Parse(typeof(CostType), subDic["rwd"].ToString());
            terrainRwdTypeDic[terrain] = type;

            mapModeTerrainRwdProb[terrain] = ReadDic(subDic["map"]);
            pvpModeTerrainRwdProb[terrain] = ReadDic(subDic["pvp"]);
        }
    }


    /// <summary>
    /// Turns a JSON object of level strings and chance values into a level-keyed table; a value
    /// that is not an object yields an empty table.
    /// </summary>
    private Dictionary<int, float> ReadDic(object obj)
    {
        Dictionary<int, float> dic = new Dictionary<int, float>();
        Dictionary<string, object> someJObj = obj as Dictionary<string, object>;
        if (someJObj == null)
        {
            return dic;
        }

        foreach (KeyValuePair<string, object> kv in someJObj)
        {
            dic[int.Parse(kv.Key)] = float.Parse(kv.Value.ToString());
        }

        return dic;
    }

    #region 获取地形彩蛋奖励


    //获取随机地形彩蛋奖励
    public Cost GetTerrainRandomReward(TerrainNames terrain, GameModes gameMode, int level)
    {
        Cost rwd = null;
        CostType costType = GetTerrainRelativeRewardType(terrain);
        if (costType == CostType.none)
        {
            return rwd;
        }

        float maxProb = 0;

        Dictionary<int, float> probDic = GetProbDic(terrain, gameMode);
        // Picks the highest chance among entries whose level threshold the player meets, not the
        // entry with the highest threshold. With {1:0.1, 5:0.3, 10:0.2}, level 12 gets 0.3 and
        // level 3 gets 0.1.
        foreach (var item in probDic)
        {
            int condiLevel = item.Key;
            float prob = item.Value;
            if (level >= condiLevel && prob > maxProb)
            {
                maxProb = prob;
            }
        }

        float r = UnityEngine.Random.Range(0f, 1.0f);
        // The test is <=, so a chance of 1 always grants one unit of the terrain's reward type.
        if(r <= maxProb)
        {
            rwd = new Cost(costType, 1);
        }

        return rwd;
    }

    public CostType GetTerrainRelativeRewardType(TerrainNames terrain)
    {
        CostType type = CostType.none;
        if (!terrainRwdTypeDic.TryGetValue(terrain, out type))
        {
            type = CostType.none;
        }

        return type;
    }

    Dictionary<int, float> GetProbDic(TerrainNames terrain, GameModes gameMode)
    {
        Dictionary<TerrainNames, Dictionary<int, float>> dic = null;
        // Only the two Photon pvp modes use the pvp table; every other mode uses the map table. A
        // terrain missing from the table gets a new empty one, so callers receive no null.
        if (gameMode == GameModes.PHOTON_VER_1V1 ||  gameMode ==GameModes.PHOTON_VER_2V2)
        {
            dic = pvpModeTerrainRwdProb;
        }
        else
        {
            dic = mapModeTerrainRwdProb;
        }

        Dictionary<int, float> probDic = null;
        if (dic!= null)
        {
            dic.TryGetValue(terrain, out probDic);
        }
        if (probDic == null)
        {
            probDic = new Dictionary<int, float>();
        }

        return probDic;
    }
    #endregion


    #region pvp奖励
    Dictionary<int, int> GetPvpRewardValueDic(string rwdKey)
    {
        if (string.IsNullOrEmpty(rwdKey))
        {
            return null;
        }


        Dictionary<int, int> valDic = null;

        // An unknown or empty key gives null, which GetPvpRewardValue turns into 0.
        if (!pvpRewardDic.TryGetValue(rwdKey, out valDic))
        {
            valDic = null;
        }

        return valDic;
    }
    //获取pvp奖励
    int  GetPvpRewardValue(string rwdKey , int rank)
    {

        Dictionary<int, int> valDic = GetPvpRewardValueDic(rwdKey);

        if (valDic == null)
        {
            return 0;
        }

        int val = 0;
        // A rank absent from the table is worth 0.
        if (!valDic.TryGetValue(rank, out val))
        {
            val = 0;
        }

        return val;
    }


    public int GetPvpKillEnemyRewardGold(int enemyRank , GameModes gameMode , bool isTeamBattle)
    {
        int rwdValue = 0;
        string rwdKey = string.Empty;
        if (gameMode == GameModes.PHOTON_VER_1V1)
        {
            rwdKey = isTeamBattle ? KILL_GOLD_1V1_TEAM : KILL_GOLD_1V1_AUTO;
        }
        else if (gameMode == GameModes.PHOTON_VER_2V2)
        {
            rwdKey = isTeamBattle ? KILL_GOLD_2V2_TEAM : KILL_GOLD_2V2_AUTO;
        }
        else
        {
            // Modes other than Photon 1v1 and 2v2 keep the empty key, so the lookup below returns
            // 0 after the error is logged.
            Debug.LogError(gameMode + "   数据错误");
        }

        rwdValue = GetPvpRewardValue(rwdKey, enemyRank);

        return rwdValue;
    }

    public int GetPvpWinGold(int playerRank , bool isTeamBattle)
    {
        var rwdKey = isTeamBattle ? WIN_GOLD_TEAM : WIN_GOLD_AUTO;

        var ret = GetPvpRewardValue(rwdKey, playerRank);

        return ret;
    }

    public int GetPvpWinChip(int playerRank , bool isTeamBattle)
    {
        if (isTeamBattle)
        {
            //组排不赠送
            return 0;
        }
        
        var rwdKey = WIN_CHIP;
        var ret = GetPvpRewardValue(rwdKey, playerRank);

        return ret;
    }
    #endregion
}
