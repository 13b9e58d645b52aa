/// <summary>
/// Free-chest states, in the order a chest passes through them.
/// </summary>
public enum FreeChestState
{
	Idle,
	Waiting,
	WaitReceive,
	Received
}
