/*
 * Pooled particle chunk that slides backward along its local z at speed once enabled. DelayDestroy
 * stops emission and returns it to ChunkPool after one particle lifetime.
 */
using UnityEngine;
using System.Collections;

public class MissileChunkForward : MonoBehaviour {

	private Transform myTransform;

	public ParticleSystem ps;

	public float speed = 600f;

	// Use this for initialization
	void Awake () {
		myTransform = transform;
		// Update stays idle until something enables this component.
		enabled = false;
	}
	
	// Update is called once per frame
	void Update () {

		myTransform.Translate (0, 0, -speed * Time.deltaTime, Space.Self);
	}

	void OnDisable(){
		ps.enableEmission = false;
		ps.Clear ();
		enabled = false;
	}
	
	public void DelayDestroy(){
		
		StartCoroutine ("Fadeout");
	}

	IEnumerator Fadeout (){
		ps.enableEmission = false;
		yield return Yielders.GetWaitForSeconds(ps.startLifetime);
		MonoSingleton<PoolManager>.inst.Unspawn ("ChunkPool", gameObject);
	}
	
	public void DelayStartParticle (){
		ps.Clear ();
		ps.enableEmission = true;
		StartCoroutine ("DelayParticleSystem", ps);
	}

	/// <summary>
	/// Stops and clears, waits, then plays only if the object is still active.
	/// </summary>
	IEnumerator DelayParticleSystem (ParticleSystem ps) {
		if (ps != null) {
			ps.Stop ();
			ps.Clear ();
		}
		
		yield return Yielders.GetWaitForSeconds(0f);
		if (ps != null && ps.gameObject.activeSelf) {
			ps.Play ();
		}
	}
}
