/*
 * Loads the missionCategory JSON config into a list of category items, each keyed by a code of the
 * form major_sub. Each item holds a list of target requirements built from its target object and a
 * list of plane restraints built from its restraint array. Setting an item's code also derives its
 * two indexes. The singleton's LoadConfig fills the list, after which GetMissionCategoryItem finds
 * an item by its exact code.
 */
using System;
using System.Collections.Generic;
using MiniJSON;


/// <summary>
/// 任务目标项
/// </summary>
public class MissionTargetItem
{
    public MissionTargetType targetType;
    public int param;

    public override string ToString()
    {
        return string.Format("[MissionTargetItem: targetType={0}, param={1}]", targetType, param);
    }
}

/// <summary>
/// 战机限制项
/// </summary>
public class MissionRestraintItem
{
    public MissionRestraintType restraintType;
    public string value;
    public int param;

    public override string ToString()
    {
        return string.Format("[MissionRestraintItem: restraintType={0}, value={1}, param={2}]", restraintType, value, param);
    }
}

/// <summary>
/// 任务难度子分类项
/// </summary>
public class MissionCategoryItem
{
    /// <summary>
    /// 子分类编码
    /// </summary>
    /// <value>The item code.</value>
    public string itemCode
    {
        // Splits the code on '_' and parses the first two parts as the major and sub indexes. For
        // example, "3_2" gives majorIdx 3 and secIdx 2. A code with no '_' or with non-numeric
        // parts throws, and any parts after the second are ignored.
        set
        {
            _itemCode = value;

            string[] codeArray = _itemCode.Split('_');

            _majorIdx = int.Parse(codeArray[0]);
            _secIdx = int.Parse(codeArray[1]);
            
        }
        get
        {
            return _itemCode;
        }
    }

    /// <summary>
    /// 主分类编号
    /// </summary>
    /// <value>The major idx.</value>
    public int majorIdx
    {
        get
        {
            return _majorIdx;
        }
    }

    /// <summary>
    /// 子分类编号
    /// </summary>
    /// <value>The sec idx.</value>
    public int secIdx
    {
        get
        {
            return _secIdx;
        }
    }



    public override string ToString()
    {
        return string.Format("[MissionCategoryItem: targetList={0}, restraintList={1}, itemCode={2}, majorIdx={3}, secIdx={4}]", Json.Serialize(targetList), Json.Serialize(restraintList), itemCode, majorIdx, secIdx);
    }

    /// <summary>
    /// 目标要求列表
    /// </summary>
    public List<MissionTargetItem> targetList;

    /// <summary>
    /// 战机限制列表
    /// </summary>
    public List<MissionRestraintItem> restraintList;

    private string _itemCode;
    private int _majorIdx;
    private int _secIdx;

    /// <summary>
    /// Both lists start empty so the loader can add to them directly.
    /// </summary>
    public MissionCategoryItem()
    {
        targetList = new List<MissionTargetItem>();
        restraintList = new List<MissionRestraintItem>();
    }
}

/// <summary>
/// 任务类型数据管理
/// </summary>
public class MissionCategoryMgr : DataMgrSingleton<MissionCategoryMgr>
{
    /// <summary>
    /// 任务类型子列表
    /// </summary>
    private List<MissionCategoryItem> dataList = new List<MissionCategoryItem>();

    /// <summary>
    /// Rebuilds the list from scratch. Each key becomes an item code, every key of the target
    /// object is parsed as a MissionTargetType with an integer value, and every restraint element
    /// supplies name, value and param. An unknown enum name or a missing key throws.
    /// </summary>
    protected override void LoadConfig()
    {
        dataList.Clear();

        string conentString = ConfigDataHelper.ReadFileContent("missionCategory");
        var dict = Json.Deserialize(conentString) as Dictionary<string, object>;
        foreach (var item in dict)
        {
            MissionCategoryItem dat = new MissionCategoryItem();
            dat.itemCode = item.Key;

            var dataDict = item.Value as Dictionary<string, object>;


            //添加目标
            var targetDict = dataDict["target"] as Dictionary<string, object>;
            foreach (var attrItem in targetDict)
            {
                MissionTargetItem targetItem = new MissionTargetItem();
                // Enum.Parse takes a member name or numeric string, and the boxed result is
                // unboxed to int before the cast back to the enum.
                targetItem.targetType = (MissionTargetType)(int)Enum.Parse(typeof(MissionTargetType), attrItem.Key);
                targetItem.param = int.Parse(attrItem.Value.ToString());
                dat.targetList.Add(targetItem);
            }

            //添加限制项
            var restraintList = dataDict["restraint"] as List<object>;
            foreach (var item2 in restraintList)
            {
                var dict2 = item2 as Dictionary<string, object>;
                MissionRestraintItem restraintItem = new MissionRestraintItem();
                // The name field picks the restraint type, while value is kept as raw text for
                // whatever the type needs.
                restraintItem.restraintType = (MissionRestraintType)(int)(Enum.Parse(typeof(MissionRestraintType), dict2["name"].ToString()));
                restraintItem.value = dict2["value"].ToString();

                string param = dict2["param"].ToString();
                // An empty param string leaves param at 0 instead of making int.Parse fail.
                if (!string.IsNullOrEmpty(param))
                {
                    restraintItem.param = int.Parse(param);
                }

                dat.restraintList.Add(restraintItem);
            }
            dataList.Add(dat);

        }
    }

    /// <summary>
    /// 根据子分类编码获取分类项
    /// </summary>
    /// <param name="itemCode"></param>
    /// <returns>The mission category item.</returns>
    public MissionCategoryItem GetMissionCategoryItem(string itemCode)
    {

        // Linear scan with exact string comparison that stops at the first match; it returns null
        // when no code matches.
        MissionCategoryItem dat = null;
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].itemCode == itemCode)
            {
                dat = dataList[i];
                break;
            }
        }

        return dat;
    }

}
