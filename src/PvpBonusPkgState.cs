/// <summary>
/// Three states, declared as WaitStart, WaitComplete, WaitReceive (0 to 2).
/// </summary>
public enum PvpBonusPkgState
{
	WaitStart,
	WaitComplete,
	WaitReceive
}
