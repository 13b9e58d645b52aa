/*
 * Abstract subclass of BaseMissionController that adds a protected hook for subtask rewards.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public abstract class BaseCareerController : BaseMissionController
{
    protected void AddSubtaskReward()
    {
        // 子目标唯一奖励
    }
}
