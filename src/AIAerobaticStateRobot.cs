/*
 * Rule-based evasive aerobatics with two triggers. Five cannon hits within one second start a
 * turn-back, unless the planes are nearly head-on. A missile that locks on, is close enough and
 * lies ahead of the plane starts a break to the left or right, away from the shooter. While a
 * manoeuvre runs, the plane also steers to a predicted cannon aim point when the target is inside
 * cannon range and cone. AIExcute returns true only while a manoeuvre is running.
 */
using UnityEngine;

//飞机在追踪状态的特技化行为
public class AIAerobaticStateRobot : AIAerobaticState
{
    public AIAerobaticStateRobot() { }

    //目标距离小于该值，判定为要进行背对瞄准
    private static readonly float judgeRotateTargetDistance = Mathf.Pow(1500.0f, 2.0f);

    public override void AIEnter(AIEntity entity)
    {
    }

    public override bool AIExcute(ref AIEntity entity)
    {
        if (entity.isInAerobatic)
        {
            // Cannon steering is applied first, then the manoeuvre continues in the same frame.
            if (AIUtilities.isInCannonCondition(ref entity))
            {
                CannonFireRotate(ref entity);
            }
            DoAerobaticMove(ref entity);
            return true;
        }

        //两类进入特技条件，炮火攻击以及导弹瞄准逃脱
        //先判断炮火攻击
        if (JudgeCannonFire(ref entity))
        {
            // Both checks return false whatever they decide; a manoeuvre they start is picked up
            // through isInAerobatic on the next frame.
            return false;
        }

        //在判断导弹瞄准逃脱
        if (JudgeMissileFire(ref entity))
        {
            return false;
        }

        return false;
    }

    public override void AIExit(AIEntity entity) { }

    //AI本身被动进入
    private bool JudgeCannonFire(ref AIEntity entity)
    {
        //超过2秒时间需要将炮弹访问记录清零,重新累积
        if (entity.isCannonFireFirst == false
            && (entity.cannonFireFirstTime + 2.0f) < Time.time)
        {
            // A hit window lasts two seconds from its first hit; after that the counter and
            // first-hit flag are cleared before this frame's hit is counted.
            AIUtilities.beCannonFireReset(ref entity);
        }

        if (entity.aiPlaneAction.isBeCannonFired == true)
        {
            // isCannonFireFirst being true means no window is open, so this hit opens one at the
            // current time.
            if (entity.isCannonFireFirst == true)
            {
                entity.isCannonFireFirst = false;
                entity.cannonFireFirstTime = Time.time;
            }
            entity.cannonFireCount++;

            //1秒之内被机炮打到5次，破机动
            if (entity.cannonFireCount >= 5
                && (Time.time - entity.cannonFireFirstTime) < 1.0f)
            {
                // Example: with the first hit at 3.0 s, a fifth hit at 3.8 s starts the manoeuvre;
                // a fifth hit at 4.2 s does not, and the window resets after 5.0 s.
                Transform aiTransform = entity.AIObj.transform;
                Transform destTransform = entity.targetTransform;

                if (destTransform == null)
                {
                    return false;
                }

                // A dot below -0.7 means the two headings differ by more than about 134 degrees.
                float dot = Vector3.Dot(aiTransform.forward, destTransform.forward);
                //-0.7f = 120度， 处于迎面对打，不进入特技状态
                if (dot < -0.7f)
                {
                    // The head-on case clears the hit count, so five more hits are needed.
                    AIUtilities.beCannonFireReset(ref entity);
                    return false;
                }

                //做一次掉头动作
                AIAerobaticState.StartAerobaticMove(entity, AIAerobaticType.back);
                return true;
            }
        }

        return false;
    }


    //AI被导弹瞄准时进入
    //需要导弹拉动bool值（敌机发导弹），判断敌人距离是否很近
    private bool JudgeMissileFire(ref AIEntity entity)
    {
        // Uses Unity's object-to-bool test on the missile transform: false when none is set or it
        // has been destroyed.
        if (!entity.beFiringMissileTF)
        {
            return false;
        }

        // The lock is latched once, while isBeLocked is false, and needs a non-zero
        // beFiringDistanceSqrm; the 0.1 s interval becomes the reaction delay.
        if (AIUtilities.BeLocked(ref entity) && entity.beFiringDistanceSqrm != 0
            && entity.isBeLocked == false)
        {
            entity.isBeLocked = true;
            entity.aerobaticAwareTime = Time.time;
            entity.aerobaticAwareIntervalTime = 0.1f;
            entity.isFiringRotateTarget = IsRotateTarget(entity);
        }

        if (entity.isBeLocked)
        {
            Transform aiTransform = entity.AIObj.transform;
            // After the delay, and only while the missile is inside beFiringAwareDistance
            // (squared), the break starts if the missile's local z is positive, meaning it lies
            // ahead of the plane. The method returns true while locked even when no break has
            // started yet.
            if ((entity.aerobaticAwareTime + entity.aerobaticAwareIntervalTime) < Time.time
                && entity.beFiringDistanceSqrm < entity.beFiringAwareDistance)
            {
                if (aiTransform.InverseTransformPoint(entity.beFiringMissileTF.position).z > 0)
                {
                    StartAerobatic(ref entity);
                }
            }
            return true;
        }

        return false;
    }

    //判断背对敌机
    private bool IsRotateTarget(AIEntity entity)
    {
        bool result = true;
        Transform aiTransform = entity.AIObj.transform;
        Transform firingTF = entity.beFiringMissileTF;
        if (firingTF == null)
        {
            return true;
        }

        // Geometry only matters within 1500 units. dirToMissiliePos points from the shooter to the
        // AI. A dot of 0 to 0.4 with the AI's forward, about 66 to 90 degrees, gives false; every
        // other case gives true.
        if (entity.beFiringDistanceSqrm < judgeRotateTargetDistance)
        {
            Vector3 dirToMissiliePos = aiTransform.position - firingTF.position;
            Vector3 aiTransformForward = aiTransform.forward;
            float nDot = Vector3.Dot(dirToMissiliePos.normalized, aiTransformForward.normalized);
            if (nDot > 0 && nDot < 0.4f)
            {
                result = false;
            }
        }
        return result;
    }

    private void StartAerobatic(ref AIEntity entity)
    {
        Transform aiTransform = entity.AIObj.transform;
        Transform destTransform = entity.targetTransform;
        Transform firingTF = entity.beFiringMissileTF;

        if (destTransform == null || firingTF == null)
        {
            return;
        }

        // A positive dot with the right axis puts the shooter on the right, so the plane breaks
        // left; zero or negative breaks right.
        Vector3 vecObjToSelf = firingTF.position - aiTransform.position;
        Vector3 selfRight = aiTransform.right;

        float nDotRight = Vector3.Dot(vecObjToSelf, selfRight);
        if (nDotRight > 0)
        {
            StartAerobaticMove(entity, AIAerobaticType.left);
        }
        else
        {
            StartAerobaticMove(entity, AIAerobaticType.right);
        }
    }

    //做出特技动作
    private void DoAerobaticMove(ref AIEntity entity)
    {
        AIAerobaticTool.DoAerobatic(ref entity, entity.currentSpecialBehaviour.command);
    }

    private void CannonFireRotate(ref AIEntity entity)
    {
        // Uses searchRotateSpeed and leads the target along its forward direction over the cannon
        // flight time.
        AIUtilities.setRotateDirection_predict(ref entity, entity.searchRotateSpeed);
    }
}
