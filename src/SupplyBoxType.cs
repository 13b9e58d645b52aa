/// <summary>
/// Names the three supply box kinds: large, top and super.
/// </summary>
public enum SupplyBoxType
{
	large,
	top,
	super
}
