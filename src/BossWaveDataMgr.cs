/*
 * Reads boss missions from the bossWaveData config. Each waves entry is a string that ParseNpc
 * turns into an NPCWaveItem, kept in order so that wave n lands at index n-1; boss, exp and gold
 * become ints. Lookups and per-grade kill rewards go through the MissionCfgMgr base.
 */
using System.Collections.Generic;

/// <summary>
/// Boss 关卡: {waves: ["等级x数量", ...], boss (Boss 等级), exp, gold (击杀 Boss)}
/// </summary>
public class BossWaveDataMgr : MissionCfgMgr<BossWaveDataMgr, BossWaveData>
{
    protected override string FileName { get { return "bossWaveData"; } }

    protected override BossWaveData ReadMission(Dictionary<string, object> dic)
    {
        BossWaveData data = new BossWaveData();
        foreach (object wave in (List<object>)dic["waves"])
        {
            data.waves.Add(ParseNpc(wave.ToString()));
        }
        data.BossPlaneID = DataUtil.TryGetInt(dic, "boss");
        data.BossExp = DataUtil.TryGetInt(dic, "exp");
        data.BossGold = DataUtil.TryGetInt(dic, "gold");
        return data;
    }

    public BossWaveData GetBossWaveData(int id)
    {
        return GetMission(id);
    }

    public int GetKillOrdinaryNpcExp(int grade)
    {
        return GetKillExp(grade);
    }

    public int GetKillOrdinaryNpcGold(int grade)
    {
        return GetKillGold(grade);
    }
}
