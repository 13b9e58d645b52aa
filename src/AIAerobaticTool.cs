/*
 * Drives an AI plane through scripted aerobatic maneuvers one frame at a time. DoAerobatic is
 * called with the entity's current command and hands it to one maneuver method. Each maneuver
 * reads and advances progress stored on the entity (specialRotated, specialRotateVelocity and the
 * timing fields) and, once it finishes, calls setSpecialMoveReset and stamps
 * lastAerobaticFinishTime. Because all progress lives on the entity, a maneuver resumes on the
 * next frame. The pitch maneuvers all share specialRotated.x, so switching command mid-maneuver
 * carries the accumulated angle over. AIAerobaticCmd pairs a maneuver type with an extra float
 * value.
 */
using System;
using UnityEngine;
public class AIAerobaticCmd
{
    public AIAerobaticType command;
    /// <summary>
    /// Defaults to 0 through the one-argument constructor; nothing in this file reads it.
    /// </summary>
    public float prop;

    public AIAerobaticCmd(AIAerobaticType command)
    {
        this.command = command;
        this.prop = 0;
    }

    public AIAerobaticCmd(AIAerobaticType command,float prop)
    {
        this.command = command;
        this.prop = prop;
    }

    public override string ToString()
    {
        return string.Format("[AIAerobaticType: command={0}, prop={1}]", command, prop);
    }
}

public class AIAerobaticTool
{
    public static void DoAerobatic(ref AIEntity entity, AIAerobaticType command)
    {
        // Any command other than left, right, back or rapidBack falls through to the upward loop
        // in DoTop.
        switch (command)
        {
            case AIAerobaticType.left:
                DoLeft(ref entity);
                break;
            case AIAerobaticType.right:
                DoRight(ref entity);
                break;
            case AIAerobaticType.back:
                DoBack(ref entity);
                break;
            case AIAerobaticType.rapidBack:
                DoRapidBack(ref entity);
                break;
            default:
                DoTop(ref entity);
                break;
        }
    }

    //向左滚筒
    public static void DoLeft(ref AIEntity entity)
    {
        float deltaValue = 0f;
        Transform AITransform = entity.AIObj.transform;
        // Rolls the model 720 degrees about its local z. SmoothDamp aims at 810 rather than 720,
        // so the curve crosses 720 while still moving and finishes in finite time instead of
        // easing in forever; its velocity is kept in specialRotateVelocity.z between frames.
        if (entity.specialRotated.z <= 720)
        {
            float result = Mathf.SmoothDamp(entity.specialRotated.z, 720 + 90, ref entity.specialRotateVelocity.z, 1f);
            if (result >= 720)
            {
                // Clamps the last step so the total roll is exactly 720: stored 715 with result
                // 722 gives a delta of 5, and the stored 722 then fails the <=720 test next frame,
                // which ends the maneuver.
                deltaValue = 720 - entity.specialRotated.z;
            }
            else
            {
                deltaValue = result - entity.specialRotated.z;
            }
            entity.specialRotated.z = result;
            // The roll is applied to fighterTF, the model child, so the AI object's own heading is
            // untouched while it slides sideways.
            entity.fighterTF.Rotate(0, 0, deltaValue);

            // Over the first 360 degrees the sideways speed eases toward 200, then back toward 0,
            // with specialRotateVelocity.y as its SmoothDamp velocity.
            if (entity.specialRotated.z <= 360)
            {
                entity.horizSpeed = Mathf.SmoothDamp(entity.horizSpeed, 200, ref entity.specialRotateVelocity.y, 0.5f);
            }
            else
            {
                entity.horizSpeed = Mathf.SmoothDamp(entity.horizSpeed, 0, ref entity.specialRotateVelocity.y, 0.5f);
            }
            // Negative local x moves the plane left, and Time.deltaTime makes horizSpeed units per
            // second.
            AITransform.Translate(-entity.horizSpeed * Time.deltaTime, 0, 0);
        }
        else
        {
            // Zeroed because the next roll eases up from whatever value horizSpeed holds.
            entity.horizSpeed = 0;
            setSpecialMoveReset(ref entity);
            entity.lastAerobaticFinishTime = Time.time;
        }
    }

    //向右滚筒
    public static void DoRight(ref AIEntity entity)
    {
        float deltaValue = 0f;
        Transform AITransform = entity.AIObj.transform;
        if (entity.specialRotated.z <= 720)
        {
            float result = Mathf.SmoothDamp(entity.specialRotated.z, 720 + 90, ref entity.specialRotateVelocity.z, 1f);
            if (result >= 720)
            {
                deltaValue = 720 - entity.specialRotated.z;
            }
            else
            {
                deltaValue = result - entity.specialRotated.z;
            }
            entity.specialRotated.z = result;
            // Mirrors DoLeft with the same progress and speed curve, but the roll is negative and
            // the slide goes along positive x.
            entity.fighterTF.Rotate(0, 0, -deltaValue);

            if (entity.specialRotated.z <= 360)
            {
                entity.horizSpeed = Mathf.SmoothDamp(entity.horizSpeed, 200, ref entity.specialRotateVelocity.y, 0.5f);
            }
            else
            {
                entity.horizSpeed = Mathf.SmoothDamp(entity.horizSpeed, 0, ref entity.specialRotateVelocity.y, 0.5f);
            }
            AITransform.Translate(entity.horizSpeed * Time.deltaTime, 0, 0);
        }
        else
        {
            entity.horizSpeed = 0;
            entity.lastAerobaticFinishTime = Time.time;
            setSpecialMoveReset(ref entity);
        }
    }

