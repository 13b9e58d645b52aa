/// <summary>
/// Per-unit stats: current and original HP, turn, acceleration and speed values, missile
/// interference values, and HightEnergy_Atk.
/// </summary>
public class UnitProperty
{
	public float OriginalHP;
	public float HP;
	public float rotateSpeed;
	public float acceleration;
	public float normalSpeed;
	public float maxSpeed;
	public float minSpeed;
	public float nowSpeed;
	public float interferMTraceAbility;
	public float interferMLockRng;
	public float interferMLockSpd;
	public float HightEnergy_Atk;
}
