/*
 * Holds one endless-mode wave and loads every wave from a JSON config into a list searched by wave
 * index. Each wave entry supplies a reward list, a boss ID, a duration and an enemy-unit string.
 * The unit string becomes AiWaveUnit entries. The same file also feeds the parts and modules
 * reward tables, which are queried per wave. MaxWave reports the highest wave index read.
 */
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using MyDebug;

/// <summary>
/// 江湖末路 每波 数据
/// </summary>
public class EndlessWaveData
{
    /// <summary>
    /// 第几波
    /// </summary>
    public int waveIndex = 1;
    /// <summary>
    /// 敌机配置id
    /// </summary>
    public int bossID;
    /// <summary>
    /// 持续时间
    /// </summary>
    public int time;

    public AiWave wave = new AiWave();

    /// <summary>
    /// 奖励
    /// </summary>
    public List<Cost> reward = new List<Cost>();

    public override string ToString()
    {
        // Serializes the wave and reward objects to JSON for log-friendly output.
        return string.Format("[EndlessWaveData: waveIndex={0}, bossID={1}, time={2}, wave={3}, reward={4}]",
                                waveIndex, bossID, time,
                                Json.Serialize(wave),
                                Json.Serialize(reward)
                            );
    }
}

//关卡数据管理类
public class EndlessWaveDataMgr : DataMgrSingleton<EndlessWaveDataMgr>
{
    private int maxWave;
    List<EndlessWaveData> dataList = new List<EndlessWaveData>();

    ActivityModeRewardParts rewardParts = new ActivityModeRewardParts();
    ActivityModeRewardModules rewardModules = new ActivityModeRewardModules();

    public int MaxWave { get { return maxWave; } }

    protected override void LoadConfig()
    {
        dataList.Clear();
        string _content = ConfigDataHelper.ReadFileContent("endlessWaveData");
        Dictionary<string, object> dic = Json.Deserialize(_content) as Dictionary<string, object>;

        // Keys of "waves" are the wave numbers as strings, and they must parse as integers.
        Dictionary<string, object> wavesDic = dic["waves"] as Dictionary<string, object>;
        rewardParts.LoadFromDic(dic["parts"] as Dictionary<string, object>);
        rewardModules.LoadFromDic(dic["modules"] as Dictionary<string, object>);

        foreach (KeyValuePair<string, object> item in wavesDic)
        {
            EndlessWaveData _item = new EndlessWaveData();
            Dictionary<string, object> d = item.Value as Dictionary<string, object>;
            _item.waveIndex = int.Parse(item.Key);
            // Reward text is split by ',' between entries and ':' inside an entry.
            _item.reward = DataUtil.ParseCostList(d["rwd"].ToString(), ',', ':');
            _item.bossID = int.Parse(d["bsID"].ToString());
            _item.time = int.Parse(d["time"].ToString());

            AiWave wave = _item.wave;
            wave.unitList.Clear();
            string[] _WaveArr = d["wave"].ToString().Split(',');
            foreach (string item2 in _WaveArr)
            {
                // Each unit is "level" or "levelxamount". For example, "3x2,5" gives level 3
                // amount 2, then level 5 amount 1.
                string[] _Temp = item2.Split('x');
                int _Level = int.Parse(_Temp[0]);
                int _Amount = (_Temp.Length > 1) ? int.Parse(_Temp[1]) : 1;
                AiWaveUnit _U = new AiWaveUnit();
                _U.level = _Level;
                _U.amount = _Amount;
                wave.unitList.Add(_U);
            }

            dataList.Add(_item);
            // maxWave is compared against the value kept from before this load and is not reset
            // here, so it only rises.
            if (_item.waveIndex > maxWave)
                maxWave = _item.waveIndex;
        }
    }

    public EndlessWaveData GetWaveData(int waveID)
    {
        var data = from item in dataList where item.waveIndex == waveID select item;
        // Returns null when no wave has this index. If indices repeat, the first loaded entry is
        // returned.
        return data.FirstOrDefault();
    }

    public List<Cost> GetRewardParts(int wave)
    {
        return rewardParts.GetRewardList(wave);
    }

    public int GetRewardModulesAmount(int wave)
    {
        return rewardModules.GetRewardAmount(wave);
    }
}
