/*
 * Randomly triggered evasive aerobatics. A static table of four manoeuvres, weighted 0.35, 0.35,
 * 0.20 and 0.10, is turned once into cumulative bounds. Each frame, AIExcute first continues any
 * running manoeuvre. Otherwise, once the entity has been flagged as locked for longer than its
 * reaction delay, it rolls enterAerobaticProb. A success picks a manoeuvre from the table; a
 * failure resets the special move.
 */
using System.Collections.Generic;
using UnityEngine;

//飞机在追踪状态的特技化行为
public class AIAerobaticStateGeneral : AIAerobaticState
{
    public AIAerobaticStateGeneral() { }

    //特技记录
    private static List<AIAerobaticCmd> aerobaticCmdList;
    static AIAerobaticStateGeneral()
    {
        aerobaticCmdList = new List<AIAerobaticCmd>();

        //可以配置
        aerobaticCmdList.Clear();
        aerobaticCmdList.Add(new AIAerobaticCmd(AIAerobaticType.left, 0.35f));
        aerobaticCmdList.Add(new AIAerobaticCmd(AIAerobaticType.right, 0.35f));
        aerobaticCmdList.Add(new AIAerobaticCmd(AIAerobaticType.back, 0.20f));
        aerobaticCmdList.Add(new AIAerobaticCmd(AIAerobaticType.top, 0.10f));

        ModifyCmdListPropValue(aerobaticCmdList);
    }

    //转化，由概率转化为随机数区间值
    private static void ModifyCmdListPropValue(List<AIAerobaticCmd> cmdList)
    {
        int count = cmdList.Count;
        float prop = 0.0f;
        for (int i = 0; i < count; i++)
        {
            prop = prop + cmdList[i].prop;
            cmdList[i].prop = prop;
        }
    }

    public override void AIEnter(AIEntity entity)
    {
    }

    public override bool AIExcute(ref AIEntity entity)
    {
        if (entity.isInAerobatic)
        {
            DoAerobaticMove(ref entity);
            return true;
        }

        //如果被锁定且上一帧未被锁定，需要等待0.2秒，通过前先判断是否具备进入特技条件
        if (AIUtilities.BeLocked(ref entity) && entity.isBeLocked == false)
        {
            entity.aerobaticAwareTime = Time.time;
            entity.isBeLocked = true;
        }

        //触发突袭逃逸，可配置
        if (entity.isBeLocked && (entity.aerobaticAwareTime + entity.aerobaticReactDelay) < Time.time)
        {
            if (NeedAerobaticMove(entity.enterAerobaticProb))
            {
                InitAerobaticMove(ref entity);
            }
            else
            {
                AIAerobaticTool.setSpecialMoveReset(ref entity);
            }
        }

        return false;
    }

    public override void AIExit(AIEntity entity) { }

    private void InitAerobaticMove(ref AIEntity entity)
    {
        entity.isInAerobatic = true;
        AIAerobaticCmd cmd = ChooseAerobaticCmd();
        entity.currentSpecialBehaviour = cmd;

        Transform aiTransform = entity.AIObj.transform;
        // Same balance rotation as StartAerobaticMove, but the command comes from the random
        // table.
        entity.balanceRotate = (aiTransform.rotation * Quaternion.Euler(180, 0, 0)).eulerAngles + new Vector3(0, 0, 180);
        entity.balanceRotateQua = Quaternion.Euler(entity.balanceRotate);
    }

    //判就决定进入特技状态需要一定的几率
    //控制飞行员自身性格，普通飞行员在某种条件下才有概率进行特技，高手在受到拦截的情况下进入特技最常见
    private bool NeedAerobaticMove(float specialProp)
    {
        float rndNum = Random.value;
        if (rndNum > (1.0f - specialProp))
        {
            return true;
        }

        return false;
    }

    //做出特技动作
    private void DoAerobaticMove(ref AIEntity entity)
    {
        AIAerobaticTool.DoAerobatic(ref entity, entity.currentSpecialBehaviour.command);
    }

    //随机获取特技动作
    private AIAerobaticCmd ChooseAerobaticCmd()
    {
        AIAerobaticCmd cmd = null;
        float rndNum = Random.value;

        int count = aerobaticCmdList.Count;
        for (int i = 0; i < count; i++)
        {
            AIAerobaticCmd willCmd = aerobaticCmdList[i];
            float prop = willCmd.prop;

            float prePro = 0.0f;
            if (i != 0)
            {
                prePro = aerobaticCmdList[i - 1].prop;
            }

            if (rndNum < prop && rndNum >= prePro)
            {
                cmd = willCmd;
                break;
            }
        }

        return cmd;
    }
}
