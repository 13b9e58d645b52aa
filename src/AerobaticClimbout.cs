public class AerobaticClimbout : BaseAerobatics
{
	private UnityEngine.Vector3 worldDirectionY;

	private bool isVerticleSpecialRotateAngleFinished;

	private const float verticalSpeedStaticTime = 0f;

	private float verticalSpeedStartTime;

	private UnityEngine.Vector3 retrieveCameraOffsetVelocity = UnityEngine.Vector3.zero;

	private bool isCamRotRetrieveApproximatelyFinished;

	private UnityEngine.Vector3 rotatedAngle = UnityEngine.Vector3.zero;

	private UnityEngine.Vector3 rotateVelocity = UnityEngine.Vector3.zero;

	private bool ending;

	private UnityEngine.Vector3 srcAngleVelocity = UnityEngine.Vector3.zero;

	private UnityEngine.Vector3 orgCameraOffsetPos = new UnityEngine.Vector3(0f, 0f, 0f);

	private UnityEngine.Vector3 lastPlayerPosition = UnityEngine.Vector3.zero;

	public void Prepare()
	{
		base.SendMsgEndingForTrail(this.playerControl.AerobaticType, 0f);
		this.isVerticleSpecialRotateAngleFinished = false;
		this.cameraOffsetTF.parent = null;
		this.lastPlayerPosition = this.thisTransform.position;
		this.isCamRotRetrieveApproximatelyFinished = false;
		this.currentCamera = MonoSingleton<CameraManager>.inst.currentCamera.transform;
		Messenger<float, EasingCurvesUtil.EaseType>.Broadcast("ResetCameraAero", 0.6f, EasingCurvesUtil.EaseType.easeOutCubic);
		Messenger<float>.Broadcast("ResetAeroRotate", 0.6f);
		this.srcAngleVelocity = UnityEngine.Vector3.zero;
		this.ending = false;
	}

	public void Update()
	{
		if (!this.ending)
		{
			this.DoPlayerClimbout();
			this.DoCameraClimbout();
		}
		else
		{
			this.RetrieveCameraRotation();
		}
	}

	private void DoPlayerClimbout()
	{
		float num = 70f;
		if (this.rotatedAngle.x <= num)
		{
			float num2 = UnityEngine.Mathf.SmoothDamp(this.rotatedAngle.x, 90f, ref this.rotateVelocity.x, 0.5f);
			float num3 = 0f;
			if (num2 >= num)
			{
				num3 = num - this.rotatedAngle.x;
			}
			else
			{
				num3 = num2 - this.rotatedAngle.x;
			}
			this.rotatedAngle.x = num2;
			this.thisTransform.Rotate(-num3, 0f, 0f);
			if (num2 > num)
			{
				this.verticalSpeedStartTime = UnityEngine.Time.time;
				this.isVerticleSpecialRotateAngleFinished = true;
			}
		}
		else if (!this.IsInClimboutStaticTime())
		{
			this.flyControl.setFighterLocal(this.playerControl.currentAcceleration, this.playerControl.maxFighterAngle);
			this.flyControl.setGravityMove(this.playerControl.currentAcceleration, true);
			this.flyControl.DoGeneralFollow();
		}
		this.thisTransform.Translate(0f, 0f, (this.playerControl.speedControl.playerSpeed + this.playerControl.speedControl.__currentGravitySpeed) * UnityEngine.Time.smoothDeltaTime);
	}

	private void DoCameraClimbout()
	{
		this.SetCameraClimboutRotation();
		this.SetCameraClimboutPosition();
	}

	private void SetCameraClimboutRotation()
	{
		if (!this.isVerticleSpecialRotateAngleFinished)
		{
			this.cameraOffsetTF.Rotate(this.worldDirectionY, UnityEngine.Space.World);
		}
		else if (this.IsInClimboutStaticTime())
		{
			this.cameraOffsetTF.Rotate(this.worldDirectionY, UnityEngine.Space.World);
		}
		else if (!this.IsZoomCameraReset() || !this.isCamRotRetrieveApproximatelyFinished)
		{
			this.RetrieveCameraRotation();
		}
	}

	private void SetCameraClimboutPosition()
	{
		this.flyControl.setCameraOffset();
		if (!this.isVerticleSpecialRotateAngleFinished)
		{
			this.zoomCameraCombine.SetZoomCameraForward(-30f, 1f);
			this.UpdateCameraPositionWhileClimbing();
			this.lastPlayerPosition = this.thisTransform.position;
		}
		else if (this.IsInClimboutStaticTime())
		{
			this.UpdateCameraPositionWhileStatic();
			this.lastPlayerPosition = this.thisTransform.position;
		}
		else if (!this.IsZoomCameraReset() || !this.isCamRotRetrieveApproximatelyFinished)
		{
			this.RetrieveCameraOffsetPosition(0.2f);
			this.zoomCameraCombine.SetZoomCameraForward(0f, 0.2f);
		}
		else
		{
			this.ResetAfterClimbout();
		}
	}

	private bool IsInClimboutStaticTime()
	{
		return UnityEngine.Time.time < this.verticalSpeedStartTime;
	}

	private void RetrieveCameraRotation()
	{
		if (this.cameraOffsetTF.parent == null)
		{
			return;
		}
		float num = 0.2f;
		UnityEngine.Vector3 localEulerAngles = this.cameraOffsetTF.localEulerAngles;
		UnityEngine.Vector3 zero = UnityEngine.Vector3.zero;
		float num2 = UnityEngine.Mathf.DeltaAngle(localEulerAngles.x, 0f);
		float num3 = UnityEngine.Mathf.Abs(num2);
		float num4 = UnityEngine.Mathf.Max(num3, 70f);
		float num5 = UnityEngine.Mathf.Clamp((num4 - num3) / num4, 0f, 1f);
		float num6 = this.aerobaticControl.climbCameraRetrieveRotateSpeedCurve.Evaluate(num5) * this.aerobaticControl.climbCameraRetrieveMaxRotateSpeed;
		float num7 = num6 * UnityEngine.Time.smoothDeltaTime;
		if (num7 > num3)
		{
			num7 = num3;
		}
		num7 *= (float)((!(num2 > 0f)) ? -1 : 1);
		localEulerAngles.x += num7;
		localEulerAngles.y = UnityEngine.Mathf.SmoothDampAngle(localEulerAngles.y, zero.y, ref this.srcAngleVelocity.y, num);
		localEulerAngles.z = UnityEngine.Mathf.SmoothDampAngle(localEulerAngles.z, zero.z, ref this.srcAngleVelocity.z, num);
		this.cameraOffsetTF.localEulerAngles = localEulerAngles;
		if (this.ending)
		{
			if (UnityEngine.Mathf.Abs(UnityEngine.Mathf.DeltaAngle(localEulerAngles.x, zero.x)) < 0.02f)
			{
				this.playerControl.AerobaticLastStep = false;
				base.SendMsgEndForTrail();
			}
		}
		else if (UnityEngine.Mathf.Abs(UnityEngine.Mathf.DeltaAngle(localEulerAngles.x, zero.x)) < 2f && UnityEngine.Mathf.Abs(UnityEngine.Mathf.DeltaAngle(localEulerAngles.y, zero.y)) < 0.5f && UnityEngine.Mathf.Abs(UnityEngine.Mathf.DeltaAngle(localEulerAngles.z, zero.z)) < 0.5f)
		{
			this.isCamRotRetrieveApproximatelyFinished = true;
		}
	}

	private void UpdateCameraPositionWhileStatic()
	{
		UnityEngine.Vector3 a = this.thisTransform.position - this.lastPlayerPosition;
		this.cameraOffsetTF.position += a;
	}

	private void UpdateCameraPositionWhileClimbing()
	{
		UnityEngine.Vector3 a = this.thisTransform.position - this.lastPlayerPosition;
		a -= this.thisTransform.forward.normalized * UnityEngine.Time.smoothDeltaTime * 10f;
		this.cameraOffsetTF.position += a;
	}

	private void RetrieveCameraOffsetPosition(float needTime)
	{
		if (this.cameraOffsetTF.parent == null)
		{
			this.cameraOffsetTF.parent = this.thisTransform;
			this.UpdateCameraPositionWhileClimbing();
			this.srcAngleVelocity = UnityEngine.Vector3.zero;
			this.retrieveCameraOffsetVelocity = UnityEngine.Vector3.zero;
		}
		else
		{
			UnityEngine.Vector3 localPosition = this.cameraOffsetTF.localPosition;
			if (UnityEngine.Mathf.Abs(localPosition.x) < 1f && UnityEngine.Mathf.Abs(localPosition.z) < 1f)
			{
				needTime = 0.1f;
			}
			localPosition.x = UnityEngine.Mathf.SmoothDampAngle(localPosition.x, this.orgCameraOffsetPos.x, ref this.retrieveCameraOffsetVelocity.x, needTime);
			localPosition.y = UnityEngine.Mathf.SmoothDampAngle(localPosition.y, this.orgCameraOffsetPos.y, ref this.retrieveCameraOffsetVelocity.y, needTime);
			localPosition.z = UnityEngine.Mathf.SmoothDampAngle(localPosition.z, this.orgCameraOffsetPos.z, ref this.retrieveCameraOffsetVelocity.z, needTime);
			this.cameraOffsetTF.localPosition = localPosition;
		}
	}

	protected override bool canDoNextAerobatic()
	{
		return true;
	}

	private void ResetAfterClimbout()
	{
		this.rotatedAngle = UnityEngine.Vector3.zero;
		this.rotateVelocity = UnityEngine.Vector3.zero;
		this.playerControl.setSpecialReset();
		this.ending = true;
	}

	private bool IsZoomCameraReset()
	{
		return UnityEngine.Mathf.Abs(this.zoomCameraCombine.zoomForward) < 0.1f;
	}
}
