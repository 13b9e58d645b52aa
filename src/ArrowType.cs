/// <summary>
/// Two arrow kinds: RadarArrow as 0 and MissileArrow as 1.
/// </summary>
public enum ArrowType
{
	RadarArrow,
	MissileArrow
}
