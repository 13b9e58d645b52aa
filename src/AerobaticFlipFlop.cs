/// <summary>
/// Runs a flip-flop as four timed phases, each advanced by Time.smoothDeltaTime. In phases one and
/// two the plane pitches up to 188 degrees and rolls slightly; in phase three the detached camera
/// offset yaws through 180 degrees in total while the plane rolls to 169 degrees; in phase four the
/// camera offset is re-parented and eased back. Init must set the phase lengths before Prepare
/// picks a left or right turn, clears the accumulators and detaches cameraOffsetTF. Each motion
/// helper keeps an accumulated angle or offset and applies only the change since its last call, so
/// those accumulators must start at zero.
/// </summary>
public class AerobaticFlipFlop : BaseAerobatics
{
	private float flipFlopStep1Time;

	private float flipFlopStep2Time;

	private float flipFlopStep3Time;

	private float flipFlopStep4Time;

	private float step1UsedTime;

	private float step2UsedTime;

	private float step3UsedTime;

	private float step4UsedTime;

	/// <summary>
	/// Total pitch for phases one and two; the helpers negate it to get a positive distance of 188
	/// degrees.
	/// </summary>
	private float planeStep1And2RotX = -188f;

	private float planeStep2RotZ = 11f;

	private float planeStep3RotZ = 169f;

	/// <summary>
	/// Camera yaw of phases one and two (25 degrees once negated); cameraStep3RotY adds 155 more in
	/// phase three.
	/// </summary>
	private float cameraStep1And2RotY = -25f;

	private float cameraStep3RotY = -155f;

	private float aeroCameraStep2PosZ = -16f;

	private float aeroCameraStep2And3PosX = 9f;

	private float aeroCameraStep3PosZ = -6f;

	/// <summary>
	/// Once negated, the 130-degree camera yaw at which the camera's x offset stops growing and
	/// starts shrinking back toward zero.
	/// </summary>
	private float step3TurnPointCameraRotY = -130f;

	/// <summary>
	/// Accumulated plane pitch (x) and roll (z) of phases one and two, in positive degrees.
	/// </summary>
	private UnityEngine.Vector3 planeStep1And2Roted = UnityEngine.Vector3.zero;

	private UnityEngine.Vector3 planeStep3Roted = UnityEngine.Vector3.zero;

	/// <summary>
	/// Accumulated camera yaw in y, from 0 to 180 over phases one to three.
	/// </summary>
	private UnityEngine.Vector3 cameraStep1And2And3Roted = UnityEngine.Vector3.zero;

	private UnityEngine.Vector3 aeroCameraStep1And2Posed = UnityEngine.Vector3.zero;

	/// <summary>
	/// Step-three camera offset applied so far; only its z change is added to cameraAero each
	/// frame.
	/// </summary>
	private UnityEngine.Vector3 aerocameraStep3Posed = UnityEngine.Vector3.zero;

	private UnityEngine.Vector3 aeroCameraStep4InitPos = UnityEngine.Vector3.zero;

	private UnityEngine.Quaternion initPlaneRot;

	/// <summary>
	/// True turns to the left; every roll, yaw and x offset is mirrored when it is false.
	/// </summary>
	private bool isLeftFlipFlop = true;

	/// <summary>
	/// The camera yaw and offset wait until 60 percent of phase one has passed.
	/// </summary>
	private float step1CameraStartRotTimePro = 0.6f;

	/// <summary>
	/// In phase four the next aerobatic is allowed once the camera z has risen to 45 percent of its
	/// phase-four start value. For example, a start of -6 gives a threshold of -2.7.
	/// </summary>
	private readonly float canDoNextAeroPosZ = 0.45f;

	private UnityEngine.Vector3 planeLastPosition = UnityEngine.Vector3.zero;

	private UnityEngine.Vector3 tempV = UnityEngine.Vector3.zero;

	private float cameraStep2EndRotY;

	/// <summary>
	/// True while cameraOffsetTF has no parent and is carried along by updateCameraPosition.
	/// </summary>
	private bool cameraDivorced;

	/// <summary>
	/// Sampled once per frame so every helper integrates over the same step.
	/// </summary>
	private float smoothDeltaTime;

