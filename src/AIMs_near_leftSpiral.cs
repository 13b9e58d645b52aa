/*
 * Close-range spiral. It turns straight toward the target for three seconds, follows a run-away
 * heading for five more, then calls ChangeStateByDistance. Robot AIs with intelligent at or above
 * robotFixedRotateThreshold capture that heading during step one and hold it through step two;
 * others recompute it on each step-two frame.
 */
using UnityEngine;

public class AIMs_near_leftSpiral : AIMs_near
{
	private const float stepOneSustain = 3.0f;
	private const float stepTwoSustain = 5.0f;

	public AIMs_near_leftSpiral() { }

	public override void AIEnter(AIEntity entity)
	{
		base.AIEnter(entity);

		entity.lastEnterStateTime = Time.time;
	}

	public override bool AIExcute(ref AIEntity entity)
	{
		if (AIUtilities.canSearchTime(ref entity))
		{
			entity.sm.EnterSearchTargetState();
			return false;
		}

		if (!IsStepOneOver(ref entity))
		{
			doStepOne(ref entity);
			return true;
		}

		if (!IsStepTwoOver(ref entity))
		{
			doStepTwo(ref entity);
			return true;
		}

		AIUtilities.ChangeStateByDistance(entity);
		return false;
	}

	private bool IsStepOneOver(ref AIEntity entity)
	{
		if ((entity.lastEnterStateTime + stepOneSustain) < Time.time)
		{
			return true;
		}

		return false;
	}

	private bool IsStepTwoOver(ref AIEntity entity)
	{
		if ((entity.lastEnterStateTime + stepOneSustain + stepTwoSustain) < Time.time)
		{
			return true;
		}

		return false;
	}

	private void doStepOne(ref AIEntity entity)
	{
		// This overload aims at the target's current position and does nothing when there is no
		// target.
		AIUtilities.setRotateDirection_new2(ref entity, rotateSpeed);
		if (UseFixedRotation(entity))
		{
			entity.lastRunAwayQuaternion = GetRotationByMoveStateType(ref entity);
		}
	}

	private void doStepTwo(ref AIEntity entity)
	{
		if (!UseFixedRotation(entity))
		{
			entity.lastRunAwayQuaternion = GetRotationByMoveStateType(ref entity);
		}
		AIUtilities.setRotateDirection_new2(ref entity, entity.lastRunAwayQuaternion, rotateSpeed);
	}

	private bool UseFixedRotation(AIEntity entity)
	{
		bool result = false;
		// A null entity counts as not using the fixed rotation.
		if (entity != null && entity.isRobotAI && entity.intelligent >= DataMgrSingleton<EtcParam>.Inst.robotFixedRotateThreshold)
		{
			result = true;
		}

		return result;
	}

	public override void AIExit(AIEntity entity)
	{
		base.AIExit(entity);
	}
}
