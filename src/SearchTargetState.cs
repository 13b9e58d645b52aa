/*
 * Runs an AI plane's search for a firing position. The first time an instance is entered, it idles
 * and returns false for a random 2, 4, 6 or 8 seconds. Then, for entity.searchTime seconds, it
 * steers toward the target. As soon as AIUtilities.CanSeeTarget succeeds, it enters the cannon
 * state within 1400 units or the missile state beyond that. When the search time runs out,
 * AIUtilities.ChangeStateByDistance picks the next state. Within 200 units, steering may lock onto
 * the target's reversed heading. A robot AI in front of its target within 1000 units may start a
 * rapidBack aerobatic instead.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class SearchTargetState : State
{
	#region 这两个参数外面修改

    private float firstSearchWaitTime;
    private bool isVeryNear;		//很近
    private bool isVeryNearRotating;//很近转向
    private Quaternion veryNearRotation=Quaternion.identity;//很近旋转向量
    #endregion

    #region 状态转换
    /// <summary>
    /// Squared 1400 units: sighting the target inside this distance picks the cannon, outside it
    /// the missile.
    /// </summary>
    static readonly  float enterCannonStateDistance=Mathf.Pow(1400,2);//进入航炮状态的距离平方
    #endregion

    #region 静态数据
    /// <summary>
    /// Shared by every instance, so consecutive picks across planes differ.
    /// </summary>
    static private int lastWaitTimeIndex = 0;                       // 最近一次的等待索引(就不会出现经常等待同一时间的情况)

    static private List<float> firstSearchWaitTimeList = new List<float>() { 2, 4, 6, 8 };
    #endregion

    public SearchTargetState ()
    {

    }

    public void AIEnter( AIEntity entity )
    {
        entity.lastEnterStateTime = Time.time;
        entity.lastEnterBehaviourTime = Time.time;

        // While the first wait has not finished, re-entering draws a new wait and restarts it.
        if( isFirstEnterSearch )
        {
            firstSearchWaitTime = GetRandomFirstSearchWaitTime();
        }
    }

    private static readonly float closeDistanceSqrtm=Mathf.Pow(1000,2);
    /// <summary>
    /// Belongs to each instance and is never set back to true, so the wait happens only once per
    /// instance.
    /// </summary>
    bool isFirstEnterSearch = true;
    public bool AIExcute( ref AIEntity entity )
    {
        if( isFirstEnterSearch )
        {
            if( IsWaitForFirstSearch( entity ) )
            {
                return false;
            }
            else
            {
                isFirstEnterSearch = false;
                // Restarts the clock so searchTime counts from the end of the wait. Example: a 4 s
                // wait and searchTime 10 search from 4 s to 14 s after entry.
                entity.lastEnterStateTime = Time.time;
            }
        }

        if( !InSearchTimeInterval( entity ) )
        {
            //追上目标切换状态
            AIUtilities.ChangeStateByDistance( entity );
            return false;
        }

        if( AIUtilities.CanSeeTarget( ref entity ) )
        {
            float sqrDis = AIUtilities.GetSqrDisToTarget(entity);
            if (sqrDis < enterCannonStateDistance)
            {
                entity.sm.EnterFireCannonState();
            }
            else
            {
                entity.sm.EnterFireMissileState();
            }
            // Returns false after handing over to a fire state.
            return false;
        }

        if (AIUtilities.GetSqrDisToTarget (entity) < 200 * 200) 
        {
            // Uses the same closing estimate as the cannon state, with GetRotateSpeed in place of
            // searchRotateSpeed. isVeryNear latches until the target is 200 units or more away.
            if (!isVeryNear) 
            {
                if (entity.targetTransform != null) 
                {
                    isVeryNear=true;
                    isVeryNearRotating=false;

                    UnitManager unit = entity.targetTransform.GetComponent<UnitManager>();
                    if(unit!=null)
                    {
                        float targetSpeed = unit.GetSpeed();
                        if(targetSpeed!=0)
                        {
                            float mySpeed = entity.aiPlaneAction.GetSpeed();

                            float targetDis = AIUtilities.GetDisToTarget(entity);
                            float t= targetDis / (targetSpeed + mySpeed);

                            var targetAngle = Vector3.Angle(-entity.targetTransform.forward,entity.AIObj.transform.forward);

                            float rotateAngle = t*GetRotateSpeed(entity);

                            if(rotateAngle < targetAngle)
                            {
                                Vector3 dir = -entity.targetTransform.forward;
                                veryNearRotation = Quaternion.LookRotation(dir);
                                isVeryNearRotating=true;
                            }
                        }
                    }
                }
            }

            if(isVeryNearRotating)
            {
                AIUtilities.setRotateDirection_new2(ref entity, veryNearRotation, GetRotateSpeed(entity));
            }
            else
            {
                RotateTowardSearchTarget(entity);
            }
        }
        else
        {
            isVeryNear=false;
            RotateTowardSearchTarget(entity);
        }

        return true;
    }

    public void AIExit( AIEntity entity )
    {
		// Stamps lastEnterTime, not lastEnterStateTime, on leaving.
		entity.lastEnterTime = Time.time;
    }

    #region 状态计算方法

    bool IsWaitForFirstSearch( AIEntity entity )
    {
        if( entity.lastEnterStateTime + firstSearchWaitTime > Time.time )
        {
            return true;
        }
        return false;
    }

    bool InSearchTimeInterval( AIEntity entity )
    {
        // Example: entered at 10 s with searchTime 8, the search ends once Time.time passes 18.
        if( entity.lastEnterStateTime + entity.searchTime < Time.time )
        {
            return false;
        }

        return true;
    }
    #endregion

    //在目标前方 朝目标转向
    void RotateTowardSearchTarget( AIEntity entity )
    {
        Transform tran = entity.AIObj.transform;
        Transform targ = entity.targetTransform;

        // With no target, steering is left untouched.
        if (targ==null) 
        {
            return;
        }
        bool isSpecialBack=false;
        float sqrDist = (targ.position - tran.position).sqrMagnitude;
        // Every condition must hold, including AIAerobaticTool.CanSearchSpecialBack, before the
        // plane turns back with an aerobatic instead of steering.
        if (sqrDist < closeDistanceSqrtm && AIUtilities.isFrontOfTarget(ref entity)
            && !entity.isInAerobatic && entity.isRobotAI
            && AIAerobaticTool.CanSearchSpecialBack(ref entity)) 
        {
            isSpecialBack = true;
        }

        if (isSpecialBack)
        {
            AIAerobaticState.StartAerobaticMove(entity,AIAerobaticType.rapidBack);
        }
        else
        {
            AIUtilities.setRotateDirection_predict(ref entity, GetRotateSpeed(entity));
        }

    }

    float GetRotateSpeed(AIEntity entity)
    {
        float rotSpeed = entity.searchRotateSpeed;
        if(entity.dynamicAgility)
        {
            // dynamicAgility doubles the turn rate, so 60 becomes 120.
            rotSpeed*=2;
        }
        return rotSpeed ;
    }

    #region 静态方法
    /// <summary>
    /// 随机等待时间应避开最近一次的索引
    /// </summary>
    /// <returns>返回一个随机等待时间.</returns>
    private static float GetRandomFirstSearchWaitTime()
    {
        int count = firstSearchWaitTimeList.Count;
        // The integer Range excludes the upper bound, so the index is 0 to 3.
        int randomIndex = UnityEngine.Random.Range(0, count);

        if (lastWaitTimeIndex == randomIndex)
        {
            // A repeat moves to the next index, wrapping from 3 to 0: last 3 and a roll of 3 give
            // index 0, a 2-second wait. Because lastWaitTimeIndex starts at 0, the very first pick
            // is never 2 seconds.
            randomIndex += 1;

            if (randomIndex == count)
            {
                randomIndex = 0;
            }
        }

        lastWaitTimeIndex = randomIndex;

        return firstSearchWaitTimeList[randomIndex];
    }
    #endregion
}
