/// <summary>
/// None (0) means no outcome; Win, Planish and Lose are 1 to 3.
/// </summary>
public enum PvpResult
{
	None,
	Win,
	Planish,
	Lose
}
