/// <summary>
/// Five AI aerobatic kinds: left, right, back, top and rapidBack.
/// </summary>
public enum AIAerobaticType
{
	left,
	right,
	back,
	top,
	rapidBack
}
