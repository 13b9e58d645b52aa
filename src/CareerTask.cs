/*
 * Holds the static definition of one career mission: its stage, mode, ID, star requirement,
 * difficulty and subtask list. Everything except TaskIdx is fixed at construction; CareerTaskMgr
 * sets TaskIdx after sorting all missions.
 */
using System.Collections.Generic;

/// <summary>
/// 生涯关卡数据
/// </summary>
public class CareerTask
{
    int stageID;
    GameModes missionMode;
    int missionID;
    int needStar;
    int difficulty;
    int taskIdx;

    /// <summary>
    /// The constructor always replaces this initial list and keeps a reference to the caller's list
    /// rather than a copy.
    /// </summary>
    List<CareerSubtask> taskList = new List<CareerSubtask>();

    public CareerTask(int stageID, GameModes missionMode, int missionID, int needStar, int difficulty, List<CareerSubtask> taskList)
    {
        this.stageID = stageID;
        this.missionMode = missionMode;
        this.missionID = missionID;
        this.needStar = needStar;
        this.difficulty = difficulty;
        this.taskList = taskList;
    }

    /// <summary>
    /// The 1-based position in the manager's sorted mission list; it stays 0 until assigned.
    /// </summary>
    public int TaskIdx
    {
        get { return taskIdx; }
        set { taskIdx = value; }
    }

    public GameModes MissionMode
    {
        get { return missionMode; }
    }

    public int MissionID
    {
        get { return missionID; }
    }

    public List<CareerSubtask> TaskList
    {
        get { return taskList; }
    }

    public int StageID
    {
        get { return stageID; }
    }

    public int NeedStar
    {
        get { return needStar; }
    }
    public int Difficulty
    {
        get { return difficulty; }
    }

    public override string ToString()
    {
        // The subtask list is serialized with MiniJSON so it prints as a single string.
        return string.Format("[CareerTask: stageID={0}, missionMode={1}, missionID={2}, needStar={3}, difficulty={4}, taskList={5}, taskIdx={6}]", stageID, missionMode, missionID, needStar, difficulty, MiniJSON.Json.Serialize( taskList), taskIdx);
    }
}
