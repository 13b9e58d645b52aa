/*
 * Drives a stationary gun battery each frame. With no target, it picks the nearest unblocked unit
 * from the list chosen by its camp. With a target, it leads the target's motion, turns the
 * VirtualBarrel and fires in bursts separated by random cooling pauses. InitUnitAction must run
 * before SetGrade, which fills unitProperty and builds cannonProperty and the timing values Update
 * depends on. A repeating 3-second check drops the target once a layer-11 raycast hits something,
 * and decorative fake bullets are spawned at random intervals toward a random point around a
 * nearby unit.
 */
using System.Collections.Generic;
using UnityEngine;

public class CannonBatteryAction : PlaneActionBase {

    /// <summary>
    /// The previous frame's target and its position, used to estimate target velocity for leading
    /// shots. preTarget is replaced whenever target changes, so the first frame on a new target
    /// sees zero velocity.
    /// </summary>
    private Transform preTarget;
    private Vector3 preTargetPos;
    /// <summary>
    /// Result of the last barrel aim, and firing requires it to be true. It is cleared when the
    /// target leaves range or is found blocked.
    /// </summary>
    private bool aimAtTarget;

    private CannonBatteryData cannonBatteryData;

    private float lastFireCannonTime;
    /// <summary>
    /// Minimum seconds between shots, 1 / Frequency; for example, a Frequency of 4 gives 0.25 s.
    /// </summary>
    private float fireCannonInterval;

    /// <summary>
    /// isCooling and coolingCycle form a two-phase timer. coolingCycle counts down the current
    /// phase: a random MinInterval..MaxInterval pause while cooling, or Duration seconds of firing
    /// otherwise.
    /// </summary>
    private bool isCooling;
    private float coolingCycle;

    public VirtualBarrel virtualBarrel;

    private bool displayFakeBullet;
    private float nextSpawnFakeBulletTime;
    private Transform fakeBulletTarget;
    /// <summary>
    /// Holds the configured range squared, so it can be compared with SqrMagnitude without a square
    /// root.
    /// </summary>
    private float fakeBulletRange;

    public override void InitUnitAction(Camps camp, UnitType unitType, SpecificType specificType) {
        base.InitUnitAction(camp, unitType, specificType);
        // A fresh UnitProperty must exist before SetGrade writes HP into it.
        unitProperty = new UnitProperty();

        if (virtualBarrel == null)
            virtualBarrel = myTransform.Find("virtualBarrel").GetComponent<VirtualBarrel>();

        // MyAwake keeps Update switched off until this point, so the battery does not act before
        // it is initialized.
        enabled = true;

        displayFakeBullet = DataMgrSingleton<GameEtcCfgMgr>.Inst.DisplayFakeBullet;
        fakeBulletRange = DataMgrSingleton<GameEtcCfgMgr>.Inst.FakeBulletRange * DataMgrSingleton<GameEtcCfgMgr>.Inst.FakeBulletRange;

        // Cancelling first stops a repeated initialization from stacking a second 3-second
        // obstacle check.
        CancelInvoke("CheckObstacleBetweenTarget");
        InvokeRepeating("CheckObstacleBetweenTarget", 3f, 3f);
    }

    protected override void MyAwake() {
        enabled = false;
    }

    public override void BeDestroy() {
        base.BeDestroy();
        ExplosionManager.inst.GroundUnitExplosion(myTransform.position);
        Destroy(this.gameObject);
    }

    public override void CannonFire() {
        CannonFire_Base(cannonProperty, myTransform, virtualBarrel.muzzleTrans, true);
    }

    public override void MissileFire() {
    }

    /// <summary>
    /// Grade data sets HP, damage, range and timing. The battery starts in the cooling phase, so
    /// its first burst waits MinInterval..MaxInterval seconds of having a target.
    /// </summary>
    public override void SetGrade(int grade) {
        base.SetGrade(grade);
        cannonBatteryData = DataMgrSingleton<LabWeaponAttrMgr>.Inst.GetCannonBattery(grade);

        unitProperty.OriginalHP = cannonBatteryData.Hp;
        unitProperty.HP = unitProperty.OriginalHP;

        cannonProperty = new CannonProperty();
        cannonProperty.damage = cannonBatteryData.Damage;
        cannonProperty.distance = cannonBatteryData.Range;
        cannonProperty.speed = DataMgrSingleton<GameEtcCfgMgr>.Inst.CannonBatteryBulletSpeed;
        cannonProperty.colliderSize = 20;
        cannonProperty.name = DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponProperty(WeaponType.Cannon, cannonBatteryData.Model).code;

        // With a Frequency of zero, the float division gives infinity, so the fire-interval test
        // in FireToTarget never passes.
        fireCannonInterval = 1f / cannonBatteryData.Frequency;
        coolingCycle = Random.Range(cannonBatteryData.MinInterval, cannonBatteryData.MaxInterval);
        isCooling = true;
    }

    public override float GetSpeed() {
        return 0;
    }

    private void Update() {
        if (BattleManager.Inst.isInMovie) {
            return;
        }

        // A newly found target is not aimed at or fired on until the next frame.
        if (target) {
            AimTarget();
            FireToTarget();
        }
        else {
            target = SearchNearestTarget();
        }

        if (displayFakeBullet && Time.time > nextSpawnFakeBulletTime) {
            TrySpawnFakeBullet();
        }
    }

