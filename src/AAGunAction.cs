/*
 * Drives an anti-aircraft gun. SetGrade must run first: it fills attr, HP, range and the cannon
 * property that every other method reads. FireToTarget fires only after AimTarget's lead aim has
 * reported the barrel on target and the cooldown has passed. TrySpawnFakeBullet throws harmless
 * tracers on a timer of its own.
 */
using UnityEngine;

// 高炮: 连射 hotThreshold 秒后停火 minInterval~maxInterval 秒
public class AAGunAction : AAUnitAction
{
	private AAGunAttr attr;
	private float burstTime;
	private float nextFakeBulletTime;

	public override void SetGrade(int grade)
	{
		base.SetGrade(grade);
		attr = DataMgrSingleton<EtcUnitAttrMgr>.Inst.GetAAGunAttr(grade);
		SetHp(attr.hp);
		range = attr.fireRange;
		cannonProperty = new CannonProperty();
		cannonProperty.name = DataMgrSingleton<WeaponPropertyMgr>.Inst.FreeCannon;
		cannonProperty.damage = attr.damage;
		cannonProperty.distance = attr.fireRange;
		cannonProperty.speed = attr.speed;
		cannonProperty.colliderSize = attr.precision;
	}

	public void AimTarget()
	{
		Aim(cannonProperty.speed);
	}

	public void FireToTarget()
	{
		if (!aimAtTarget || Time.time < nextFireTime)
		{
			return;
		}
		CannonFire_Base(cannonProperty, myTransform, virtualBarrel.muzzleTrans, true);
		// Each shot adds 1/frequency to the burst, so at frequency 10 and hotThreshold 1 the
		// random pause comes after about ten shots.
		nextFireTime = Time.time + 1f / attr.frequency;
		burstTime += 1f / attr.frequency;
		if (burstTime >= attr.hotThreshold)
		{
			burstTime = 0f;
			nextFireTime += Random.Range(attr.minInterval, attr.maxInterval);
		}
	}

	// 远处看得见的曳光弹, 不造成伤害
	public void TrySpawnFakeBullet()
	{
		GameEtcCfgMgr cfg = DataMgrSingleton<GameEtcCfgMgr>.Inst;
		if (!cfg.DisplayFakeBullet || target == null || Time.time < nextFakeBulletTime)
		{
			return;
		}
		nextFakeBulletTime = Time.time + Random.Range(cfg.FakeBulletMinItv, cfg.FakeBulletMaxItv);
		FakeBullet.Spawn(cannonProperty.name, myTransform.position, target.position + Random.onUnitSphere * cfg.FakeBulletRandomArea);
	}
}
