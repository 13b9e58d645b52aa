/// <summary>
/// Seven bonus kinds, numbered 0 to 6 in declaration order.
/// </summary>
public enum BonusType
{
	gold,
	diamond,
	powerFragment,
	powerShard,
	powerCrystal,
	missile,
	cannon
}