    //向上翻筋斗
    public static void DoTop(ref AIEntity entity)
    {
        Transform AITransform = entity.AIObj.transform;
        // Pitches the plane itself up by 70 degrees, easing toward 90 with a 0.5 s smooth time so
        // the limit is reached in finite time; the last step is clamped as in DoLeft.
        if (entity.specialRotated.x <= 70)
        {
            float result = Mathf.SmoothDamp(entity.specialRotated.x, 90, ref entity.specialRotateVelocity.x, 0.5f);
            float deltaValue = 0f;
            if (result >= 70)
            {
                deltaValue = 70 - entity.specialRotated.x;
            }
            else
            {
                deltaValue = result - entity.specialRotated.x;
            }
            entity.specialRotated.x = result;
            // A negative x rotation raises the nose of the AI transform, so the forward movement
            // in AIControl turns upward too.
            AITransform.Rotate(-deltaValue, 0, 0);

            // Past 70 degrees a one-second hold starts: later frames skip rotation until
            // isVerticalSpeedStaticTime turns false, then reset. The reset clears the counters but
            // leaves the transform pitched.
            if (entity.specialRotated.x > 70)
            {
                entity.verticalSpeedStartTime = Time.time;
            }
        }
        else if (!isVerticalSpeedStaticTime(ref entity))
        {
            setSpecialMoveReset(ref entity);
            entity.lastAerobaticFinishTime = Time.time;
        }
    }

    //向下翻筋斗
    public static void DoBack(ref AIEntity entity)
    {
        float deltaValue = 0f;
        Transform AITransform = entity.AIObj.transform;
        // Half loop: pitches up 180 degrees, easing toward 270 with a 1 s smooth time and clamped
        // as in DoLeft, so the plane ends up heading the opposite way, inverted.
        if (entity.specialRotated.x <= 180)
        {
            float result = Mathf.SmoothDamp(entity.specialRotated.x, 270, ref entity.specialRotateVelocity.x, 1f);
            if (result >= 180)
            {
                deltaValue = 180 - entity.specialRotated.x;
            }
            else
            {
                deltaValue = result - entity.specialRotated.x;
            }
            entity.specialRotated.x = result;
            AITransform.Rotate(-deltaValue, 0, 0);

            // Crossing 180 arms the recovery and starts the one-second hold checked by
            // isVerticalRotateStaticTime.
            if (entity.specialRotated.x > 180)
            {
                entity.isAutoAdjustOver = false;
                entity.verticalRotateStartTime = Time.time;
            }
        }
        else if (!isVerticalRotateStaticTime(ref entity))
        {
            // Recovery runs every frame after the hold: it rolls the model back to zero and turns
            // the plane toward balanceRotateQua at 120 degrees per second until both are within
            // 0.5 degrees.
            if (!entity.isAutoAdjustOver)
            {
                autoAdjustModel(ref entity, 0.3f);
                autoAdjustPlayer2(ref entity, 120);
                Transform modelTrans = entity.fighterTF;
                float angle = Quaternion.Angle(AITransform.rotation, entity.balanceRotateQua);
                if (Mathf.Abs(Mathf.DeltaAngle(modelTrans.localEulerAngles.z, 0)) < 0.5 && angle < 0.5)
                {
                    entity.isAutoAdjustOver = true;
                }
            }
            else
            {
                // The reset happens on the frame after recovery is marked done; autoAdjustVelocity
                // is cleared here because setSpecialMoveReset does not touch it.
                setSpecialMoveReset(ref entity);
                entity.lastAerobaticFinishTime = Time.time;
                entity.autoAdjustVelocity = Vector3.zero;
            }
        }
    }

