/// <summary>
/// Weapon discount tier: none, t1 or t2; none is the default.
/// </summary>
public enum WeaponDiscountType
{
	none,
	t1,
	t2
}
