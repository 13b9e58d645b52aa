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

	private float planeStep1And2RotX = -188f;

	private float planeStep2RotZ = 11f;

	private float planeStep3RotZ = 169f;

	private float cameraStep1And2RotY = -25f;

	private float cameraStep3RotY = -155f;

	private float aeroCameraStep2PosZ = -16f;

	private float aeroCameraStep2And3PosX = 9f;

	private float aeroCameraStep3PosZ = -6f;

	private float step3TurnPointCameraRotY = -130f;

	private UnityEngine.Vector3 planeStep1And2Roted = UnityEngine.Vector3.zero;

	private UnityEngine.Vector3 planeStep3Roted = UnityEngine.Vector3.zero;

	private UnityEngine.Vector3 cameraStep1And2And3Roted = UnityEngine.Vector3.zero;

	private UnityEngine.Vector3 aeroCameraStep1And2Posed = UnityEngine.Vector3.zero;

	private UnityEngine.Vector3 aerocameraStep3Posed = UnityEngine.Vector3.zero;

	private UnityEngine.Vector3 aeroCameraStep4InitPos = UnityEngine.Vector3.zero;

	private UnityEngine.Quaternion initPlaneRot;

	private bool isLeftFlipFlop = true;

	private float step1CameraStartRotTimePro = 0.6f;

	private readonly float canDoNextAeroPosZ = 0.45f;

	private UnityEngine.Vector3 planeLastPosition = UnityEngine.Vector3.zero;

	private UnityEngine.Vector3 tempV = UnityEngine.Vector3.zero;

	private float cameraStep2EndRotY;

	private bool cameraDivorced;

	private float smoothDeltaTime;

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
			bool flag = FightOperateController.Inst.SwipeSubHorizDir == FingerGestures.SwipeDirection.Left;
			this.isLeftFlipFlop = ((!this.isLeftFlipFlop) ? (!flag) : flag);
		}
		this.stateRest = false;
		this.ClearAllUsedViriable();
		Messenger<UnityEngine.Vector3, float, bool>.Broadcast("ResetCameraoffsetTFRot", this.cameraOffsetTF.localEulerAngles, this.flipFlopStep1Time, true);
		this.cameraOffsetTF.parent = null;
		this.cameraDivorced = true;
		this.planeLastPosition = this.thisTransform.position;
		this.initPlaneRot = this.thisTransform.rotation;
		this.currentCamera = MonoSingleton<CameraManager>.inst.mainCamera.transform;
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
			this.ResetEnd(true);
			base.SendMsgEndForTrail();
		}
	}

	private float planeStep1And2XRot(float distance, float curpos, ref float curV, float usedtime, float needtime)
	{
		float num = needtime * 0.2f;
		float num2 = needtime - num;
		float num3 = 2f * distance / (num + 2f * num2);
		float num4 = 2f * num3 / num;
		float num5 = curpos;
		float num6 = num / 2f;
		float num7 = needtime - num / 2f;
		if (usedtime < num6)
		{
			curV = num4 * usedtime;
			if (usedtime + this.smoothDeltaTime <= num6)
			{
				num5 += curV * this.smoothDeltaTime + 0.5f * num4 * UnityEngine.Mathf.Pow(this.smoothDeltaTime, 2f);
			}
			else
			{
				num5 += curV * (num6 - usedtime) + 0.5f * num4 * UnityEngine.Mathf.Pow(num6 - usedtime, 2f);
				num5 += num3 * (this.smoothDeltaTime + usedtime - num6);
			}
		}
		else if (usedtime < num7)
		{
			curV = num3;
			if (usedtime + this.smoothDeltaTime <= num7)
			{
				num5 += curV * this.smoothDeltaTime;
			}
			else
			{
				num5 += curV * (num7 - usedtime);
				num5 += num3 * (this.smoothDeltaTime + usedtime - num7) - 0.5f * num4 * UnityEngine.Mathf.Pow(this.smoothDeltaTime + usedtime - num7, 2f);
			}
		}
		else if (usedtime < needtime)
		{
			curV = num4 * (needtime - usedtime);
			if (usedtime + this.smoothDeltaTime <= needtime)
			{
				num5 += curV * this.smoothDeltaTime - 0.5f * num4 * UnityEngine.Mathf.Pow(this.smoothDeltaTime, 2f);
			}
			else
			{
				num5 += curV * (needtime - usedtime) - 0.5f * num4 * UnityEngine.Mathf.Pow(needtime - usedtime, 2f);
			}
		}
		else
		{
			curV = 0f;
		}
		return num5;
	}

	private void planeStep1And2Rotation()
	{
		float usedtime = this.step1UsedTime + this.step2UsedTime;
		float needtime = this.flipFlopStep1Time + this.flipFlopStep2Time;
		UnityEngine.Vector3 vector = this.planeStep1And2Roted;
		this.planeStep1And2Roted.x = this.planeStep1And2XRot(-this.planeStep1And2RotX, this.planeStep1And2Roted.x, ref this.tempV.x, usedtime, needtime);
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
			this.thisTransform.rotation = this.initPlaneRot * UnityEngine.Quaternion.Euler(eulers);
		}
		else
		{
			UnityEngine.Vector3 eulers2 = new UnityEngine.Vector3(-180f, 0f, eulers.z);
			this.thisTransform.rotation = this.initPlaneRot * UnityEngine.Quaternion.Euler(eulers2);
			UnityEngine.Vector3 eulers3;
			if (vector.x <= 180f)
			{
				eulers3 = new UnityEngine.Vector3(-this.planeStep1And2Roted.x + 180f, 0f, 0f);
			}
			else
			{
				eulers3 = new UnityEngine.Vector3(vector.x - this.planeStep1And2Roted.x, 0f, 0f);
			}
			this.aeroRotate.localRotation *= UnityEngine.Quaternion.Euler(eulers3);
		}
	}

	private float cameraStep1And2And3RotY(float curpos, ref float curV)
	{
		float num = 0.4f;
		float num2 = this.step2UsedTime + this.step3UsedTime + this.step1UsedTime - this.step1CameraStartRotTimePro * this.flipFlopStep1Time;
		float num3 = this.flipFlopStep2Time + this.flipFlopStep3Time + this.flipFlopStep1Time * (1f - this.step1CameraStartRotTimePro);
		float num4 = this.flipFlopStep2Time + this.flipFlopStep1Time * (1f - this.step1CameraStartRotTimePro);
		float num5 = this.flipFlopStep3Time * num;
		float num6 = this.flipFlopStep3Time * (1f - num);
		float num7 = -this.cameraStep1And2RotY;
		float num8 = -this.cameraStep3RotY;
		float num9 = 2f * num7 / num4;
		float num10 = num9 / num4;
		float num11 = (2f * num8 - num9 * num5) / this.flipFlopStep3Time;
		float num12 = (num11 - num9) / num5;
		float num13 = num11 / num6;
		float num14 = curpos;
		if (num2 < num4)
		{
			curV = num10 * num2;
			if (num2 + this.smoothDeltaTime <= num4)
			{
				num14 += curV * this.smoothDeltaTime + 0.5f * num10 * UnityEngine.Mathf.Pow(this.smoothDeltaTime, 2f);
			}
			else
			{
				num14 += curV * (num4 - num2) + 0.5f * num10 * UnityEngine.Mathf.Pow(num4 - num2, 2f);
				num14 += num9 * (this.smoothDeltaTime + num2 - num4) + 0.5f * num12 * UnityEngine.Mathf.Pow(this.smoothDeltaTime + num2 - num4, 2f);
			}
		}
		else if (num2 < num4 + num5)
		{
			curV = num9 + num12 * (num2 - num4);
			if (num2 + this.smoothDeltaTime <= num4 + num5)
			{
				num14 += curV * this.smoothDeltaTime + 0.5f * num12 * UnityEngine.Mathf.Pow(this.smoothDeltaTime, 2f);
			}
			else
			{
				float num15 = num4 + num5;
				num14 += curV * (num15 - num2) + 0.5f * num12 * UnityEngine.Mathf.Pow(num15 - num2, 2f);
				num14 += num11 * (this.smoothDeltaTime + num2 - num15) - 0.5f * num13 * UnityEngine.Mathf.Pow(this.smoothDeltaTime + num2 - num15, 2f);
			}
		}
		else if (num2 < num3)
		{
			curV = num13 * (num3 - num2);
			if (num2 + this.smoothDeltaTime <= num3)
			{
				num14 += curV * this.smoothDeltaTime - 0.5f * num13 * UnityEngine.Mathf.Pow(this.smoothDeltaTime, 2f);
			}
			else
			{
				num14 += curV * (num3 - num2) - 0.5f * num13 * UnityEngine.Mathf.Pow(num3 - num2, 2f);
			}
		}
		else
		{
			curV = 0f;
		}
		return num14;
	}

	private void step1And2CameraRotAeroCameraPos()
	{
		float num = this.step1CameraStartRotTimePro * this.flipFlopStep1Time;
		if (this.step1UsedTime >= num)
		{
			this.cameraStep1And2And3Rotation();
			this.camaraAeroStep1And2PositonX();
			this.cameraAeroStep1And2PositonZ();
		}
	}

	private void cameraStep1And2And3Rotation()
	{
		UnityEngine.Vector3 vector = this.cameraStep1And2And3Roted;
		this.cameraStep1And2And3Roted.y = this.cameraStep1And2And3RotY(this.cameraStep1And2And3Roted.y, ref this.tempV.y);
		UnityEngine.Vector3 eulers = UnityEngine.Vector3.zero;
		if (this.isLeftFlipFlop)
		{
			eulers = vector - this.cameraStep1And2And3Roted;
		}
		else
		{
			eulers = this.cameraStep1And2And3Roted - vector;
		}
		this.cameraOffsetTF.rotation *= UnityEngine.Quaternion.Euler(eulers);
	}

	private void cameraAeroStep1And2PositonZ()
	{
		float num = this.step2UsedTime + this.step1UsedTime - this.step1CameraStartRotTimePro * this.flipFlopStep1Time;
		float num2 = this.flipFlopStep2Time + this.flipFlopStep1Time * (1f - this.step1CameraStartRotTimePro);
		float num3 = num / num2;
		num3 = ((!(num3 > 1f)) ? num3 : 1f);
		float num4 = 0f;
		this.aeroCameraStep1And2Posed.z = AerobaticsUtils.SmoothDamp(this.aeroCameraStep2PosZ, this.aeroCameraStep1And2Posed.z, ref num4, num, num2);
		this.cameraAero.localPosition = new UnityEngine.Vector3(this.cameraAero.localPosition.x, 0f, this.aeroCameraStep1And2Posed.z);
	}

	private void camaraAeroStep1And2PositonX()
	{
		float num = -this.step3TurnPointCameraRotY;
		float t = this.cameraStep1And2And3Roted.y / num;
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
		UnityEngine.Vector3 vector = this.planeStep3Roted;
		float t = (cameraRot.y - this.cameraStep2EndRotY) / (180f - this.cameraStep2EndRotY);
		this.planeStep3Roted.x = EasingCurvesUtil.easeOutQuart(0f, -this.planeStep1And2RotX - 180f, t);
		float num = 145f;
		if (cameraRot.y < num)
		{
			float t2 = (cameraRot.y - this.cameraStep2EndRotY) / (num - this.cameraStep2EndRotY);
			this.planeStep3Roted.z = EasingCurvesUtil.linear(0f, this.planeStep3RotZ - 60f, t2);
		}
		else
		{
			float t3 = (cameraRot.y - num) / (180f - num);
			this.planeStep3Roted.z = 60f * t3 + (this.planeStep3RotZ - 60f);
		}
		UnityEngine.Vector3 vector2 = this.planeStep3Roted - vector;
		UnityEngine.Vector3 eulers = UnityEngine.Vector3.zero;
		if (this.isLeftFlipFlop)
		{
			eulers = new UnityEngine.Vector3(0f, 0f, vector2.z);
		}
		else
		{
			eulers = new UnityEngine.Vector3(0f, 0f, -vector2.z);
		}
		UnityEngine.Vector3 eulers2 = new UnityEngine.Vector3(vector2.x, 0f, 0f);
		this.aeroRotate.localRotation *= UnityEngine.Quaternion.Euler(eulers2);
		this.thisTransform.rotation *= UnityEngine.Quaternion.Euler(eulers);
	}

	private void aeroCameraStep3Positon(UnityEngine.Vector3 baserot)
	{
		float num = 0f;
		float num2 = 0f;
		float num3 = -this.step3TurnPointCameraRotY;
		if (baserot.y > num3)
		{
			float t = (baserot.y - num3) / (180f - num3);
			num2 = EasingCurvesUtil.easeInQuad(this.aeroCameraStep3FirstPos.x, 0f, t);
			num = this.aeroCameraStep3PosZ;
		}
		else
		{
			float t2 = baserot.y / num3;
			num2 = EasingCurvesUtil.easeOutQuad(0f, this.aeroCameraStep2And3PosX, t2);
			float t3 = (baserot.y - this.cameraStep2EndRotY) / (num3 - this.cameraStep2EndRotY);
			num = this.aeroCameraStep3PosZ * t3;
			this.aeroCameraStep3FirstPos = new UnityEngine.Vector3(num2, 0f, num);
		}
		float x = 0f;
		if (this.isLeftFlipFlop)
		{
			x = num2;
		}
		else
		{
			x = -num2;
		}
		float num4 = num - this.aerocameraStep3Posed.z;
		this.cameraAero.localPosition = new UnityEngine.Vector3(x, 0f, this.cameraAero.localPosition.z + num4);
		this.aerocameraStep3Posed.x = x;
		this.aerocameraStep3Posed.y = 0f;
		this.aerocameraStep3Posed.z = num;
	}

	private void updateCameraPosition()
	{
		UnityEngine.Vector3 a = this.thisTransform.position - this.planeLastPosition;
		this.cameraOffsetTF.position += a;
		this.planeLastPosition = this.thisTransform.position;
	}

	protected override bool canDoNextAerobatic()
	{
		return this.cameraAero.localPosition.z >= this.aeroCameraStep4InitPos.z * this.canDoNextAeroPosZ;
	}

	private void ResetAfterFlipFlop()
	{
		this.zoomCameraCombine.resetZoomCameraRight();
		this.playerControl.flyControl.ResetGravityParams();
		this.playerControl.setSpecialReset();
		FlightAcceleration.ResetInput();
	}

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
			this.cameraAero.localPosition = UnityEngine.Vector3.zero;
		}
		this.playerControl.AerobaticLastStep = false;
	}
}