	/// <summary>
	/// Camera offset at the last frame before the turn point; after the turn, x eases from its x
	/// down to zero.
	/// </summary>
	private UnityEngine.Vector3 aeroCameraStep3FirstPos = UnityEngine.Vector3.zero;

	public override void Init(ExecuteOrder executeOrderPara)
	{
		base.Init(executeOrderPara);
		this.flipFlopStep1Time = base.CalTime(DataMgrSingleton<EtcParam>.Inst.flipFlopStep1Time);
		this.flipFlopStep2Time = base.CalTime(DataMgrSingleton<EtcParam>.Inst.flipFlopStep2Time);
		this.flipFlopStep3Time = base.CalTime(DataMgrSingleton<EtcParam>.Inst.flipFlopStep3Time);
		this.flipFlopStep4Time = base.CalTime(DataMgrSingleton<EtcParam>.Inst.flipFlopStep5Time);
	}

	public void Prepare()
	{
		this.isLeftFlipFlop = DataMgrSingleton<EtcParam>.Inst.defaultFlipFlopDir;
		if (DataMgrSingleton<EtcParam>.Inst.disFlipFlopDir && FightOperateController.IsExist)
		{
			bool isSwipeLeft = FightOperateController.Inst.SwipeSubHorizDir == FingerGestures.SwipeDirection.Left;
			// With the direction parameter enabled, a default of left means turn left only on a
			// left swipe, and a default of right means turn left only when the swipe is not left.
			this.isLeftFlipFlop = ((!this.isLeftFlipFlop) ? (!isSwipeLeft) : isSwipeLeft);
		}
		this.stateRest = false;
		this.ClearAllUsedViriable();
		Messenger<UnityEngine.Vector3, float, bool>.Broadcast("ResetCameraoffsetTFRot", this.cameraOffsetTF.localEulerAngles, this.flipFlopStep1Time, true);
		this.cameraOffsetTF.parent = null;
		this.cameraDivorced = true;
		this.planeLastPosition = this.thisTransform.position;
		this.initPlaneRot = this.thisTransform.rotation;
		this.currentCamera = MonoSingleton<CameraManager>.inst.mainCamera.transform;
		// These resets run over the same 60 percent of phase one that the camera waits out.
		Messenger<float>.Broadcast("ResetFlyControl", this.step1CameraStartRotTimePro * this.flipFlopStep1Time);
		Messenger<float>.Broadcast("ResetAeroRotate", this.step1CameraStartRotTimePro * this.flipFlopStep1Time);
		Messenger<float, EasingCurvesUtil.EaseType>.Broadcast("ResetCameraAero", this.step1CameraStartRotTimePro * this.flipFlopStep1Time, EasingCurvesUtil.EaseType.easeOutCubic);
	}

	public void Update()
	{
		this.DoFlipFlop();
	}

