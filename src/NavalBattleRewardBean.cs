/*
 * Holds the rewards shown after collecting from a map icon: experience and gold per source, plus a
 * list of task rewards.
 */
using System.Collections.Generic;

/// <summary>
/// 点击mapIcon领取奖励后得到的奖励数据.用于展示给玩家的奖励数据
/// </summary>
public class NavalBattleRewardBean
{
	public int cannonBatteryExp;
	public int missileBatteryExp;
	public int npcPlaneExp;
	public int cannonBatteryGold;
	public int missileBatteryGold;
	public int npcPlaneGold;
	public List<NavalBattleTaskReward> taskRewardList;

	public NavalBattleRewardBean()
	{
		// The list starts empty rather than null, so GetMajorReward can test Count directly.
		taskRewardList = new List<NavalBattleTaskReward>();
	}

	/// <summary>
    /// 获取重要奖品
	/// </summary>
	public NavalBattleTaskReward GetMajorReward()
	{
		// The first entry counts as the major reward; an empty list gives a new default instance,
		// never null.
		if (taskRewardList.Count > 0) return taskRewardList[0];

		//返回一个空的任务
		return new NavalBattleTaskReward();
	}

	public override string ToString ()
	{
		return string.Format ("[NavalBattleRewardBean: cannonBatteryExp={0}, missileBatteryExp={1}, npcPlaneExp={2}, cannonBatteryGold={3}, missileBatteryGold={4}, npcPlaneGold={5}, taskRewardList={6}]", cannonBatteryExp, missileBatteryExp, npcPlaneExp, cannonBatteryGold, missileBatteryGold, npcPlaneGold, MiniJSON.Json.Serialize(taskRewardList));
	}
}
