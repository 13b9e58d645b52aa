/*
 * Loads the static career data from two XML configs and answers lookups on it. LoadConfig first
 * reads careerTask into a flat mission list plus a stage-to-required-stars map, then reads
 * careerDisplay into a list of display entries. Both loaders clear their collections first, so a
 * reload replaces the data instead of appending to it. The queries scan these lists in order and
 * return the first match or a fallback. Mission order and TaskIdx values come from the sort that
 * runs at the end of the task loader.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;

/// <summary>
/// 生涯任务管理器
/// </summary>
public class CareerTaskMgr : DataMgrSingleton<CareerTaskMgr>
{
    List<CareerTask> taskList = new List<CareerTask>();
    /// <summary>
    /// Maps a stage ID to the stars needed to unlock that stage; if a stage ID repeats, the last
    /// value read wins.
    /// </summary>
    Dictionary<int, int> stageNeedStarDic = new Dictionary<int, int>();

    List<CareerDisplayItem> displayItemList = new List<CareerDisplayItem>();

    public List<CareerDisplayItem> DisplayItemList
    {
        get { return displayItemList; }
    }

    public List<CareerTask> TaskList
    {
        get { return taskList; }
    }

    protected override void LoadConfig()
    {
        LoadCareerTask();
        LoadCareerDisplayData();
    }

    private void LoadCareerTask()
    {
        taskList.Clear();
        stageNeedStarDic.Clear();
        // Expected layout: root, then stage elements with id and needStar, mission elements with
        // type, needStar, difficulty and id, and subtask elements with type, arg, diamond, gold
        // and exp. A missing attribute makes .Value throw and a non-numeric value makes int.Parse
        // throw, either of which aborts the whole load.
        string xmlStr = ConfigDataHelper.ReadFileContent("careerTask");
        XDocument xDoc = XDocument.Parse(xmlStr);
        foreach (var stage in xDoc.Root.Elements())
        {    //遍历关卡
            var stageID = int.Parse(stage.Attribute("id").Value);
            var stageNeedStar = int.Parse(stage.Attribute("needStar").Value);
            stageNeedStarDic[stageID] = stageNeedStar;
            foreach (var mission in stage.Elements())
            {  //遍历任务
                // The type attribute must name a GameModes member or hold its numeric value, or
                // Enum.Parse throws.
                GameModes missionMode = (GameModes)System.Enum.Parse(typeof(GameModes), mission.Attribute("type").Value);
                var missionNeedStar = int.Parse(mission.Attribute("needStar").Value);
                var difficulty = int.Parse(mission.Attribute("difficulty").Value);
                var missionID = int.Parse(mission.Attribute("id").Value);


                List<CareerSubtask> subTaskList = new List<CareerSubtask>();
                foreach (var subTask in mission.Elements())
                {    //遍历子任务
                    CareerSubtaskType subTaskType = (CareerSubtaskType)System.Enum.Parse(typeof(CareerSubtaskType), subTask.Attribute("type").Value);
                    int taskArg = int.Parse(subTask.Attribute("arg").Value);
                    int rewardDiamond = int.Parse(subTask.Attribute("diamond").Value);
                    int rewardGold = int.Parse(subTask.Attribute("gold").Value);
                    int rewardExp = int.Parse(subTask.Attribute("exp").Value);

                    // The diamond attribute becomes the subtask's crystal reward.
                    CareerSubtask careerSubtask = new CareerSubtask(subTaskType, taskArg, rewardGold, rewardExp, rewardDiamond);
                    subTaskList.Add(careerSubtask);

                }

                CareerTask task = new CareerTask(stageID, missionMode, missionID, missionNeedStar,difficulty, subTaskList);
                taskList.Add(task);

            }

        }
        //按照stageID 关卡序号 难度系数
        taskList.Sort((CareerTask x, CareerTask y) => {
            // Sorts by ascending stage, then by ascending difficulty within a stage. List.Sort is
            // not stable, so missions with equal stage and difficulty have no guaranteed order.
            if (x.StageID != y.StageID) {
                return x.StageID - y.StageID;
            }
            return x.Difficulty - y.Difficulty;
        });
        // Numbering follows the sorted order. Example: stage 1 missions with difficulty 1 and 2
        // and a stage 2 mission with difficulty 1 get TaskIdx 1, 2 and 3.
        for (int i = 0; i < taskList.Count; ++i)
        {
            taskList[i].TaskIdx = (i + 1);
        }
    }


    private void LoadCareerDisplayData()
    {
        displayItemList.Clear();
        string xmlStr = ConfigDataHelper.ReadFileContent("careerDisplay");
        XDocument xDoc = XDocument.Parse(xmlStr);
        foreach (var itemEle in xDoc.Root.Elements())
        {
            var missionId = int.Parse(itemEle.Attribute("id").Value);
            GameModes mType = (GameModes)System.Enum.Parse(typeof(GameModes), itemEle.Attribute("mType").Value);
            CareerDisplayType dType = (CareerDisplayType)System.Enum.Parse(typeof(CareerDisplayType), itemEle.Attribute("dType").Value);
            // All six attributes are required; para, terrain and missionIcon are kept as raw
            // strings.
            string para = itemEle.Attribute("para").Value;
            string terrain = itemEle.Attribute("terrain").Value;
            string missionIcon = itemEle.Attribute("missionIcon").Value;

            CareerDisplayItem item = new CareerDisplayItem(mType, missionId, dType, para, terrain, missionIcon);
            displayItemList.Add(item);
        }
    }

    /// <summary>
    /// 获取关卡UI展示配置
    /// </summary>
    /// <returns>关卡UI配置</returns>
    /// <param name="mode">游戏模式</param>
    /// <param name="missionID">任务ID</param>
    public CareerDisplayItem GetDisplayItem(GameModes mode,int missionID)
    {
        // Returns null when no entry matches both mode and ID; among duplicates, the earliest in
        // file order wins.
        return displayItemList.Where(item => (item.MType == mode && item.MissionID == missionID)).FirstOrDefault();
    }

    /// <summary>
    /// 获取生涯任务 静态数据
    /// </summary>
    /// <param name="mode">游戏模式</param>
    /// <param name="missionID">任务ID</param>
	public CareerTask GetCareerTask(GameModes mode,int missionID)
    {
        // Searches the sorted list, so among duplicates the one with the lowest stage and
        // difficulty comes back; returns null if none match.
        return taskList.Where(item => (item.MissionMode == mode && item.MissionID == missionID)).FirstOrDefault();
    }

    /// <summary>
    /// 获取关卡需要的星星数量
    /// </summary>
    /// <returns>The stage need star.</returns>
    /// <param name="stageID">关卡ID</param>
    public int GetStageNeedStar(int stageID)
    {
        int stageNeedStar = int.MaxValue;
        // TryGetValue writes 0 on a miss, so the value is reset to int.MaxValue; an unknown stage
        // then needs more stars than any count can reach.
        if (!stageNeedStarDic.TryGetValue(stageID, out stageNeedStar))
        {
            stageNeedStar = int.MaxValue;
        }
        return stageNeedStar;
    }

    /// <summary>
    /// 获取关卡中的所有的任务列表
    /// </summary>
    /// <returns>The task list in stage.</returns>
    /// <param name="stageID">关卡</param>
    public List<CareerTask> GetTaskListInStage(int stageID)
    {
        // Builds a new list on each call, in sorted order, so callers can change it without
        // touching the manager's list; the list is empty if the stage has no missions.
        List<CareerTask> list = new List<CareerTask>();
        foreach (var item in taskList)
        {
            if (item.StageID == stageID)
            {
                list.Add(item);
            }
        }
        return list;
    }

    /// <summary>
    /// 获取生涯模式的最大星星数
    /// </summary>
    /// <returns>The max star wholeCareer.</returns>
    public int GetMaxStarWholeCareer()
    {
        int maxStar = 0;
        foreach (var task in taskList)
        {
            // Each subtask is worth one star, so the total is the subtask count over all missions;
            // missions with 3 and 2 subtasks give 5.
            maxStar += task.TaskList.Count;
        }
        return maxStar;
    }

    public string GetBossMilitaryRank(int lev)
    {
        // Level thresholds are paired by index with rank names. The loop scans from the highest
        // threshold down and takes the first one the level reaches.
        int[] rankLevs = new int[] { 2, 14, 26, 38 };
        string[] rankNames = new string[] { "Sergeant", "Captain", "Colonel", "General" };

        // Stays 0 when the level is below every threshold, so levels under 2 also get the first
        // rank. Example: level 20 fails 38 and 26 and passes 14, which gives index 1.
        int index = 0;
        for (int i = rankLevs.Length - 1; i >= 0; --i)
        { //匹配军衔
            if (lev >= rankLevs[i])
            {
                index = i;
                break;
            }
        }
        // The English rank name is used as a key for LocalizeUtils, which returns the text to
        // display.
        return LocalizeUtils.GetMilitaryRank(rankNames[index]);
    }
}
