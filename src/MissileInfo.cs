/*
 * Payload of MissileHit broadcasts: the missile's transform and its target.
 */
using UnityEngine;

public class MissileInfo
{
	public float distanceSqrm;
	public Transform srcTF;
	public Transform destTF;
}
