/// <summary>
/// Three states of a waiting or matching room.
/// </summary>
public enum RoomStatus
{
	Waiting,
	Matching,
	ReMatching
}
