/// <summary>
/// Equipment effect kinds; NULL is the default value 0.
/// </summary>
public enum EquipmentEffect
{
	NULL,
	Agility,
	Armor,
	MDmg,
	CritProb,
	CDmg,
	Speed,
	Energy,
	eMTraceAbilityRdc,
	DodgeMotionSpd,
	CDmgRdc,
	MDmgRdc,
	eMLockRngRdc
}
