/*
 * Mid-range move state: like the generic state it steers toward a rotation fixed on entry and
 * moves on once a random duration expires. It picks the next state itself while excluding a list
 * of mid types. That list is static, so every instance in every entity shares it. It holds the
 * nine types of one side, chosen by whether the current type is a left-side one.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIMs_mid : AIMoveStateGen {
    public AIMs_mid () { }

    /// <summary>
    /// Shared by every AIMs_mid instance; it keeps its contents until ResetIgnoreStateList refills
    /// it.
    /// </summary>
    static private List<AIMoveStateType> ignoreStateList = new List<AIMoveStateType> ();

    static private AIMoveStateType[] leftSideCategory = new AIMoveStateType[] {
        AIMoveStateType.mid_leftHoriz,
        AIMoveStateType.mid_leftHorizIn,
        AIMoveStateType.mid_leftHorizOut,
        AIMoveStateType.mid_leftTop,
        AIMoveStateType.mid_leftTopIn,
        AIMoveStateType.mid_leftTopOut,
        AIMoveStateType.mid_leftDown,
        AIMoveStateType.mid_leftDownIn,
        AIMoveStateType.mid_leftDownOut
    };
    static private AIMoveStateType[] rightSideCategory = new AIMoveStateType[] {
        AIMoveStateType.mid_rightHoriz,
        AIMoveStateType.mid_rightHorizIn,
        AIMoveStateType.mid_rightHorizOut,
        AIMoveStateType.mid_rightTop,
        AIMoveStateType.mid_rightTopIn,
        AIMoveStateType.mid_rightTopOut,
        AIMoveStateType.mid_rightDown,
        AIMoveStateType.mid_rightDownIn,
        AIMoveStateType.mid_rightDownOut,
    };

    protected static bool IsLeftSideMoveType (AIMoveStateType msType) {
        bool isLeftSide = false;
        foreach (var item in leftSideCategory) {
            if (item == msType) {
                isLeftSide = true;
                break;
            }
        }
        return isLeftSide;
    }

    /// <summary>
    /// Redraws sustainTime after the base call, which drops the intelligence scaling the base
    /// applied.
    /// </summary>
    public override void AIEnter (AIEntity entity) {
        base.AIEnter (entity);
        sustainTime = GetRandomSustainTime ();
        entity.lastEnterStateTime = Time.time;
        entity.lastRunAwayQuaternion = GetRotationByMoveStateType (ref entity);
        ResetIgnoreStateList (entity);
    }

    public override bool AIExcute (ref AIEntity entity) {
        if (AIUtilities.canSearchTime (ref entity)) {
            entity.sm.EnterSearchTargetState ();
            return false;
        }

        if (Time.time > entity.lastEnterStateTime + sustainTime) {
            SwitchToNextState (entity);
        }
        AIUtilities.setRotateDirection_new2 (ref entity, entity.lastRunAwayQuaternion, rotateSpeed);
        return true;
    }

    /// <summary>
    /// Unlike SwitchState, this does not exclude cross types when the entity is not facing the
    /// target.
    /// </summary>
    private void SwitchToNextState (AIEntity entity) {
        ResetIgnoreStateList (entity);

        float disSqr = AIUtilities.GetSqrDisToTarget (entity);
        int area = AIMoveStateBeta.DetectTargetArea (entity);
        float height = AIUtilities.GetHeight (entity);
        AIMoveStateParam param = DataMgrSingleton<AIMoveStateParamMgr>.Inst.GetParamWithout (ignoreStateList, entity.intelligent, disSqr, area, height);
        entity.sm.ChangeMoveToState (param.msType);
    }

    /// <summary>
    /// Refills the list when it is empty, or once changeDirectionTime has passed with a 50% chance.
    /// The timestamp moves whenever the interval has passed, even if the coin flip fails. E.g.
    /// lastChangeDirectionTime 10 and changeDirectionTime 3 allow a refill only after time 13.
    /// </summary>
    private void ResetIgnoreStateList (AIEntity entity) {
        bool isResetList = false;
        if (ignoreStateList.Count == 0) {
            isResetList = true;
        } else if (entity.lastChangeDirectionTime + entity.changeDirectionTime < Time.time) {
            float random = Random.value;
            if (random > 0.5f) {
                isResetList = true;
            }
            entity.lastChangeDirectionTime = Time.time;
        }

        if (isResetList) {
            ignoreStateList.Clear ();
            // Any type not in the left list, including the top and down moves, counts as right
            // side, so the right list is ignored for it.
            bool isLeftSide = IsLeftSideMoveType (MSType);
            if (isLeftSide) {
                ignoreStateList.AddRange (leftSideCategory);
            } else {
                ignoreStateList.AddRange (rightSideCategory);
            }
        }
    }
}
