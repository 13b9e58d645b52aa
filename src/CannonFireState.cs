/*
 * Drives the AI's cannon attack. On entry it stamps lastEnterStateTime and fires a missile if
 * AIUtilities.CanFireMissile allows. Each tick it turns toward the target. From one second after
 * entry it fires every sparkInterval until cannonHotTime plus one second has passed, then asks
 * AIUtilities.ChangeStateByDistance for the next state. The first shot also starts
 * CannonFireContinues once, and AIExit calls CannonFireStop only if that happened.
 */
using UnityEngine;

public class CannonFireState : State
{
	#region 这两个参数外面修改
	const float rotateTimeBeforeFire = 1;		//rotateTimeBeforeFire 先转向目标的时间
	#endregion

	#region value
	float lastCannonFireTime;
	float cannonHotTime;
	float sparkInterval;
	bool isVeryNear;				//很近
	bool isVeryNearRotating;		//很近转向
	Quaternion veryNearRotation = Quaternion.identity;	//很近转向角度

	#endregion

	bool isDoingCannonFire;
	public CannonFireState ()
	{

	}

	public void AIEnter( AIEntity entity )
	{
		isDoingCannonFire = false;

		// Spark spacing counts from entry, so the first shot waits at least sparkInterval as well
		// as the one-second delay.
		lastCannonFireTime = Time.time;
		entity.lastEnterStateTime = Time.time;

		if (AIUtilities.CanFireMissile(entity))
		{
			entity.lastFireMissileTime = Time.time;
			entity.aiPlaneAction.MissileFire();
		}

		cannonHotTime = entity.aiPlaneAction.cannonProperty.hotTime;
		sparkInterval = entity.aiPlaneAction.cannonProperty.sparkInterval;
	}

	public bool AIExcute( ref AIEntity entity )
	{

		RotateTowardCannonTarget(ref entity);

		if( entity.lastEnterStateTime + 1 < Time.time )
		{
			//追上目标切换状态

			if( !AIUtilities.isInCannonCondition( ref entity ) )
			{
				// This call does not return, so cannonFire below still runs on this tick.
				AIUtilities.ChangeStateByDistance( entity );
			}


			cannonFire(ref entity);
		}



		// Always reports true.
		return true;
	}

	public void AIExit( AIEntity entity )
	{
		//	end by cannon
		if(isDoingCannonFire) 
		{
			entity.aiPlaneAction.CannonFireStop();
		}
	}
	
	/// <summary>
	/// Fires while Time.time is before entry + cannonHotTime + 1. With hotTime 3 and the one-second
	/// gate in AIExcute, shots fall between 1 s and 4 s after entry. After that,
	/// ChangeStateByDistance runs each tick.
	/// </summary>
	private void cannonFire( ref AIEntity entity )
	{
		//航炮开火
		if ( entity.lastEnterStateTime + cannonHotTime + 1 > Time.time )
		{

			if( lastCannonFireTime + sparkInterval < Time.time )
			{

				lastCannonFireTime = Time.time;
				entity.aiPlaneAction.CannonFire();

				if(!isDoingCannonFire) 
				{
					isDoingCannonFire = true;
					entity.aiPlaneAction.CannonFireContinues(cannonHotTime,sparkInterval);
				}
			}
		}
		else
		{
			AIUtilities.ChangeStateByDistance( entity );
		}
	}
	
	#region  计算转向方向

	// 转向炮的方向
	void RotateTowardCannonTarget(ref AIEntity entity)
	{
		if (AIUtilities.GetSqrDisToTarget (entity) < 200 * 200) 
		{
			// isVeryNear latches, so the closing calculation runs once per approach; it resets
			// once the target is 200 units or more away.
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
							// Estimates the time until the planes pass each other, then checks
							// whether the turn possible in that time covers the angle to the
							// target's reversed heading. Example: 150 units at speeds 100 and 200
							// gives t = 0.5, and searchRotateSpeed 60 gives 30 degrees. Against a
							// 90-degree angle, the plane locks onto the reversed heading.
							float t= targetDis / (targetSpeed + mySpeed);

							var targetAngle = Vector3.Angle(-entity.targetTransform.forward,entity.AIObj.transform.forward);

							float rotateAngle = t*entity.searchRotateSpeed;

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
				AIUtilities.setRotateDirection_new2(ref entity, veryNearRotation, entity.searchRotateSpeed);
			}
			else
			{
				// Otherwise it uses predictive steering at searchRotateSpeed plus 20.
				AIUtilities.setRotateDirection_predict( ref entity, entity.searchRotateSpeed + 20 );
			}
		}
		else
		{
			isVeryNear=false;
			AIUtilities.setRotateDirection_predict( ref entity, entity.searchRotateSpeed + 20 );

		}


	}
	
	#endregion
}
