/// <summary>
/// Unit kinds; PlayerPlane is an alias with the same value as Player.
/// </summary>
public enum UnitType
{
	Player,
	RemotePlayerPlane,
	AIPlane,
	AIGround,
	Etc,
	PlayerPlane = Player
}
