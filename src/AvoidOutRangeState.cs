/*
 * Keeps an AI plane inside the play area: below an altitude cap aiLimitY and within a horizontal
 * radius aiLimitRangeXZ around centerPoint, both read from EtcParam. On leaving the area it
 * records a start time and a heading toward centerPoint. For the configured sustain seconds it
 * then turns the plane toward that heading at 40 degrees per second. When the window ends and the
 * plane is back inside, control returns through AIMoveStateBeta.SwitchState. During aerobatics the
 * state does nothing.
 */
using UnityEngine;

public class AvoidOutRangeState : State
{
    public static readonly Vector3 centerPoint = new Vector3(0,1500,0);//中心点

    private float avoidStartTime;
    private float sustain;
    private Quaternion targetRotation=Quaternion.identity;
    private const float rotateSpeed = 40f;

    private bool isAvoiding;

    /// <summary>
    /// 保持状态进入
    /// </summary>
    /// <param name="entity"></param>
    public void AIEnter(AIEntity entity)
    {
        // Read only here, so AIEnter must run before AIExcute.
        sustain = DataMgrSingleton<EtcParam>.Inst.aiAvoidOutRangeSustain;
        isAvoiding = false;
    }

    public bool AIExcute(ref AIEntity entity)
    {
        if (entity.isInAerobatic) 
        {
            return false;
        }
        //当前在giveAvoidOutRangeAttr时间段内
        if (InAvoidTimeInterval(ref entity))
        {
            DoAvoidOutRangeXZ(ref entity);
            isAvoiding = true;
            return true;
        }
        // Zeroed before the check, so every out-of-area tick after a window re-aims at the centre
        // from the current position.
        avoidStartTime = 0;
        var trs = entity.AIObj.transform;
        //检测Y
        bool out_area = false;
        float aiLimitY = DataMgrSingleton<EtcParam>.Inst.aiLimitY;
        if (trs.position.y > aiLimitY)
        {
            out_area = true;
        }
        else
        {
            //检测XZ
            Vector2 subCenter = new Vector2(trs.position.x - centerPoint.x, trs.position.z - centerPoint.z);
            // Squared to match sqrMagnitude: a limit of 3000 becomes 9,000,000.
            float aiLimitRangeXZ = DataMgrSingleton<EtcParam>.Inst.aiLimitRangeXZ * DataMgrSingleton<EtcParam>.Inst.aiLimitRangeXZ;
            if (subCenter.sqrMagnitude > aiLimitRangeXZ)
            {
                out_area = true;
            }
        }

        if (out_area)
        {
            if (avoidStartTime==0) 
            {
                avoidStartTime = Time.time;
                // The heading includes the climb or dive toward centerPoint's height of 1500, not
                // just the horizontal direction.
                targetRotation=Quaternion.LookRotation(centerPoint - trs.position,Vector3.up);
            }
        }

        if (!out_area&&isAvoiding)
        {
            //switch state
            isAvoiding = false;
            AIMoveStateBeta.SwitchState(entity);
        }

        return out_area;
    }

    public void AIExit(AIEntity entity)
    {
    }

    /// <summary>
    /// 躲避越界
    /// </summary>
    /// <param name="entity"></param>
    private void DoAvoidOutRangeXZ(ref AIEntity entity)
    {
        AIUtilities.setRotateDirection_new2(ref entity, targetRotation, rotateSpeed);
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
            // Example: a start at 10 s with sustain 3 s returns true until 13 s.
            return true;
        }

        return false;
    }
}
