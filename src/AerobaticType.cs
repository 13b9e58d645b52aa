/// <summary>
/// Aerobatic kinds, with None as the default value 0.
/// </summary>
public enum AerobaticType
{
	None,
	Climbout,
	FlipFlop,
	RollLeft,
	RollRight
}
