/// <summary>
/// Four plane natures, used as named values.
/// </summary>
public enum PlaneNature
{
	Agility,
	Attack,
	Defense,
	Blance
}
