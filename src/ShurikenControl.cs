using UnityEngine;

public class ShurikenControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Restarts from no particles only on the first Start, not on later re-enables.
		particleSystem.Clear ();
		particleSystem.Play ();
	}
}
