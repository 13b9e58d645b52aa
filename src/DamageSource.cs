/// <summary>
/// What dealt damage; Unknown, value 0, is the default.
/// </summary>
public enum DamageSource
{
	Unknown,
	Cannon,
	Missile,
	Bomb
}
