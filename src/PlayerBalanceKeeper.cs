/*
 * Levels a transform's roll (its euler z angle) back to zero, driven by one AutoKeepBalance call
 * per frame. A three-step state machine waits in None until NeedAdjustBalance reports a tilt,
 * spends one call in Prepare, then in Running rotates the transform a little each call until roll
 * is within 0.1 degrees. Starting at more than 5 degrees but stopping only below 0.1 degrees gives
 * hysteresis, so small wobbles do not restart levelling.
 */
using UnityEngine;
/// <summary>
/// 保持平衡
/// </summary>
public class PlayerBalanceKeeper
{
	enum KeepBalanceState
	{
		None = 0,
		Prepare,
		Running,
	}

	const float thresholdUpAngle = 5.0f;
	const float thresholdDownAngle = 0.1f;

	const float thresholdAccelerationX = 0.25f;
	const float thresholdAccelerationY = 0.15f;

	int detectBalanceFrameIdx;
	Vector3 lastDetectBalanceAccele = Vector3.zero;
	float rotateSpeedToKeepBalance;

	KeepBalanceState kbState;

	Transform thisTransform;

	public PlayerBalanceKeeper(Transform thisTransform)
	{
		this.thisTransform = thisTransform;
	}

	/// <summary>
	/// 自平衡功能。
	/// </summary>
	public void AutoKeepBalance(Vector3 currentAcceleration)
	{
		// Each call advances at most one state, so levelling starts two calls after a tilt is
		// detected.
		if(kbState==KeepBalanceState.None){
			if(NeedAdjustBalance(currentAcceleration))
			{
				kbState = KeepBalanceState.Prepare;
			}
		}else if(kbState==KeepBalanceState.Prepare)
		{
			kbState = KeepBalanceState.Running;
		}else if(kbState==KeepBalanceState.Running)
		{
			float rz = thisTransform.eulerAngles.z;
			if (Mathf.Abs(Mathf.DeltaAngle(rz, 0f)) >= thresholdDownAngle)
			{	// 从飞机视角来解释
				// The target keeps the current heading and replaces roll with world up;
				// RotateTowards turns by speed times frame time, e.g. 30 degrees per second at a
				// 0.02 s frame is 0.6 degrees.
				Quaternion targetRotation = Quaternion.LookRotation(thisTransform.forward, Vector3.up);
				rotateSpeedToKeepBalance = CalcRotateSpeedToKeepBalance();
				thisTransform.rotation = Quaternion.RotateTowards(thisTransform.rotation, targetRotation, Time.smoothDeltaTime * rotateSpeedToKeepBalance);
			}
			else
			{
				kbState = KeepBalanceState.None;
			}
		}
	}
		

	/// <summary>
	/// 是否要调整平衡。
	/// </summary>
	private bool NeedAdjustBalance(Vector3 currentAcceleration)
	{
		// The stored acceleration is updated on every call, including skipped ones, so lastAcce is
		// from the previous call, not ten calls back.
		Vector3 lastAcce = lastDetectBalanceAccele;
		lastDetectBalanceAccele = currentAcceleration;

		detectBalanceFrameIdx++;
		if(detectBalanceFrameIdx%10!=0)
		{
			return false;
		}
		detectBalanceFrameIdx = 0;

		bool need = false;

		float angle = Vector3.Angle(thisTransform.forward, Vector3.up);
		// Nose within 45 degrees of straight up or down is skipped, since roll against world up is
		// poorly defined there.
		if(Mathf.Abs(Mathf.DeltaAngle(angle, 0))<45f || Mathf.Abs(Mathf.DeltaAngle(angle, 180))<45f )
		{
			return false;
		}

		float z = thisTransform.eulerAngles.z;
		if (Mathf.Abs(Mathf.DeltaAngle(z, 0f))>thresholdUpAngle)
		{
			// True when x or y has moved toward or past zero since the previous call.
			if(lastAcce.x>0 && (lastAcce.x-currentAcceleration.x)>0
			|| lastAcce.x<0 && (lastAcce.x-currentAcceleration.x)<0
			|| lastAcce.y>0 && (lastAcce.y-currentAcceleration.y)>0
			|| lastAcce.y<0 && (lastAcce.y-currentAcceleration.y)<0){
				need = true;
			}
				
			// Or when either axis is already near zero, so levelling begins when the input is
			// released.
			if(Mathf.Abs(currentAcceleration.x)<thresholdAccelerationX || Mathf.Abs(currentAcceleration.y)<thresholdAccelerationY)
			{
				need = true;
			}
		}
		return need;
	}


	float CalcRotateSpeedToKeepBalance()
	{
		float rz = thisTransform.eulerAngles.z;
		// Roll above 40 degrees gives 40 deg/s, 20 to 40 gives the angle itself (30 gives 30), and
		// 20 or less gives 15; k scales all three.
		float a = Mathf.Abs(Mathf.DeltaAngle(rz,0f));
		float k = 1f;
		float rs = 40;
		if(a>40)
		{
			rs = 40*k;
		}else if(a>20)
		{
			rs = a*k;
		}else
		{
			rs = 15*k;
		}
		return rs;
	}
}
