/*
 * Flees to the right by clearing nearDirectionLeft after base entry.
 */
using UnityEngine;

public class AIMs_near_rightFlee : AIMs_near_leftFlee
{
	public AIMs_near_rightFlee() { }

	public override void AIEnter(AIEntity entity)
	{
		base.AIEnter(entity);
		entity.nearDirectionLeft = false;
	}
}
