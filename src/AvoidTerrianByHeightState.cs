/*
 * Pulls an AI plane up when it drops below 500 units. It records a start time and a target
 * rotation pitched straight up, keeping the current yaw and roll. For the sustain seconds taken
 * from EtcParam it turns toward that rotation at entity.searchRotateSpeed. Once the plane is back
 * above 500 after avoiding, it hands over through AIMoveStateBeta.SwitchState.
 */
using UnityEngine;

public class AvoidTerrianByHeightState : State
{
    private const float awareHeight=500;
    private float avoidStartTime;
    private float sustain;
    private Quaternion targetRot=Quaternion.identity;

    private bool isAvoiding;

    /// <summary>
    /// 保持状态进入
    /// </summary>
    /// <param name="entity"></param>
    public void AIEnter(AIEntity entity)
    {
        // Read only here, so AIEnter must run before AIExcute.
        sustain = DataMgrSingleton<EtcParam>.Inst.aiAvoidTerrainHeightStateSustain;
        isAvoiding = false;
    }

    public bool AIExcute(ref AIEntity entity)
    {
        //当前在giveAvoidOutRangeAttr时间段内
        if (InAvoidTimeInterval(ref entity))
        {
            DoAvoidOutRangeXZ(ref entity);
            isAvoiding = true;
            return true;
        }

        avoidStartTime = 0;

        Transform trs = entity.AIObj.transform;
        if (trs.position.y < awareHeight)
        {
            if (avoidStartTime==0) 
            {
                avoidStartTime = Time.time;
                // In Unity, an Euler x of -90 points the nose straight up.
                targetRot = Quaternion.Euler(-90,trs.eulerAngles.y, trs.eulerAngles.z);
            }
            // Claims the tick on detection; the turning itself starts on the next tick, inside the
            // window.
            return true;
        }
        else
        {
            if (isAvoiding)
            {
                //switch state
                AIMoveStateBeta.SwitchState(entity);
                isAvoiding = false;
            }
            return false;
        }
    }

    public void AIExit(AIEntity entity)
    {
    }

    private void DoAvoidOutRangeXZ(ref AIEntity entity)
    {
        AIUtilities.setRotateDirection_new2(ref entity, targetRot, entity.searchRotateSpeed);
    }

    /// <summary>
    /// 在躲避区间内
    /// </summary>
    /// <param name="entity"></param>
    /// <returns></returns>
    private bool InAvoidTimeInterval(ref AIEntity entity)
    {
        //当前出界时开始时间 + 指定警告时间 > 当前时间
        if (avoidStartTime + sustain > Time.time)
        {
            return true;
        }

        return false;
    }
}
