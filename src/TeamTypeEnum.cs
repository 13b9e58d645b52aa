/// <summary>
/// Team type: TeamType_Allow or TeamType_Closed; Allow is the default.
/// </summary>
public enum TeamTypeEnum
{
	TeamType_Allow,
	TeamType_Closed
}
