/// <summary>
/// A UnitProperty plus an int Damage; BalloonBombAction exposes it as BombProperty.
/// </summary>
public class BalloonBombProperty : UnitProperty
{
	public int Damage;
}
