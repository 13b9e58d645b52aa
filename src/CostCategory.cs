/// <summary>
/// Cost categories, with None as the default value 0.
/// </summary>
public enum CostCategory
{
	None,
	Gold,
	Diamond,
	Parts,
	Chip,
	MysteriousMat,
	PrototypeModules
}
