/// <summary>
/// Two availability limits for a plane: none or push.
/// </summary>
public enum PlaneAvailableLimit
{
	none,
	push
}
