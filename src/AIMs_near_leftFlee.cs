/*
 * Close-range flee in two five-second steps, both timed from entry. Step one veers 30 to 69
 * degrees to one side of a point 1500 units ahead of the target along its horizontal heading. Step
 * two follows GetRotationByMoveStateType each frame. After that it hands off via
 * ChangeStateByDistance, and nearDirectionLeft picks the side.
 */
using UnityEngine;

public class AIMs_near_leftFlee : AIMs_near
{
	private const float stepOneSustain = 5.0f;
	private const float stepTwoSustain = 5.0f;

	public AIMs_near_leftFlee() { }

	public override void AIEnter(AIEntity entity)
	{
		base.AIEnter(entity);

		entity.lastEnterStateTime = Time.time;
		// Set after base.AIEnter; the right-hand subclass sets it back to false after calling
		// this.
		entity.nearDirectionLeft = true;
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
		// Measured from entry, so step two ends ten seconds after entering.
		if ((entity.lastEnterStateTime + stepOneSustain + stepTwoSustain) < Time.time)
		{
			return true;
		}

		return false;
	}

	private void doStepOne(ref AIEntity entity)
	{
		Transform AIObj_transform = entity.AIObj.transform;
		Transform destTF = entity.targetTransform;

		if (destTF == null)
			return;

		Vector3 destForward = destTF.forward.normalized;
		Vector3 referPos = destTF.position + new Vector3(destForward.x, 0, destForward.z) * 1500;

		Quaternion destRotation = Quaternion.LookRotation(referPos - AIObj_transform.position, Vector3.up);
		// A new integer angle from 30 to 69 is drawn each frame, so the goal heading jitters
		// within that band.
		float angle = Random.Range(30, 70);
		if (entity.nearDirectionLeft)
		{
			destRotation = destRotation * Quaternion.Euler(0f, -angle, 0f);
		}
		else
		{
			destRotation = destRotation * Quaternion.Euler(0f, angle, 0f);
		}

		AIUtilities.setRotateDirection_new2(ref entity, destRotation, rotateSpeed);
	}

	private void doStepTwo(ref AIEntity entity)
	{
		entity.lastRunAwayQuaternion = GetRotationByMoveStateType(ref entity);
		AIUtilities.setRotateDirection_new2(ref entity, entity.lastRunAwayQuaternion, rotateSpeed);
	}

	public override void AIExit(AIEntity entity)
	{
		base.AIExit(entity);
	}
}