	private void DoFlipFlop()
	{
		this.smoothDeltaTime = UnityEngine.Time.smoothDeltaTime;
		if (!this.stateRest)
		{
			// Forward motion stops once phase four has reset the player.
			this.thisTransform.Translate(0f, 0f, (this.playerControl.speedControl.playerSpeed + this.playerControl.speedControl.__currentGravitySpeed) * this.smoothDeltaTime);
		}
		if (this.cameraDivorced)
		{
			this.updateCameraPosition();
		}
		if (this.step1UsedTime < this.flipFlopStep1Time)
		{
			this.planeStep1And2Rotation();
			this.step1And2CameraRotAeroCameraPos();
			this.step1UsedTime += this.smoothDeltaTime;
		}
		else if (this.step2UsedTime < this.flipFlopStep2Time)
		{
			this.planeStep1And2Rotation();
			this.step1And2CameraRotAeroCameraPos();
			this.step2UsedTime += this.smoothDeltaTime;
			if (this.step2UsedTime >= this.flipFlopStep2Time)
			{
				// The yaw at the end of phase two (about 25 degrees) is the start point that
				// phase-three interpolations measure from.
				this.cameraStep2EndRotY = this.cameraStep1And2And3Roted.y;
			}
		}
		else if (this.step3UsedTime < this.flipFlopStep3Time)
		{
			this.cameraStep1And2And3Rotation();
			this.aeroCameraStep3Positon(this.cameraStep1And2And3Roted);
			this.planeStep3Rotation(this.cameraStep1And2And3Roted);
			this.step3UsedTime += this.smoothDeltaTime;
			if (this.step3UsedTime >= this.flipFlopStep3Time && FightOperateController.IsExist)
			{
				FightOperateController.Inst.PlaySpecialMoveAudioClip("SpecialMove_BackRoll2");
			}
		}
		else if (this.step4UsedTime < this.flipFlopStep4Time)
		{
			if (this.cameraDivorced)
			{
				// The camera offset is re-parented on the first frame of phase four, and its local
				// position is recorded as the baseline for canDoNextAerobatic.
				this.cameraOffsetTF.parent = this.thisTransform;
				this.aeroCameraStep4InitPos = this.cameraAero.localPosition;
				this.cameraDivorced = false;
				Messenger<float>.Broadcast("ResetAeroRotate", this.flipFlopStep4Time * 0.2f);
				Messenger<UnityEngine.Vector3, float, bool>.Broadcast("ResetCameraoffsetTFRot", this.cameraOffsetTF.localEulerAngles, this.flipFlopStep4Time * 0.2f, false);
				Messenger<float, EasingCurvesUtil.EaseType>.Broadcast("ResetCameraAero", this.flipFlopStep4Time, EasingCurvesUtil.EaseType.easeOutQuart);
			}
			if (this.canDoNextAerobatic() && !this.stateRest)
			{
				base.SendMsgEndingForTrail(this.playerControl.AerobaticType, 0f);
				this.stateRest = true;
				this.ResetAfterFlipFlop();
			}
			this.step4UsedTime += this.smoothDeltaTime;
		}
		else
		{
			// Runs on every frame after phase four until something outside these classes ends the
			// manoeuvre.
			this.ResetEnd(true);
			base.SendMsgEndForTrail();
		}
	}

	private float planeStep1And2XRot(float distance, float curpos, ref float curV, float usedtime, float needtime)
	{
		// Trapezoidal speed profile: it speeds up over the first 10 percent of needtime, holds
		// maxV, and slows over the last 10 percent. maxV = distance / (needtime - lerpTime / 2)
		// makes the area equal the distance. For example, 188 degrees over 1 s gives lerpTime 0.2,
		// maxV about 208.9 and accel about 2089. Each call adds the exact distance covered during
		// this frame, and a frame that crosses a phase boundary is split at that boundary.
		float lerpTime = needtime * 0.2f;
		float constSpeedTime = needtime - lerpTime;
		float maxV = 2f * distance / (lerpTime + 2f * constSpeedTime);
		float accel = 2f * maxV / lerpTime;
		float resultPos = curpos;
		float accelEndTime = lerpTime / 2f;
		float decelStartTime = needtime - lerpTime / 2f;
		if (usedtime < accelEndTime)
		{
			curV = accel * usedtime;
			if (usedtime + this.smoothDeltaTime <= accelEndTime)
			{
				resultPos += curV * this.smoothDeltaTime + 0.5f * accel * UnityEngine.Mathf.Pow(this.smoothDeltaTime, 2f);
			}
			else
			{
				resultPos += curV * (accelEndTime - usedtime) + 0.5f * accel * UnityEngine.Mathf.Pow(accelEndTime - usedtime, 2f);
				resultPos += maxV * (this.smoothDeltaTime + usedtime - accelEndTime);
			}
		}
		else if (usedtime < decelStartTime)
		{
			curV = maxV;
			if (usedtime + this.smoothDeltaTime <= decelStartTime)
			{
				resultPos += curV * this.smoothDeltaTime;
			}
			else
			{
				resultPos += curV * (decelStartTime - usedtime);
				resultPos += maxV * (this.smoothDeltaTime + usedtime - decelStartTime) - 0.5f * accel * UnityEngine.Mathf.Pow(this.smoothDeltaTime + usedtime - decelStartTime, 2f);
			}
		}
		else if (usedtime < needtime)
		{
			curV = accel * (needtime - usedtime);
			if (usedtime + this.smoothDeltaTime <= needtime)
			{
				resultPos += curV * this.smoothDeltaTime - 0.5f * accel * UnityEngine.Mathf.Pow(this.smoothDeltaTime, 2f);
			}
			else
			{
				resultPos += curV * (needtime - usedtime) - 0.5f * accel * UnityEngine.Mathf.Pow(needtime - usedtime, 2f);
			}
		}
		else
		{
			// Past needtime nothing is added, so the returned value stays at the distance.
			curV = 0f;
		}
		return resultPos;
	}

