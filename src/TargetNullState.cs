/*
 * Picks the nearest unit as the AI's target each tick and writes it to both entity.targetTransform
 * and aiPlaneAction.target, always returning false. TargetNullStateScuffle searches GameInfo's
 * friend and enemy lists together, skipping the plane itself. TargetNullStateSingle searches only
 * the opposing list, chosen by whether the plane is tagged Enemy. With no candidates, the target
 * becomes null.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class TargetNullState : State
{
	#region implemented abstract members of State

	public abstract void AIEnter (AIEntity aiObj);

	public abstract bool AIExcute (ref AIEntity aiObj);

	public abstract void AIExit (AIEntity aiObj);

	#endregion
}

public class TargetNullStateScuffle:TargetNullState
{
	#region implemented abstract members of TargetNullState
	public override void AIEnter (AIEntity aiObj)
	{
	}

	/// <summary>
	/// Shared between the two SearchTarget calls, so the enemy list competes against the best
	/// friend found. A value of -1 marks that no candidate has been found yet, since squared
	/// distances are never negative.
	/// </summary>
	private float minDis=-1;
	public override bool AIExcute (ref AIEntity aiObj)
	{
		Transform me = aiObj.AIObj.transform;
		aiObj.targetTransform=GetTarget(me);
		aiObj.aiPlaneAction.target=aiObj.targetTransform;
		return false;
	}

	private Transform GetTarget(Transform me)
	{
		minDis = -1;
		Transform target=null;
		// Friends are scanned first, and replacing the target needs a strictly smaller distance,
		// so a friend wins an equal-distance tie.
		SearchTarget(ref target, MonoSingleton<GameInfo>.inst.friendUnitMangerList, me);	
		SearchTarget(ref target, MonoSingleton<GameInfo>.inst.enemyUnitMangerList, me);	
		return target;
	}

	private void SearchTarget(ref Transform target,List<UnitManager> targetList, Transform me)
	{
		for (int i = 0; i < targetList.Count; i++)
		{
			var unit = targetList[i];
			if (unit.transform==me)
			{
				continue;
			}
			// Example: squared distances of 400, 100 and 900 leave the unit at 100 as the target.
			float squaDis = Vector3.SqrMagnitude(unit.transform.position - me.position);
			if (minDis == -1)
			{
				minDis = squaDis;
				target = unit.transform;
			}
			if (squaDis < minDis)
			{
				minDis = squaDis;
				target = unit.transform;
			}
		}
	}

	public override void AIExit (AIEntity aiObj)
	{
		
	}
	#endregion
}

public class TargetNullStateSingle:TargetNullState
{
	#region implemented abstract members of TargetNullState

	public override void AIEnter (AIEntity aiObj)
	{
	}

	public override bool AIExcute (ref AIEntity aiObj)
	{
		Transform me = aiObj.AIObj.transform;
		// Enemy-tagged planes target friendly units; every other tag targets enemies.
		if (aiObj.AIObj.CompareTag("Enemy")) 
		{
			aiObj.targetTransform=GetTarget(me , MonoSingleton<GameInfo>.inst.friendUnitMangerList);
		}
		else
		{
			aiObj.targetTransform=GetTarget(me , MonoSingleton<GameInfo>.inst.enemyUnitMangerList);
		}
		aiObj.aiPlaneAction.target=aiObj.targetTransform;
		return false;
	}

	private Transform GetTarget(Transform me,List<UnitManager> list)
	{
		// A null list yields no target.
		if (list==null)
		{
			return null;	
		}

		float minDis = -1;
		Transform target=null;
		for (int i = 0; i < list.Count; i++)
		{
			var unit = list[i];
			float squaDis = Vector3.SqrMagnitude(unit.transform.position - me.position);
			if (minDis == -1)
			{
				minDis = squaDis;
				target = unit.transform;
			}
			if (squaDis < minDis)
			{
				minDis = squaDis;
				target = unit.transform;
			}
		}
		return target;
	}

	public override void AIExit (AIEntity aiObj)
	{
	}
	#endregion

}
