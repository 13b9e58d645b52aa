/// <summary>
/// Three lock stages: UNLOCKED (0), LOCKING (1) and LOCKED (2).
/// </summary>
public enum LockState
{
	UNLOCKED,
	LOCKING,
	LOCKED
}
