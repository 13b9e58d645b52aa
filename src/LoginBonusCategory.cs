/// <summary>
/// Kinds of login bonus reward, from Money (0) to Missile (4).
/// </summary>
public enum LoginBonusCategory
{
	Money,
	Chip,
	Parts,
	Cannon,
	Missile
}
