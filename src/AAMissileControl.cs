/*
 * Runs an anti-aircraft missile launcher through its unit's action object. Init sets the grade and
 * binds the barrel; Update aims and fires while a target is held, and otherwise calls
 * SearchTarget. Nothing runs during movies or after death.
 */
using UnityEngine;

public class AAMissileControl: MonoBehaviour
{
	public VirtualBarrel virtualBarrel;

	private UnitManager unitManager;

	private AAMissileAction aaMissileAction;

	public Vector3 modelOffset;

	public void Init(int grade)
	{
		this.unitManager = this.gameObject.GetComponent<UnitManager>();
		this.aaMissileAction = (AAMissileAction)this.unitManager.unitAction;
		this.aaMissileAction.SetGrade(grade);

		this.aaMissileAction.BindVirtualBarrel(this.virtualBarrel);
	}

	void Update()
	{
		if (BattleManager.Inst.isInMovie)
		{
			return;
		}
		// A null unitManager means Init has not run yet.
		if (this.unitManager == null || this.unitManager.IsDied)
		{
			return;
		}
		if (this.aaMissileAction.target)
		{
			this.aaMissileAction.AimTarget();
			this.aaMissileAction.FireToTarget();
		}
		else
		{
			this.aaMissileAction.SearchTarget();
		}
	}
}
