/// <summary>
/// Marks a player as Enemy (0) or Friend (1).
/// </summary>
public enum PlayerType
{
	Enemy,
	Friend
}
