using UnityEngine;

public class PlaneSmokeControl : MonoBehaviour {

	public Transform target;
	private Transform myTransform;

	// Use this for initialization
	void Awake () {

		myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Returns to PlaneSmoke once the target is destroyed. The return skips reading its
		// position.
		if(target == null){
			MonoSingleton<PoolManager>.inst.Unspawn("PlaneSmoke",gameObject);
			return;
		}
		
		myTransform.position = target.position;
	}
}
