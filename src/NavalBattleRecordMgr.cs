/*
 * Keeps the player's naval battle progress and answers pass and level questions from it.
 * LoadRecord parses a saved JSON object into recordDic. Each mission there maps level numbers to a
 * bitmask in which bit i-1 set means subtask id i is passed. Level key PASSED_KEY (-1) holds a
 * separate flag marking a mission passed at least once. Pass checks compare a mask with the
 * subtask count of the matching level in NavalBattleDataMgr. During a battle, subtask ids collect
 * in two in-memory lists, and IsMissionLevelPassedIncludeThisBout merges one of them with the
 * saved mask.
 */
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using MyDebug;

public class NavalBattleRecordMgr
{
    /// <summary>
    /// 已过关卡 标识
    /// </summary>
    const int PASSED_KEY = -1;
    /// <summary>
    /// Created on first access through Inst.
    /// </summary>
    private static NavalBattleRecordMgr _inst;

    /// <summary>
    /// 存储关卡进度
    /// key : missionID
    /// value :  key 为 missionLev   value 为 任务掩码
    /// </summary>
    Dictionary<int, Dictionary<int, int>> recordDic = new Dictionary<int, Dictionary<int, int>>();

    /// <summary>
    /// 存储 一次战斗中 通过的子任务相关
    /// </summary>
    List<int> passedSubtaskInBattlefield = new List<int>();

    /// <summary>
    /// 新增通关内容
    /// </summary>
    List<int> newPassedSubtaskInBattlefield = new List<int>();



    private NavalBattleRecordMgr() { }

    public List<int> PassedSubtaskInBattlefield
    {
        get { return passedSubtaskInBattlefield; }
    }

    public List<int> NewPassedSubtaskInBattlefield
    {
        get { return newPassedSubtaskInBattlefield; }
    }