	private void planeStep1And2Rotation()
	{
		float usedtime = this.step1UsedTime + this.step2UsedTime;
		float needtime = this.flipFlopStep1Time + this.flipFlopStep2Time;
		UnityEngine.Vector3 lastRoted = this.planeStep1And2Roted;
		this.planeStep1And2Roted.x = this.planeStep1And2XRot(-this.planeStep1And2RotX, this.planeStep1And2Roted.x, ref this.tempV.x, usedtime, needtime);
		// Past 90 degrees of pitch the roll grows linearly to 11 degrees at 188 degrees of pitch.
		// For example, a pitch of 139 gives a roll of 11 * 49 / 98 = 5.5, with the sign set by the
		// direction.
		if (this.planeStep1And2Roted.x > 90f)
		{
			if (this.isLeftFlipFlop)
			{
				this.planeStep1And2Roted.z = this.planeStep2RotZ * (this.planeStep1And2Roted.x - 90f) / (-this.planeStep1And2RotX - 90f);
			}
			else
			{
				this.planeStep1And2Roted.z = -this.planeStep2RotZ * (this.planeStep1And2Roted.x - 90f) / (-this.planeStep1And2RotX - 90f);
			}
		}
		UnityEngine.Vector3 eulers = new UnityEngine.Vector3(-this.planeStep1And2Roted.x, 0f, this.planeStep1And2Roted.z);
		if (this.planeStep1And2Roted.x <= 180f)
		{
			// Rotation is rebuilt from the start rotation, so it uses the absolute accumulated
			// angles.
			this.thisTransform.rotation = this.initPlaneRot * UnityEngine.Quaternion.Euler(eulers);
		}
		else
		{
			UnityEngine.Vector3 clampedEulers = new UnityEngine.Vector3(-180f, 0f, eulers.z);
			this.thisTransform.rotation = this.initPlaneRot * UnityEngine.Quaternion.Euler(clampedEulers);
			UnityEngine.Vector3 aeroRotateEulers;
			if (lastRoted.x <= 180f)
			{
				aeroRotateEulers = new UnityEngine.Vector3(-this.planeStep1And2Roted.x + 180f, 0f, 0f);
			}
			else
			{
				aeroRotateEulers = new UnityEngine.Vector3(lastRoted.x - this.planeStep1And2Roted.x, 0f, 0f);
			}
			this.aeroRotate.localRotation *= UnityEngine.Quaternion.Euler(aeroRotateEulers);
		}
	}

