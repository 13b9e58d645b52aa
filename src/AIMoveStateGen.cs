/*
 * Generic timed move state: on entry it fixes a goal rotation and draws a random duration scaled
 * by intelligence. Each tick it steers toward that rotation, and once the duration ends
 * SwitchState picks the next move, unless a search is due first.
 */
using UnityEngine;

public class AIMoveStateGen : AIMoveStateBeta {
    protected float sustainTime;

    public AIMoveStateGen () { }

    /// <summary>
    /// Picks one entry of sustains uniformly, or 0 when there are no parameters or no array.
    /// </summary>
    protected float GetRandomSustainTime () {
        float sustainTime = 0;
        if (Param != null && Param.sustains != null) {
            sustainTime = Param.sustains[Random.Range (0, Param.sustains.Length)];
        }
        return sustainTime;
    }

    public override void AIEnter (AIEntity entity) {
        base.AIEnter (entity);

        sustainTime = GetRandomSustainTime ();
        sustainTime *= DataMgrSingleton<AIMoveStateParamMgr>.Inst.GetAiSustainScale (entity.intelligent);
        entity.lastEnterStateTime = Time.time;
        entity.lastRunAwayQuaternion = GetRotationByMoveStateType (ref entity);
    }

    public override bool AIExcute (ref AIEntity entity) {
        if (AIUtilities.canSearchTime (ref entity)) {
            entity.sm.EnterSearchTargetState ();
            return false;
        }

        if (Time.time > entity.lastEnterStateTime + sustainTime) {
            SwitchState (entity);
        }
        AIUtilities.setRotateDirection_new2 (ref entity, entity.lastRunAwayQuaternion, rotateSpeed);
        return true;
    }
}