    //极速后转
    public static void DoRapidBack(ref AIEntity entity)
    {
        float deltaValue = 0f;
        Transform AITransform = entity.AIObj.transform;
        Transform targetTransform = entity.targetTransform;
        // With no target the whole frame is skipped and progress stays where it was.
        if (targetTransform == null)
        {
            return;
        }
        // The pitch limit is 235 degrees, eased toward 325 with a 2.5 s smooth time, so this turn
        // is slower than DoBack.
        float flag = 180f + 55;
        if (entity.specialRotated.x <= flag)
        {
            float result = Mathf.SmoothDamp(entity.specialRotated.x, flag + 90, ref entity.specialRotateVelocity.x, 2.5f);
            if (result >= flag)
            {
                deltaValue = flag - entity.specialRotated.x;
            }
            else
            {
                deltaValue = result - entity.specialRotated.x;
            }
            entity.specialRotated.x = result;
            AITransform.Rotate(-deltaValue, 0, 0);

            // If the nose comes within 10 degrees of the target, the turn stops early: progress is
            // set just past the limit (235.1) so the next frames go straight to recovery. Unlike
            // DoBack, there is no one-second hold before recovery.
            if (Vector3.Angle(AITransform.forward, targetTransform.position-AITransform.position) < 10)
            {
                entity.isAutoAdjustOver = false;
                entity.verticalRotateStartTime = Time.time;
                entity.specialRotated.x = flag + 0.1f;
                return;
            }
            else if (entity.specialRotated.x > flag)
            {
                entity.isAutoAdjustOver = false;
                entity.verticalRotateStartTime = Time.time;
            }
        }
        else if (!entity.isAutoAdjustOver)
        {
            // Same recovery as in DoBack, run until both the model roll and the body rotation are
            // within 0.5 degrees.
            autoAdjustModel(ref entity, 0.3f);
            autoAdjustPlayer2(ref entity, 120);
            Transform modelTrans = entity.fighterTF;
            float angle = Quaternion.Angle(AITransform.rotation, entity.balanceRotateQua);
            if (Mathf.Abs(Mathf.DeltaAngle(modelTrans.localEulerAngles.z, 0)) < 0.5 && angle < 0.5)
            {
                entity.isAutoAdjustOver = true;
            }
        }
        else
        {
            setSpecialMoveReset(ref entity);
            entity.lastAerobaticFinishTime = Time.time;
            entity.autoAdjustVelocity = Vector3.zero;
        }
    }

	public static void setSpecialMoveReset(ref AIEntity entity)
	{
        // Ends any maneuver: zeroes progress and velocities so the next one starts from zero,
        // clears the aerobatic flag, the threat flags and the missile distance, then resets
        // cannon-fire tracking through AIUtilities. It leaves the transform and model rotations as
        // the maneuver left them.
        entity.specialRotated = Vector3.zero;
        entity.specialRotateVelocity = Vector3.zero;
        entity.isInAerobatic = false;
        entity.isBeLocked = false;
        entity.isBeFiring = false;
        entity.beFiringDistanceSqrm = 0;
        AIUtilities.beCannonFireReset(ref entity);
    }
    public static bool CanSearchSpecialBack(ref AIEntity srcEntity)
    {
        // Rolls at most once every 2 seconds, and the timestamp is updated whether or not the roll
        // succeeds. The chance is intelligent × 0.1, so intelligent 3 gives 30 percent and 10 or
        // more makes success nearly certain.
        if (Time.time - srcEntity.lastSearchSpecialBackTime > 2f)
        {
            srcEntity.lastSearchSpecialBackTime = Time.time;
            float probability = srcEntity.intelligent * 0.1f;
            if (UnityEngine.Random.value < probability)
            {
                return true;
            }
        }
        return false;
    }

    //让modeltrans的旋转调整回0度
    private static void autoAdjustModel(ref AIEntity entity, float needTime)
    {
        Transform modelTrans = entity.fighterTF;
        Vector3 angles = modelTrans.localEulerAngles;
        // SmoothDampAngle takes the shortest way, so a roll of 350 returns through 360 rather than
        // back through 180; needTime is its smooth time in seconds.
        angles.z = Mathf.SmoothDampAngle(angles.z, 0, ref entity.autoAdjustVelocity.z, needTime);
        modelTrans.localRotation = Quaternion.Euler(angles);
    }

    //让物体的旋转慢慢变成平衡后的elurAngle
    private static void autoAdjustPlayer2(ref AIEntity entity, float needTime)
    {
        Transform AITransform = entity.AIObj.transform;
        Quaternion balanceQua = entity.balanceRotateQua;
        // Here needTime is a rate: RotateTowards moves at most needTime × deltaTime degrees per
        // frame, so 120 at 60 fps is 2 degrees.
        AITransform.rotation = Quaternion.RotateTowards(AITransform.rotation, balanceQua, Time.deltaTime * needTime);
    }

    private static bool isVerticalRotateStaticTime(ref AIEntity entity)
    {
        // True during the first second after verticalRotateStartTime, which holds DoBack before
        // its recovery.
        if (entity.verticalRotateStartTime + 1.0f > Time.time)
        {
            return true;
        }
        return false;
    }

    private static bool isVerticalSpeedStaticTime(ref AIEntity entity)
    {
        // The same one-second window, used by DoTop before it resets.
        if (entity.verticalSpeedStartTime + 1.0f > Time.time)
        {
            return true;
        }
        return false;
    }
}
