/// <summary>
/// Market categories for supply boxes; None is the zero default.
/// </summary>
public enum SupplyBox_Market_Class
{
	None,
	Pay,
	T,
	P,
	E,
	R,
	Cannon,
	Missile,
	CAD
}
