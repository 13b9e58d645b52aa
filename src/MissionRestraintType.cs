/// <summary>
/// Restraint kinds, from Armor (0) to Time (6).
/// </summary>
public enum MissionRestraintType
{
	Armor,
	Energy,
	Cannon,
	Missile,
	Plane,
	Revival,
	Time
}
