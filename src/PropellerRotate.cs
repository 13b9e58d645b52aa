/*
 * Spins a propeller about its local z axis, cycling between a phase that eases toward 60 deg/s for
 * 6 seconds and a phase that eases toward -2000 deg/s (reversed) for 8 seconds. Each switch resets
 * the timer and jumps the speed before easing resumes.
 */
using UnityEngine;
public class PropellerRotate : MonoBehaviour {
	
	private Transform myTransform;
	public float interval=1;                     
	private float rotateTime = 0;					//记录螺旋桨经过rotateTime的时间后，自动变换转速（只能在update中使用）
	private float rotateSpeed=60;					//螺旋桨当前转速，负值表示反转（只能在update中使用）
	private float lowSpeedTime=6;					//记录低速状态经过lowSpeedTime后自动切换到高速状态（只能在update中使用）
	private float highSpeedTime=8;					//记录高速状态经过highSpeedTime后自动切换到低速状态（只能在update中使用）
	private bool isLowSpeedRotate=true;				//记录螺旋桨是否处于低速旋转状态
	
	void Awake()
	{
		myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (isLowSpeedRotate)
		{
			if(rotateTime<lowSpeedTime)
			{
				rotateTime+=Time.deltaTime;
			}
			else
			{
				rotateSpeed=-1;			//切换到高速时，换一个方向旋转
				rotateTime=0;
				isLowSpeedRotate=false;
			}
			rotateSpeed=Mathf.Lerp(rotateSpeed,60,Time.deltaTime);
		}
		else
		{
			if(rotateTime<highSpeedTime)
			{
				rotateTime+=Time.deltaTime;
			}
			else
			{
				rotateSpeed=2000;			//恢复成低速时，恢复原先的方向（由于高速和低速切换使用的是Lerp，所以速度不是瞬间转变的，因此自然速度比较大不需要担心，过了一段时间后rotateSpeed会自动逼近60）
				rotateTime=0;
				isLowSpeedRotate=true;
			}
			// The factor is one tenth of frame time, so over 8 seconds speed covers only about 55
			// percent of the way from -1, near -1100.
			rotateSpeed=Mathf.Lerp(rotateSpeed,-2000,Time.deltaTime*0.1f);
		}
		
		myTransform.Rotate(Vector3.forward*Time.deltaTime*rotateSpeed);
		
	}
	
	/// <summary>
	/// With these handlers Update runs only while a camera can see the renderer.
	/// </summary>
	void OnBecameVisible()
	{
		this.enabled = true;
	} 
	void OnBecameInvisible()
	{
		this.enabled=false;
	}
}