	private float cameraStep1And2And3RotY(float curpos, ref float curV)
	{
		// Yaw profile: from the camera start to the end of phase two it accelerates uniformly from
		// 0 to endV over 25 degrees, so endV = 2 * 25 / time. For the first 40 percent of phase
		// three it accelerates to step3MaxV, then it slows linearly to zero, covering 155 degrees.
		// step3MaxV solves that area. For example, with both windows at 1 s: endV 50, step3MaxV
		// (310 - 20) / 1 = 290, accelerations 600 and about 483.
		float step3Part1TimePro = 0.4f;
		float usedtime = this.step2UsedTime + this.step3UsedTime + this.step1UsedTime - this.step1CameraStartRotTimePro * this.flipFlopStep1Time;
		float needtime = this.flipFlopStep2Time + this.flipFlopStep3Time + this.flipFlopStep1Time * (1f - this.step1CameraStartRotTimePro);
		float step1And2RotTime = this.flipFlopStep2Time + this.flipFlopStep1Time * (1f - this.step1CameraStartRotTimePro);
		float step3Part1Time = this.flipFlopStep3Time * step3Part1TimePro;
		float step3Part2Time = this.flipFlopStep3Time * (1f - step3Part1TimePro);
		float step1And2Distance = -this.cameraStep1And2RotY;
		float step3Distance = -this.cameraStep3RotY;
		float step1And2EndV = 2f * step1And2Distance / step1And2RotTime;
		float step1And2Accel = step1And2EndV / step1And2RotTime;
		float step3MaxV = (2f * step3Distance - step1And2EndV * step3Part1Time) / this.flipFlopStep3Time;
		float step3Part1Accel = (step3MaxV - step1And2EndV) / step3Part1Time;
		float step3Part2Accel = step3MaxV / step3Part2Time;
		float resultPos = curpos;
		if (usedtime < step1And2RotTime)
		{
			curV = step1And2Accel * usedtime;
			if (usedtime + this.smoothDeltaTime <= step1And2RotTime)
			{
				resultPos += curV * this.smoothDeltaTime + 0.5f * step1And2Accel * UnityEngine.Mathf.Pow(this.smoothDeltaTime, 2f);
			}
			else
			{
				resultPos += curV * (step1And2RotTime - usedtime) + 0.5f * step1And2Accel * UnityEngine.Mathf.Pow(step1And2RotTime - usedtime, 2f);
				// A frame that runs past the end of phase two continues with the phase-three
				// acceleration for the remainder of the frame.
				resultPos += step1And2EndV * (this.smoothDeltaTime + usedtime - step1And2RotTime) + 0.5f * step3Part1Accel * UnityEngine.Mathf.Pow(this.smoothDeltaTime + usedtime - step1And2RotTime, 2f);
			}
		}
		else if (usedtime < step1And2RotTime + step3Part1Time)
		{
			curV = step1And2EndV + step3Part1Accel * (usedtime - step1And2RotTime);
			if (usedtime + this.smoothDeltaTime <= step1And2RotTime + step3Part1Time)
			{
				resultPos += curV * this.smoothDeltaTime + 0.5f * step3Part1Accel * UnityEngine.Mathf.Pow(this.smoothDeltaTime, 2f);
			}
			else
			{
				float step3Part1EndTime = step1And2RotTime + step3Part1Time;
				resultPos += curV * (step3Part1EndTime - usedtime) + 0.5f * step3Part1Accel * UnityEngine.Mathf.Pow(step3Part1EndTime - usedtime, 2f);
				resultPos += step3MaxV * (this.smoothDeltaTime + usedtime - step3Part1EndTime) - 0.5f * step3Part2Accel * UnityEngine.Mathf.Pow(this.smoothDeltaTime + usedtime - step3Part1EndTime, 2f);
			}
		}
		else if (usedtime < needtime)
		{
			curV = step3Part2Accel * (needtime - usedtime);
			if (usedtime + this.smoothDeltaTime <= needtime)
			{
				resultPos += curV * this.smoothDeltaTime - 0.5f * step3Part2Accel * UnityEngine.Mathf.Pow(this.smoothDeltaTime, 2f);
			}
			else
			{
				resultPos += curV * (needtime - usedtime) - 0.5f * step3Part2Accel * UnityEngine.Mathf.Pow(needtime - usedtime, 2f);
			}
		}
		else
		{
			curV = 0f;
		}
		return resultPos;
	}

	private void step1And2CameraRotAeroCameraPos()
	{
		float cameraStartRotTime = this.step1CameraStartRotTimePro * this.flipFlopStep1Time;
		if (this.step1UsedTime >= cameraStartRotTime)
		{
			this.cameraStep1And2And3Rotation();
			this.camaraAeroStep1And2PositonX();
			this.cameraAeroStep1And2PositonZ();
		}
	}

	private void cameraStep1And2And3Rotation()
	{
		UnityEngine.Vector3 lastRoted = this.cameraStep1And2And3Roted;
		this.cameraStep1And2And3Roted.y = this.cameraStep1And2And3RotY(this.cameraStep1And2And3Roted.y, ref this.tempV.y);
		UnityEngine.Vector3 eulers = UnityEngine.Vector3.zero;
		if (this.isLeftFlipFlop)
		{
			// Only y ever changes, so this is a pure yaw delta, negative for a left turn.
			eulers = lastRoted - this.cameraStep1And2And3Roted;
		}
		else
		{
			eulers = this.cameraStep1And2And3Roted - lastRoted;
		}
		this.cameraOffsetTF.rotation *= UnityEngine.Quaternion.Euler(eulers);
	}

