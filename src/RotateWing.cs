/*
 * Tilts a wing about its local y axis toward one of three angles on speed events from Messenger; a
 * right wing (isLeft false) mirrors the angles' signs in Awake.
 */
using UnityEngine;

public class RotateWing:MonoBehaviour
{
	public bool isLeft = false;

	private float slowAngle;
	private float normalAngle = -20.0f;
	private float speedAngle = -35.0f;

	Transform myTransform;
	
	private float currentAngle = 0f;
	private float velocity;

	void Awake()
	{
		myTransform = transform;

		if (!isLeft)
		{
			// slowAngle is never given a value, so it stays 0 and mirroring leaves it 0.
			slowAngle *= -1;
			normalAngle *= -1;
			speedAngle *= -1;
		}

		Vector3 tmpAngle = myTransform.localEulerAngles;
		currentAngle = tmpAngle.y = normalAngle;
		myTransform.localEulerAngles = tmpAngle;

		// Each handler added here is removed in OnDestroy.
		Messenger.AddListener("InUpSpeed", SpeedUping);
		Messenger.AddListener("InDownSpeed", SpeedDowning);
		Messenger.AddListener("InAdjustSpeed", SpeedNormaling);
	}

	void Start()
	{
	}
	
	void OnDestroy()
	{
		Messenger.RemoveListener("InUpSpeed", SpeedUping);
		Messenger.RemoveListener("InDownSpeed", SpeedDowning);
		Messenger.RemoveListener("InAdjustSpeed", SpeedNormaling);
	}

	void SpeedUping()
	{
		RotateTo(speedAngle,0.5f);
	}

	void SpeedDowning()
	{
		RotateTo(slowAngle, 0.17f);
	}

	void SpeedNormaling()
	{
		RotateTo(normalAngle, 0.2f);
	}

	/// <summary>
	/// One SmoothDampAngle step per call; since only event handlers call it, the wing moves only
	/// while events keep arriving, and velocity carries over between targets.
	/// </summary>
	void RotateTo(float targetAngle,float smoothTime=0.2f)
	{
		currentAngle = Mathf.SmoothDampAngle(currentAngle, targetAngle, ref velocity, smoothTime);
		Vector3 tmpAngle = myTransform.localEulerAngles;
		tmpAngle.y = currentAngle;
		myTransform.localEulerAngles = tmpAngle;
	}
}
