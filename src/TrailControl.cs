/*
 * Drives the trail material's _IlluminCol value from speed messages. The value starts at the
 * material's own setting and is written each frame, except that during movies 0 is written
 * instead.
 */
using UnityEngine;

public class TrailControl : MonoBehaviour
{

	private float maxA = 1;
	
	private float a = 1;
	
	private float changeSpeed = 0.3f;

	void Awake()
	{
		Messenger.AddListener("InAdjustSpeed", InAdjustSpeed);
		Messenger.AddListener("InUpSpeed", InUpSpeed);
		Messenger.AddListener("InDownSpeed", InDownSpeed);
	}

	void OnDestroy()
	{
		Messenger.RemoveListener("InAdjustSpeed", InAdjustSpeed);
		Messenger.RemoveListener("InUpSpeed", InUpSpeed);
		Messenger.RemoveListener("InDownSpeed", InDownSpeed);
	}

	void Start()
	{
		a = this.renderer.sharedMaterial.GetFloat("_IlluminCol");
	}

	void Update()
	{
		if(!BattleManager.Inst.isInMovie)
		{
			this.renderer.sharedMaterial.SetFloat("_IlluminCol",a);
		}
		else
		{
			this.renderer.sharedMaterial.SetFloat("_IlluminCol",0);
		}
	}

	private void InUpSpeed()
	{
		// Each message moves a by deltaTime * 0.3, about 0.005 at 60 fps, so the total change
		// depends on how often the message fires.
		a = Mathf.MoveTowards(a, maxA, Time.deltaTime * changeSpeed);
	}
	private void InDownSpeed()
	{
		a = Mathf.MoveTowards(a, 0, Time.deltaTime * changeSpeed);
	}
	
	private void InAdjustSpeed()
	{
		// Adjusting moves a up, as speeding up does.
		a = Mathf.MoveTowards(a, maxA, Time.deltaTime * changeSpeed);
	}
}
