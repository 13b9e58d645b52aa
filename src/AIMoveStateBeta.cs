/*
 * Implements the shared behaviour of the AI move states. InitMoveState binds an instance to one
 * move type and loads that type's parameters. AIEnter then derives the speed-up flag, the speed
 * scale and the rotation speed from those parameters and the entity. Subclasses get a goal
 * rotation from GetRotationByMoveStateType and steer toward it. SwitchState picks the next type
 * from distance, the target-relative area from DetectTargetArea and height, and hands it to the
 * entity's state machine.
 */
using System.Collections.Generic;
using UnityEngine;
using MyDebug;

public abstract class AIMoveStateBeta : State {
    protected AIMoveStateType msType;
    public AIMoveStateType MSType { get { return msType; } }

    /// <summary>
    /// Set only by JudgeSpeedUp and cleared in AIExit; when true, speedScale holds the parameter's
    /// speedScale, otherwise 1.
    /// </summary>
    protected bool isSpeedUp;
    public float SpeedScale { get { return speedScale; } }
    /// <summary>
    /// Null when the manager has no entry for the type; the methods here then fall back to defaults
    /// such as speed scale 1, otherRotateSpeed or the identity rotation.
    /// </summary>
    private AIMoveStateParam param;
    public AIMoveStateParam Param { get { return param; } }

    protected float rotateSpeed;
    protected float speedScale = 1;

    public bool IsSpeedUp { get { return isSpeedUp; } }

    protected AIMoveStateBeta () { }

    /// <summary>
    /// The two calls are independent: one sets the speed fields, the other only rotateSpeed.
    /// </summary>
    public virtual void AIEnter (AIEntity entity) {
        JudgeSpeedUp (entity);
        ResetRotateSpeed (entity);
    }

    /// <summary>
    /// The search rotation speed scaled by agilityScale is used only when parameters exist and the
    /// entity has dynamic agility; e.g. searchRotateSpeed 90 with agilityScale 0.5 gives 45. In
    /// every other case otherRotateSpeed is used as is.
    /// </summary>
    protected void ResetRotateSpeed (AIEntity entity) {
        if (param == null) {
            rotateSpeed = entity.otherRotateSpeed;
        } else {
            if (entity.dynamicAgility) {
                rotateSpeed = entity.searchRotateSpeed * param.agilityScale;
            } else {
                rotateSpeed = entity.otherRotateSpeed;
            }
        }
    }

    public virtual bool AIExcute (ref AIEntity aiObj) {
        return true;
    }

    /// <summary>
    /// The state machine caches and reuses move states, so this reset keeps a speed-up from one
    /// entry from carrying into the next.
    /// </summary>
    public virtual void AIExit (AIEntity aiObj) {
        isSpeedUp = false;
        speedScale = 1;
    }

    /// <summary>
    /// Must run before AIEnter, since the methods below read param; until JudgeSpeedUp runs,
    /// speedScale is the parameter's value rather than 1.
    /// </summary>
    public void InitMoveState (AIMoveStateType moveStateType) {
        msType = moveStateType;
        param = DataMgrSingleton<AIMoveStateParamMgr>.Inst.GetParam (moveStateType);
        speedScale = param == null ? 1 : param.speedScale;
    }

    /// <summary>
    /// With no parameters it returns early and leaves isSpeedUp and speedScale as they were. Cross
    /// types always speed up; otherwise only a trend of 1 can, gated by disFlag and the entity's
    /// intelligence.
    /// </summary>
    protected void JudgeSpeedUp (AIEntity entity) {
        if (param == null) return;
        isSpeedUp = false;

        if (MSType == AIMoveStateType.etc_leftCross || MSType == AIMoveStateType.etc_rightCross) {
            isSpeedUp = true;
        } else if (param.trend == 1) {
            int intelligent = entity.intelligent;
            // disFlag 1 speeds up only for intelligence 2 to 4; e.g. 3 speeds up, 1 or 5 does not.
            if (param.disFlag == 1) {
                if (intelligent > 1 && intelligent < 5) {
                    isSpeedUp = true;
                }
            } else if (param.disFlag == 2) {
                if (intelligent <= 1) {
                    isSpeedUp = true;
                } else if (intelligent < 5) {
                    isSpeedUp = true;
                }
            }
        }
        speedScale = isSpeedUp ? param.speedScale : 1;
    }

