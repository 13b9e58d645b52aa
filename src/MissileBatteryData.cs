/// <summary>
/// Plain data record for a missile battery: level, model, HP, damage, range, trace angle and firing
/// interval bounds.
/// </summary>
public class MissileBatteryData
{
	public int Level;
	public int Model;
	public int Hp;
	public float Damage;
	public float Range;
	public float TraceAngle;
	public float MinInterval;
	public float MaxInterval;
}
