/// <summary>
/// Reward kinds, with none as the default 0 and the others valued 1 to 5.
/// </summary>
public enum NavalBattleTaskRewardType
{
	none,
	exp,
	gold,
	powerCrystal,
	powerFragment,
	powerShard
}
