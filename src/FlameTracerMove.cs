/*
 * Moves one flare piece. BeginMove aims it in a random direction; then each frame the piece slows
 * its forward speed, falls faster and faster, and turns its head toward the current camera. Reset
 * puts it back at its parent's origin and clears its particles when the flare starts or ends.
 */
using UnityEngine;

public class FlameTracerMove : MonoBehaviour {
	
	public ParticleEmitter particleEmitter;
	
	public ParticleRenderer particleRenderer;
	
	public ParticleAnimator particleAnimator;
	
	private float maxSpeedZ = 100;
	private float speedZ;
	
	private float gravitySpeed;
	
	public Transform hotHead;
	
	private float beginTime;
	
	private bool move;
	
	private Transform myTransform;
	
	void Awake()
	{
		myTransform = transform;
	}

	void Start () {
		
		Reset();
		
	}
	void Update () {
		
		if(move)
		{
			
			hotHead.transform.LookAt(MonoSingleton<CameraManager>.inst.CurrentCamera.transform.position);
			
			beginTime += Time.deltaTime;
			
			// The fall speed grows linearly with time: after 2 s the piece falls at 20 units per
			// second.
			gravitySpeed = 10 * beginTime;
			
			speedZ = Mathf.Lerp(speedZ,0,Time.deltaTime);
			
			// The forward motion is in local space along the random facing, while the fall is in
			// world space, so it always points straight down.
			myTransform.Translate( new Vector3(0,0, speedZ * Time.deltaTime), Space.Self);
			
			myTransform.Translate(Vector3.down * gravitySpeed * Time.deltaTime, Space.World);
			
		}
	}
	void Reset()
	{
		myTransform.localPosition = Vector3.zero;
		
		gravitySpeed = 0;
		
		beginTime = 0;
		
		speedZ = maxSpeedZ;
		
		// Clearing particles stops the trail from the previous flight showing after the object
		// comes back from the pool.
		particleEmitter.ClearParticles();
	}
	
	public void BeginMove()
	{
		Reset();
		
		myTransform.forward = Random.onUnitSphere;
		
		move = true;
	}
	
	public void EndMove()
	{
		Reset();
		
		move = false;
	}
}
