/*
 * Loads plane upgrade tables from the planeUpgradeData config: blueprint costs, blueprint caps,
 * gold costs, blueprint-to-gold exchange rates and max levels for each category. It also loads
 * per-plane attribute bonuses from planeUpgradeAttr, then serves lookups by category or by plane
 * code. Plane codes are turned into categories through PlaneEtcInfoMgr before searching. The cost
 * tables are lists searched linearly for the first entry matching category and level, and misses
 * return fixed defaults instead of throwing.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using MyDebug;
using MiniJSON;

/// <summary>
/// 飞机升级配置表
/// </summary>
public class PlaneUpgradeDataSimpleCfg
{
    public PlaneCategory planeCategory; // 飞机种类
    public int level; // 对应级别
    /// <summary>
    /// Its meaning depends on the list holding it: a blueprint count in the blueprint lists, a base
    /// gold amount in the gold list.
    /// </summary>
    public int cfgValue; // 蓝图/金币数
}


/// <summary>
/// 飞机升级配置表管理器
/// </summary>
public class PlaneUpgradeDataMgr : DataMgrSingleton<PlaneUpgradeDataMgr>
{
    private List<PlaneUpgradeDataSimpleCfg> blueprintDic = new List<PlaneUpgradeDataSimpleCfg>();   // 蓝图数
    private List<PlaneUpgradeDataSimpleCfg> maxBlueprintDic = new List<PlaneUpgradeDataSimpleCfg>();   // 蓝图数
    private Dictionary<PlaneCategory, int> exchangeGoldDic = new Dictionary<PlaneCategory, int>();  // 蓝图兑换金币
    private Dictionary<PlaneCategory, int> maxLevelDic = new Dictionary<PlaneCategory, int>();  // 最大等级
    private List<PlaneUpgradeDataSimpleCfg> goldDic = new List<PlaneUpgradeDataSimpleCfg>();       // 升级消耗金币
    /// <summary>
    /// Attribute bonuses keyed by plane code, an underscore and the level, each mapping attribute
    /// type to value.
    /// </summary>
    private Dictionary<string, Dictionary<PlaneAttrType, float>> attrDic = new Dictionary<string, Dictionary<PlaneAttrType, float>>();

    protected override void LoadConfig()
    {
        try
        {
            var cfgJsonStr = ConfigDataHelper.ReadFileContent("planeUpgradeData");
            var jsonDic = MiniJSON.Json.Deserialize(cfgJsonStr) as Dictionary<string, object>;
            // The sections load in this order and share one try, so a missing or malformed section
            // logs the error and skips every section after it, including the attribute file.
            LoadBlueprint(jsonDic["blueprint"] as Dictionary<string, object>);
            LoadMaxBlueprint(jsonDic["maxBlueprint"] as Dictionary<string, object>);
            LoadGold(jsonDic["gold"] as Dictionary<string, object>);
            LoadExchangeGold(jsonDic["exchangeGold"] as Dictionary<string, object>);
            LoadMaxLevel(jsonDic["maxLevel"] as Dictionary<string, object>);

            LoadUpragdeAttr();
        }
        catch (Exception e)
        {
            MyDebug.Debug.LogError(e);
        }
    }

    private void LoadUpragdeAttr()
    {
        try
        {
            this.attrDic.Clear();
            var cfgJsonStr = ConfigDataHelper.ReadFileContent("planeUpgradeAttr");
            var jsonDic = MiniJSON.Json.Deserialize(cfgJsonStr) as Dictionary<string, object>;
            foreach(var pair in jsonDic)
            {
                string planeCode = pair.Key;
                var dic = pair.Value as Dictionary<string, object>;
                // attrOrd gives the attribute types in column order; each level's comma-separated
                // values are matched to them by index, so the i-th value belongs to the i-th type.
                string[] attrTypeStrs = dic["attrOrd"].ToString().Split(',');
                PlaneAttrType[] attrTypes = new PlaneAttrType[attrTypeStrs.Length];
                for (int i = 0; i < attrTypeStrs.Length; i++)
                {
                    attrTypes[i] = (PlaneAttrType)Enum.Parse(typeof(PlaneAttrType), attrTypeStrs[i]);
                }

                // This local attrDic is the JSON section; the field is reached through
                // this.attrDic.
                var attrDic = dic["attrDic"] as Dictionary<string, object>;
                foreach (var p in attrDic)
                {
                    int level = int.Parse(p.Key);
                    var valueStr = p.Value.ToString();
                    string[] values = valueStr.Split(',');
                    var attrDic2 = new Dictionary<PlaneAttrType, float>();

                    for (int i = 0; i < values.Length; i++)
                    {
                        // Parsed with the invariant culture so '.' is the decimal point whatever
                        // the device locale. Having more values than types throws, which the catch
                        // logs, and the planes after it are left unloaded.
                        float value = float.Parse(values[i], System.Globalization.CultureInfo.InvariantCulture);                       
                        attrDic2[attrTypes[i]] = value;
                    }

                    // For the level key "3" the entry is stored under the plane code followed by
                    // "_3".
                    var key = planeCode + "_" + level;
                    this.attrDic[key] = attrDic2;
                }

            }

        }
        catch (Exception e)
        {
            MyDebug.Debug.LogError(e);
        }
    }

    private void LoadBlueprint(Dictionary<string, object> dic)
    {
        this.LoadCfgItems(dic, this.blueprintDic);
    }
    private void LoadGold(Dictionary<string, object> dic)
    {
        this.LoadCfgItems(dic, this.goldDic);
    }

    private void LoadMaxBlueprint(Dictionary<string, object> dic)
    {
        this.LoadCfgItems(dic, this.maxBlueprintDic);
    }

    private void LoadCfgItems(Dictionary<string, object> dic, List<PlaneUpgradeDataSimpleCfg> cfgList)
    {
        // These are lists rather than dictionaries, so duplicate category and level keys are all
        // kept and lookups find whichever comes first.
        cfgList.Clear();
        foreach (var pair in dic)
        {
            // Keys have the form category name, underscore, level; only the first two parts are
            // read, and a key without an underscore throws when keyStrs[1] is read.
            string[] keyStrs = pair.Key.Split('_');
            PlaneUpgradeDataSimpleCfg cfg = new PlaneUpgradeDataSimpleCfg();
            cfg.planeCategory = (PlaneCategory)Enum.Parse(typeof(PlaneCategory), keyStrs[0]);
            cfg.level = int.Parse(keyStrs[1]);
            cfg.cfgValue = int.Parse(pair.Value.ToString());
            cfgList.Add(cfg);
        }
    }

    private void LoadExchangeGold(Dictionary<string, object> dic)
    {
        this.exchangeGoldDic.Clear();
        foreach (var pair in dic)
        {
            PlaneCategory planeCat = (PlaneCategory)Enum.Parse(typeof(PlaneCategory), pair.Key);
            this.exchangeGoldDic[planeCat] = int.Parse(pair.Value.ToString());
        }
    }

    private void LoadMaxLevel(Dictionary<string, object> dic)
    {
        this.maxLevelDic.Clear();
        foreach (var pair in dic)
        {
            PlaneCategory planeCat = (PlaneCategory)Enum.Parse(typeof(PlaneCategory), pair.Key);
            this.maxLevelDic[planeCat] = int.Parse(pair.Value.ToString());
        }
    }

    public int GetUpgradeBlueprint(string planeCode, int level)
    {
        var planeCat = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneCategory(planeCode);
        return GetUpgradeBlueprint(planeCat, level);
    }

    public int GetUpgradeBlueprint(PlaneCategory planeCat, int level)
    {
        // 999999 is returned when no entry matches, so a missing cost reads as unaffordable in the
        // owned >= cost checks of PlaneLevelRecordMgr.
        int blueprintNum = 999999;
        for (int i = 0, c = this.blueprintDic.Count; i < c; i++)
        {
            var cfg = this.blueprintDic[i];
            if (cfg.planeCategory == planeCat && cfg.level == level)
            {
                blueprintNum = cfg.cfgValue;
                break;
            }
        }
        return blueprintNum;
    }

    public int GetMaxBlueprint(PlaneCategory planeCat, int level)
    {
        // Unlike the cost lookups, a missing cap returns 0.
        int blueprintNum = 0;
        for (int i = 0, c = this.maxBlueprintDic.Count; i < c; i++)
        {
            var cfg = this.maxBlueprintDic[i];
            if (cfg.planeCategory == planeCat && cfg.level == level)
            {
                blueprintNum = cfg.cfgValue;
                break;
            }
        }
        return blueprintNum;
    }

    public int GetUpragdeGold(string planeCode, int level)
    {
        var etcInfo = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(planeCode);
        return GetUpragdeGold(etcInfo, level);
    }

    public int GetUpragdeGold(PlaneEtcInfo etcInfo, int level)
    {
        // 999999 when the category and level have no gold entry.
        int gold = 999999;
        for (int i = 0, c = this.goldDic.Count; i < c; i++)
        {
            var cfg = this.goldDic[i];
            var planeCat = etcInfo.Category;
            if (cfg.planeCategory == planeCat && cfg.level == level)
            {
                // The base gold is scaled by the plane's EquipPriceScale and rounded up: 101 at
                // scale 1.5 is 151.5, giving 152.
                gold = Mathf.CeilToInt(cfg.cfgValue*etcInfo.EquipPriceScale);
                break;
            }
        }
        return gold;
    }

    public int GetExchageGold(PlaneCategory planeCat)
    {
        int gold = 0;
        // A category with no exchange rate gives 0.
        if(!this.exchangeGoldDic.TryGetValue(planeCat, out gold))
        {
            gold = 0;
        }
        return gold;
    }

    public Dictionary<PlaneAttrType, float> GetAddAttrDic(PlaneCategory planeCategory, int level)
    {
        // The key is the category's enum name, an underscore and the level, matched against
        // attrDic's keys.
        var key = planeCategory + "_" + level;
        Dictionary<PlaneAttrType, float> dic = new Dictionary<PlaneAttrType, float>();
        // On a miss an empty dictionary is returned, so callers need no null check; on a hit the
        // stored instance itself is returned, so changing it changes the cached bonuses.
        if(!this.attrDic.TryGetValue(key, out dic))
        {
            dic = new Dictionary<PlaneAttrType, float>();
        }
        return dic;
    }

    public float GetAddAttr(PlaneCategory planeCategory, PlaneAttrType attrType, int level)
    {
        var dic = this.GetAddAttrDic(planeCategory, level);
        float value = 0f;
        if (!dic.TryGetValue(attrType, out value))
        {
            value = 0f;
        }
        return value;
    }


    public float GetTotalAddAttr(PlaneCategory planeCategory, PlaneAttrType attrType, int level)
    {
        // Returns the bonus for exactly this level, the same as GetAddAttr, with no summing over
        // lower levels.
        float value = this.GetAddAttr(planeCategory, attrType, level);
        return value;
    }


    public int GetPlaneMaxLevel(PlaneCategory planeCat)
    {
        int max = 1;
        // A category without a max-level entry defaults to 1, which makes GetPlaneLevel always
        // return 1 for its planes.
        if(!this.maxLevelDic.TryGetValue(planeCat, out max))
        {
            max = 1;
        }
        return max;
    }
    public int GetPlaneMaxLevel(string planeCode)
    {
        var planeCat = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneCategory(planeCode);
        return this.GetPlaneMaxLevel(planeCat);
    }
}
