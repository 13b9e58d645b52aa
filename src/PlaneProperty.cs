/// <summary>
/// Extends UnitProperty with values only planes have: maximum, current and regenerated energy,
/// armor recovery, damage reductions by weapon and by energy or armor state, dodge and lost-speed
/// speeds, the dfm storage and follow settings, and flame tracer count and cooldown.
/// </summary>
public class PlaneProperty : UnitProperty
{
	public float maxEnergy;
	public float nowEnergy;
	public float energyAddPerSec;
	public float armorRecoverPerSec;
	public float motionConsumeReduce;
	public float missileDmgReduce;
	public float cannonDmgReduce;
	public float LowEnergy_EnergyRec;
	public float HighEnergy_DmgRdc;
	public float Aero_DmgRdc;
	public float LowArmor_DmgRdc;
	public float HighArmor_EnergyRec;
	public float dodgeMotionSpd;
	public float lostSpeedSpeed;
	public float dfmStorageDistance;
	public float dfmStorageTime;
	public float dfmFollowTime;
	public float dfmFollowAngle;
	public float dfmMissileAngleAdd;
	public bool flameTracerEnable;
	public int flameTracerAmount;
	public float flameTracerColdTime;
}
