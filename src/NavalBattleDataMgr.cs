/*
 * Loads the naval battle configuration and answers lookups on it. LoadConfig reads three sources
 * through ConfigDataHelper: an XML tree of missions, levels and subtasks goes into dataList, a
 * JSON map from scene code to TerrainNames goes into sceneDic, and a JSON map of rewards keyed
 * "mission_level_task" goes into rewardDic. Mission and level queries search dataList linearly.
 * Terrain lookups go from a level's scene code through sceneDic. The warship helpers match a code
 * by its two-letter prefix against a fixed list. The plane and progress record managers read
 * mission, level and subtask counts from here.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using System;
using System.Linq;
using MiniJSON;
using MyDebug;

public class NavalBattleDataMgr : DataMgrSingleton<NavalBattleDataMgr>
{

    /// <summary>
    /// Missions in file order. Lookups return the first entry with a matching id, so a duplicate id
    /// later in the file is never found.
    /// </summary>
    List<NavalBattleBean> dataList = new List<NavalBattleBean>();

    /// <summary>
    /// Maps a scene code string to a terrain enum, filled from the sceneCode JSON. GetTerrainName
    /// indexes it directly.
    /// </summary>
    Dictionary<string, TerrainNames> sceneDic = new Dictionary<string, TerrainNames>();

    /// <summary>
    /// Reward beans keyed "missionID_level_task", e.g. "2_1_3". GetNavalBattleRewardBean is the
    /// lookup that tolerates missing keys.
    /// </summary>
    public Dictionary<string, NavalBattleRewardBean> rewardDic = new Dictionary<string, NavalBattleRewardBean>();

    /// <summary>
    /// This is the number of loaded missions, not the highest id. The record managers iterate ids
    /// 1..MissionCnt, so this count matches them only when ids run from 1 without gaps.
    /// </summary>
    public int MissionCnt
    {
        get { return dataList.Count; }
    }

    /// <summary>
    /// The three loads read separate sources and do not use each other's results.
    /// </summary>
    protected override void LoadConfig()
    {
        LoadNavalBattleUnitData();
        LoadSceneCode();

        LoadRewardData();
    }

    /// <summary>
    /// Rebuilds rewardDic from a JSON object. Each value holds a "kill" object of per-kill exp and
    /// gold, and a "task" object of amounts named after NavalBattleTaskRewardType members.
    /// </summary>
    void LoadRewardData()
    {
        rewardDic.Clear();
        string json = ConfigDataHelper.ReadFileContent("navalBattleRewardData");
        // The cast yields null if the root is not a JSON object, and the foreach then throws. A
        // missing "kill" or "task" entry makes the indexers below throw KeyNotFoundException.
        Dictionary<string, object> dic = Json.Deserialize(json) as Dictionary<string, object>;
        Type taskRewardName = typeof(NavalBattleTaskRewardType);
        foreach (var item in dic)
        {
            string key = item.Key;
            NavalBattleRewardBean rewardBean = new NavalBattleRewardBean();
            // The bean is stored before it is filled, so it keeps whatever the kill and task loops
            // manage to set.
            rewardDic[key] = rewardBean;
            var kyy = (Dictionary<string, object>)item.Value;
            var killDic = (Dictionary<string, object>)kyy["kill"];
            var taskDic = (Dictionary<string, object>)kyy["task"];

            // Keys outside the six known names are skipped. Each value goes through ToString and
            // int.Parse, so a non-integer value throws.
            foreach (var kitem in killDic)
            {
                int v = int.Parse(kitem.Value.ToString());
                switch (kitem.Key)
                {
                    case "cbExp": rewardBean.cannonBatteryExp = v; break;
                    case "cbGold": rewardBean.cannonBatteryGold = v; break;

                    case "mbExp": rewardBean.missileBatteryExp = v; break;
                    case "mbGold": rewardBean.missileBatteryGold = v; break;

                    case "npExp": rewardBean.npcPlaneExp = v; break;
                    case "npGold": rewardBean.npcPlaneGold = v; break;

                    default: break;
                }
            }

            foreach (var kitem in taskDic)
            {
                // Only keys spelled exactly like a NavalBattleTaskRewardType member
                // (case-sensitive) become rewards. Other keys are ignored, and each accepted key
                // adds one entry to the bean's list.
                if (Enum.IsDefined(taskRewardName, kitem.Key.ToString()))
                {
                    int v = int.Parse(kitem.Value.ToString());
                    NavalBattleTaskRewardType rewardType = (NavalBattleTaskRewardType)Enum.Parse(taskRewardName, kitem.Key.ToString());
                    NavalBattleTaskReward task = new NavalBattleTaskReward();
                    task.rewardType = rewardType;
                    task.rewardAmount = v;
                    rewardBean.taskRewardList.Add(task);
                }
            }
        }
    }

    /// <summary>
    /// Maps each scene code to the TerrainNames member named by its value. Enum.Parse throws if a
    /// value names no member.
    /// </summary>
    void LoadSceneCode()
    {
        string json = ConfigDataHelper.ReadFileContent("sceneCode");
        Dictionary<string, object> dic = Json.Deserialize(json) as Dictionary<string, object>;
        foreach (var item in dic)
        {
            string key = item.Key;
            TerrainNames tn = (TerrainNames)Enum.Parse(typeof(TerrainNames), item.Value.ToString());
            sceneDic[key] = tn;
        }
    }

    /// <summary>
    /// Rebuilds dataList from XML shaped root &gt; mission(id, open) &gt; level(id, scene,
    /// planeCategory, maxWM, minWM) &gt; subtask. Every child of a level is read as a subtask. Each
    /// subtask must contain playerCoord, enemyPlaneCoord, enemyWarship and enemyWarshipCoord
    /// elements. A missing attribute or element gives null, and the following .Value or .Elements()
    /// call throws.
    /// </summary>
    void LoadNavalBattleUnitData()
    {
        string xml = ConfigDataHelper.ReadFileContent("navalBattleUnitData");
        XDocument xmlDocu = XDocument.Parse(xml);
        XElement root = xmlDocu.Root;
        dataList.Clear();
        IEnumerable<XElement> unitXmlList = root.Elements();
        foreach (XElement unitXml in unitXmlList)
        {
            int missionID = int.Parse(unitXml.Attribute("id").Value);
            // Only the exact string "1" marks a mission open. Values such as "true" or "01" read
            // as closed.
            bool isOpen = unitXml.Attribute("open").Value == "1";
            NavalBattleBean bean = new NavalBattleBean();
            bean.missionID = missionID;
            bean.isOpen = isOpen;
            // The bean is added before its levels are parsed, and its level list is filled in
            // place below.
            dataList.Add(bean);

            bean.levelBeanList = new List<NavalBattleLevelBean>();
            IEnumerable<XElement> unitLevXmlList = unitXml.Elements();
            foreach (XElement lprop in unitLevXmlList)
            {
                NavalBattleLevelBean levelBean = new NavalBattleLevelBean();
                levelBean.level = int.Parse(lprop.Attribute("id").Value);
                levelBean.sceneCode = lprop.Attribute("scene").Value;
                // The attribute must hold a PlaneCategory member name; an unknown name throws.
                levelBean.planeCategory = (PlaneCategory)Enum.Parse(typeof(PlaneCategory), lprop.Attribute("planeCategory").Value);
                levelBean.maxWingmanAmt = int.Parse(lprop.Attribute("maxWM").Value);
                levelBean.minWingmanAmt = int.Parse(lprop.Attribute("minWM").Value);
                levelBean.subtaskList = new List<NavalBattleSubtaskBean>();
                IEnumerable<XElement> subtaskXmlList = lprop.Elements();
                foreach (var subtask in subtaskXmlList)
                {
                    NavalBattleSubtaskBean subtaskBean = new NavalBattleSubtaskBean();
                    subtaskBean.id = int.Parse(subtask.Attribute("id").Value);
                    subtaskBean.taskType = (NavalBattleSubtaskType)Enum.Parse(typeof(NavalBattleSubtaskType), subtask.Attribute("type").Value);
                    // Invariant culture keeps "1.5" parsing as one and a half, even on locales
                    // that use a comma decimal separator.
                    subtaskBean.taskArg = float.Parse(subtask.Attribute("arg").Value, System.Globalization.CultureInfo.InvariantCulture);
                    subtaskBean.enemyPlaneModel = int.Parse(subtask.Attribute("enemyPlaneModel").Value);
                    subtaskBean.enemyPlaneLev = int.Parse(subtask.Attribute("enemyPlaneLev").Value);
                    subtaskBean.enemyPlaneAmt = int.Parse(subtask.Attribute("enemyPlaneAmt").Value);
                    subtaskBean.enemyCannonBatteryLev = int.Parse(subtask.Attribute("cbLev").Value);
                    subtaskBean.enemyMissileBatteryLev = int.Parse(subtask.Attribute("mbLev").Value);

                    // playerCoord
                    subtaskBean.playerCoordList = new List<string>();
                    // Coordinates are kept as raw element text, one string per child, in document
                    // order. They are not parsed here.
                    IEnumerable<XElement> pcList = subtask.Element("playerCoord").Elements();
                    foreach (var item in pcList)
                    {
                        subtaskBean.playerCoordList.Add(item.Value);
                    }

                    // enemyPlaneCoordList
                    subtaskBean.enemyPlaneCoordList = new List<string>();
                    IEnumerable<XElement> eplaneList = subtask.Element("enemyPlaneCoord").Elements();
                    foreach (var item in eplaneList)
                    {
                        subtaskBean.enemyPlaneCoordList.Add(item.Value);
                    }

                    // enemyWarship
                    subtaskBean.enemyWarshipList = new List<string>();
                    IEnumerable<XElement> warshipList = subtask.Element("enemyWarship").Elements();
                    foreach (var item in warshipList)
                    {
                        subtaskBean.enemyWarshipList.Add(item.Value);
                    }

                    subtaskBean.enemyWarshipCoordList = new List<string>();
                    IEnumerable<XElement> warshipCoordList = subtask.Element("enemyWarshipCoord").Elements();
                    foreach (var item in warshipCoordList)
                    {
                        subtaskBean.enemyWarshipCoordList.Add(item.Value);
                    }
                    levelBean.subtaskList.Add(subtaskBean);
                }

                bean.levelBeanList.Add(levelBean);
            }
        }
    }

    /// <summary>
    /// Returns false for an unknown mission id as well as for a closed one.
    /// </summary>
    public bool IsOpen(int missionID)
    {
        bool isOpen = false;
        var bean = GetNavalBattleBean(missionID);
        if (bean != null)
        {
            isOpen = bean.isOpen;
        }
        return isOpen;
    }

    /// <summary>
    /// Counts the open flags across all loaded missions, whatever their ids.
    /// </summary>
    public int GetOpenMissionCnt()
    {
        int cnt = 0;
        foreach (var item in dataList)
        {
            if (item.isOpen)
            {
                cnt++;
            }
        }
        return cnt;
    }

    /// <summary>
    /// Maps mission ids 1 to 6, by position, to a fixed two-letter ship code; e.g. 3 gives "CL".
    /// Any other id gives an empty string.
    /// </summary>
    public string GetShipShortCode(int missionID)
    {
        int[] missionArray = { 1, 2, 3, 4, 5, 6 };
        string[] shipCodeArray = { "FF", "DD", "CL", "CA", "BC", "BB" };
        string result = string.Empty;
        for (int i = 0; i < missionArray.Length; i++)
        {
            if (missionArray[i] == missionID)
            {
                result = shipCodeArray[i];
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the first listed code that the argument starts with, checked in the order FF, DD,
    /// CL, CA, BC, BB. For example, "CA02" gives "CA", and a code with no known prefix falls back
    /// to "FF". A null argument throws on StartsWith.
    /// </summary>
    public string GetWarshipCode(string warhipCode)
    {
        string[] shipCodeArray = { "FF", "DD", "CL", "CA", "BC", "BB" };
        string result = shipCodeArray[0];
        for (int i = 0; i < shipCodeArray.Length; i++)
        {
            if (warhipCode.StartsWith(shipCodeArray[i]))
            {
                result = shipCodeArray[i];
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Uses the same prefix match as GetWarshipCode but returns the prefab name at that position;
    /// e.g. "DD1" gives "Tatsuda". When nothing matches, it falls back to the first name.
    /// </summary>
    public string GetWarshipPrefabName(string warhipCode)
    {
        string[] warshipCodeArray = { "FF", "DD", "CL", "CA", "BC", "BB" };
        string[] warshipNameArray = { "Fubuki", "Tatsuda", "Yubari", "Mogami", "Fubuki", "Fubuki" };
        string prefabName = null;
        for (int i = 0; i < warshipCodeArray.Length; i++)
        {
            if (warhipCode.StartsWith(warshipCodeArray[i]))
            {
                prefabName = warshipNameArray[i];
                break;
            }
        }

        if (string.IsNullOrEmpty(prefabName))
        {
            prefabName = warshipNameArray[0];
        }

        return prefabName;
    }

    /// <summary>
    /// Throws KeyNotFoundException for a scene code not present in sceneDic.
    /// </summary>
    public TerrainNames GetTerrainName(string sceneCode)
    {
        return sceneDic[sceneCode];
    }

    /// <summary>
    /// Resolves mission, then level, then scene code, then terrain. For an unknown mission id,
    /// GetNavalBattleBean returns null and the chained call throws.
    /// </summary>
    public TerrainNames GetTerrainName(int missionID, int level)
    {
        NavalBattleBean navalBattleBean = GetNavalBattleBean(missionID);
        return GetTerrainName(navalBattleBean.GetLevelBean(level).sceneCode);
    }

    /// <summary>
    /// Linear scan. Returns null when no mission has this id, and the first match when several do.
    /// </summary>
    public NavalBattleBean GetNavalBattleBean(int missionID)
    {
        return dataList.Where(item => item.missionID == missionID).FirstOrDefault();
    }

    /// <summary>
    /// Returns null for an unknown mission; otherwise it returns whatever the bean's own level
    /// lookup gives.
    /// </summary>
    public NavalBattleLevelBean GetNavalBattleLevelBean(int missionID, int level)
    {
        var levelBean = GetNavalBattleBean(missionID);
        if (levelBean != null)
        {
            return levelBean.GetLevelBean(level);
        }
        return null;
    }

    public NavalBattleRewardBean GetNavalBattleRewardBean(int missionID, int level, int task)
    {
        NavalBattleRewardBean rewardBean = null;
        // For example, (2, 1, 3) gives "2_1_3".
        string key = missionID + "_" + level + "_" + task;
        if (rewardDic.ContainsKey(key))
        {
            rewardBean = rewardDic[key];
        }
        else
        {

            // A missing key yields a fresh empty bean that is not stored. Callers always get
            // non-null, but changes to this bean are not kept.
            rewardBean = new NavalBattleRewardBean();
        }

        return rewardBean;
    }

    /// <summary>
    /// Logs each mission bean, then a separator, then each reward key with its bean.
    /// </summary>
    public void UnitTest()
    {
        foreach (var item in dataList)
        {
            Debug.Log(item);
        }
        Debug.Log(" --------------------------   ");
        foreach (var item in rewardDic)
        {
            Debug.Log(item.Key + "  " + item.Value);
        }
    }
}
