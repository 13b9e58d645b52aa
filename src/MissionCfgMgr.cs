/*
 * LoadConfig clears both tables, then parses the JSON named by FileName. Each missions entry
 * becomes a TData through ReadMission, which by default re-serializes the entry and fills a new
 * TData with NetStringConstruct; subclasses may override it. The optional kill table maps an NPC
 * grade to an int list read as exp, then gold. Lookups of unknown ids or grades return default
 * values.
 */
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// 旧模式 (决斗, 纯火炮, Boss, 混战) 关卡配置的基类: {missions: {关卡: {字段名: 值}}, kill: {NPC等级: "经验,金币"}}
/// </summary>
public abstract class MissionCfgMgr<TMgr, TData> : DataMgrSingleton<TMgr> where TMgr : MissionCfgMgr<TMgr, TData>, new() where TData : new()
{
    Dictionary<int, TData> missions = new Dictionary<int, TData>();
    Dictionary<int, List<int>> killRewards = new Dictionary<int, List<int>>();

    protected abstract string FileName { get; }

    protected virtual TData ReadMission(Dictionary<string, object> dic)
    {
        TData data = new TData();
        CYBEVIO.Utils.NetStringConstruct(data, Json.Serialize(dic));
        return data;
    }

    protected override void LoadConfig()
    {
        missions.Clear();
        killRewards.Clear();
        var root = Json.Deserialize(ConfigDataHelper.ReadFileContent(FileName)) as Dictionary<string, object>;
        // root must be a JSON object holding a missions object, or the cast or indexer throws.
        // Mission keys must parse as ints.
        foreach (var kv in (Dictionary<string, object>)root["missions"])
        {
            missions[int.Parse(kv.Key)] = ReadMission((Dictionary<string, object>)kv.Value);
        }
        var kill = DataUtil.TryGetDictionary(root, "kill");
        if (kill != null)
        {
            foreach (var kv in kill)
            {
                // "30,50" gives exp 30 and gold 50. GetKillGold indexes the second element, so it
                // throws on a list with fewer than two values.
                killRewards[int.Parse(kv.Key)] = DataUtil.ParseIntList(kv.Value.ToString(), ',');
            }
        }
    }

    protected TData GetMission(int id)
    {
        TData data;
        missions.TryGetValue(id, out data);
        // An unknown id leaves data at default(TData), which is null for reference types.
        return data;
    }

    protected int GetKillExp(int grade)
    {
        List<int> reward;
        return killRewards.TryGetValue(grade, out reward) ? reward[0] : 0;
    }

    protected int GetKillGold(int grade)
    {
        List<int> reward;
        return killRewards.TryGetValue(grade, out reward) ? reward[1] : 0;
    }

    /// <summary>
    /// "等级x数量"
    /// </summary>
    protected static NPCWaveItem ParseNpc(string str)
    {
        // "3x5" becomes NPCWaveItem(3, 5). Input with fewer than two parts makes the indexer
        // throw.
        List<int> values = DataUtil.ParseIntList(str, 'x');
        return new NPCWaveItem(values[0], values[1]);
    }
}
