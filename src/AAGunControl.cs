/*
 * Runs an anti-aircraft gun through its unit's action object. Init sets the grade and binds the
 * barrel; then each frame Update aims and fires at the held target, or stores the nearest target
 * found. Nothing runs during movies or after death.
 */
using UnityEngine;

public class AAGunControl: MonoBehaviour
{
	public VirtualBarrel virtualBarrel;

	private UnitManager unitManager;

	private AAGunAction aaGunAction;

	public Vector3 modelOffset;

	public void Init(int grade)
	{
		this.unitManager = this.gameObject.GetComponent<UnitManager>();
		this.unitManager.unitAction.SetGrade(grade);

		// The cast throws if the unit's action is not an AAGunAction.
		this.aaGunAction = (AAGunAction)this.unitManager.unitAction;
		this.aaGunAction.BindVirtualBarrel(this.virtualBarrel);
	}

	void Update()
	{
		if (BattleManager.Inst.isInMovie)
		{
			return;
		}
		// unitManager stays null until Init runs, so Update does nothing before then.
		if (this.unitManager == null || this.unitManager.IsDied)
		{
			return;
		}
		if (this.aaGunAction.target)
		{
			this.aaGunAction.AimTarget();
			this.aaGunAction.FireToTarget();
		}
		else
		{
			this.aaGunAction.target = this.aaGunAction.SearchNearestTarget();
		}
		this.aaGunAction.TrySpawnFakeBullet();
	}
}
