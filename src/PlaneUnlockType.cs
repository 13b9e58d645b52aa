/// <summary>
/// Kinds of condition that unlock a plane.
/// </summary>
public enum PlaneUnlockType
{
	level,
	achi,
	boss,
	medal,
	medalA,
	medalB,
	medalC,
	medalS,
	festival
}
