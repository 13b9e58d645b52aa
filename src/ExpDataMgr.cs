/*
 * Converts between total experience and level using a level-to-minimum-experience table read from
 * the "expData" JSON, and looks up end-of-game experience rewards in a second table read from
 * "expSource". A game mode maps to a source key through the fixed expSourceCfg dictionary, and
 * that key selects a table of thresholds. GetLevel, GetLevelUpNeedExp and CalcLevelProgress all
 * build on GetMinExp, so they rely on LoadConfig having filled expDataDic and maxLevel first.
 */
using System.Collections.Generic;
using UnityEngine;
using MyDebug;
using System;

public class ExpDataMgr : DataMgrSingleton<ExpDataMgr>
{
    // 等级-最低经验
    Dictionary<int, int> expDataDic = new Dictionary<int, int>();
    /// <summary>
    /// Highest level key found by LoadExpData; GetMinExp clamps to it and GetLevel scans up to it.
    /// </summary>
    int maxLevel = 0;

    // 经验来源
    // 来源key-值
    Dictionary<string, Dictionary<int, int>> expSourceDataDic = new Dictionary<string, Dictionary<int, int>>();
    // 游戏类型-来源key
    Dictionary<GameModes, string> expSourceCfg = new Dictionary<GameModes, string>()
    {
        { GameModes.PHOTON_VER_1V1, "type3" },
        { GameModes.PHOTON_VER_2V2, "type4" },
        { GameModes.Map_Boss, "type2" },
        { GameModes.Map_AirRaid, "type1" },
        { GameModes.Map_Blitz, "type1" },
        { GameModes.Map_Defence, "type1" },
        { GameModes.Map_Duel, "type1" },
        { GameModes.Map_Pilotless, "type1" },
        { GameModes.Map_Spy, "type1" },
        { GameModes.Map_Survival, "type1" },
        { GameModes.Map_Sweep, "type1" },
    };

    /// <summary>
    /// 本系统用到的等级值，1开始
    /// </summary>
    public int MaxLevel
    {
        get { return maxLevel; }
    }

    /// <summary>
    /// 读表
    /// </summary>
    protected override void LoadConfig()
    {
        LoadExpData();
        LoadExpSourceData();
    }

    void LoadExpData()
    {
        expDataDic.Clear();
        string dataStr = ConfigDataHelper.ReadFileContent("expData");
        Dictionary<string, object> dataObj = MiniJSON.Json.Deserialize(dataStr) as Dictionary<string, object>;
        foreach (var item in dataObj)
        {
            int level = int.Parse(item.Key);
            // Each value must be a JSON string such as "120"; the cast throws InvalidCastException
            // for any other value type.
            int exp = int.Parse((string)item.Value);

            // Add throws on a duplicate level, which can happen when two keys such as 1 and 01
            // parse to the same number.
            expDataDic.Add(level, exp);
            if (level > maxLevel)
            {
                maxLevel = level;
            }
        }
    }

    /// <summary>
    /// 获取对应等级的最低经验值
    /// </summary>
    /// <param name="_level"></param>
    /// <returns></returns>
    public int GetMinExp(int _level)
    {
        // Out-of-range levels are clamped, so GetMinExp(0) returns level 1's minimum; a level
        // missing inside the range returns int.MaxValue and so is never reached by GetLevel.
        _level = Mathf.Clamp(_level, 1, maxLevel);

        int minExp = 0;
        if (!expDataDic.TryGetValue(_level, out minExp))
        {
            minExp = int.MaxValue;
        }

        return minExp;
    }

    /// <summary>
    /// 获取升到下级需要的经验，满级时为int.MaxValue
    /// </summary>
    /// <param name="_level"></param>
    /// <returns></returns>
    public int GetLevelUpNeedExp(int _level)
    {
        int nextNeedExp = 0;
        if (_level >= MaxLevel)
        {
            nextNeedExp = int.MaxValue;
        }
        else
        {
            // Example: minimums of 100 for level 2 and 250 for level 3 give GetLevelUpNeedExp(2) =
            // 150.
            nextNeedExp = GetMinExp(_level + 1) - GetMinExp(_level);
        }

        return nextNeedExp;
    }

