/// <summary>
/// Five states a plane can have in the player's plane list.
/// </summary>
public enum PlaneState
{
	Owner,
	CanBuy,
	CanBuyEarly,
	Featured,
	Locked
}
