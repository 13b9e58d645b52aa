/*
 * Pooled fire effect pinned to a target. Play snaps to the target and restarts every particle
 * system, and Update copies the target's position and rotation each frame. The effect returns to
 * its pool once the target is gone.
 */
using UnityEngine;

public class PlaneFireFollowControl : MonoBehaviour {

	public Transform target;
	public ParticleSystem[] particleSystems;
	[HideInInspector]public string poolName;
	bool isEnable = false;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (isEnable) {
			if (target != null) {
				transform.position = target.position;
				transform.rotation = target.rotation;
			} else {
				End();
			}
		}
	}

	public void End(){
		// Cleared before unspawning so Update stops following.
		isEnable = false;
		MonoSingleton<PoolManager>.inst.Unspawn(poolName,gameObject);
	}

	public void Play(string poolName,Transform target){
		isEnable = true;
		this.poolName = poolName;
		this.target = target;
		transform.position = target.position;
		transform.rotation = target.rotation;
		foreach (var particleSystem in particleSystems) {
			particleSystem.Clear ();
			particleSystem.Play();
		}
	}

}