    /// <summary>
    /// 根据经验值，取得对应的等级
    /// </summary>
    /// <param name="_exp"></param>
    /// <returns></returns>
    public int GetLevel(int _exp)
    {
        int ret = 1;

        // Every level is checked and the last one whose minimum is at most _exp wins; with the
        // table above, 200 experience gives level 2. Below every minimum the result stays 1.
        for (int i = 1; i <= maxLevel; i++)
        {
            if (_exp >= GetMinExp(i))
            {
                ret = i;
            }
        }

        return ret;
    }

    /// <summary>
    /// 该经验在所在等级中的经验进度，0~1
    /// </summary>
    /// <param name="_exp"></param>
    /// <returns></returns>
    public float CalcLevelProgress(int _exp)
    {
        if (_exp < 0)
        {
            _exp = 0;
        }

        float ret = 0f;
        int level = this.GetLevel(_exp);
        // Example: 175 experience is level 2, so progress is (175 - 100) / 150 = 0.5. At the top
        // level the divisor is int.MaxValue, so the result is close to 0.
        ret = (float)(_exp - this.GetMinExp(level)) / (float)this.GetLevelUpNeedExp(level);

        return ret;
    }

    void LoadExpSourceData()
    {
        expSourceDataDic.Clear();

        // Any parse or cast error is logged, and expSourceDataDic keeps only the source keys
        // stored before the throw.
        try
        {
            string dataStr = ConfigDataHelper.ReadFileContent("expSource");
            Dictionary<string, object> dataObj = MiniJSON.Json.Deserialize(dataStr) as Dictionary<string, object>;

            foreach (KeyValuePair<string, object> item in dataObj)
            {
                string sourceKey = item.Key;
                Dictionary<string, object> sourceData = (item.Value as Dictionary<string, object>);
                if (null == sourceData)
                {
                    continue;
                }

                Dictionary<int, int> curArgDic = new Dictionary<int, int>();
                foreach (KeyValuePair<string, object> argData in sourceData)
                {
                    int arg = int.Parse(argData.Key);
                    int exp = int.Parse(argData.Value.ToString());

                    // The indexer lets a repeated threshold overwrite the earlier one instead of
                    // throwing.
                    curArgDic[arg] = exp;
                }

                expSourceDataDic[sourceKey] = curArgDic;
            }
        }
        catch (Exception ex)
        {
            MyDebug.Debug.LogError(ex);
        }
    }

    /// <summary>
    /// 游戏结束获取经验
    /// </summary>
    /// <param name="gameMode"></param>
    /// <param name="arg">杀敌数、生存时间等</param>
    /// <returns></returns>
    public int GetRewardExp(GameModes gameMode, int arg)
    {
        int retValue = 0;
        string expSourceKey = string.Empty;
        if (!expSourceCfg.TryGetValue(gameMode, out expSourceKey))
        {
            MyDebug.Debug.LogError(gameMode.ToString() + " 数据错误");
            return retValue;
        }
        Dictionary<int, int> argData = null;
        if (!expSourceDataDic.TryGetValue(expSourceKey, out argData))
        {
            MyDebug.Debug.LogError(expSourceKey + " 数据错误");
            return retValue;
        }

        // Picks the value of the largest threshold key not above arg. Example: keys 0→10, 5→30,
        // 10→60 with arg 7 give 30; an arg below every key gives 0.
        int maxArg = -1;
        foreach (KeyValuePair<int, int> item in argData)
        {
            if (arg >= item.Key && item.Key >= maxArg)
            {
                maxArg = item.Key;
                retValue = item.Value;
            }
        }

        return retValue;
    }
}
