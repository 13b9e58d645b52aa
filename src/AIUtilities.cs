/*
 * Static helpers shared by the AI states. They cover distance and range tests against the entity's
 * target, view-cone and relative-position checks, lock and cannon-hit bookkeeping, random fire and
 * search timers, and three steering routines. Each steering routine turns the AI transform toward
 * a goal rotation at up to rotateSpeed degrees per second. It then eases the visual child's roll
 * toward a bank angle derived from the yaw still to go. Most queries return false, or
 * float.MaxValue for distance, when the entity has no target transform.
 */
using UnityEngine;

//AI公用类，存储AI相关的数据
public class AIUtilities
{
    public AIUtilities() { }

    public static bool showDebug = false;

    /// <summary>
    /// Logs only in debug builds with showDebug switched on.
    /// </summary>
    public static void debugInfo(string info)
    {
        if (MyDebug.Debug.isDebugBuild == true && showDebug == true)
        {
            MyDebug.Debug.Log(info);
        }
    }

    public static float GetHeight(AIEntity entity)
    {
        Transform aiTransform = entity.AIObj.transform;
        if (aiTransform == null)
        {
            return 0.0f;
        }
        else
        {
            return entity.AIObj.transform.position.y;
        }
    }

    //到目标位置的距离
    public static float GetSqrDisToTarget(AIEntity entity)
    {
        // Squared distance avoids a square root. float.MaxValue with no target makes any
        // closer-than test fail; GetDisToTarget then gives about 1.8e19.
        Transform aiTransform = entity.AIObj.transform;
        Transform destTransform = entity.targetTransform;

        if (aiTransform == null || destTransform == null)
        {
            return float.MaxValue;
        }
        Vector3 pos_dif = destTransform.position - aiTransform.position;
        return pos_dif.sqrMagnitude;
    }

    public static float GetDisToTarget(AIEntity entity)
    {
        float sqrDis = GetSqrDisToTarget(entity);
        return Mathf.Sqrt(sqrDis);
    }

