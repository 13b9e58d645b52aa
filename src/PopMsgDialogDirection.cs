/// <summary>
/// Four sides for a pop-up message dialog; Imp70 and Imp71 pass it to Lua.
/// </summary>
public enum PopMsgDialogDirection
{
	Top,
	Bottom,
	Left,
	Right
}
