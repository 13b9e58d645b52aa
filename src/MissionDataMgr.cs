/*
 * Reads the missionData JSON config into a list of missions. Each mission holds per-level data
 * plus two parallel lists that map a people count to an item count. For each mission, the parallel
 * arrays levelDiffi, score, scene, people and group are zipped by index into level entries
 * numbered from 1, so every array needs at least levelCnt elements. Callers fetch a mission with
 * GetMissionItem, then read a level with GetMissionLevelItem or an item count with
 * GetNumberOfIntelligence.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// 关卡数据
/// </summary>
public class MissionLevelItem
{
    /// <summary>
    /// 关卡序号，从1开始
    /// </summary>
    public int levelIdx;

    /// <summary>
    /// 关卡难度
    /// </summary>
    public int levelDiffi;

    /// <summary>
    /// 通关分数
    /// </summary>
    public int score;

    /// <summary>
    /// 场景数目
    /// </summary>
    public int scene;

    /// <summary>
    /// AI人数
    /// </summary>
    public int people;

    /// <summary>
    /// 关卡任务组
    /// </summary>
    public List<string> categoryGroup = new List<string>();

    public MissionLevelItem()
    {
    }

    public override string ToString()
    {
        return string.Format("[MissionLevelItem: levelIdx={0}, levelDiffi={1}, score={2}, scene={3}, people={4}, categoryGroup={5}]", levelIdx, levelDiffi, score, scene, people, Json.Serialize(categoryGroup));
    }
}

/// <summary>
/// 任务数据
/// </summary>
public class MissionItem
{
    /// <summary>
    /// 任务编号
    /// </summary>
    public int missionIdx;

    /// <summary>
    /// 任务包含的关卡数
    /// </summary>
    public int levelCnt;

    /// <summary>
    /// 关卡数据列表
    /// </summary>
    public List<MissionLevelItem> levelList = new List<MissionLevelItem>();

    /// <summary>
    /// 人数区间
    /// </summary>
    public List<int> inteligenceKey = new List<int>();

    /// <summary>
    /// 道具数区间
    /// </summary>
    public List<int> inteligenceValue = new List<int>();

    /// <summary>
    /// 任务难度列表
    /// </summary>
    public List<int> missionDiffiList = new List<int>();

    public MissionItem()
    {
    }

    public override string ToString()
    {
        return string.Format("[MissionItem: missionIdx={0}, levelCnt={1}, levelList={2}, inteligenceKey={3}, inteligenceValue={4}, missionDiffiList={5}]", missionIdx, levelCnt, Json.Serialize(levelList), Json.Serialize(inteligenceKey), Json.Serialize(inteligenceValue), Json.Serialize(missionDiffiList));
    }

    /// <summary>
    /// 根据人数获取道具个数
    /// </summary>
    /// <returns>The number of intelligence.</returns>
    /// <param name="numberOfPeople">Number of people.</param>
    public int GetNumberOfIntelligence(int numberOfPeople)
    {
        //如果超出人数范围，则取最大值 int.MaxValue
        int number = int.MaxValue;

        // With keys in ascending order they act as upper bounds, and the value paired with the
        // first key not below numberOfPeople is returned. For example, keys [5,10] and values
        // [1,2] give 1 for 3 people and 2 for 7 people. inteligenceValue must be at least as long
        // as inteligenceKey.
        for (int i = 0; i < inteligenceKey.Count; i++)
        {
            if (numberOfPeople <= inteligenceKey[i])
            {
                number = inteligenceValue[i];
                break;
            }

            if (i == inteligenceKey.Count + 1)
            {
                number = inteligenceValue[i];
            }
        }

        return number;
    }

    /// <summary>
    /// Matches on the stored 1-based levelIdx, not on list position, and returns null when no level
    /// carries that number.
    /// </summary>
    public MissionLevelItem GetMissionLevelItem(int levelIdx)
    {
        for (int i = 0; i < levelList.Count; i++)
        {
            if (levelList[i].levelIdx == levelIdx)
            {
                return levelList[i];
            }
        }
        return null;
    }
}

/// <summary>
/// 任务数据管理
/// </summary>
public class MissionDataMgr : DataMgrSingleton<MissionDataMgr>
{
    private List<MissionItem> missionList = new List<MissionItem>();

    /// <summary>
    /// Each top-level key is the mission index. ik, iv, missionDiffi and the four per-level arrays
    /// are converted to int lists with Utils.ReadType, while group stays a list of per-level
    /// entries.
    /// </summary>
    protected override void LoadConfig()
    {
        string conentString = ConfigDataHelper.ReadFileContent("missionData");

        var dict = Json.Deserialize(conentString) as Dictionary<string, object>;
        foreach (var item in dict)
        {
            var dataDict = item.Value as Dictionary<string, object>;
            MissionItem dat = new MissionItem();
            dat.missionIdx = int.Parse(item.Key);
            dat.levelCnt = int.Parse(dataDict["levelCnt"].ToString());
            // ik and iv become the parallel bound and value lists consulted by
            // GetNumberOfIntelligence.
            dat.inteligenceKey = CYBEVIO.Utils.ReadType(dataDict["ik"], typeof(List<int>)) as List<int>;
            dat.inteligenceValue = CYBEVIO.Utils.ReadType(dataDict["iv"], typeof(List<int>)) as List<int>;
            dat.missionDiffiList = CYBEVIO.Utils.ReadType(dataDict["missionDiffi"], typeof(List<int>)) as List<int>;

            //编辑关卡数据
            var lstLevelDiffi = CYBEVIO.Utils.ReadType(dataDict["levelDiffi"], typeof(List<int>)) as List<int>;
            var lstScore = CYBEVIO.Utils.ReadType(dataDict["score"], typeof(List<int>)) as List<int>;
            var lstScene = CYBEVIO.Utils.ReadType(dataDict["scene"], typeof(List<int>)) as List<int>;
            var lstPeople = CYBEVIO.Utils.ReadType(dataDict["people"], typeof(List<int>)) as List<int>;
            var lstGroup = dataDict["group"] as List<object>;

            // Takes element i from every parallel list for level i + 1, so levelCnt 3 reads
            // elements 0, 1 and 2 into levels 1, 2 and 3. A list shorter than levelCnt throws
            // ArgumentOutOfRangeException.
            for (int i = 0; i < dat.levelCnt; i++)
            {
                MissionLevelItem levelDat = new MissionLevelItem();

                levelDat.levelIdx = i + 1;
                levelDat.levelDiffi = lstLevelDiffi[i];
                levelDat.score = lstScore[i];
                levelDat.scene = lstScene[i];
                levelDat.people = lstPeople[i];
                // Each group element is itself a list, converted into that level's list of
                // category codes.
                levelDat.categoryGroup = CYBEVIO.Utils.ReadType(lstGroup[i], typeof(List<string>)) as List<string>;

                dat.levelList.Add(levelDat);
            }

            missionList.Add(dat);
        }
    }

    /// <summary>
    /// 获取任务数据
    /// </summary>
    /// <returns>The mission item.</returns>
    /// <param name="missionIdx">Mission index.</param>
    public MissionItem GetMissionItem(int missionIdx)
    {
        // Linear scan returning the first mission whose index matches, or null if none does.
        for (int i = 0; i < missionList.Count; i++)
        {
            if (missionList[i].missionIdx == missionIdx)
            {
                return missionList[i];
            }
        }

        return null;
    }
}
