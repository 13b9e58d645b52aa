/// <summary>
/// Read state of an inbox entry: Unread is 0, the default, and Read is 1.
/// </summary>
public enum InboxReceiveStatus
{
	Unread,
	Read
}
