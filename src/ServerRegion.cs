/// <summary>
/// Server region of a player; unknow is the zero default.
/// </summary>
public enum ServerRegion
{
	unknow,
	China,
	Global,
	Asia
}
