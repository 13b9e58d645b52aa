/// <summary>
/// none comes last, so its value is 5 and default(EquipmentType) is armor.
/// </summary>
public enum EquipmentType
{
	armor,
	engine,
	crane,
	radar,
	airfoil,
	none
}
