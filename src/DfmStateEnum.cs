/// <summary>
/// Unit states; Normal is an alias equal to Entering, not a separate value.
/// </summary>
public enum DfmStateEnum
{
	None,
	Entering,
	Following,
	Normal = Entering
}
