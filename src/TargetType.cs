/// <summary>
/// Target kinds passed to lock checks; NONE is the zero default.
/// </summary>
public enum TargetType
{
	NONE,
	AIR
}
