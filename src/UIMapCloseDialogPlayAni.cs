/// <summary>
/// A Need or DontNeed flag; Need is the zero default.
/// </summary>
public enum UIMapCloseDialogPlayAni
{
	Need,
	DontNeed
}
