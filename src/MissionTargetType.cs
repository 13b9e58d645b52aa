/// <summary>
/// Mission goal kinds, from DestroyTanks (0) to WinDuel (4).
/// </summary>
public enum MissionTargetType
{
	DestroyTanks,
	KillsPlaneTimes,
	PassWave,
	Survival,
	WinDuel
}
