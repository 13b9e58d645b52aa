/*
 * Eases the AI plane's current speed each tick toward a target speed chosen from where its target
 * sits relative to it, smoothing through Mathf.SmoothDamp with the entity's speedUpVelocity. The
 * target's UnitManager is cached with the target transform, so GetComponent runs only when the
 * target changes. A local case code picks the speed: 1 pushes toward maxSpeed, -1 toward minSpeed,
 * 2 toward normalSpeed scaled by the move state's SpeedScale, and 0 toward normalSpeed.
 */
using UnityEngine;

public class AdjustSpeedState : State
{
    /// <summary>
    /// Squared 200-unit radius (40000), compared with sqrMagnitude so no square root is taken.
    /// </summary>
    private static readonly float closeDistance=Mathf.Pow(200,2);
    public void AIEnter(AIEntity entity)
    {
    }

    public bool AIExcute(ref AIEntity entity)
    {
        autoAdjustSpeed(entity);
        // Only adjusts speed and always reports false.
        return false;
    }

    public void AIExit(AIEntity entity)
    {
    }

    private Transform preTarget;
    private UnitManager preUnitManager;
    /// <summary>
    /// 自动调节速度
    /// </summary>
    private void autoAdjustSpeed(AIEntity entity)
    {
        var trans = entity.AIObj.transform;
        // The cached UnitManager is refreshed only when the target transform changes, and only
        // when the new target is not null.
        if (preTarget != entity.targetTransform) 
        {
            preTarget = entity.targetTransform;
            if (preTarget!=null) 
            {
                preUnitManager = preTarget.GetComponent<UnitManager>();
            }
        }

        UnitProperty property = entity.aiPlaneAction.unitProperty;
        if (preTarget == null) 
        {
            // Without a target, the speed drifts back to normalSpeed with a 2-second smoothing
            // time, slower than the 0.5 s used in every case below.
            property.nowSpeed = Mathf.SmoothDamp(property.nowSpeed, property.normalSpeed, ref entity.speedUpVelocity, 2f);
            return;
        }
        else
        {
            int type = 0;
            float speedsc = 1;
            Vector3 d = trans.position - preTarget.position;
            float dis = d.sqrMagnitude;
            // Example: a target 150 units away gives 22500, which is under 40000, so the front and
            // back checks run.
            if (dis < closeDistance)//防止过冲
            {
                //进入我的后方
                if (trans.InverseTransformPoint(preTarget.position).z < 0) 
                {
                    // A negative local z means the target is behind this plane, so it speeds up to
                    // pull ahead.
                    type = 1;
                }
                else if (Vector3.Angle(trans.forward,preTarget.forward)<60)
                {
                    // The target is ahead and heading within 60 degrees of the same way, so the
                    // plane slows down to avoid running past it.
                    type = -1;
                }
            }
            // A close target behind already gives 1, so this rule only changes the outcome when
            // the target is 200 units or more away. It applies only to enemy planes chasing a
            // plane target that is speeding up.
            if ((type == 0) && entity.aiPlaneAction.playerType==PlayerType.Enemy) 
            {
                if (preUnitManager!=null)
                {
                    if (preUnitManager.unitAction is PlaneActionBase)
                    {
                        if (preUnitManager.unitAction.IsSpeedUp())
                        {
                            if (trans.InverseTransformPoint(preTarget.position).z < 0&&
                                Vector3.Angle(trans.forward,preTarget.forward)<30&&
                                entity.aiPlaneAction.playerType==PlayerType.Enemy)//避免超车后他俩并排的状富
                            {
                                type = 1;
                            }
                        }
                    }
                }
            }

            // Falls back to the state machine's current state: an AIMoveStateBeta that is speeding
            // up supplies a multiplier, so normalSpeed 100 and SpeedScale 1.5 give 150.
            if (type == 0 && entity.sm!=null)
            {
                var curstate = entity.sm.getCurrentState();
                var moveState = curstate as AIMoveStateBeta;
                if (moveState!=null)
                {
                    if (moveState.IsSpeedUp)
                    {
                        type = 2;
                        speedsc = moveState.SpeedScale;
                    }
                }
            }
            if (type == 1)//到前面拉开距离
            {
                property.nowSpeed = Mathf.SmoothDamp(property.nowSpeed, property.maxSpeed, ref entity.speedUpVelocity, 0.5f);
            }
            else if (type == -1)//到后面靠前一点
            {
                property.nowSpeed = Mathf.SmoothDamp(property.nowSpeed, property.minSpeed, ref entity.speedUpVelocity, 0.5f);
            }
            else if(type==2)
            {
                float dstSpeed = property.normalSpeed*speedsc;
                property.nowSpeed = Mathf.SmoothDamp(property.nowSpeed, dstSpeed, ref entity.speedUpVelocity, 0.5f);
            }
            else
            {
                property.nowSpeed = Mathf.SmoothDamp(property.nowSpeed, property.normalSpeed, ref entity.speedUpVelocity, 0.5f);
            }
            return;
        }
    }
}
