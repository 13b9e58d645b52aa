/// <summary>
/// Slot states returned by GetCommonTaskState: waiting, in progress, claimable.
/// </summary>
public enum CommonTaskState
{
	Timing,
	Doing,
	WaitReceive
}
