/// <summary>
/// Field-only record holding a cannon battery's level, model, hit points and firing values.
/// </summary>
public class CannonBatteryData
{
	public int Level;
	public int Model;
	public int Hp;
	public float Damage;
	public float Range;
	public float Duration;
	public int Frequency;
	public float MinInterval;
	public float MaxInterval;
}
