/// <summary>
/// One task reward of a type and an amount, built by NavalBattleDataMgr from the reward config's
/// task section. The type starts as none and the amount as zero.
/// </summary>
public class NavalBattleTaskReward
{

    /// <summary>
    /// 通关后奖励类型
    /// </summary>
    public NavalBattleTaskRewardType rewardType;


    /// <summary>
    /// 通关奖励数量
    /// </summary>
    public int rewardAmount;


    public NavalBattleTaskReward()
    {
        rewardType = NavalBattleTaskRewardType.none;
    }

    public override string ToString()
    {
        return string.Format("[NavalBattleTaskReward: rewardType={0}, rewardAmount={1}]", rewardType, rewardAmount);
    }

}
