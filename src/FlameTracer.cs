/*
 * Moves a pooled flare group. BeginMove records the owner and camp, starts every child mover and
 * launches forward at 160. The speed then eases toward 50, and after 4 s EndMove stops the movers
 * and returns the object to "FlameTracerPool".
 */
using UnityEngine;

public class FlameTracer : MonoBehaviour {
	
	private float maxSpeed = 160F;
	private float speed;
	public FlameTracerMove[] flameTracerMoves;
	
	private Transform myTransform;
	
	private bool isMove = false;
	public PlaneActionBase unitAction;
	public Camps camp;
	
	void Start () {
		myTransform = this.transform;
	}
	void Update () {
		if(isMove)
		{
			// Lerp by deltaTime closes about 1/60 of the gap to 50 per frame at 60 fps.
			speed = Mathf.Lerp(speed,50,Time.deltaTime);
			myTransform.Translate(Vector3.forward * speed * Time.deltaTime);
		}
	}
	
	public void BeginMove(PlaneActionBase unitAction)
	{
		this.unitAction = unitAction;
		camp = unitAction.camp;
		isMove = true;
		speed = maxSpeed;
		foreach(FlameTracerMove move in flameTracerMoves)
		{
			move.BeginMove();
		}
		// EndMove is scheduled by name, so renaming that method breaks the return to the pool.
		Invoke("EndMove",4f);
	}
	public void EndMove()
	{
		foreach(FlameTracerMove move in flameTracerMoves)
		{
			move.EndMove();
		}
		MonoSingleton<PoolManager>.inst.Unspawn("FlameTracerPool", gameObject, 0f);
		isMove = false;
	}
	
}
