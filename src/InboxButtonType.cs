/// <summary>
/// Inbox button actions. URL is an alias of OpenUrl, so both equal 0 and compare equal.
/// </summary>
public enum InboxButtonType
{
	OpenUrl,
	JsonRPC,
	Page,
	URL = OpenUrl
}
