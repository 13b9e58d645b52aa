/*
 * Crossing move in two stages. First it flies toward a point 300 units to one side of the target,
 * recomputed each tick, until the target-relative area shows it has reached that side. Then it
 * holds a heading 45 degrees off the target's forward. Stage 1 switches state after 12 seconds or
 * on drifting into areas in front of the target; stage 2 switches after 4 seconds. The right-hand
 * variant only flips the side flag.
 */
using UnityEngine;

//this state won't apply trend since it's etc
public class AIMs_etc_leftCross : AIMoveStateGen {
    private const float STATGE1_SUSTAIN = 12;
    private const float STATGE2_SUSTAIN = 4;
    protected bool leftSide;

    private int stage;
    private float stageSustain;

    public AIMs_etc_leftCross () { }

    /// <summary>
    /// Stage and timer restart on every entry because the state machine reuses this instance.
    /// </summary>
    public override void AIEnter (AIEntity entity) {
        base.AIEnter (entity);
        leftSide = true;
        stage = 1;
        stageSustain = 0;
    }

    public override bool AIExcute (ref AIEntity entity) {
        if (AIUtilities.canSearchTime (ref entity)) {
            entity.sm.EnterSearchTargetState ();
            return false;
        }

        if (stage == 1) {
            entity.lastRunAwayQuaternion = GetMoveDirStage1 (entity);
            AIUtilities.setRotateDirection_new2 (ref entity, entity.lastRunAwayQuaternion, rotateSpeed);

            int area = DetectTargetArea (entity);
            // Reaching the side area resets the timer, so stage 2 gets its own full 4 seconds.
            if (IsAreaToStage2 (area)) {
                stage = 2;
                stageSustain = 0;
            } else {
                stageSustain += Time.deltaTime;
                if (stageSustain > STATGE1_SUSTAIN || IsAreaToBreak (area)) {
                    SwitchState (entity);
                }
            }
        } else if (stage == 2) {
            stageSustain += Time.deltaTime;
            entity.lastRunAwayQuaternion = GetMoveDirStage2 (entity);
            AIUtilities.setRotateDirection_new2 (ref entity, entity.lastRunAwayQuaternion, rotateSpeed);
            if (stageSustain > STATGE2_SUSTAIN) {
                SwitchState (entity);
            }
        }
        return true;
    }

    private bool IsAreaToStage2 (int area) {
        return leftSide ? area == 7 : area == 2;
    }

    private bool IsAreaToBreak (int area) {
        if (leftSide) {
            if (area == 1 || area == 2 || area == 8) {
                return true;
            }
        } else {
            if (area == 1 || area == 7 || area == 8) {
                return true;
            }
        }
        return false;
    }

    protected Quaternion GetMoveDirStage1 (AIEntity entity) {
        Transform meTrans = entity.AIObj.transform;
        Transform targetTrans = entity.targetTransform;
        if (targetTrans == null) {
            return Quaternion.identity;
        }

        int rightSide = leftSide ? -1 : 1;
        // The goal point is fixed relative to the target, so the heading changes as either one
        // moves.
        Vector3 posFly = (targetTrans.position + ((float) (rightSide) * targetTrans.right).normalized * 300);
        Vector3 flyDir = posFly - meTrans.position;

        return Quaternion.LookRotation (flyDir);
    }

    protected Quaternion GetMoveDirStage2 (AIEntity entity) {
        Transform targetTrans = entity.targetTransform;
        if (targetTrans == null) {
            return Quaternion.identity;
        }

        int leftRight = leftSide ? -1 : 1;
        // -leftRight is +1 on the left side and -1 on the right, so the two variants turn the
        // target's forward in opposite directions.
        Vector3 dir = MathUtil.RotateVector3 (targetTrans.forward, Vector3.up, -leftRight * 45);
        return Quaternion.LookRotation (dir);
    }
}

public class AIMs_etc_rightCross : AIMs_etc_leftCross {
    public AIMs_etc_rightCross () { }

    /// <summary>
    /// Must run after the base call, which sets leftSide to true.
    /// </summary>
    public override void AIEnter (AIEntity entity) {
        base.AIEnter (entity);
        leftSide = false;
    }
}
