/*
 * Makes an AI plane climb away from nearby geometry. Every half second it casts six 500-unit rays
 * around the plane against the avoidLayer mask. While the last probe found a hit, it turns the
 * plane to face straight up at 45 degrees per second through AIUtilities.setRotateDirection_new2.
 * Once the hits stop, it keeps returning true for six more seconds, then hands the entity to
 * AIMoveStateBeta.SwitchState, and after that it returns false.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 靠近地形躲避
/// </summary>
public class AvoidObstacleState : State
{
	#region 这两个参数外面修改
	const float rotateSpeed = 45;	//rotateSpeed 旋转速度
	const float raycastDistance = 500;	// raycastDistance 探测长度
	#endregion
	
	Vector3 targetDir = Vector3.zero;	//目标方向
	Quaternion targetRot = Quaternion.identity;	//目标方向
	int avoidLayer = 3088;	//探测躲避层
	const float detectObstacleIntervalTime = 0.5f; 	//躲避的障碍物的时间间隔
	float lastDetectTime;
	bool isFindObstacle;	//是否检测到了障碍物，障碍物指的是即可能是静态地形，也可能是动态山脉
	bool isAvoiding;	//正在躲避障碍物

	bool sustainAfterAvoiding;
	float sustainAfterAvoidingTo;

	public void AIEnter( AIEntity entity )
	{
		// Only isAvoiding is reset here; a hold window still pending from an earlier pass carries
		// over.
		isAvoiding = false;
	}

	public bool AIExcute( ref AIEntity entity )
	{
		#region 检测障碍物
		// The probe result persists between probes, so steering can continue for up to 0.5 s on
		// the previous result.
		if( lastDetectTime + detectObstacleIntervalTime < Time.time )
		{
			lastDetectTime = Time.time;
			
			Vector3 dir = Vector3.zero;
			if( IsInAvoidTerrianCondition( ref entity, ref dir ) )
			{
				isFindObstacle = true;
				targetDir = dir;
			}
			else
				isFindObstacle = false;
		}
		
		#endregion

		if( isFindObstacle )
		{
			DoAvoidTerrian( entity );

			isAvoiding = true;
			return true;
		}
		else
		{
			if( isAvoiding )
			{
				isAvoiding = false;

				// Hold window: if the obstacle clears at 20 s, the state keeps returning true
				// until 26 s.
				sustainAfterAvoiding = true;
				sustainAfterAvoidingTo = Time.time + 6;

			}

			//switch state
			if (sustainAfterAvoiding) 
			{
				if(Time.time > sustainAfterAvoidingTo)
				{
					sustainAfterAvoiding = false;
					AIMoveStateBeta.SwitchState(entity);
				}

				return true;
			}
			else 
			{
				return false;
			}

		}
	}

	public void AIExit( AIEntity entity )
	{
		
	}

	#region  检测回避

	//是否可以回避地形
	bool IsInAvoidTerrianCondition( ref AIEntity srcEntity, ref Vector3 dir )
	{
		Transform tran = srcEntity.AIObj.transform;
		//当前飞机向量
		Vector3 forward = tran.forward;

		// Every hit yields Vector3.up, and the caller compares it against forward. A plane already
		// facing straight up therefore reports no obstacle even when a ray hits.
		dir = this.GetAvoidDir( ref srcEntity );

		//如果有向量，需要回避
		if( dir != forward )
		{
			return true;
		}

		return false;
	}

	//回避地形
	void DoAvoidTerrian( AIEntity entity )
	{
		targetRot = Quaternion.LookRotation( targetDir, Vector3.up );
		AIUtilities.setRotateDirection_new2( ref entity, targetRot, rotateSpeed );
	}

	//获取回避方向  方向向上
	Vector3 GetAvoidDir( ref AIEntity srcEntity )
	{
		Transform tran = srcEntity.AIObj.transform;

		RaycastHit hit;

		Vector3 forward = tran.forward;
		// Each ray starts 10 units off-centre. Two point forward from the left and right sides,
		// then the rest point up, left, right and down. The first hit ends the search, and all six
		// give the same upward escape direction.
		Vector3 position = tran.position;

		//向飞机周围发射6条射线
		if( Physics.Raycast( position + tran.right * (-10), tran.forward, out hit, raycastDistance, avoidLayer ) )
		{
			//避障方向
			return Vector3.up;
		}
		else if( Physics.Raycast( position + tran.right * (10), tran.forward, out hit, raycastDistance, avoidLayer ) )
		{
			//避障方向
			return Vector3.up;
		}
		else if( Physics.Raycast( position + tran.up * (10), tran.up, out hit, raycastDistance, avoidLayer ) )
		{
			//避障方向
			return Vector3.up;
		}
		else if( Physics.Raycast( position + tran.right * (-10), -tran.right, out hit, raycastDistance, avoidLayer ) )
		{
			//避障方向
			return Vector3.up;
		}
		else if( Physics.Raycast( position + tran.right * (10), tran.right, out hit, raycastDistance, avoidLayer ) )
		{
			//避障方向

			return Vector3.up;
		}
		else if( Physics.Raycast( position + tran.up * (-10), -tran.up, out hit, raycastDistance, avoidLayer ) )
		{
			//避障方向
			return Vector3.up;
		}
		else
		{
			// With no hit, returning forward tells the caller that nothing needs avoiding.
			return forward;
		}
	}

	#endregion

}