    public static bool IsNearTarget(ref AIEntity entity)
    {
        Transform aiTransform = entity.AIObj.transform;
        Transform destTransform = entity.targetTransform;

        if (destTransform == null)
        {
            return false;
        }
        float mSqrDistance = (destTransform.position - aiTransform.position).sqrMagnitude;
        // Compares squared distances, so aiNearRange is squared here; a distance exactly at the
        // range counts as not near.
        float predictRange = DataMgrSingleton<EtcParam>.Inst.aiNearRange * DataMgrSingleton<EtcParam>.Inst.aiNearRange;
        if (mSqrDistance < predictRange)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool IsInAwareDistance(ref AIEntity srcEntity)
    {
        Transform aiTransform = srcEntity.AIObj.transform;
        Transform destTransform = srcEntity.targetTransform;

        if (destTransform == null)
        {
            return false;
        }

        float predictRange = DataMgrSingleton<EtcParam>.Inst.aiAwareRange * DataMgrSingleton<EtcParam>.Inst.aiAwareRange;
        // Unlike IsNearTarget, a distance exactly at aiAwareRange counts as inside.
        if ((aiTransform.position - destTransform.position).sqrMagnitude <= predictRange)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool CanSeeTarget(ref AIEntity srcEntity)
    {
        Transform aiTransform = srcEntity.AIObj.transform;
        Transform destTransform = srcEntity.targetTransform;

        if (destTransform == null)
        {
            return false;
        }

        Vector3 dir = destTransform.position - aiTransform.position;

        MissileProperty missileProp = srcEntity.aiPlaneAction.missilePropertyToAir;
        float planeSpeed = 200;
        // The cone half-angle r grows with distance, is floored by the missile collider size and
        // capped at half of maxRotateAngle. Example: distance 1000, missile speed 600 and
        // traceAbility 0.5 give r = 1000/800*0.5*0.5 ≈ 0.31, so a collider size of 2 sets the cone
        // to 2 degrees if maxRotateAngle is at least 4.
        float dis = (aiTransform.position - destTransform.position).magnitude;
        float mSpeed = missileProp.speed;
        float traceAbility = missileProp.traceAbility;
        float maxRotateAngle = missileProp.maxRotateAngle; //定性角，不变
        float missileRadius = missileProp.colliderSize; //固定半径，不变
        //机动角与速度成反比，随着机动角变大，拉开的距离逐渐缩短 traceAbility默认为0.5
        //另外一方面，随着距离的拉大，目标跟踪效率会下降
        float r = dis / (planeSpeed + mSpeed) * 0.5f * traceAbility; //90发射，半径是额定发射时间（ 导弹速度 / 飞机速度 ） 10秒 / 2 * 机动角度比

        //得到实际机动角
        float realAngle = Mathf.Max(r, missileRadius);
        //不可以超过定性角
        realAngle = Mathf.Min(realAngle, maxRotateAngle * 0.5f);

        float lockDistance = srcEntity.lockDistance;
        float interferMLockRng = GetTargetInterferMLockRng(srcEntity);

        // The target's interference shrinks lock range proportionally: 0.25 turns 3000 into 2250.
        lockDistance = lockDistance * (1f - interferMLockRng);

        float sqrTraceDist = lockDistance * lockDistance;
        // Range and angle must both pass; Vector3.Angle gives degrees from 0 to 180.
        if ((aiTransform.position - destTransform.position).sqrMagnitude <= sqrTraceDist &&
            Vector3.Angle(aiTransform.forward, dir) <= realAngle)
        {
            return true;
        }

        return false;
    }

    public static float GetTargetInterferMLockRng(AIEntity srcEntity)
    {
        // Any missing link in the chain means no interference.
        if (srcEntity.targetUnitManager == null) return 0f;

        if (srcEntity.targetUnitManager.unitAction == null) return 0f;

        if (srcEntity.targetUnitManager.unitAction.unitProperty == null) return 0f;

        return srcEntity.targetUnitManager.unitAction.unitProperty.interferMLockRng;
    }

    public static bool isBackOfTarget(ref AIEntity srcEntity)
    {
        Transform aiTransform = srcEntity.AIObj.transform;
        Transform destTransform = srcEntity.targetTransform;

        if (destTransform == null)
        {
            return false;
        }

        Vector3 dir = destTransform.position - aiTransform.position;
        // A positive dot of the target's forward with the direction to it means the AI is behind
        // the target.
        if (Vector3.Dot(destTransform.forward, dir) > 0)
        {
            return true;
        }

        return false;
    }

    public static bool isFrontOfTarget(ref AIEntity srcEntity)
    {
        Transform aiTransform = srcEntity.AIObj.transform;
        Transform destTransform = srcEntity.targetTransform;

        if (destTransform == null)
        {
            return false;
        }

        Vector3 dir = destTransform.position - aiTransform.position;
        // True when the target lies more than 120° off the AI's nose (dot below -0.5) and both fly
        // within 55° of the same heading.
        float dotResult = Vector3.Dot(aiTransform.forward, dir.normalized);
        float angle = Vector3.Angle(aiTransform.forward, destTransform.forward);
        if (dotResult < -0.5f && angle < 55.0f)
        {
            return true;
        }

        return false;
    }

    public static bool IsFaceTarget(AIEntity srcEntity)
    {
        Transform aiTransform = srcEntity.AIObj.transform;
        Transform destTransform = srcEntity.targetTransform;

        if (destTransform == null)
        {
            return false;
        }

        Vector3 dir = destTransform.position - aiTransform.position;
        if (Vector3.Dot(aiTransform.forward, dir) > 0) //dot代表夹角越小，为1,相反方向为-1，垂直方向为0
        {
            return true;
        }

        return false;
    }

    public static void ChangeStateByDistance(AIEntity entity)
    {
        AIMoveStateBeta.SwitchState(entity);
    }

    public static bool canSearchTime(ref AIEntity entity)
    {
        // lastEnterTime plus canSearchTime marks when a state may give up and search again.
        if (entity.lastEnterTime + entity.canSearchTime < Time.time)
        {
            return true;
        }

        return false;
    }

    public static void beCannonFireReset(ref AIEntity entity)
    {
        // Restores the no-window state that the cannon-hit counter in the robot state expects.
        entity.isCannonFireFirst = true;
        entity.cannonFireCount = 0;
    }

    public static bool BeLocked(ref AIEntity srcEntity)
    {
        if (srcEntity.isBeFiring)
        {
            return true;
        }
        return false;
    }

    public static bool isInCannonCondition(ref AIEntity srcEntity)
    {
        Transform aiTransform = srcEntity.AIObj.transform;
        Transform destTransform = srcEntity.targetTransform;

        if (destTransform == null)
        {
            return false;
        }

        Vector3 dir = destTransform.position - aiTransform.position;
        float sqrDis = dir.sqrMagnitude;
        float angle = Vector3.Angle(aiTransform.forward, dir);
        // enterCannonDistance is compared against a squared distance; the cone is a 15-degree
        // half-angle.
        if (sqrDis < srcEntity.enterCannonDistance && angle < 15)
        {
            return true;
        }

        return false;
    }

    public static bool CanFireMissile(AIEntity srcEntity)
    {
        bool result = false;
        float rndNum = Random.value;
        // The random roll, passing with roughly fireProb chance, and the fire interval must both
        // pass.
        if (rndNum > (1.0f - srcEntity.fireProb) && (srcEntity.lastFireMissileTime + srcEntity.fireMissileInterval) < Time.time)
        {
            result = true;
        }

        return result;
    }

    public static void setRotateDirection_new2(ref AIEntity srcEntity, float rotateSpeed)
    {
        Transform aiTransform = srcEntity.AIObj.transform;
        Transform destTransform = srcEntity.targetTransform;
        if (destTransform == null)
        {
            return;
        }
        Transform hang_TF = srcEntity.fighterTF;
        Quaternion prevRotation = aiTransform.rotation;
        //方向向量
        Vector3 destPos = destTransform.position;
        Vector3 aiTransformPos = aiTransform.position;
        Quaternion destRotation = Quaternion.LookRotation(destPos - aiTransformPos, Vector3.up);

        // Turns at most deltaTime*rotateSpeed degrees this frame; 90°/s at 0.02 s gives 1.8°.
        Quaternion resultRot = Quaternion.RotateTowards(prevRotation, destRotation, Time.deltaTime * rotateSpeed);
        aiTransform.rotation = resultRot;

        //计算z轴扭转
        float rotateZ = getRotateZ_new(aiTransform, prevRotation, destRotation);
        float animRotateZ = hang_TF.localEulerAngles.z;
        animRotateZ = Mathf.SmoothDampAngle(animRotateZ, rotateZ, ref srcEntity.rotateZVelocity, 0.6f);
        hang_TF.localEulerAngles = new Vector3(0, 0, animRotateZ);
    }

    public static void setRotateDirection_new2(ref AIEntity srcEntity, Quaternion destQua, float rotateSpeed)
    {
        Transform aiTransform = srcEntity.AIObj.transform;
        Transform hang_TF = srcEntity.fighterTF;
        Quaternion prevRotation = aiTransform.rotation;

        // Takes the goal rotation directly, so unlike the other overload it works without a
        // target.
        Quaternion resultRot = Quaternion.RotateTowards(prevRotation, destQua, Time.deltaTime * rotateSpeed);
        aiTransform.rotation = resultRot;

        //计算z轴扭转
        float rotateZ = getRotateZ_new(aiTransform, prevRotation, destQua);
        float animRotateZ = hang_TF.localEulerAngles.z;
        animRotateZ = Mathf.SmoothDampAngle(animRotateZ, rotateZ, ref srcEntity.rotateZVelocity, 0.6f);
        hang_TF.localEulerAngles = new Vector3(0, 0, animRotateZ);
    }

    public static void setRotateDirection_predict(ref AIEntity srcEntity, float rotateSpeed)
    {
        Transform aiTransform = srcEntity.AIObj.transform;
        Transform destTransform = srcEntity.targetTransform;
        if (destTransform == null)
        {
            return;
        }
        Transform hang_TF = srcEntity.fighterTF;
        Quaternion prevRotation = aiTransform.rotation;
        Vector3 destPos = destTransform.position;
        Vector3 aiTransformPos = aiTransform.position;
        float distance = Vector3.Distance(destPos, aiTransformPos);
        float nSpeed = srcEntity.CannonMoveSpeed;
        // Lead is the time for a cannon round to cover the distance; the target is assumed to
        // advance 200 units per second along its forward. Example: 1000 away at CannonMoveSpeed
        // 500 gives 2 s and an aim point 400 ahead.
        float preTime = distance / nSpeed;
        Vector3 reserveDestPos = destTransform.position + destTransform.forward * 200 * preTime;
        Quaternion destRotation = Quaternion.LookRotation(reserveDestPos - aiTransformPos, Vector3.up);

        Quaternion resultRot = Quaternion.RotateTowards(prevRotation, destRotation, Time.deltaTime * rotateSpeed);
        aiTransform.rotation = resultRot;

        //计算z轴扭转
        float rotateZ = getRotateZ_new(aiTransform, prevRotation, destRotation);
        float animRotateZ = hang_TF.localEulerAngles.z;
        animRotateZ = Mathf.SmoothDampAngle(animRotateZ, rotateZ, ref srcEntity.rotateZVelocity, 0.6f);
        hang_TF.localEulerAngles = new Vector3(0, 0, animRotateZ);
    }

    private static float getRotateZ_new(Transform srcTF, Quaternion preQua, Quaternion destQua)
    {
        float rotateZ = 0;
        // Rotation still to go from the previous to the goal orientation; DeltaAngle maps its yaw
        // into -180..180 with the sign reversed.
        Quaternion outQ = Quaternion.Inverse(preQua) * destQua;
        float angle = Mathf.DeltaAngle(outQ.eulerAngles.y, 0);
        // Under 10° gives no bank, 10 to 30° a curve, beyond that a fixed ±45°. Example: 15 gives
        // -210/15+52 = 38 and -15 gives -38; the curve reaches ±45 at ±30 and ±31 at ±10.
        if (Mathf.Abs(angle) < 10)
        {
            rotateZ = 0;
        }
        else if (Mathf.Abs(angle) < 30)
        {
            if (angle < 0)
            {
                rotateZ = -210 / angle - 52;
            }
            else
            {
                rotateZ = -210 / angle + 52;
            }
        }
        else
        {
            if (angle < 0)
            {
                rotateZ = -45;
            }
            else
            {
                rotateZ = 45;
            }
        }
        return rotateZ;
    }
}
