/*
 * Abstract base for pursuit aerobatic states, with per-frame enter, execute and exit hooks.
 * StartAerobaticMove flags the entity as manoeuvring and stores the command. It also records a
 * balance rotation: the current rotation flipped 180° about X, plus 180° roll.
 */
using UnityEngine;

//飞机在追踪状态的特技化行为
//这是一个基类，对AI特技进行描述
//子类的任务是使AI进入这个状态，以及决定AI在任何条件下是否可离开这个状态
public abstract class AIAerobaticState : State
{
    public abstract void AIEnter(AIEntity aiObj);
    public abstract bool AIExcute(ref AIEntity aiObj);
    public abstract void AIExit(AIEntity aiObj);

    protected AIAerobaticState() { }


    public static void StartAerobaticMove(AIEntity entity, AIAerobaticType commandStr)
    {
        entity.isInAerobatic = true;
        entity.currentSpecialBehaviour = new AIAerobaticCmd(commandStr);
        Transform aiTransform = entity.AIObj.transform;
        entity.balanceRotate = (aiTransform.rotation * Quaternion.Euler(180, 0, 0)).eulerAngles + new Vector3(0, 0, 180);
        entity.balanceRotateQua = Quaternion.Euler(entity.balanceRotate);
    }
}
