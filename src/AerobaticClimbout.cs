/// <summary>
/// Flies a climb-out: the plane pitches its nose up by 70 degrees while the camera offset is
/// detached and left to trail behind, then control returns to flyControl while the camera offset is
/// re-parented and eased back to rest. Prepare must run first, because it detaches cameraOffsetTF,
/// records the start position and clears the ending flag. Each Update runs the player and camera
/// stages until ResetAfterClimbout sets ending. After that only RetrieveCameraRotation runs, until
/// the camera pitch is within 0.02 degrees of zero and the trail end is sent.
/// </summary>
public class AerobaticClimbout : BaseAerobatics
{
	/// <summary>
	/// Applied as a world-space Euler rotation to the detached camera offset on every climbing or
	/// static frame.
	/// </summary>
	private UnityEngine.Vector3 worldDirectionY;

	/// <summary>
	/// Set once the accumulated pitch passes 70 degrees; it moves both the player and the camera
	/// from their climbing stage to the next one.
	/// </summary>
	private bool isVerticleSpecialRotateAngleFinished;

	private const float verticalSpeedStaticTime = 0f;

	/// <summary>
	/// Time.time when the pitch stage ended; IsInClimboutStaticTime compares against it.
	/// </summary>
	private float verticalSpeedStartTime;

	private UnityEngine.Vector3 retrieveCameraOffsetVelocity = UnityEngine.Vector3.zero;

	/// <summary>
	/// Set when the camera offset's x is within 2 degrees of zero and its y and z are within 0.5
	/// degrees; together with the zoom check it gates ResetAfterClimbout.
	/// </summary>
	private bool isCamRotRetrieveApproximatelyFinished;

	/// <summary>
	/// Pitch already applied, in degrees; only x is used, and ResetAfterClimbout zeroes it so the
	/// next climb-out starts from zero.
	/// </summary>
	private UnityEngine.Vector3 rotatedAngle = UnityEngine.Vector3.zero;

	private UnityEngine.Vector3 rotateVelocity = UnityEngine.Vector3.zero;

	private bool ending;

	private UnityEngine.Vector3 srcAngleVelocity = UnityEngine.Vector3.zero;

	/// <summary>
	/// Local position the re-parented camera offset is eased back to.
	/// </summary>
	private UnityEngine.Vector3 orgCameraOffsetPos = new UnityEngine.Vector3(0f, 0f, 0f);

	/// <summary>
	/// Player position at the end of the previous climbing or static frame; the camera offset is
	/// moved by the difference from it.
	/// </summary>
	private UnityEngine.Vector3 lastPlayerPosition = UnityEngine.Vector3.zero;

