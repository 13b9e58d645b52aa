/*
 * Reads cannon-only missions from coWaveData. Each waves entry is an object: its npc string splits
 * into items that ParseNpc parses, and its exp and gold fill the matching reward lists. Lookups
 * and per-grade kill rewards go through the MissionCfgMgr base.
 */
using System.Collections.Generic;

/// <summary>
/// 纯火炮关卡: {waves: [{npc: "等级x数量,...", exp, gold}]}
/// </summary>
public class COWaveDataMgr : MissionCfgMgr<COWaveDataMgr, COWaveData>
{
    protected override string FileName { get { return "coWaveData"; } }

    protected override COWaveData ReadMission(Dictionary<string, object> dic)
    {
        COWaveData data = new COWaveData();
        foreach (Dictionary<string, object> wave in (List<object>)dic["waves"])
        {
            List<NPCWaveItem> npcs = new List<NPCWaveItem>();
            foreach (string npc in DataUtil.ParseStringList(wave["npc"].ToString()))
            {
                npcs.Add(ParseNpc(npc));
            }
            // The three lists grow together, so one index always means one wave.
            data.npcLists.Add(npcs);
            data.waveExp.Add(DataUtil.TryGetInt(wave, "exp"));
            data.waveGold.Add(DataUtil.TryGetInt(wave, "gold"));
        }
        return data;
    }

    public COWaveData GetCOWaveData(int id)
    {
        return GetMission(id);
    }

    public int GetKillNpcExp(int grade)
    {
        return GetKillExp(grade);
    }

    public int GetKillNpcGold(int grade)
    {
        return GetKillGold(grade);
    }
}
