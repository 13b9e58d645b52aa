/*
 * Close-range circling in two timed steps. On entry it builds six waypoints around a centre placed
 * toward the target at the planes' mean altitude. For eight seconds it flies from waypoint to
 * waypoint. For the next eight seconds it holds a heading taken from GetRotationByMoveStateType at
 * Param.speedScale, then hands off to ChangeStateByDistance. Step-two timing lives in instance
 * fields, while the route, index and headings live on the entity. ResetDirection picks the
 * winding, which the right-hand subclass flips.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIMs_near_leftCircle : AIMs_near
{
    /// <summary>
    /// Seconds per step; step one counts from lastEnterStateTime, step two from stepTwoStartTime.
    /// </summary>
    private const float STEP_ONE_SUSTAIN = 8.0f;
    private const float STEP_TWO_SUSTAIN = 8.0f;

    private bool isStepTwoStart = false;
    private float stepTwoStartTime = 0.0f;
    private float stepTwoStartChangeTime = 0.0f;

    private float nearStepTwoChangeTime = 2.5f;

    /// <summary>
    /// Squared 150 units: a waypoint closer than this counts as reached.
    /// </summary>
    private readonly float pickNextWaypointDistance = Mathf.Pow(150.0f, 2.0f);

    /// <summary>
    /// Seconds between re-aims at the current waypoint during step one.
    /// </summary>
    private readonly float changeRotateTime = 0.3f;

    public AIMs_near_leftCircle() { }

    public override void AIEnter(AIEntity entity)
    {
        // Must run before getCirclePoints, which reads nearDirectionLeft to choose the winding.
        ResetDirection(entity);
        
        entity.lastEnterStateTime = Time.time;
        isStepTwoStart = false;

        getCirclePoints(ref entity);

        entity.currentNearIndex = 0;
        speedScale = 1.0f;
        ResetRotateSpeed(entity);
    }

    public override bool AIExcute(ref AIEntity entity)
    {
        // The search timeout takes precedence over both steps.
        if (AIUtilities.canSearchTime(ref entity))
        {
            entity.sm.EnterSearchTargetState();
            return false;
        }

        if (!IsStepOneOver(ref entity))
        {
            doStepOne(ref entity);
            return true;
        }

        // Runs only on the first frame after step one, fixing the heading that step two then holds
        // unchanged.
        if (!isStepTwoStart)
        {
            isStepTwoStart = true;
            stepTwoStartTime = Time.time;
            stepTwoStartChangeTime = Time.time;
            entity.lastRunAwayQuaternion = GetRotationByMoveStateType(ref entity);
        }

        if (!IsStepTwoOver(ref entity))
        {
            doStepTwo(ref entity);
            return true;
        }

        // Once both steps have elapsed, the state hands off on every frame and still returns true.
        AIUtilities.ChangeStateByDistance(entity);

        return true;
    }

    public override void AIExit(AIEntity entity)
    {
    }

    protected virtual void ResetDirection(AIEntity entity) { entity.nearDirectionLeft = true; }


    private bool IsStepOneOver(ref AIEntity entity)
    {
        if ((entity.lastEnterStateTime + STEP_ONE_SUSTAIN) < Time.time)
        {
            return true;
        }

        return false;
    }

    private bool IsStepTwoOver(ref AIEntity entity)
    {
        if ((stepTwoStartTime + STEP_TWO_SUSTAIN) < Time.time)
        {
            return true;
        }

        return false;
    }

    private void doStepOne(ref AIEntity entity)
    {

        Transform aiTransform = entity.AIObj.transform;
        Vector3 aiPos = aiTransform.position;
        Vector3 destPos = getDestPosition(ref entity);
        // On reaching the next waypoint, it advances and aims at the following one at once,
        // restarting the re-aim timer.
        if ((destPos - aiPos).sqrMagnitude < pickNextWaypointDistance)
        {
            updateIndex(ref entity);

            //更新lastRunAwayQuaternion
            destPos = getDestPosition(ref entity);
            entity.lastRunAwayQuaternion = Quaternion.LookRotation(destPos - aiPos, Vector3.up);
            entity.lastRotateTime = Time.time;
        }

        AIUtilities.setRotateDirection_new2(ref entity, entity.lastRunAwayQuaternion, rotateSpeed);

        // Re-aims every 0.3 s so the heading keeps tracking the waypoint as the plane moves.
        if (entity.lastRotateTime + changeRotateTime < Time.time)
        {
            entity.lastRunAwayQuaternion = Quaternion.LookRotation(destPos - aiPos, Vector3.up);
            entity.lastRotateTime = Time.time;
        }
    }

    private void doStepTwo(ref AIEntity entity)
    {
        if (stepTwoStartChangeTime + nearStepTwoChangeTime < Time.time)
        {
            stepTwoStartChangeTime = Time.time;
        }
        // Step two replaces the 1.0 speed scale set on entry with Param.speedScale.
        speedScale = Param.speedScale;
        AIUtilities.setRotateDirection_new2(ref entity, entity.lastRunAwayQuaternion, rotateSpeed);
    }

    private void getCirclePoints(ref AIEntity entity)
    {
        //自身
        Transform aiTransform1 = entity.AIObj.transform;

        //当前目标
        Transform destTransform = entity.targetTransform;
        //相对位置六个路点
        List<Vector3> wayPoints = entity.nearCirclePoints;
        // With no target, the waypoints already on the entity are left as they were.
        if (destTransform == null)
            return;

        //目标指向当前目标 (以目标为原点转化)
        Vector3 dir = aiTransform1.position - destTransform.position;
        // Flattened so the ring lies in a horizontal plane at the average altitude of the two
        // planes.
        dir.y = 0;

        float aiAlt = (aiTransform1.position.y + destTransform.position.y) / 2;
        //第一个点
        wayPoints[0] = new Vector3(aiTransform1.position.x, aiAlt, aiTransform1.position.z);

        int edgeLength = DataMgrSingleton<EtcParam>.Inst.aiRhombusEdge;
        // The centre sits edgeLength from the AI toward the target, so point 0, the AI's own spot,
        // is exactly edgeLength from it.
        Vector3 centerPos = aiTransform1.position - dir.normalized * edgeLength;
        centerPos.y = aiAlt;

        // Each further point rotates dir by another 60° about up: -60 when left, +60 otherwise.
        // With edge length e, the six points form a regular hexagon of side e around the centre.
        int angleRotate = entity.nearDirectionLeft ? -60 : 60;
        //剩余五个点
        for (int index = 1; index < 6; index++)
        {
            Vector3 dir1 = MathUtil.RotateVector3(dir, Vector3.up, angleRotate * index);
            wayPoints[index] = centerPos + dir1.normalized * edgeLength;
        }
    }

    private Vector3 getDestPosition(ref AIEntity entity)
    {
        Vector3 result = Vector3.zero;
        // Index 5 wraps to point 0, so the route loops 0, 1, …, 5, 0.
        if (entity.currentNearIndex == 5)
        {
            result = entity.nearCirclePoints[0];
        }
        else
        {
            result = entity.nearCirclePoints[entity.currentNearIndex + 1];
        }

        return result;
    }

    private void updateIndex(ref AIEntity entity)
    {
        if (entity.currentNearIndex == 5)
        {
            entity.currentNearIndex = 0;
        }
        else
        {
            entity.currentNearIndex++;
        }
    }

    /// <summary>
    /// Draws the ring as debug lines, closing 5 to 0. Each segment's colour scales from 0.2 to 1.2
    /// times green when left, or red otherwise.
    /// </summary>
    private void drawCircleLine(ref AIEntity entity)
    {
        //相对于目标六个点
        List<Vector3> wayPoints = entity.nearCirclePoints;
        for (int i = 0; i < 6; i++)
        {
            Color color = entity.nearDirectionLeft == true ? Color.green : Color.red;
            color = color * 0.2f * (i + 1);

            if (i == 5)
            {
                Debug.DrawLine(wayPoints[i], wayPoints[0], color);
                break;
            }

            Debug.DrawLine(wayPoints[i], wayPoints[i + 1], color);
        }
    }
}
