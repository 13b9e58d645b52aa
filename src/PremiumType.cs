/// <summary>
/// Kinds of premium bonus, with None (0) meaning no bonus.
/// </summary>
public enum PremiumType
{
	None,
	Exp,
	Gold,
	Attack,
	Armor,
	MissileReload,
	EnergyRecover,
	DamageReduce
}
