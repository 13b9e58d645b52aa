/*
 * Keeps the player's upgrade level for each plane, loaded from a JSON string of plane code to
 * level. It answers upgrade questions by combining those levels with PlaneUpgradeDataMgr's max
 * levels and blueprint costs and BlueprintRecordMgr's owned blueprint counts. Every read goes
 * through GetPlaneLevel, which clamps stored levels into 1..max. UpgradePlane raises the local
 * level before asking Client to record it and broadcasting PlaneLevelUpgraded.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using MyDebug;
using MiniJSON;

/// <summary>
/// 飞机等级升级数据存储
/// </summary>
public class PlaneLevelRecordMgr:Singleton<PlaneLevelRecordMgr>
{
    private Dictionary<string, int> levelDic = new Dictionary<string, int>();
    /// <summary>
    /// Raw JSON last passed to LoadPlaneLevel, kept even when parsing fails.
    /// </summary>
    public string jsonStr;

    /// <summary>
    /// 加载飞机等级记录
    /// </summary>
    public void LoadPlaneLevel(string json)
    {
        this.jsonStr = json;
        this.levelDic.Clear();
        // A bad value stops the loop and is only logged, so entries read before it stay in
        // levelDic and later ones are lost.
        try
        {
            var cfgDic = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
            if(cfgDic != null)
            {
                foreach (var pair in cfgDic)
                {
                    this.levelDic[pair.Key] = int.Parse(pair.Value.ToString());
                }
            }
        }
        catch (Exception e)
        {
            MyDebug.Debug.LogError(e);
        }
    }

    public int GetPlaneLevel(string planeCode)
    {
        int level = 1;
        // On a miss TryGetValue sets level to 0, not 1; the clamp then lifts it to 1, and it also
        // cuts stored levels above the configured maximum.
        this.levelDic.TryGetValue(planeCode, out level);
        int maxLevel = DataMgrSingleton<PlaneUpgradeDataMgr>.Inst.GetPlaneMaxLevel(planeCode);
        level = Mathf.Clamp(level, 1, maxLevel);
        return level;
    }
    
    /// <summary>
    /// 知道现有的蓝图数量，将要升级的级别
    /// </summary>
    /// <returns></returns>
    public int GetPlaneUpgradeToLevelWithOwnedBp(string planeCode)
    {
        var curLevel = this.GetPlaneLevel(planeCode);
        var ownedBp = Singleton<BlueprintRecordMgr>.inst.GetOwnBlueprint(planeCode);
        if (ownedBp <= 0)
            return curLevel;

        int toLevel = curLevel;
        int maxLevel = DataMgrSingleton<PlaneUpgradeDataMgr>.Inst.GetPlaneMaxLevel(planeCode);
        // The cost at index i is what level i needs to reach i+1. Example: level 2, max 5, 30
        // owned, costs 10, 15, 20: i=2 gives level 3 with 20 left, i=3 gives level 4 with 5 left,
        // i=4 stops, and 4 is returned.
        for (int i = curLevel; i < maxLevel; i++)
        {
            var bp = DataMgrSingleton<PlaneUpgradeDataMgr>.Inst.GetUpgradeBlueprint(planeCode, i);
            if (ownedBp >= bp)
            {
                toLevel = i + 1;
                ownedBp -= bp;
            }
            else
            {
                break;
            }
            
            if(ownedBp <= 0)
            {
                break;
            }
        }

        return toLevel;
    }


    /// <summary>
    /// 获取升级蓝图进度
    /// </summary>
    /// <param name="planeCode"></param>
    /// <returns></returns>
    public float GetUpgradeBlueprintProgress(string planeCode)
    {
        int curLevel = this.GetPlaneLevel(planeCode);
        int ownBp = Singleton<BlueprintRecordMgr>.inst.GetOwnBlueprint(planeCode);
        int needBp = DataMgrSingleton<PlaneUpgradeDataMgr>.Inst.GetUpgradeBlueprint(planeCode, curLevel);

        float pt = 0f;
        // A zero cost keeps progress at 0, and a missing cost entry comes back as 999999, which
        // keeps progress near 0. Example: 6 owned of 8 needed gives 0.75, clamped to at most 1.
        if(needBp != 0)
        {
            pt = ownBp / (float)needBp;
        }
        pt = Mathf.Clamp(pt, 0f, 1f);

        return pt;
    }

    public void UpgradePlane(string planeCode)
    {
        int curLevel = this.GetPlaneLevel(planeCode);
        int maxLevel = DataMgrSingleton<PlaneUpgradeDataMgr>.Inst.GetPlaneMaxLevel(planeCode);
        if (curLevel >= maxLevel)
            return;

        // The level is raised locally before the request and broadcast, so listeners reading
        // GetPlaneLevel already see the new value; blueprint counts are not touched here.
        this.levelDic[planeCode] = curLevel + 1;
        MonoSingleton<Client>.inst.Request("UpgradePlaneLevel", planeCode);
        
        Messenger<string>.Broadcast("PlaneLevelUpgraded", planeCode);
    }


    public bool IsLevelFull(string planeCode)
    {
        int curLevel = this.GetPlaneLevel(planeCode);
        int maxLevel = DataMgrSingleton<PlaneUpgradeDataMgr>.Inst.GetPlaneMaxLevel(planeCode);
        return curLevel >= maxLevel;
    }


    /// <summary>
    /// 计算可以升级的飞机数量
    /// </summary>
    /// <returns></returns>
    public int GetCanUpgradePlaneNum()
    {
        int num = 0;
        List<PlaneEtcInfo> planeEtcInfos = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfoList();
        foreach(PlaneEtcInfo etcInfo in planeEtcInfos)
        {
            if (!etcInfo.IsOpen)
                continue;


            string planeCode = etcInfo.ID;
            if (!Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(planeCode))
                continue;


            int level = this.GetPlaneLevel(planeCode);
            int maxLevel = DataMgrSingleton<PlaneUpgradeDataMgr>.Inst.GetPlaneMaxLevel(etcInfo.Category);
            if (level >= maxLevel)
                continue;

            int ownBlueprint = Singleton<BlueprintRecordMgr>.inst.GetOwnBlueprint(planeCode);
            int needBlueprint = DataMgrSingleton<PlaneUpgradeDataMgr>.Inst.GetUpgradeBlueprint(planeCode, level);
            if (ownBlueprint >= needBlueprint)
                num++;
        }
        return num;
    }
}
