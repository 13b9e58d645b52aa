/*
 * Stationary missile launcher unit. After InitUnitAction enables it, Update picks the nearest
 * opposing unit with a clear line of sight, aims the barrel at it, and fires on a randomized
 * cooldown while the target stays in range. A repeating check every 3 seconds drops the target
 * when something on layer 11 blocks the line. SetGrade must run before Update, because range,
 * cooldown and missile stats come from the grade data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissileBatteryAction : PlaneActionBase
{
    Transform preTarget;
    Vector3 preTargetPos;

    MissileBatteryData missileBatteryData;

    public VirtualBarrel virtualBarrel;

    float lastFireMissileTime;
    float coolingCycle;

    #region Action Method

    override public void InitUnitAction(Camps camp, UnitType unitType, SpecificType specificType)
    {
        base.InitUnitAction(camp, unitType, specificType);
        unitProperty = new UnitProperty();

        if (virtualBarrel == null)
        {
            // The barrel is found once by child name and reused on later inits.
            virtualBarrel = myTransform.Find("virtualBarrel").GetComponent<VirtualBarrel>();
        }

        base.enabled = true;
        // Cancelling first keeps repeated inits from stacking several checks; the first check runs
        // 3 s after init.
        CancelInvoke("CheckObstacleBetweenTarget");
        InvokeRepeating("CheckObstacleBetweenTarget", 3f, 3f);
    }

    protected override void MyAwake()
    {
        // Kept disabled so Update does not run before InitUnitAction has prepared the unit.
        base.enabled = false;
    }

    public override void BeDestroy()
    {
        base.BeDestroy();
		ExplosionManager.inst.GroundUnitExplosion(myTransform.position);
        // The game object is destroyed right after the explosion is spawned at its position.
        Destroy(gameObject);
    }

    public override void CannonFire()
    {
        // The battery has no cannon and only fires missiles.
        return;
    }

    public override void MissileFire()
    {
        Vector3 pos = virtualBarrel.muzzleTrans.position;

        // The missile aims at a point beside the target, not at the target itself. An axis
        // perpendicular to the line of sight is spun to a random angle around it and scaled so the
        // point lies 10 to 14 degrees off that line; the int overload of Random.Range excludes 15.
        // For example, a distance of 1000 at 12 degrees gives about 213 units.
        Vector3 targetDir = target.position - myTransform.position;
        float distance = targetDir.magnitude;
        targetDir = targetDir.normalized;
        Vector3 axis = Vector3.Cross(targetDir, Vector3.up);
        axis = Quaternion.AngleAxis(UnityEngine.Random.Range(0f, 360f), targetDir) * axis;
        axis = axis.normalized;
        float quadrantLen = distance * Mathf.Tan(UnityEngine.Random.Range(10, 15) * Mathf.Deg2Rad);
        Vector3 quadrant = target.position + axis * quadrantLen;

        Quaternion rot = Quaternion.LookRotation(quadrant - pos);
        MissileFire_Base_WithPosAndRot(missilePropertyToAir, myTransform, target, pos, rot, camp, -1, "MissileBattery", true, true);
    }

    public override void SetGrade(int grade)
    {
        base.SetGrade(grade);

        // Fills HP, missile stats and the first cooldown from per-grade battery data; speed,
        // acceleration and lock time come from base plane attributes instead.
        missileBatteryData = DataMgrSingleton<LabWeaponAttrMgr>.Inst.GetMissileBattery(grade);

        unitProperty.OriginalHP = missileBatteryData.Hp;
        unitProperty.HP = unitProperty.OriginalHP;

        missilePropertyToAir = new MissileProperty();
        missilePropertyToAir.damage = missileBatteryData.Damage;
        missilePropertyToAir.traceAbility = missileBatteryData.TraceAngle;
        missilePropertyToAir.liveTime = 8f;
        missilePropertyToAir.colliderSize = 10f;
        missilePropertyToAir.speed = DataMgrSingleton<PlaneAttrMgr>.Inst.GetBasicAttr(PlaneAttrType.MSpd);
        missilePropertyToAir.speedup = DataMgrSingleton<PlaneAttrMgr>.Inst.GetBasicAttr(PlaneAttrType.MAcc);
        missilePropertyToAir.lockTime = 1.0f / DataMgrSingleton<PlaneAttrMgr>.Inst.GetBasicAttr(PlaneAttrType.MLockSpd);

        string missileCode = DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponProperty(WeaponType.Missile, missileBatteryData.Model).code;
        missilePropertyToAir.traceAbility = missileBatteryData.TraceAngle;
        missilePropertyToAir.lockDistance = missileBatteryData.Range;
        missilePropertyToAir.damage = missileBatteryData.Damage;
        missilePropertyToAir.name = missileCode;
        
        // The cooldown is picked at random between MinInterval and MaxInterval and re-rolled after
        // each shot.
        coolingCycle = UnityEngine.Random.Range(missileBatteryData.MinInterval, missileBatteryData.MaxInterval);

        missilePropertyToAir.maxRotateAngle = DataMgrSingleton<WeaponPropertyMgr>.Inst.GetMissileMaxTraceAngle(missileCode);
    }

    public override float GetSpeed()
    {
        // The battery does not move.
        return 0;
    }
    #endregion

    void CheckObstacleBetweenTarget()
    {
        bool hasObstacle = false;
        if (target != null)
        {
            hasObstacle = HasObstacle(target);
        }
        
        if (hasObstacle)
        {
            // Losing the target here makes Update search again on the next frame.
            target = null;
        }
    }

    bool HasObstacle(Transform targetTrans)
    {
        // A null target counts as blocked. The ray only hits layer 11 (1 << 11) and reaches at
        // most Range, so blockers beyond it are ignored; the direction need not be normalised.
        bool hasObstacle = true;
        if (targetTrans != null)
        {
            hasObstacle = Physics.Raycast(transform.position, targetTrans.position - transform.position, missileBatteryData.Range, 1 << 11);
        }

        return hasObstacle;
    }

    void Update()
    {
        if(BattleManager.Inst.isInMovie)
        {
            return;
        }

        // Unity's implicit bool treats a destroyed target as absent, which leads to a search.
        if (target)
        {
            AimTarget();

            FireToTarget();
        }
        else
        {
            SearchTarget();
        }
    }

    void AimTarget()
    {
        if (target != null)
        {
            if (preTarget != target)
            {
                preTarget = target;
                preTargetPos = preTarget.position;
            }
            
            if (Vector3.SqrMagnitude(virtualBarrel.muzzleTrans.position - target.position) <= missileBatteryData.Range * missileBatteryData.Range) 
            {
                virtualBarrel.AimAtTargetPos(target.position);
                preTargetPos = preTarget.position;
            }
            else
            {
                // An out-of-range target is dropped so SearchTarget can choose another next frame.
                target = null;
            }
        }
    }

    void SearchTarget()
    {
        List<UnitManager> targetList = null;
        // Blue takes the enemy list and Red the friend list; any other camp finds nothing.
        if(camp == Camps.Blue)
        {
            targetList = MonoSingleton<GameInfo>.inst.enemyUnitMangerList;
        }
        else if(camp == Camps.Red)
        {
            targetList = MonoSingleton<GameInfo>.inst.friendUnitMangerList;
        }

        if(targetList != null)
        {
            Transform tempTargetTrans = null;
            float shortestTargetDistanceSqrt = float.MaxValue;
            for (int i = 0; i < targetList.Count; i++)
            {
                UnitManager unitManager = targetList[i];
                float dis = Vector3.SqrMagnitude(unitManager.transform.position - transform.position);
                if (dis < shortestTargetDistanceSqrt)
                {
                    // The raycast is done only for units closer than the best so far. The search
                    // has no range limit, and an out-of-range pick is dropped by AimTarget on the
                    // next frame.
                    bool hasObstacle = HasObstacle(unitManager.transform);
                    if(hasObstacle)
                    {
                        continue;
                    }
                    shortestTargetDistanceSqrt = dis;
                    tempTargetTrans = unitManager.transform;
                }
            }
            target = tempTargetTrans;
        }
    }

    void FireToTarget()
    {
        if (target != null)
        {
            // lastFireMissileTime starts at 0, so the first shot can come once game time passes
            // the first cooldown.
            if (lastFireMissileTime + coolingCycle <= Time.time)
            {
                if (IsTargetInMissileRange())
                {
                    MissileFire();
                    lastFireMissileTime = Time.time;
                    coolingCycle = UnityEngine.Random.Range(missileBatteryData.MinInterval, missileBatteryData.MaxInterval);
                }
            }
        }
    }

    bool IsTargetInMissileRange()
    {
        if (target == null)
        {
            return false;
        }

        // Compares squared distances, for example Range 3000 against 9,000,000.
        if (Vector3.SqrMagnitude(virtualBarrel.muzzleTrans.position - target.position) > missileBatteryData.Range * missileBatteryData.Range)
        {
            return false;
        }

        return true;
    }
}
