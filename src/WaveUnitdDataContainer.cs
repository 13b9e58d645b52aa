/*
 * Parses a wave config file into a map from wave index to a list of enemy units, each written as a
 * level with an optional amount. MissionAiUnit is the unit record shared with the single-unit
 * managers, which fill code rather than amount. LoadConfig must run before GetAiUnitList or
 * MaxWave return data, and each call replaces earlier contents.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using CYBEVIO;

/// <summary>
/// 任务/AI波次
/// </summary>
public class MissionAiUnit
{
    /// <summary>
    /// 飞机代码
    /// </summary>
    public string code;

    /// <summary>
    /// 飞机等级
    /// </summary>
    public int level;

    /// <summary>
    /// 数量
    /// </summary>
    public int amount;

    public override string ToString()
    {
        return string.Format("[MissionAiUnit: code={0}, level={1}, amount={2}]", code, level, amount);
    }

}

/// <summary>
/// 波次战机数据
/// </summary>
public class WaveUnitDataContainer
{
    /// <summary>
    /// 最大波次
    /// </summary>
    private int maxWave;

    /// <summary>
    /// 战机数据
    /// </summary>
    private Dictionary<int, List<MissionAiUnit>> unitsDataDic = new Dictionary<int, List<MissionAiUnit>>();

    /// <summary>
    /// 最大波次
    /// </summary>
    /// <value>The max wave.</value>
    public int MaxWave
    {
        get
        {
            return maxWave;
        }
    }

    /// <summary>
    /// 读取数据：读取战机数据
    /// </summary>
    public void LoadConfig(string fileName)
    {
        unitsDataDic.Clear();

        string conentString = ConfigDataHelper.ReadFileContent(fileName);

        //复位最大波次
        maxWave = 0;

        var dict = Json.Deserialize(conentString) as Dictionary<string, object>;
        foreach (var item in dict)
        {
            int idx = int.Parse(item.Key);

            List<MissionAiUnit> unitDataList = new List<MissionAiUnit>();
            unitsDataDic[idx] = unitDataList;

            var unitDictList = Utils.ReadType(item.Value , typeof(List<string>)) as List<string>;
            foreach(var unitDict in unitDictList)
            {
                // Each entry splits on 'x', so "3x5" gives level 3 and amount 5. A bare "3" keeps
                // the default amount of 1, and a non-numeric part throws.
                string[] sourtArray = unitDict.Split( new char[]{'x'} );
                int level = 1;
                int amount = 1;

                level = int.Parse(sourtArray[0]);
                if(sourtArray.Length > 1)
                {
                    amount = int.Parse(sourtArray[1]);
                }
                
                MissionAiUnit unit = new MissionAiUnit();
                unit.level = level;
                unit.amount = amount;
                unitDataList.Add(unit);
            }
        
            // maxWave tracks the highest key seen rather than a count of waves, so keys 1, 2 and 5
            // give 5.
            if(idx > maxWave)
            {
                maxWave = idx;
            }
        }
    }

    /// <summary>
    /// 根据波次获取战机列表
    /// </summary>
    /// <param name="waveIdx"></param>
    public List<MissionAiUnit> GetAiUnitList(int waveIdx)
    {
        // Returns null for a wave with no entry. The list returned is the stored one, so a caller
        // that changes it alters the loaded data.
        List<MissionAiUnit> dat = null;
        unitsDataDic.TryGetValue(waveIdx, out dat);

        return dat;
    }
}
