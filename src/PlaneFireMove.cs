/*
 * Falling fire piece. Each enable gives it a random tilt and a speed from 100 to 200. Update flies
 * it forward while turning toward straight down at 10 degrees per second, and OnDisable resets its
 * local pose for reuse.
 */
using UnityEngine;

public class PlaneFireMove : MonoBehaviour {

    private Quaternion targetRot;

    private Transform myTransform;
	private float speed = 100f;

	// Use this for initialization
	void Awake () {

		myTransform = transform;

    }

    // Update is called once per frame
    void Update()
    {
        myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, targetRot, 10f * Time.deltaTime);
		

		myTransform.Translate (0, 0, speed * Time.deltaTime, Space.Self);


	}

	void OnEnable(){
		targetRot = Quaternion.LookRotation(Vector3.down);
		
		speed = Random.value * 100f + 100f;

		Vector3 rot = Random.insideUnitSphere * 60f;
		myTransform.localRotation = Quaternion.Euler(rot);
	}

	void OnDisable(){
		myTransform.localPosition = Vector3.zero;
		myTransform.localRotation = Quaternion.identity;
	}
}
