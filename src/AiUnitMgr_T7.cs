/*
 * Singleton manager that reads the missionAI_T7 JSON config into a map from integer section index
 * to one enemy unit with a level and a plane code string. It then answers lookups by that index.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

/// <summary>
/// 敌机单位数据
/// </summary>
public class AiUnitMgr_T7 : DataMgrSingleton<AiUnitMgr_T7>
{
    private Dictionary<int, MissionAiUnit> unitsDataDic = new Dictionary<int, MissionAiUnit>();

    /// <summary>
    /// Clearing first lets a reload replace old entries. Only level and code are filled, so amount
    /// stays 0 on every unit built here.
    /// </summary>
    protected override void LoadConfig()
    {
        unitsDataDic.Clear();

        string conentString = ConfigDataHelper.ReadFileContent("missionAI_T7");
        var dict = Json.Deserialize(conentString) as Dictionary<string, object>;
        foreach (var item in dict)
        {
            int idx = int.Parse(item.Key);
            var dataDict = item.Value as Dictionary<string, object>;

            int aiLev = int.Parse(dataDict["aiLev"].ToString());
            string cls = dataDict["aiPlane"].ToString();

            MissionAiUnit unit = new MissionAiUnit();
            unit.level = aiLev;
            unit.code = cls;

            unitsDataDic[idx] = unit;
        }
    }

    /// <summary>
    /// 根据波次获取敌机
    /// </summary>
    /// <param name="secIdx"></param>
    public MissionAiUnit GetAiUnit(int secIdx)
    {
        // Stays null when secIdx has no entry.
        MissionAiUnit dat = null;

        unitsDataDic.TryGetValue(secIdx, out dat);

        return dat;
    }


}
