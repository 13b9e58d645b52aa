/// <summary>
/// Map building kinds, from None (0) to Dare (5).
/// </summary>
public enum MapBuildingType
{
	None,
	Pvp,
	Normal,
	Boss,
	Endless,
	Dare
}
