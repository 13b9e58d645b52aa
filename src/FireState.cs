/*
 * FireState redeclares State's three methods as abstract so the two missile states override them.
 * Each tick, both states turn toward the predicted target position at searchRotateSpeed and fire a
 * single missile or start a pair. The second missile of a pair follows 0.5 or 1 second later. They
 * then call AIUtilities.ChangeStateByDistance unless a pair is in progress. MissileFireStateAI
 * only considers firing when CanFireMissile allows it, and pairs with chance
 * entity.doubleFireProb. MissileFireStateRobot decides on a pair first, about 70 percent of the
 * time once 10 seconds have passed since the last missile, and uses CanFireMissile only for single
 * shots.
 */
using System;
using UnityEngine;

public abstract class FireState:State
{
    #region implemented abstract members of State

    public abstract void AIEnter(AIEntity aiObj);

    public abstract bool AIExcute(ref AIEntity aiObj);

    public abstract void AIExit(AIEntity aiObj);

    #endregion
}

//选手导弹开火状态
public class MissileFireStateAI : FireState
{
    private bool isDoubleFire;
    private float eachMissileInterval=1;
    #region implemented abstract members of FireState

    public override void AIEnter(AIEntity entity)
    {
        isDoubleFire = false;
    }

    public override bool AIExcute(ref AIEntity entity)
    {

        doRobotFireRotate(entity);

        if (isDoubleFire)
        {
            // The wait counts from the first missile, whose time FireMissile stored. Until then,
            // the early return skips ChangeStateByDistance.
            if (entity.lastFireMissileTime + eachMissileInterval < Time.time)
            {
                FireMissile(entity);
                isDoubleFire = false;
            }
            return true;
        }
        else
        {
            if (AIUtilities.CanFireMissile(entity))
            {
                if (NeedDoubleFire(entity))
                {
                    isDoubleFire = true;
                    eachMissileInterval = GetEachMissileInterval();
                    FireMissile(entity);
                    // Returns before ChangeStateByDistance so the state stays active for the
                    // second missile.
                    return true;
                }
                else
                    FireMissile(entity);
            }
        }
  

        AIUtilities.ChangeStateByDistance(entity);

        return true;
    }

    public override void AIExit(AIEntity entity)
    {
    }
    #endregion

    #region DiagnalFire
    //第一次开炮

    void FireMissile(AIEntity entity)
    {
        // Stored here so the pair spacing and the robot's 10-second rule measure from this shot.
        entity.lastFireMissileTime = Time.time;

        entity.aiPlaneAction.MissileFire();

    }
    #endregion
    #region 机器人导弹开火
    void doRobotFireRotate(AIEntity entity)
    {
        AIUtilities.setRotateDirection_predict(ref entity, entity.searchRotateSpeed);
    }
    #endregion
    /// <summary>
    /// 计算是否需要双发导弹
    /// </summary>
    /// <returns></returns>
    bool NeedDoubleFire(AIEntity entity)
    {
        bool isDouble = false;

        float randomNum = UnityEngine.Random.Range(0f, 1f);

        // Range(0f, 1f) includes both ends, so doubleFireProb 1 always pairs, and 0.3 pairs about
        // 30 percent of the time.
        if (randomNum <= entity.doubleFireProb)
        {
            isDouble = true;
        }

        return isDouble;
    }

    float GetEachMissileInterval()
    {
        float eachInterval = 0f;

        float rand = UnityEngine.Random.value;

        // Gives a roughly even split between 0.5 s and 1 s spacing.
        if (rand > 0.5f)
        {
            eachInterval = 0.5f;
        }
        else
        {
            eachInterval = 1.0f;
        }

        return eachInterval;
    }
}

//机器人导弹开火状态
public class MissileFireStateRobot : FireState
{
    const float doubleFireProb = 0.7f;	//双发概率
    const float doubleFireInterval = 10;        //双发之间的间隔

    #region implemented abstract members of FireState
    bool isDoubleFire;
    float eachMissileInterval = 1;
    public override void AIEnter(AIEntity entity)
    {
        isDoubleFire = false;
    }

    public override bool AIExcute(ref AIEntity entity)
    {

        doRobotFireRotate(entity);

        if (isDoubleFire)
        {
            if (entity.lastFireMissileTime + eachMissileInterval < Time.time)
            {
                FireMissile(entity);
                isDoubleFire = false;
            }
            return true;
        }
        else
        {
            // The pair decision comes before CanFireMissile, so both missiles of a pair bypass
            // that check.
            if (NeedDoubleFire(entity))
            {
                isDoubleFire = true;
                eachMissileInterval = GetEachMissileInterval();
                FireMissile(entity);
                return true;
            }
            else
            {
                if (AIUtilities.CanFireMissile(entity))
                {
                    FireMissile(entity);
                }
            }

        }

        AIUtilities.ChangeStateByDistance(entity);

        return true;
    }

    public override void AIExit(AIEntity entity)
    {
    }
    #endregion

    #region DiagnalFire
    //第一次开炮
    void FireMissile(AIEntity entity)
    {
        entity.lastFireMissileTime = Time.time;
        entity.aiPlaneAction.MissileFire();
    }
    #endregion

    #region 机器人导弹开火
    void doRobotFireRotate(AIEntity entity)
    {
        AIUtilities.setRotateDirection_predict(ref entity, entity.searchRotateSpeed);
    }
    #endregion
    /// <summary>
    /// 计算是否需要双发
    /// </summary>
    /// <returns></returns>
    bool NeedDoubleFire(AIEntity entity)
    {
        bool isDouble = false;

        // A Random.value above 0.3 gives about a 70 percent chance.
        if (UnityEngine.Random.value > 0.3f)
        {
            // Example: with the last missile at 20 s and the time now 31 s, a pair is allowed; at
            // 29 s it is not.
            if (entity.lastFireMissileTime + doubleFireInterval < Time.time)
            {
                isDouble = true;
            }
        }

        return isDouble;
    }

    float GetEachMissileInterval()
    {
        float eachInterval = 0f;

        float rand = UnityEngine.Random.value;

        if (rand > 0.5f)
        {
            eachInterval = 0.5f;
        }
        else
        {
            eachInterval = 1.0f;
        }

        return eachInterval;
    }
}
