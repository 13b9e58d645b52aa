/*
 * Shared base for anti-aircraft units. A VirtualBarrel must be bound first, since searching and
 * aiming both read it. SearchNearestTarget picks from the opposing camp's list. Aim checks range,
 * predicts a lead point and stores in aimAtTarget whether the barrel is on it; subclasses check
 * that flag before firing.
 */
using System.Collections.Generic;
using UnityEngine;

// 防空单位(高炮, 防空导弹)的共同行为: 炮管转向最近的可见敌方单位, 开火节奏由子类定
public abstract class AAUnitAction : PlaneActionBase
{
	protected VirtualBarrel virtualBarrel;
	protected float range;
	protected bool aimAtTarget;
	protected float nextFireTime;

	public void BindVirtualBarrel(VirtualBarrel virtualBarrel)
	{
		this.virtualBarrel = virtualBarrel;
	}

	public override void InitUnitAction(Camps camp, UnitType unitType, SpecificType specificType)
	{
		base.InitUnitAction(camp, unitType, specificType);
		unitProperty = new UnitProperty();
	}

	protected void SetHp(int hp)
	{
		unitProperty.OriginalHP = hp;
		unitProperty.HP = hp;
	}

	public override float GetSpeed()
	{
		return 0f;
	}

	public override void CannonFire()
	{
	}

	public override void MissileFire()
	{
	}

	// 瞄准目标前方 projectileSpeed 飞行时间后的位置; 目标出了射程就放弃
	protected void Aim(float projectileSpeed)
	{
		Vector3 muzzle = virtualBarrel.muzzleTrans.position;
		if (Vector3.Distance(target.position, muzzle) > range)
		{
			target = null;
			aimAtTarget = false;
			return;
		}
		UnitManager unitManager = target.GetComponent<UnitManager>();
		float speed = unitManager != null ? unitManager.GetSpeed() : 0f;
		// Lead example: target speed 100, distance 500 and projectile speed 1000 give 0.5 s of
		// flight, so the aim point is 50 units ahead along the target's forward.
		Vector3 hitPos = target.position + target.forward * speed * Vector3.Distance(target.position, muzzle) / projectileSpeed;
		aimAtTarget = virtualBarrel.AimAtTargetPos(hitPos);
	}

	public Transform SearchNearestTarget()
	{
		// A unit in the player's camp searches the enemy list; a unit in any other camp searches
		// the friend list.
		List<UnitManager> list = camp == MonoSingleton<GameInfo>.inst.camp ? MonoSingleton<GameInfo>.inst.enemyUnitMangerList : MonoSingleton<GameInfo>.inst.friendUnitMangerList;
		Transform nearest = null;
		float nearestSqr = range * range;
		for (int i = 0; i < list.Count; i++)
		{
			Transform unit = list[i].transform;
			float sqr = Vector3.SqrMagnitude(unit.position - myTransform.position);
			// Any hit on layer 11 along the line up to the unit blocks that unit.
			if (sqr < nearestSqr && virtualBarrel.IsInView(unit.position) && !Physics.Raycast(myTransform.position, unit.position - myTransform.position, Mathf.Sqrt(sqr), 1 << 11))
			{
				nearestSqr = sqr;
				nearest = unit;
			}
		}
		return nearest;
	}

	public override void BeDestroy()
	{
		base.BeDestroy();
		ExplosionManager.inst.GroundUnitExplosion(myTransform.position);
		Destroy(gameObject);
	}
}
