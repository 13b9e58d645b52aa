/*
 * Resource producer settings with parallel lists of resource types and integer weights, from which
 * a type is drawn by weight. ToString also makes one draw.
 */
using System.Collections.Generic;

public class Map_ResourcesProduceData {
    public int id;
    public int interval;  //生成间隔
    public int amount;   //单次产出
    public int capacity; //容量上限

    public List<CostType> resource;
    public List<int> resourceProb;

    /// <summary>
    /// 获得本次生成的资源类型
    /// </summary>
    /// <returns>随机出的资源类型</returns>
    public CostType GetRandomResources() {

        // Kept when the weight list is empty or all weights are zero, since no draw can then pass.
        CostType ret = CostType.gold;
        int i_probSum = 0;
        for(int i = 0; i < resourceProb.Count; ++i) {
            i_probSum += resourceProb[i];
        }

        // Draws 0 to sum minus 1; with weights [2,3,5], a draw of 4 fails 4<2, becomes 2, then
        // passes 2<3, picking resource[1].
        int i_rand = UnityEngine.Random.Range(0, i_probSum);

        for (int i = 0; i < resourceProb.Count; ++i) {
            if (i_rand < resourceProb[i]) {
                ret = resource[i];
                break;
            }
            i_rand -= resourceProb[i];
        }

        return ret;
    }

    public override string ToString() {
        string s_ret;
        s_ret = string.Format(@"[Map_ResourcesProduceData: id={0}, interval={1}, amount={2}, capacity={3}, resource={4}, resourceProb={5}, randomResource={6}]"
            , id, interval, amount, capacity, MiniJSON.Json.Serialize(resource), MiniJSON.Json.Serialize(resourceProb)
            , GetRandomResources());

        return s_ret;
    }

}
