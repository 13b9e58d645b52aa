/*
 * Base class for career mission controllers. Starting a mission also sets up CareerTaskStatusMgr
 * for the current mode and mission, and subclasses end the mission by calling MissionCompleted or
 * MissionFailed. Both record the task evaluation, tell battleMgr the outcome and then call Finish.
 * Finish stops pending invokes and coroutines, credits rewards to fightStatus, posts the result
 * and disables the component.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 生涯任务控制器基类
/// </summary>

public abstract class CareerCtl : BaseMissionController
{
    protected override void MissionStart()
    {
        base.MissionStart();
        Singleton<CareerTaskStatusMgr>.inst.InitStatus(gameMode, missionID);
    }

    //完成任务
    protected void MissionCompleted()
    {
        // The isFighting guard means only the first success or failure counts. Finish clears the
        // flag, so later events do nothing.
        if (!isFighting)
        {
            return;
        }

        Singleton<CareerTaskStatusMgr>.inst.EvaluateTask(true);

        battleMgr.MissionComplete();
        Finish();
    }

    //失败
    protected void MissionFailed()
    {
        if (!isFighting)
        {
            return;
        }

        Singleton<CareerTaskStatusMgr>.inst.EvaluateTask(false);

        battleMgr.GameFailed();
        Finish();
    }

    //任务结束
    void Finish()
    {
        isFighting = false;
        // This cancels pending wave spawns and delayed callbacks that subclasses scheduled with
        // Invoke.
        CancelInvoke();
        StopAllCoroutines();
        // 发放任务奖励
        AddTaskReward();

        // The result is posted after the rewards have been added to fightStatus.
        battleMgr.PostGameResult();

        enabled = false;
    }

    // 发放任务奖励
    void AddTaskReward()
    {
        // The rewards are read after EvaluateTask has been called with this mission's outcome.
        fightStatus.AddRewardGold(Singleton<CareerTaskStatusMgr>.inst.GetRewardGold());
        fightStatus.AddRewardExp(Singleton<CareerTaskStatusMgr>.inst.GetRewardExp());

        List<Cost> extraRewardList = Singleton<CareerTaskStatusMgr>.inst.GetExtraReward();
        for (int i = 0; i < extraRewardList.Count; i++)
        {
            Cost reward = extraRewardList[i];
            fightStatus.AddRewardRes(reward.CostType, reward.CostValue);
        }

        // 章节奖励
        List<Cost> chapterRewardList = Singleton<CareerTaskStatusMgr>.inst.GetChapterReward();
        for (int i = 0; i < chapterRewardList.Count; i++)
        {
            Cost reward = chapterRewardList[i];
            fightStatus.AddRewardRes(reward.CostType, reward.CostValue);
        }
    }
}
