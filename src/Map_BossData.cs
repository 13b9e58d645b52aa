/*
 * Boss level record holding a boss ID, a displayed level, a list of enemy waves, the bpPlane type
 * and bpAmount count, and a second reward list.
 */
using System.Collections.Generic;

public class Map_BossData : Map_BasicLevelData {
    public int bossID;   //实际boss_id由检索数据库得到
    public int displayLev;  //UI上显示的level

    //波次序列
    public List<AiWave> waveList = new List<AiWave>();

    //boss序列
    public string bpPlane;  //假boss机型
    public int bpAmount;    //假boss数量
    public List<Cost> bossReward = new List<Cost>();

    public override string ToString() {
        return string.Format(@"[Map_BossData: waveList={0}, bossID={1}, displayLev={2}, bpPlane={3}, bpAmount={4}, bossReward={5}]"
            , MiniJSON.Json.Serialize(waveList), bossID, displayLev, bpPlane, bpAmount, MiniJSON.Json.Serialize(bossReward));
    }

    /// <summary>
    /// Number of waves; zero when the config lists none.
    /// </summary>
    public int MaxWave {
        get { return waveList.Count; }
    }
}
