/// <summary>
/// Equipment natures; ENone is an alias of none, value 0.
/// </summary>
public enum EquipmentNature
{
	none,
	Agility,
	Attack,
	Defense,
	Blance,
	ENone = none
}