	private void cameraAeroStep1And2PositonZ()
	{
		float usedtime = this.step2UsedTime + this.step1UsedTime - this.step1CameraStartRotTimePro * this.flipFlopStep1Time;
		float needtime = this.flipFlopStep2Time + this.flipFlopStep1Time * (1f - this.step1CameraStartRotTimePro);
		float progress = usedtime / needtime;
		progress = ((!(progress > 1f)) ? progress : 1f);
		float curV = 0f;
		// AerobaticsUtils.SmoothDamp is given the target of -16, the current z, and the elapsed
		// and total length of the camera window of phases one and two.
		this.aeroCameraStep1And2Posed.z = AerobaticsUtils.SmoothDamp(this.aeroCameraStep2PosZ, this.aeroCameraStep1And2Posed.z, ref curV, usedtime, needtime);
		this.cameraAero.localPosition = new UnityEngine.Vector3(this.cameraAero.localPosition.x, 0f, this.aeroCameraStep1And2Posed.z);
	}

	private void camaraAeroStep1And2PositonX()
	{
		float turnPointRotY = -this.step3TurnPointCameraRotY;
		// The x offset follows the yaw rather than time; during phases one and two the yaw reaches
		// only about 25 degrees, so t stays below about 0.19 of the ease toward 9.
		float t = this.cameraStep1And2And3Roted.y / turnPointRotY;
		if (this.isLeftFlipFlop)
		{
			this.aeroCameraStep1And2Posed.x = EasingCurvesUtil.easeOutQuad(0f, this.aeroCameraStep2And3PosX, t);
		}
		else
		{
			this.aeroCameraStep1And2Posed.x = -EasingCurvesUtil.easeOutQuad(0f, this.aeroCameraStep2And3PosX, t);
		}
		this.cameraAero.localPosition = new UnityEngine.Vector3(this.aeroCameraStep1And2Posed.x, 0f, this.cameraAero.localPosition.z);
	}

	private void planeStep3Rotation(UnityEngine.Vector3 cameraRot)
	{
		UnityEngine.Vector3 lastRoted = this.planeStep3Roted;
		// t runs from 0 at the phase-two end yaw to 1 at 180 degrees of yaw, so the plane's roll
		// and extra pitch track the camera swing.
		float t = (cameraRot.y - this.cameraStep2EndRotY) / (180f - this.cameraStep2EndRotY);
		// The pitch still outstanding beyond 180 degrees (188 - 180 = 8) eases in and goes to
		// aeroRotate, in the same way as the end of phase two.
		this.planeStep3Roted.x = EasingCurvesUtil.easeOutQuart(0f, -this.planeStep1And2RotX - 180f, t);
		float zTurnCameraRotY = 145f;
		// Roll runs linearly to 109 degrees by 145 degrees of camera yaw, then adds the last 60
		// degrees over the final 35 degrees of yaw. For example, 162.5 degrees of yaw gives 60 *
		// 0.5 + 109 = 139.
		if (cameraRot.y < zTurnCameraRotY)
		{
			float tBeforeTurn = (cameraRot.y - this.cameraStep2EndRotY) / (zTurnCameraRotY - this.cameraStep2EndRotY);
			this.planeStep3Roted.z = EasingCurvesUtil.linear(0f, this.planeStep3RotZ - 60f, tBeforeTurn);
		}
		else
		{
			float tAfterTurn = (cameraRot.y - zTurnCameraRotY) / (180f - zTurnCameraRotY);
			this.planeStep3Roted.z = 60f * tAfterTurn + (this.planeStep3RotZ - 60f);
		}
		// Only the change since the last frame is applied, because both targets get relative
		// rotations.
		UnityEngine.Vector3 deltaRot = this.planeStep3Roted - lastRoted;
		UnityEngine.Vector3 eulers = UnityEngine.Vector3.zero;
		if (this.isLeftFlipFlop)
		{
			eulers = new UnityEngine.Vector3(0f, 0f, deltaRot.z);
		}
		else
		{
			eulers = new UnityEngine.Vector3(0f, 0f, -deltaRot.z);
		}
		UnityEngine.Vector3 aeroRotateEulers = new UnityEngine.Vector3(deltaRot.x, 0f, 0f);
		this.aeroRotate.localRotation *= UnityEngine.Quaternion.Euler(aeroRotateEulers);
		this.thisTransform.rotation *= UnityEngine.Quaternion.Euler(eulers);
	}

