/*
 * Flickers a muzzle flash each frame with a random scale from 1 to 3 and a z rotation of 0 to 89
 * degrees, keeping its starting x and y angles.
 */
using UnityEngine;

public class GunFire : MonoBehaviour
{
    Transform myTransform;
    Vector3 euler;
 
	void Awake ()
    {
        myTransform = transform;
        euler = myTransform.localEulerAngles;
	}
	
    void Update ()
    {
        myTransform.localScale = Vector3.one * Random.Range(0.5f, 1.5f) * 2;
        euler.z = Random.Range(0, 90);
        myTransform.localEulerAngles = euler;
	}
	
    
}
