/*
 * Base record for map level configs, holding the level, reward scale, time limit and reward list
 * shared by every level type.
 */
using System.Collections.Generic;

public class Map_BasicLevelData {
    public int level;
    public float rewardScale;
    public int time; //连招时限
    public List<Cost> reward = new List<Cost>();

    public override string ToString() {
        return string.Format(@"[Map_BasicLevelData: level={0}, rewardScale={1}, time={2}, reward={3}]"
            , level, rewardScale, time, MiniJSON.Json.Serialize(reward));
    }

    /// <summary>
    /// Reads rScale, time and rwd from one config entry; a missing key throws KeyNotFoundException.
    /// </summary>
    public static void ReadReward(Dictionary<string, object> itemDic, Map_BasicLevelData itemData) {
        itemData.rewardScale = float.Parse(itemDic["rScale"].ToString());
        itemData.time = int.Parse(itemDic["time"].ToString());
        itemData.reward = DataUtil.ParseCostList(itemDic["rwd"].ToString(), ',', ':');
    }
}
