/*
 * Holds one fixed objective inside a career mission: its subtask type, an integer argument, and
 * the gold, experience and crystal it pays.
 */
using UnityEngine;

/// <summary>
/// 生涯模式 子任务
/// </summary>
public class CareerSubtask
{
    CareerSubtaskType taskType;
    int taskArg;
    int rewardGold;
    int rewardExp;
    int rewardCrystal;

    /// <summary>
    /// Crystal comes last in the argument order, and CareerTaskMgr passes the XML diamond attribute
    /// into it.
    /// </summary>
    public CareerSubtask(CareerSubtaskType taskType, int taskArg, int rewardGold, int rewardExp, int rewardCrystal)
    {
        this.taskType = taskType;
        this.taskArg = taskArg;
        this.rewardGold = rewardGold;
        this.rewardExp = rewardExp;
        this.rewardCrystal = rewardCrystal;
    }

    public CareerSubtaskType TaskType
    {
        get { return taskType; }
    }

    public int TaskArg
    {
        get { return taskArg; }
    }

    public int RewardGold
    {
        get { return rewardGold; }
    }

    public int RewardExp
    {
        get { return rewardExp; }
    }

    public int RewardCrystal
    {
        get { return rewardCrystal; }
    }

    public override string ToString()
    {
        // Lists all five fields for logging.
        return string.Format("[CareerSubtask: taskType={0}, taskArg={1}, rewardGold={2}, rewardExp={3}, rewardCrystal={4}]", taskType, taskArg, rewardGold, rewardExp, rewardCrystal);
    }
}
