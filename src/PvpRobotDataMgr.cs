/*
 * Loads PvP robot tuning from the "pvpRobot" JSON config into four tables, one per PlaneCategory,
 * keyed by area string. It also loads a pool of robot names from the "robotName" CSV and hands out
 * random robot names and avatar ids. LoadConfig clears everything, then runs LoadData and
 * LoadRobotName. LoadClass fills each PvpRobotParam by reflection, matching JSON keys to public
 * field names. Lookups pick the table for a category, then either fetch an area directly or scan
 * for the first band whose highMedal reaches a medal count. GetRandomRobotName keeps a short
 * history of used indices to make repeats less likely.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using MyDebug;

/// <summary>
/// LoadClass fills these fields by reflection using their exact names as JSON keys; a field with no
/// matching key keeps its default of 0.
/// </summary>
public class PvpRobotParam
{
    public int curArea;                              //当前位置区间
    public int lowMedal;                          //徽章下限值
    public int highMedal;                           //徽章上限值 
    public int lowArea;                             //排行下限值
    public int highArea;                             //排行上限值
    public int medalFactor;                       //徽章波动因子

    public int robotLv;                             //竞技场NPC暂时的等级
    public int lowLv;                              //等级下限
    public int highLv;                            //等级上限

    public int lowRobotMedal;                       //机体模型下限
    public int highRobotMedal;                     //机体模型上限

    public int lowCannon;                         //主炮模型下限
    public int highCannon;                         //主炮模型上限
    public int lowMissile;                         //导弹模型下限
    public int highMissile;                       //导弹模型上限
}

public class PvpRobotDataMgr : DataMgrSingleton<PvpRobotDataMgr>
{
    public const int AVATAR_NUM = 45;
    /// <summary>
    /// Length of the recent-name history that GetRandomRobotName trims to before each draw.
    /// </summary>
    private const int CACHE_NAME_CNT = 8;

    private List<string> robotName = new List<string>();
    Dictionary<string, PvpRobotParam> C_Robot = new Dictionary<string, PvpRobotParam>();
    Dictionary<string, PvpRobotParam> B_Robot = new Dictionary<string, PvpRobotParam>();
    Dictionary<string, PvpRobotParam> A_Robot = new Dictionary<string, PvpRobotParam>();
    Dictionary<string, PvpRobotParam> S_Robot = new Dictionary<string, PvpRobotParam>();

    private List<int> cacheNameList = new List<int>();

  
    /// <summary>
    /// The integer Random.Range excludes its upper bound, so adding 1 yields ids 1 to AVATAR_NUM
    /// inclusive.
    /// </summary>
    public string GetRandomRobotAvatar()
    {
        //return 1 ~ AVATAR_NUM
        return UnityEngine.Random.Range(1, AVATAR_NUM + 1).ToString();
    }

    public PvpRobotParam GetRobotParaWithMedal(PlaneCategory cate,int medal)
    {
        Dictionary<string, PvpRobotParam> robotDict = null;
        switch (cate)
        {
            case PlaneCategory.C:
                robotDict = C_Robot;
                break;
            case PlaneCategory.B:
                robotDict = B_Robot;
                break;
            case PlaneCategory.A:
                robotDict = A_Robot;
                break;
            case PlaneCategory.S:
                robotDict = S_Robot;
                break;
            default:
                Debug.LogError("this class " + cate.ToString() + " isnt exist!");
                break;
        }
        if (robotDict != null)
        {
            // Returns the first entry, in the dictionary's enumeration order, with highMedal >=
            // medal; lowMedal is never checked, so the right band is found only if entries
            // enumerate from lowest to highest highMedal. A medal above every highMedal returns
            // null.
            foreach (var item in robotDict)
            {
                if (item.Value.highMedal >= medal)
                {
                    return item.Value;
                }
            }
        }
        return null;
    }

    public PvpRobotParam GetRobotParam(PlaneCategory cate,string area)
    {
        Dictionary<string, PvpRobotParam> robotDict = null;
        switch(cate)
        {
            case PlaneCategory.C:
                robotDict = C_Robot;
                break;
            case PlaneCategory.B:
                robotDict = B_Robot;
                break;
            case PlaneCategory.A:
                robotDict = A_Robot;
                break;
            case PlaneCategory.S:
                robotDict = S_Robot;
                break;
            default:
                Debug.LogError("this class " + cate.ToString() + " isnt exist!"  );
                break;
        }
        // The area must match the dictionary key text exactly, for example "3".
        if (robotDict != null && robotDict.ContainsKey(area))
        {
            return robotDict[area];
        }
        return null;
    }

    public int GetPlayerMedalArea(PlaneCategory cate, int _medal)
    {
        // An unknown category, or a medal above every highMedal, makes the lookup return null, and
        // reading curArea on it throws NullReferenceException.
        return GetRobotParaWithMedal(cate, _medal).curArea;
    }



    protected override void LoadConfig()
    {
        // Clearing the tables first means a reload never keeps areas from earlier data.
        robotName.Clear();
        C_Robot.Clear();
        B_Robot.Clear();
        A_Robot.Clear();
        S_Robot.Clear();
        LoadData();
        LoadRobotName();
    }

    //加载竞技场机器人的名字
    void LoadRobotName()
    {
        robotName.Clear();
        var str = ConfigDataHelper.ReadFileContent("robotName");
        // Every non-empty cell, in any row or column, becomes a name; the grid is walked row by
        // row.
        string[,] g = CSVParse.SplitCsvGrid(str);
        foreach (string item in g)
        {
            if (!string.IsNullOrEmpty(item))
            {
                robotName.Add(item);
            }
        }
    }

    public string GetRandomRobotName()
    {
        // Trims the history to the newest CACHE_NAME_CNT indices before drawing.
        if (cacheNameList.Count > CACHE_NAME_CNT)
        {
            cacheNameList.RemoveRange(0, cacheNameList.Count - CACHE_NAME_CNT);
        }

        int index = 0;
        // Makes up to CACHE_NAME_CNT draws looking for an index not in the history; if all of them
        // hit, the last draw is used anyway. An empty name list makes the final indexing throw.
        for (int _idx = 0; _idx < CACHE_NAME_CNT; _idx++)
        {
            index = UnityEngine.Random.Range(0, robotName.Count);
            if (!cacheNameList.Contains(index))
                break;
        }
        cacheNameList.Add(index);
        return robotName[index];
    }
    void LoadData()
    {
        var str = ConfigDataHelper.ReadFileContent("pvpRobot");

        var dict = MiniJSON.Json.Deserialize(str) as Dictionary<string, object>;

        // Direct indexing and casts mean a missing or non-object "C", "B", "A" or "S" section
        // throws and stops the load.
        var _C_Robot = (Dictionary<string, object>)dict["C"];
        LoadClass(_C_Robot, C_Robot);

        var _B_Robot = (Dictionary<string, object>)dict["B"];
        LoadClass(_B_Robot, B_Robot);

        var _A_Robot = (Dictionary<string, object>)dict["A"];
        LoadClass(_A_Robot, A_Robot);

        var _S_Robot = (Dictionary<string, object>)dict["S"];
        LoadClass(_S_Robot, S_Robot);
    }
    void LoadClass(Dictionary<string, object> _Robot,Dictionary<string,PvpRobotParam> Robot )
    {
        foreach (var item in _Robot)
        {
            var dictA = (Dictionary<string, object>)item.Value;

            PvpRobotParam para = new PvpRobotParam();
            // Only public fields are visited; each matching raw JSON value is passed with the
            // field's type to CYBEVIO.Utils.ReadType, and the result is stored.
            FieldInfo[] FiledProperties = para.GetType().GetFields();
            foreach (FieldInfo property in FiledProperties)
            {
                if (dictA.ContainsKey(property.Name))
                {
                    property.SetValue(para, CYBEVIO.Utils.ReadType(dictA[property.Name], property.FieldType));
                }
            }
            // curArea is always overwritten from the area key, so any curArea value in the JSON is
            // ignored; a key that is not integer text throws.
            para.curArea = int.Parse(item.Key);
            Robot[item.Key] = para;
        }
    }


}