	public void Prepare()
	{
		// The trail is told the manoeuvre is ending at the start, and SendMsgEndForTrail closes it
		// once the camera has settled.
		base.SendMsgEndingForTrail(this.playerControl.AerobaticType, 0f);
		this.isVerticleSpecialRotateAngleFinished = false;
		// The offset stays unparented until RetrieveCameraOffsetPosition re-parents it, and
		// RetrieveCameraRotation does nothing while it has no parent.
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
		float specialRotateAngle = 70f;
		// SmoothDamp heads for 90 degrees, but the applied rotation is cut at 70. For example,
		// with 65 applied and a damped value of 72, only 5 more degrees are rotated, rotatedAngle
		// becomes 72, and the stage ends. A value of exactly 70 does not end it, so the next frame
		// enters this branch again.
		if (this.rotatedAngle.x <= specialRotateAngle)
		{
			float newAngleX = UnityEngine.Mathf.SmoothDamp(this.rotatedAngle.x, 90f, ref this.rotateVelocity.x, 0.5f);
			float deltaAngleX = 0f;
			if (newAngleX >= specialRotateAngle)
			{
				deltaAngleX = specialRotateAngle - this.rotatedAngle.x;
			}
			else
			{
				deltaAngleX = newAngleX - this.rotatedAngle.x;
			}
			this.rotatedAngle.x = newAngleX;
			this.thisTransform.Rotate(-deltaAngleX, 0f, 0f);
			if (newAngleX > specialRotateAngle)
			{
				this.verticalSpeedStartTime = UnityEngine.Time.time;
				this.isVerticleSpecialRotateAngleFinished = true;
			}
		}
		else if (!this.IsInClimboutStaticTime())
		{
			// After the pitch stage, ordinary flight control takes over.
			this.flyControl.setFighterLocal(this.playerControl.currentAcceleration, this.playerControl.maxFighterAngle);
			this.flyControl.setGravityMove(this.playerControl.currentAcceleration, true);
			this.flyControl.DoGeneralFollow();
		}
		// Forward motion continues in every stage, at the current speed plus the gravity speed.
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
			// The zoom camera is pushed to -30 while climbing, and it must come back within 0.1 of
			// zero before the reset can happen.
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
			// On its first call this re-parents the offset, so rotation retrieval starts on the
			// next frame.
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
		float smoothTime = 0.2f;
		UnityEngine.Vector3 localEulerAngles = this.cameraOffsetTF.localEulerAngles;
		UnityEngine.Vector3 targetAngles = UnityEngine.Vector3.zero;
		float deltaAngleX = UnityEngine.Mathf.DeltaAngle(localEulerAngles.x, 0f);
		float absDeltaAngleX = UnityEngine.Mathf.Abs(deltaAngleX);
		// Progress compares the remaining pitch error against at least 70 degrees. An error of 70
		// or more gives progress 0, and an error of 10 gives (70 - 10) / 70, about 0.86. The curve
		// turns that progress into a speed.
		float angleRange = UnityEngine.Mathf.Max(absDeltaAngleX, 70f);
		float retrieveProgress = UnityEngine.Mathf.Clamp((angleRange - absDeltaAngleX) / angleRange, 0f, 1f);
		float rotateSpeed = this.aerobaticControl.climbCameraRetrieveRotateSpeedCurve.Evaluate(retrieveProgress) * this.aerobaticControl.climbCameraRetrieveMaxRotateSpeed;
		float stepAngle = rotateSpeed * UnityEngine.Time.smoothDeltaTime;
		// The step is capped at the remaining error, so the pitch never overshoots zero.
		if (stepAngle > absDeltaAngleX)
		{
			stepAngle = absDeltaAngleX;
		}
		// A positive DeltaAngle means x must increase to reach zero, so the step keeps its sign;
		// otherwise the step is negated.
		stepAngle *= (float)((!(deltaAngleX > 0f)) ? -1 : 1);
		localEulerAngles.x += stepAngle;
		localEulerAngles.y = UnityEngine.Mathf.SmoothDampAngle(localEulerAngles.y, targetAngles.y, ref this.srcAngleVelocity.y, smoothTime);
		localEulerAngles.z = UnityEngine.Mathf.SmoothDampAngle(localEulerAngles.z, targetAngles.z, ref this.srcAngleVelocity.z, smoothTime);
		this.cameraOffsetTF.localEulerAngles = localEulerAngles;
		if (this.ending)
		{
			// The ending stage waits for a much tighter pitch match than the approximate check
			// below, and only then clears AerobaticLastStep.
			if (UnityEngine.Mathf.Abs(UnityEngine.Mathf.DeltaAngle(localEulerAngles.x, targetAngles.x)) < 0.02f)
			{
				this.playerControl.AerobaticLastStep = false;
				base.SendMsgEndForTrail();
			}
		}
		else if (UnityEngine.Mathf.Abs(UnityEngine.Mathf.DeltaAngle(localEulerAngles.x, targetAngles.x)) < 2f && UnityEngine.Mathf.Abs(UnityEngine.Mathf.DeltaAngle(localEulerAngles.y, targetAngles.y)) < 0.5f && UnityEngine.Mathf.Abs(UnityEngine.Mathf.DeltaAngle(localEulerAngles.z, targetAngles.z)) < 0.5f)
		{
			this.isCamRotRetrieveApproximatelyFinished = true;
		}
	}

	private void UpdateCameraPositionWhileStatic()
	{
		UnityEngine.Vector3 moveDelta = this.thisTransform.position - this.lastPlayerPosition;
		this.cameraOffsetTF.position += moveDelta;
	}

	private void UpdateCameraPositionWhileClimbing()
	{
		UnityEngine.Vector3 moveDelta = this.thisTransform.position - this.lastPlayerPosition;
		// Subtracting 10 units per second along the plane's forward axis makes the camera fall
		// steadily behind the climbing plane.
		moveDelta -= this.thisTransform.forward.normalized * UnityEngine.Time.smoothDeltaTime * 10f;
		this.cameraOffsetTF.position += moveDelta;
	}

	private void RetrieveCameraOffsetPosition(float needTime)
	{
		if (this.cameraOffsetTF.parent == null)
		{
			// Setting Transform.parent keeps the world position, so the current trailing offset
			// becomes a local offset, which is then eased toward orgCameraOffsetPos.
			this.cameraOffsetTF.parent = this.thisTransform;
			this.UpdateCameraPositionWhileClimbing();
			// Velocities are cleared so the damping starts fresh from the re-parented pose.
			this.srcAngleVelocity = UnityEngine.Vector3.zero;
			this.retrieveCameraOffsetVelocity = UnityEngine.Vector3.zero;
		}
		else
		{
			UnityEngine.Vector3 localPosition = this.cameraOffsetTF.localPosition;
			// Once x and z are within 1 unit, the damping time drops to 0.1 s to finish the
			// approach faster.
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
		// Setting ending hands Update over to the final rotation settle.
		this.playerControl.setSpecialReset();
		this.ending = true;
	}

	private bool IsZoomCameraReset()
	{
		return UnityEngine.Mathf.Abs(this.zoomCameraCombine.zoomForward) < 0.1f;
	}
}
