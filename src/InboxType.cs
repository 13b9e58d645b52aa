/// <summary>
/// Kinds of inbox entry, numbered from Gift (0) to Maintain (6) in declared order.
/// </summary>
public enum InboxType
{
	Gift,
	Info,
	Reward,
	Version,
	Release,
	Weapon_Onsale,
	Maintain
}