    /// <summary>
    /// Cross moves are excluded when the entity is not facing the target; ChangeMoveToState may
    /// still swap the chosen type for its mirror.
    /// </summary>
    public static void SwitchState (AIEntity entity) {
        float disSqr = AIUtilities.GetSqrDisToTarget (entity);
        int area = DetectTargetArea (entity);

        List<AIMoveStateType> ignoreTypes = new List<AIMoveStateType> ();
        if (!AIUtilities.IsFaceTarget (entity)) {
            ignoreTypes.Add (AIMoveStateType.etc_leftCross);
            ignoreTypes.Add (AIMoveStateType.etc_rightCross);
        }

        float height = AIUtilities.GetHeight (entity);
        AIMoveStateParam param = DataMgrSingleton<AIMoveStateParamMgr>.Inst.GetParamWithout (ignoreTypes, entity.intelligent, disSqr, area, height);
        entity.sm.ChangeMoveToState (param.msType);
    }

    //this check relies on target current face orientation, so no need to check player manipulation
    private bool isBackOfTarget (ref AIEntity srcEntity) {
        return AIUtilities.isBackOfTarget (ref srcEntity);
    }

    protected Quaternion GetRotationByMoveStateType (ref AIEntity entity) {
        return GetRotationByMoveStateType (msType, ref entity);
    }

    /// <summary>
    /// Returns identity when there are no parameters or no target.
    /// </summary>
    protected Quaternion GetRotationByMoveStateType (AIMoveStateType moveStateType, ref AIEntity entity) {
        if (param == null) {
            return Quaternion.identity;
        }

        Transform meTrans = entity.AIObj.transform;
        Transform targetTrans = entity.targetTransform;
        if (targetTrans == null) {
            return Quaternion.identity;
        }

        Quaternion quaTarget = Quaternion.identity;
        Vector3 targetRelativeEuler = Vector3.zero;

        // rotFlag 1 takes the base yaw from the direction pointing from the target to this entity;
        // any other value uses the target's own orientation.
        if (param.rotFlag == 1) {
            Vector3 dirQueyToTarget = meTrans.position - targetTrans.position;
            quaTarget = Quaternion.LookRotation (dirQueyToTarget);
            targetRelativeEuler = quaTarget.eulerAngles;
        } else {
            targetRelativeEuler = targetTrans.eulerAngles;
        }

        // The result applies the base yaw, then the parameter's yaw offset, then its pitch about
        // the local x axis. With relFlag 1, rotAtBak replaces rotAtFwd while the entity is behind
        // the target. Example: base yaw 30 with rotAtFwd (10, 90) gives yaw 120, pitched 10
        // degrees.
        if (param.relFlag == 1) {
            if (isBackOfTarget (ref entity)) {
                quaTarget = Quaternion.Euler (0, targetRelativeEuler.y, 0) * Quaternion.Euler (0, param.rotAtBak.y, 0) * Quaternion.Euler (param.rotAtBak.x, 0, 0);
            } else {
                quaTarget = Quaternion.Euler (0, targetRelativeEuler.y, 0) * Quaternion.Euler (0, param.rotAtFwd.y, 0) * Quaternion.Euler (param.rotAtFwd.x, 0, 0);
            }
        } else {
            quaTarget = Quaternion.Euler (0, targetRelativeEuler.y, 0) * Quaternion.Euler (0, param.rotAtFwd.y, 0) * Quaternion.Euler (param.rotAtFwd.x, 0, 0);
        }
        return quaTarget;
    }

    //return area
    //  2 1 8
    //  7   3
    //  6 5 4
    public static int DetectTargetArea (AIEntity entity) {
        return DetectTargetArea (entity.AIObj.transform, entity.targetTransform);
    }

    public static int DetectTargetArea (Transform meTrans, Transform targetTrans) {
        int area = 0;
        // 0 means no area; valid areas run from 1 to 8.
        if (meTrans == null || targetTrans == null) {
            return area;
        }

        Vector3 queryVec = meTrans.position - targetTrans.position;
        Vector3 tForward = targetTrans.forward;
        Vector3 tRight = targetTrans.right;

        // Flattening to the horizontal plane makes the area depend on yaw only, so height
        // differences are ignored.
        queryVec.y = tForward.y = tRight.y = 0;
        bool isRightSide = Vector3.Dot (tRight, queryVec) > 0;
        float angle = Vector3.Angle (tForward, queryVec);

        // Sectors are 45 degrees wide, measured from the target's forward. They are numbered 1 to
        // 4 on the target's right side and 8 down to 5 on the other. Example: a point directly to
        // the target's right gives angle 90 and area 3. A point straight ahead gives a zero dot
        // product, so it counts as the non-right side and lands in area 8.
        if (isRightSide) {
            if (angle < 45) {
                area = 1;
            } else if (angle < 90) {
                area = 2;
            } else if (angle < 135) {
                area = 3;
            } else {
                area = 4;
            }
        } else {
            if (angle < 45) {
                area = 8;
            } else if (angle < 90) {
                area = 7;
            } else if (angle < 135) {
                area = 6;
            } else {
                area = 5;
            }
        }
        return area;
    }
}
