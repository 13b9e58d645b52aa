/*
 * Drives an anti-aircraft missile launcher. SetGrade builds HP, lock range and the air-missile
 * property from the grade's attributes. The expected cycle is SearchTarget to pick the nearest
 * visible enemy, then AimTarget to lead it, then FireToTarget, which on each reload rolls whether
 * to launch one missile or two.
 */
using UnityEngine;

// 防空导弹: 瞄准后按 fireProb 发射, doubleFireProb 连发两枚, 再装填
public class AAMissileAction : AAUnitAction
{
	private AAMissileAttr attr;

	public override void SetGrade(int grade)
	{
		base.SetGrade(grade);
		attr = DataMgrSingleton<EtcUnitAttrMgr>.Inst.GetAAMissileAttr(grade);
		SetHp(attr.hp);
		range = attr.lockRange;
		missilePropertyToAir = new MissileProperty();
		missilePropertyToAir.name = DataMgrSingleton<WeaponPropertyMgr>.Inst.FreeMissile;
		missilePropertyToAir.damage = attr.damage;
		// A lockSpeed of 2 gives a lock time of 0.5 s.
		missilePropertyToAir.lockTime = 1f / attr.lockSpeed;
		missilePropertyToAir.lockDistance = attr.lockRange;
		missilePropertyToAir.traceAbility = attr.traceAbility;
		missilePropertyToAir.speed = attr.speed;
		missilePropertyToAir.speedup = attr.acc;
		missilePropertyToAir.maxRotateAngle = attr.traceAngMax;
		missilePropertyToAir.colliderSize = attr.precision;
		missilePropertyToAir.liveTime = 8f;
	}

	public void SearchTarget()
	{
		target = SearchNearestTarget();
	}

	public void AimTarget()
	{
		Aim(attr.speed);
	}

	public override void MissileFire()
	{
		Transform muzzle = virtualBarrel.muzzleTrans;
		MissileFire_Base_WithPosAndRot(missilePropertyToAir, myTransform, target, muzzle.position, muzzle.rotation, camp, -1, "AAMissile", true, true);
	}

	public void FireToTarget()
	{
		if (!aimAtTarget || Time.time < nextFireTime)
		{
			return;
		}
		// The reload is set before the roll, so a failed roll still waits a full reload.
		nextFireTime = Time.time + attr.GetRandomReloadSpd();
		if (Random.value < attr.fireProb)
		{
			MissileFire();
			if (Random.value < attr.doubleFireProb)
			{
				MissileFire();
			}
		}
	}
}
