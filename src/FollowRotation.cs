/*
 * Copies the target's Euler angles onto the follower every frame, in edit mode too, keeping any
 * axis flagged as ignored at the follower's own value.
 */
using UnityEngine;


[ExecuteInEditMode]
public class FollowRotation : MonoBehaviour {
	
	public Transform target;
	public Transform follower;
	public bool ignoreAngleX;
	public bool ignoreAngleY;
	public bool ignoreAngleZ;
	
	
	void Update () 
	{
		// Does nothing while either reference is unset.
		if(target==null || follower==null){
			return;
		}
		
		Vector3 targetAngle = target.eulerAngles;
		Vector3 followerAngle = follower.eulerAngles;
		if(ignoreAngleX){
			targetAngle.x = followerAngle.x;
		}
		
		if(ignoreAngleY){
			targetAngle.y = followerAngle.y;
		}
		if(ignoreAngleZ){
			targetAngle.z = followerAngle.z;
		}
		
		follower.eulerAngles = targetAngle;
	}
}
