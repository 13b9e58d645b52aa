/// <summary>
/// Weapon kinds: Cannon or Missile; Cannon is the zero default.
/// </summary>
public enum WeaponType
{
	Cannon,
	Missile
}
