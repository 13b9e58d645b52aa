/*
 * Calls FlameTraceFire when the entity is locked and the recorded squared firing distance is
 * non-zero and under beFiringAwareDistance. It rolls flameTraceProb at most once per
 * flameTraceIntevalTime, and a success clears both lock flags. Always returns false.
 */
using UnityEngine;

public class FlameTraceState : State
{
	public FlameTraceState ()
	{
	}
	
	public void AIEnter( AIEntity entity )
	{
	}
	
	public bool AIExcute( ref AIEntity entity )
	{
		if ( AIUtilities.BeLocked( ref entity ) )
		{
			if ( entity.beFiringDistanceSqrm != 0 && entity.beFiringDistanceSqrm < entity.beFiringAwareDistance )
			{
				//建议延迟出发
				if(JudgeFlame(entity))
				{
					entity.aiPlaneAction.FlameTraceFire();
					
					entity.isBeLocked = false;
					entity.isBeFiring = false;
				}
			}
		}
		
		return false;
	}
	
	public void AIExit( AIEntity entity )
	{
	}

	/// <summary>
	/// 是否触发
	/// </summary>
	/// <returns> true：正常触发，false：需要等待.</returns>
	bool JudgeFlame(AIEntity entity)
	{
		if (entity.flameTraceIntevalTime + entity.flameTraceLastJudgeTime < Time.time) 
		{
			// Stamped before the roll, so a failed roll also waits a full interval: with interval
			// 2 and the last judge at 5 s, the next roll comes after 7 s.
			entity.flameTraceLastJudgeTime = Time.time;
			if (Random.value<entity.flameTraceProb) 
			{
				return true;
			}
			return false;
		}
		return false;
	}
}
