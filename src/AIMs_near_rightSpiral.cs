/*
 * Same spiral as the left version, with nothing overridden.
 */
using UnityEngine;

public class AIMs_near_rightSpiral : AIMs_near_leftSpiral
{
	public AIMs_near_rightSpiral() { }
}
