/// <summary>
/// Plain data record of missile stats: target type, damage with double and electric chances,
/// tracking and lock values, reload, speed, lifetime and collider size, plus counts of missiles,
/// lockable targets and hang slots on each side.
/// </summary>
public class MissileProperty
{
	public string name;
	public TargetType targetType;
	public float damage;
	public float x2DamageProbability;
	public float elecDamage;
	public float elecDamageProb;
	public float traceAbility;
	public float traceAbilityAdd;
	public float maxRotateAngle;
	public float lockDistance;
	public float lockTime;
	public float reloadTime;
	public float speed;
	public float speedup;
	public float colliderSize;
	public float liveTime;
	public float forecastRate;
	public float paramY;
	public int count;
	public int canLockCount;
	public int maxHangCount;
	public int leftHangCount;
	public int rightHangCount;
}
