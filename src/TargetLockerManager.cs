/*
 * Runs the player's air-missile lock each frame. SetPara must run before the first Update, because
 * it creates the TargetLocker. Update searches only while the locker is enabled, but always passes
 * the first locked target, or null, to playerPlaneAction. Canlock filters the global target by
 * type, reduced lock distance, view angle, being in front, and a raycast against layer 11. The
 * messages "EnableLocker" and "MissileTargetManagerDestroy" switch locking and drop destroyed
 * targets.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 目标锁定控制对象
/// </summary>
public class TargetLockerManager : MonoBehaviour
{
    public PlayerPlaneAction playerPlaneAction;
    Transform myTransform;
    float lockDistance;
    TargetLocker airTargetLocker;
    bool enableLocker = true;
    void Awake()
    {
        myTransform = transform;
        AddListener();
    }
    void Update()
    {
        if (enableLocker)
        {
            airTargetLocker.SearchTargets();
        }
        // Runs even while locking is disabled; disabling calls AllUnlock, so null is passed then.
        playerPlaneAction.SetAirMissileLockedTarget(airTargetLocker.GetFirstLockedTargetTrans());
    }

    void OnDestroy()
    {
        RemoveListener();
    }

    void AddListener()
    {
        Messenger<bool>.AddListener("EnableLocker", OnEnableLocker);
        Messenger<MissileTargetManager>.AddListener("MissileTargetManagerDestroy", OnMissileTargetManagerDestroy);
    }

    void RemoveListener()
    {
        Messenger<bool>.RemoveListener("EnableLocker", OnEnableLocker);
        Messenger<MissileTargetManager>.RemoveListener("MissileTargetManagerDestroy", OnMissileTargetManagerDestroy);
    }

    void OnEnableLocker(bool val)
    {
        enableLocker = val;
        // Switching off clears all locks at once rather than leaving them to expire.
        if (!enableLocker && airTargetLocker != null)
        {
            airTargetLocker.AllUnlock();
        }
    }

    void OnMissileTargetManagerDestroy(MissileTargetManager targetManager)
    {
        if (targetManager != null)
        {
            airTargetLocker.NotifyDestroy(targetManager);
        }
    }

    public void SetPara(PlayerPlaneAction playerPlaneAction, MissileProperty airMissileProperty)
    {
        this.playerPlaneAction = playerPlaneAction;
        lockDistance = airMissileProperty.lockDistance;
        if (airTargetLocker == null)
        {
            airTargetLocker = new TargetLocker(this, airMissileProperty.targetType, airMissileProperty.lockTime);
        }
        else
        {
            airTargetLocker.SetPara(this, airMissileProperty.targetType, airMissileProperty.lockTime);
        }
    }
    /// <summary>
    /// 对象是否可以锁定
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="tgt"></param>
    /// <param name="careTargetType"></param>
    /// <returns></returns>
    public bool Canlock(Transform trans, MissileTargetManager tgt, TargetType careTargetType)
    {
        if (trans == null || tgt == null)
        {
            return false;
        }

        if (!IsMatchTarget(tgt.targetType, careTargetType))
        {
            return false;
        }

        //是否在锁定距离和相机视野夹角范围之内
        float tempMaxDistance = lockDistance * (1 - tgt.interferMLockRng);
        float tempDistance = Vector3.Distance(myTransform.position, trans.position);
        // The angle from the plane's forward axis is compared directly with the current camera's
        // fieldOfView value in degrees.
        if (tempDistance < tempMaxDistance && Vector3.Angle(trans.position - myTransform.position, myTransform.forward) < CameraManager.inst.CurrentCamera.fieldOfView)
        {
            // A positive local z means the target lies in front of the plane.
            if (myTransform.InverseTransformPoint(trans.position).z > 0)
            {
                Ray ray = new Ray(myTransform.position, trans.position - myTransform.position);
                //目标方向的掩体物体，都不能进行导弹的锁定操作
                int layer = 1 << 11;
                if (Physics.Raycast(ray, tempDistance, layer))
                {
                    return false;
                }
                return true;
            }
        }
        return false;
    }

    public float GetDistance(Transform targetTrans)
    {
        if (targetTrans == null)
        {
            // A null target reports float.MaxValue, the largest possible distance.
            return float.MaxValue;
        }

        float distanceTemp = Vector3.Distance(myTransform.position, targetTrans.position);
        return distanceTemp;
    }

    public List<MissileTargetManager> GetAirTargets()
    {
        return airTargetLocker.GetTargets();
    }
    /// <summary>
    /// 目标类型（Air Ground）和设置的可以追踪的目标的类型进行比较，
    /// 任一为NONE或两者相同时即可匹配
    /// </summary>
    /// <param name="targetType"></param>
    /// <param name="attackerCareType"></param>
    /// <returns></returns>
    public static bool IsMatchTarget(TargetType targetType, TargetType attackerCareType)
    {
        if (attackerCareType == TargetType.NONE || targetType == TargetType.NONE || attackerCareType == targetType)
        {
            return true;
        }
        return false;
    }
}
