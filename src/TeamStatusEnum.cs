/// <summary>
/// Team status: normal or dismissed; normal is the zero default.
/// </summary>
public enum TeamStatusEnum
{
	TeamStatus_Normal,
	TeamStatus_Dismissed
}
