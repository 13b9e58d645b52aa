/// <summary>
/// Team membership operations: joining, leaving and being kicked.
/// </summary>
public enum TEAM_OPERATION
{
	JOIN,
	LEFT,
	KICK
}
