/*
 * One daily-task slot: its progress, the server time when the next task becomes available, and its
 * reward list. State and waiting time are measured against TimeManager's server time.
 */
using System.Collections.Generic;
using UnityEngine;

// 日常任务槽位: taskId 为 0 或未到 nextTime 时等待下一个任务
public class CommonTaskRecordDetail
{
	public int taskId;
	public int current;
	public int target;
	public double nextTime;
	public bool requesting;
	public List<Cost> rewards = new List<Cost>();

	public float Progress
	{
		// Example: 3 of 5 gives 0.6, 7 of 5 clamps to 1, and target 0 gives 0 instead of dividing.
		get { return target > 0 ? Mathf.Clamp01((float)current / target) : 0f; }
	}

	public CommonTaskState GetCommonTaskState()
	{
		if (taskId <= 0 || GetTimeToNext() > 0)
			return CommonTaskState.Timing;
		return current >= target ? CommonTaskState.WaitReceive : CommonTaskState.Doing;
	}

	public double GetTimeToNext()
	{
		return nextTime - MonoBehaviourSingleton<TimeManager>.inst.ServerTime;
	}

	public int GetFirstRewardAmount()
	{
		return rewards.Count > 0 ? rewards[0].CostValue : 0;
	}

	public CostType GetFirstRewardType()
	{
		return rewards.Count > 0 ? rewards[0].CostType : CostType.none;
	}
}