    public static NavalBattleRecordMgr Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new NavalBattleRecordMgr();
            }
            return _inst;
        }
    }

    /// <summary>
    /// 初始化 navalBattleLevelRecord signal
    /// </summary>
    public void LoadRecord(string json)
    {
        // Expects a JSON object like {"M3": {"1": 7, "-1": 1}}, where "M3" becomes mission 3 and
        // level 1 gets mask 7 (subtasks 1 to 3). Earlier progress is dropped first. Null or empty
        // input leaves no records.
        recordDic.Clear();
        if (!string.IsNullOrEmpty(json))
        {
            Dictionary<string, object> dic = Json.Deserialize(json) as Dictionary<string, object>;
            if (dic != null)
            {
                foreach (var item in dic)
                {
                    // Keys not starting with "M", or whose remainder is not an integer (including
                    // a bare "M"), are ignored.
                    if (item.Key.StartsWith("M"))
                    {
                        string missionStr = item.Key.Substring(1, item.Key.Length - 1);
                        int missionID = 0;
                        if (int.TryParse(missionStr, out missionID))
                        {

                            // 其中的value是 levelIdx 做键 ，subtaskMask 做值 的 Dictionary<int, int>
                            Dictionary<int, int> subDic = new Dictionary<int, int>();
                            // The mission entry is created even when its value is not an object,
                            // leaving it with no levels.
                            recordDic[missionID] = subDic;
                            if (item.Value is Dictionary<string, object>)
                            {
                                Dictionary<string, object> levelDic = (Dictionary<string, object>)item.Value;
                                foreach (var levelItem in levelDic)
                                {
                                    int missionLev = 0;
                                    if (int.TryParse(levelItem.Key, out missionLev))
                                    {
                                        int taskMask = 0;
                                        // Values go through ToString and then TryParse. An entry
                                        // whose level or mask does not parse as an integer is
                                        // skipped without affecting the rest.
                                        if (int.TryParse(levelItem.Value.ToString(), out taskMask))
                                        {
                                            subDic[missionLev] = taskMask;
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// Logs each mission id with its level-to-mask map as JSON.
    /// </summary>
    public void LogData()
    {
        Debug.Log("NavalBattleRecordMgr : ");
        foreach (var item in recordDic)
        {
            Debug.Log(item.Key + "   :" + Json.Serialize(item.Value));
        }
    }

    /// <summary>
    /// 获取某 missionID 的当前进度
    /// </summary>
    /// <param name="missionID"></param>
    public int GetMissionLevel(int missionID)
    {
        // Starts at level 1 and is clamped to the level count below. An unknown mission gives 1.
        int missionLevel = 1;
        int levCnt = 1;

        NavalBattleBean levBean = NavalBattleDataMgr.Inst.GetNavalBattleBean(missionID);
        if (levBean == null)
        {
            return missionLevel;
        }
        levCnt = levBean.LevelCnt;
        if (recordDic.ContainsKey(missionID))
        {
            // 关卡记录字典  key 为任务关卡  value 为 任务掩码
            Dictionary<int, int> headRecordDic = recordDic[missionID];

            // A recorded level moves the candidate to the following level if it exists in config,
            // is not below the current candidate, and has every subtask bit set. The result is one
            // past the highest fully passed level, in whatever order the dictionary is visited.
            // Example with three levels of two subtasks: masks {1: 3, 2: 1} give 2; level 2 at
            // mask 3 gives 3; a full level 3 gives 4, which is clamped to 3.
            foreach (var item in headRecordDic)
            {
                int recordLevelIdx = item.Key;
                int subtaskMask = item.Value;

                NavalBattleLevelBean levelBean = levBean.GetLevelBean(recordLevelIdx);
                if (levelBean == null)
                {
                    continue;
                }
                if (recordLevelIdx >= missionLevel)
                {
                    int subTaskCnt = levelBean.SubtaskCnt;
                    int passTaskCnt = CalcPassedSubtaskCnt(subtaskMask, subTaskCnt);
                    if (passTaskCnt >= subTaskCnt)
                    {
                        missionLevel = recordLevelIdx + 1;
                    }
                }
            }
        }

        if (missionLevel > levCnt)
        {
            missionLevel = levCnt;
        }

        return missionLevel;
    }

    /// <summary>
    /// 指定关卡，前面关卡是否已通（解决 fighter 123关卡 直接complete的问题）
    /// </summary>
    public bool IsPreviousMissionPassedLevel1(int missionID)
    {
        // Mission 1 and below count as passed. Otherwise GetMissionLevel of the previous mission
        // must be above 1; e.g. mission 3 passes once mission 2 reports level 2 or higher.
        bool passed = false;
        if (missionID > 1)
        {
            int preMissionID = missionID - 1;
            int curLevel = GetMissionLevel(preMissionID);
            if (curLevel > 1)
            {
                passed = true;
            }
        }
        else
        {
            passed = true;
        }

        return passed;
    }

    // 指定关卡，前面关卡是否已通 （指的是 在不可见的地方 通关过一次的 ）
    public bool IsPreviousMissionPassed(int missionID)
    {
        // Mission 1 and below count as passed. Otherwise the previous mission must be passed,
        // either once (the -1 flag) or through its current level masks.
        bool passed = false;
        if (missionID > 1)
        {
            int preMissionID = missionID - 1;
            passed = IsMissionPassedIncludeOnce(preMissionID);
        }
        else
        {
            passed = true;
        }

        return passed;
    }

    /// <summary>
    /// 可攻略关卡数（通关几关）
    /// </summary>
    public int GetPassedMissionCnt()
    {
        // Counts the ids 1..MissionCnt that IsMissionPassedIncludeOnce accepts.
        int cnt = 0;
        for (int i = 1; i <= NavalBattleDataMgr.Inst.MissionCnt; i++)
        {
            if (IsMissionPassedIncludeOnce(i))
            {
                cnt++;
            }
        }

        return cnt;
    }

    public bool IsMissionPassedCurrent(int missionID)
    {
        // Levels are checked from 1 upward. Counting stops at the first level that is missing from
        // config or not fully passed, so a full level 3 after an unfinished level 2 does not
        // count. Ids of 0 or below count as passed; an unknown mission does not.
        bool passed = false;
        if (missionID > 0)
        {
            NavalBattleBean nbBean = NavalBattleDataMgr.Inst.GetNavalBattleBean(missionID);
            if (nbBean != null)
            {
                int levelCnt = nbBean.LevelCnt;
                int passCount = 0;
                for (int i = 1; i <= levelCnt; i++)
                {
                    int mask = GetSubtaskMask(missionID, i);

                    NavalBattleLevelBean levelBean = nbBean.GetLevelBean(i);
                    if (levelBean == null)
                    {
                        break;
                    }

                    int subTaskCnt = levelBean.SubtaskCnt;
                    int curPassedCnt = CalcPassedSubtaskCnt(mask, subTaskCnt);
                    if (curPassedCnt >= subTaskCnt)
                    {
                        passCount++;
                    }
                    else
                    {
                        break;
                    }
                }

                if (passCount >= levelCnt)
                {
                    passed = true;
                }
            }
        }
        else
        {
            passed = true;
        }
        return passed;
    }

    bool IsMissionOncePassed(int missionID)
    {
        bool passed = false;
        if (missionID > 0)
        {
            NavalBattleBean nbBean = NavalBattleDataMgr.Inst.GetNavalBattleBean(missionID);
            if (nbBean != null)
            {
                // The -1 level entry is read as a flag: any positive value marks the mission as
                // passed at least once.
                int mask = GetSubtaskMask(missionID, PASSED_KEY);
                if (mask > 0)
                {
                    passed = true;
                }
            }
        }
        return passed;
    }

    /// <summary>
    /// 只要通过一次就通过了
    /// </summary>
    /// <param name="missionID"></param>
    public bool IsMissionPassedIncludeOnce(int missionID)
    {
        // The once flag is checked first; the level-by-level check runs only when the flag is
        // absent.
        bool once = IsMissionOncePassed(missionID);
        if (!once)
        {
            return IsMissionPassedCurrent(missionID);
        }

        return true;
    }

    public int GetSubtaskMask(int missionID, int missionLev)
    {
        // Returns 0 (nothing passed) when the mission or level has no record.
        int taskMask = 0;
        if (recordDic.ContainsKey(missionID))
        {
            Dictionary<int, int> headRecordDic = recordDic[missionID];
            if (headRecordDic.ContainsKey(missionLev))
            {
                taskMask = headRecordDic[missionLev];
            }
        }
        return taskMask;
    }

    /// <summary>
    ///  子任务 mask
    /// </summary>
    /// <param name="passTask"></param>
    public int CalSubtaskMask(List<int> passTask)
    {
        // Sets bit id-1 for each passed subtask id, so [1, 3] gives 1 | 4 = 5. Ids of 0 or below
        // are skipped, and duplicates set the same bit. C# uses only the low five bits of a shift
        // count, so id 33 sets the same bit as id 1.
        int ret = 0;
        if (passTask != null)
        {
            for (int i = 0; i < passTask.Count; i++)
            {
                // idx = taskID - 1 最小是 0
                int idx = passTask[i] - 1;
                if (idx >= 0)
                {
                    int maskVal = 1 << idx;
                    ret |= maskVal;
                }
            }
        }
        return ret;
    }

    int CalcPassedSubtaskCnt(int taskRecordMask, int totalTaskCnt)
    {
        // Counts set bits for ids 1..totalTaskCnt only. For example, mask 5 with 3 subtasks gives
        // 2. Bits above the total are ignored.
        int passCnt = 0;
        for (int i = 1; i <= totalTaskCnt; i++)
        {
            if (IsTaskPassed(taskRecordMask, i))
            {
                passCnt++;
            }
        }
        return passCnt;
    }


    private bool IsTaskPassed(int taskRecordMask, int taskID)
    {
        // Ids below 1 are read as id 1, which is bit 0.
        int idx = taskID - 1;
        if (idx < 0)
        {
            idx = 0;
        }
        int mask = taskRecordMask & (1 << idx);
        bool passed = mask > 0;
        return passed;
    }

    public bool IsTaskPassed(int missionID, int missionLev, int taskID)
    {
        int mask = GetSubtaskMask(missionID, missionLev);
        return IsTaskPassed(mask, taskID);
    }

    /// <summary>
    /// True only when every subtask of the configured level is set in the given mask. An unknown
    /// mission or level, or an id of 0 or below, gives false.
    /// </summary>
    private bool IsMissionLevelPassed(int missionID, int missionLev, int taskRecordMask)
    {
        bool passed = false;
        if (missionID > 0)
        {
            NavalBattleBean nbBean = NavalBattleDataMgr.Inst.GetNavalBattleBean(missionID);
            if (nbBean != null)
            {
                NavalBattleLevelBean levelBean = nbBean.GetLevelBean(missionLev);
                if (levelBean != null)
                {
                    int subTaskCnt = levelBean.SubtaskCnt;
                    int passTaskCnt = CalcPassedSubtaskCnt(taskRecordMask, subTaskCnt);
                    if (passTaskCnt >= subTaskCnt)
                    {
                        passed = true;
                    }
                }
            }
        }
        return passed;
    }

    public void AddPassedSubtaskInBattlefield(int subtaskID)
    {
        // Duplicates are ignored, so each subtask id appears once until the lists are cleared.
        if (!passedSubtaskInBattlefield.Contains(subtaskID))
        {
            passedSubtaskInBattlefield.Add(subtaskID);
        }
    }

    public void ClearPassedSubtaskInBattlefield()
    {
        // Clears the passed list and the newly passed list together.
        passedSubtaskInBattlefield.Clear();
        newPassedSubtaskInBattlefield.Clear();
    }

    public void AddNewPassedSubtaskInBattlefield(int subtaskID)
    {
        // Uses the same duplicate check as the passed list. This list is only filled, cleared and
        // exposed here.
        if (!newPassedSubtaskInBattlefield.Contains(subtaskID))
        {
            newPassedSubtaskInBattlefield.Add(subtaskID);
        }
    }

    public bool IsMissionLevelPassedIncludeThisBout(int missionID, int missionLevel)
    {
        // Combines saved progress with this battle's passed ids. A saved mask of 1 plus passed [2,
        // 3] (mask 6) gives 7, which passes a three-subtask level. Only PassedSubtaskInBattlefield
        // is merged, not the newly passed list.
        int mask1 = GetSubtaskMask(missionID, missionLevel);
        int mask2 = CalSubtaskMask(PassedSubtaskInBattlefield);
        int mask3 = mask2 | mask1;
        return IsMissionLevelPassed(missionID, missionLevel, mask3);
    }
}