    private void AimTarget() {
        if (target!= null) {
            if (preTarget != target) {
                preTarget = target;
                preTargetPos = preTarget.position;
            }

            // Range is compared squared to avoid a square root. Out of range, the target is
            // dropped so the next Update searches again.
            if(Vector3.SqrMagnitude(virtualBarrel.muzzleTrans.position-target.position) <= cannonBatteryData.Range * cannonBatteryData.Range)
            {
                // Target velocity is the displacement since the last frame over deltaTime.
                // Example: a target moving 2 units in a 0.02 s frame gives 100 units/s. At 1000
                // units and a bullet speed of 500, the flight time is 2 s, so the aim point lies
                // 200 units ahead along that motion.
                Vector3 targetForward = (target.position - preTargetPos) / Time.deltaTime;

                float disSqr = Vector3.Distance(target.position, virtualBarrel.muzzleTrans.position);
                float time = disSqr / cannonProperty.speed;

                Vector3 hitPos = target.position + targetForward * time;
                aimAtTarget = virtualBarrel.AimAtTargetPos(hitPos);
                // Stored after aiming, so the next frame's velocity uses this frame's position.
                preTargetPos = preTarget.position;

                // An in-range, aimed target also becomes the fake bullet target.
                fakeBulletTarget = target;
            }
            else
            {
                aimAtTarget = false;
                target = null;
            }
        }
    }

    /// <summary>
    /// Runs every 3 s through InvokeRepeating. A blocked target is dropped, together with the fake
    /// bullet target when they are the same object. A separate fake bullet target gets its own
    /// check.
    /// </summary>
    private void CheckObstacleBetweenTarget() {
        bool hasObstacle = false;
        if (target != null) {
            hasObstacle = HasObstacle(target);
        }

        if (hasObstacle) {
            aimAtTarget = false;
            if (fakeBulletTarget == target) {
                fakeBulletTarget = null;
            }
            target = null;
        }

        if (fakeBulletTarget != null && fakeBulletTarget != target && HasObstacle(fakeBulletTarget)) {
            fakeBulletTarget = null;
        }
    }

    private bool HasObstacle(Transform targetTrans) {
        // A null transform counts as blocked, so callers treat it as unusable.
        bool hasObstacle = true;
        if (targetTrans != null) {
            // Casts from the battery's own position, limited to the battery's Range and to layer
            // 11 only.
            hasObstacle = Physics.Raycast(this.transform.position, targetTrans.position - this.transform.position, cannonBatteryData.Range, 1 << 11);
        }
        return hasObstacle;
    }

    private Transform SearchNearestTarget() {
        List<UnitManager> list = null;
        // Blue batteries search the enemy list and Red ones the friend list. Any other camp leaves
        // the list null and returns null.
        if (camp == Camps.Blue) {
            list = MonoSingleton<GameInfo>.inst.enemyUnitMangerList;
        } else if (camp == Camps.Red) {
            list = MonoSingleton<GameInfo>.inst.friendUnitMangerList;
        }

        Transform nearestTransform = null;

        if (list != null) {
            float disSqr = float.MaxValue;

            for (int i = 0; i < list.Count; i++) {
                UnitManager unit = list[i];
                if (virtualBarrel.IsInView(unit.transform.position)) {
                    float tempDis = Vector3.SqrMagnitude(unit.transform.position - this.transform.position);
                    // The distance test comes before the raycast, so only candidates closer than
                    // the best so far need an obstacle check.
                    if (tempDis < disSqr) {
                        bool hasObstacle = HasObstacle(unit.transform);
                        if (hasObstacle)
                            continue;

                        disSqr = tempDis;
                        nearestTransform = unit.transform;
                    }
                }
            }
        }
        return nearestTransform;
    }

    /// <summary>
    /// The timer only advances while a target exists. Example: with MinInterval 2, MaxInterval 4
    /// and Duration 3, the battery waits 2–4 s, may fire for 3 s, then draws a new 2–4 s pause.
    /// </summary>
    private void FireToTarget() {
        if (target != null) {
            if (isCooling) {
                if (coolingCycle > 0) {
                    coolingCycle -= Time.deltaTime;
                }
                else {
                    isCooling = false;
                    coolingCycle = cannonBatteryData.Duration;
                }
            }
            else {
                if (coolingCycle > 0) {
                    coolingCycle -= Time.deltaTime;
                }
                else {
                    isCooling = true;
                    coolingCycle = Random.Range(cannonBatteryData.MinInterval, cannonBatteryData.MaxInterval);
                }
            }

            // A shot needs the firing phase, the fire interval elapsed and an aimed barrel.
            if (!isCooling && lastFireCannonTime + fireCannonInterval <= Time.time && aimAtTarget) {
                CannonFire();
                lastFireCannonTime = Time.time;
            }
        }
    }

    private void TrySpawnFakeBullet() {
        // The next attempt is scheduled first, so a failed attempt still waits a random
        // FakeBulletMinItv..FakeBulletMaxItv interval.
        nextSpawnFakeBulletTime = Time.time + Random.Range(DataMgrSingleton<GameEtcCfgMgr>.Inst.FakeBulletMinItv, DataMgrSingleton<GameEtcCfgMgr>.Inst.FakeBulletMaxItv);

        if (fakeBulletTarget == null) {
            fakeBulletTarget = SearchNearestTarget();
        }

        // Beyond fakeBulletRange, the target is cleared so the next attempt searches afresh.
        if (fakeBulletTarget != null && Vector3.SqrMagnitude(fakeBulletTarget.position - transform.position) < fakeBulletRange) {
            // Random.onUnitSphere scaled by FakeBulletRandomArea gives a point on a sphere of that
            // radius around the target.
            Vector3 randomPos = fakeBulletTarget.position + Random.onUnitSphere * DataMgrSingleton<GameEtcCfgMgr>.Inst.FakeBulletRandomArea;
            FakeBullet.Spawn(this.cannonProperty.name, this.transform.position, randomPos);
        }
        else {
            fakeBulletTarget = null;
        }
    }

}