	private void aeroCameraStep3Positon(UnityEngine.Vector3 baserot)
	{
		float posZ = 0f;
		float absPosX = 0f;
		float turnPointRotY = -this.step3TurnPointCameraRotY;
		// Before the turn point, x uses the same ease-out toward 9 as phases one and two, so it
		// continues without a jump, while z moves linearly from 0 to -6. After the turn point, x
		// eases in from its last value before the turn down to 0, and z holds at -6.
		if (baserot.y > turnPointRotY)
		{
			float t = (baserot.y - turnPointRotY) / (180f - turnPointRotY);
			absPosX = EasingCurvesUtil.easeInQuad(this.aeroCameraStep3FirstPos.x, 0f, t);
			posZ = this.aeroCameraStep3PosZ;
		}
		else
		{
			float tBeforeTurnX = baserot.y / turnPointRotY;
			absPosX = EasingCurvesUtil.easeOutQuad(0f, this.aeroCameraStep2And3PosX, tBeforeTurnX);
			float tBeforeTurnZ = (baserot.y - this.cameraStep2EndRotY) / (turnPointRotY - this.cameraStep2EndRotY);
			posZ = this.aeroCameraStep3PosZ * tBeforeTurnZ;
			this.aeroCameraStep3FirstPos = new UnityEngine.Vector3(absPosX, 0f, posZ);
		}
		float x = 0f;
		if (this.isLeftFlipFlop)
		{
			x = absPosX;
		}
		else
		{
			x = -absPosX;
		}
		// Only the change in z is added, so the z reached in phases one and two is kept and -6 is
		// added on top of it.
		float deltaPosZ = posZ - this.aerocameraStep3Posed.z;
		this.cameraAero.localPosition = new UnityEngine.Vector3(x, 0f, this.cameraAero.localPosition.z + deltaPosZ);
		this.aerocameraStep3Posed.x = x;
		this.aerocameraStep3Posed.y = 0f;
		this.aerocameraStep3Posed.z = posZ;
	}

	private void updateCameraPosition()
	{
		UnityEngine.Vector3 moveDelta = this.thisTransform.position - this.planeLastPosition;
		this.cameraOffsetTF.position += moveDelta;
		this.planeLastPosition = this.thisTransform.position;
	}

	protected override bool canDoNextAerobatic()
	{
		// z is compared as a signed value: a negative start z must rise toward zero until it
		// reaches 45 percent of that start.
		return this.cameraAero.localPosition.z >= this.aeroCameraStep4InitPos.z * this.canDoNextAeroPosZ;
	}

	private void ResetAfterFlipFlop()
	{
		this.zoomCameraCombine.resetZoomCameraRight();
		this.playerControl.flyControl.ResetGravityParams();
		this.playerControl.setSpecialReset();
		FlightAcceleration.ResetInput();
	}

	/// <summary>
	/// Resets the phase timers and every accumulator the helpers apply changes against.
	/// </summary>
	private void ClearAllUsedViriable()
	{
		this.step1UsedTime = 0f;
		this.step2UsedTime = 0f;
		this.step3UsedTime = 0f;
		this.step4UsedTime = 0f;
		this.planeStep1And2Roted = UnityEngine.Vector3.zero;
		this.cameraStep1And2And3Roted = UnityEngine.Vector3.zero;
		this.aeroCameraStep1And2Posed = UnityEngine.Vector3.zero;
		this.aerocameraStep3Posed = UnityEngine.Vector3.zero;
		this.planeStep3Roted = UnityEngine.Vector3.zero;
	}

	public override void ResetEnd(bool normalEnd)
	{
		this.ClearAllUsedViriable();
		Messenger.Broadcast("StopResetCameraAero");
		if (normalEnd)
		{
			// Only a normal end snaps cameraAero back to the origin; for other ends the position
			// is left as it is.
			this.cameraAero.localPosition = UnityEngine.Vector3.zero;
		}
		this.playerControl.AerobaticLastStep = false;
	}
}
