/*
 * Drives a three-stage horizontal roll. Each Update moves the player sideways by leftSpeed, then
 * advances whichever stage's timer has not yet run out. Stage 1 spins the aeroRotate transform and
 * slides and yaws the cameraAero offset out to one side. Stage 2 keeps spinning while the camera
 * swings back and lateral speed begins easing toward zero. Stage 3 unwinds the spin. Init must run
 * once to load the configured times, speed and camera offsets, and Prepare must run before each
 * roll to zero the timers and capture the starting camera and spin pose that stage 1 eases away
 * from.
 */
using System;
using UnityEngine;

public class AerobaticHorizRoll : BaseAerobatics{
	
	//菱形步骤变量
	private float horizInitSpeed;
	
	//翻滚动画时间
	private float horizStep1Time = 1.7f;//转平加绳走时
	private float horizStep2Time = 0.3f;//平行走时
	private float horizStep3Time = 1.3f;//转回正常走时
	
	//菱形摄像机偏移
	private Vector3 aeroCameraOffset = Vector3.zero;
	//Step2摄像机Z向偏移
	private readonly float step2AeroCameraOffsetZ = 2.0f;
	//菱形摄像机Y轴旋转做摄像机偏移
	private float aeroCameraRotYAngle = 10f;
	
	/// <summary>
	/// Easing curve for the lateral speed in stages 2 and 3, parsed by name from configuration in
	/// Init.
	/// </summary>
	private EasingCurvesUtil.EaseType horizRollHorizSpeedEaseType;
	//一周的角度
	private readonly float horizRollAngleZ = 736;
	/// <summary>
	/// horizRollAngleZ above is the total Z spin reached at the end of stage 2 (736 is two full
	/// turns plus 16 degrees). canDoNextAeroPosZ is the fraction of aeroCameraOffset.z that
	/// cameraAero's Z must reach (z &gt;= offset.z * 0.45) before canDoNextAerobatic reports true.
	/// </summary>
	private readonly float canDoNextAeroPosZ = 0.45f;
	
	/// <summary>
	/// Seconds spent in each stage. A stage runs while its counter is below its duration, so these
	/// three counters are also the stage state.
	/// </summary>
	private float step1usedTime = 0;
	private float step2usedTime = 0;
	private float step3usedTime = 0;
	/// <summary>
	/// Init replaces this with horizonBasicSpeed divided by aeroTimePro, while the durations are
	/// multiplied by it, so speed times duration does not depend on aeroTimePro.
	/// </summary>
	private float horizonFullSpeed = 60f;
	/// <summary>
	/// Unsigned spin of stages 1 and 2. Stage 3 starts its unwind from this value modulo 720.
	/// </summary>
	private Vector3 modelStep1And2Rot = Vector3.zero;
	
	/// <summary>
	/// Captured in Prepare, with the angles first brought into the -180..180 range. The stage 1
	/// easings start from these values.
	/// </summary>
	private Vector3 cameraAeroFirstPos = Vector3.zero;
	private Vector3 cameraAeroFirstRot = Vector3.zero;
	private Vector3 aeroRotateFirstRot = Vector3.zero;
	
	/// <summary>
	/// Model bank angles read when stage 1 starts and when it ends. GetHorizXByPlayTempRotZ uses
	/// them to scale the camera travel.
	/// </summary>
	private float playerStep1RotZ = 0;
	private float playerStep2RotZ = 0;
	
	/// <summary>
	/// Camera position after the last stage 1 frame. It is the start point of the stage 2 and 3
	/// camera easing.
	/// </summary>
	private Vector3 cameraAeroStep1LastPos = Vector3.zero;
	
	/// <summary>
	/// Lateral speed in units per second, applied along local X by Translate every frame.
	/// </summary>
	public float leftSpeed = 0; // geometryScaleModify  与speed一样

	/// <summary>
	/// Only x is used, as the velocity that CameraStep1PosX carries between frames.
	/// </summary>
	private Vector3 tempV = Vector3.zero;
    /// <summary>
    /// Time.smoothDeltaTime, cached once per frame in DoPlayerHorizonRoll. Every timing helper
    /// below reads this field, so they only give correct steps when called from there.
    /// </summary>
    private float smoothDeltaTime;

    public override void Init(ExecuteOrder executeOrderPara)
    {
        base.Init(executeOrderPara);

        horizonFullSpeed = DataMgrSingleton<EtcParam>.Inst.horizonBasicSpeed / aeroTimePro ;

        horizStep1Time = CalTime(DataMgrSingleton<EtcParam>.Inst.horizStep1Time);
        horizStep2Time = CalTime(DataMgrSingleton<EtcParam>.Inst.horizStep2Time);
        horizStep3Time = CalTime(DataMgrSingleton<EtcParam>.Inst.horizStep3Time);


        // Negated end point of the configured stage 1 camera slide. CameraStep1PosX flips its X
        // sign again for RollLeft.
        aeroCameraOffset = new Vector3(-DataMgrSingleton<EtcParam>.Inst.horizStep1EndX,0, -DataMgrSingleton<EtcParam>.Inst.horizStep1EndZ);
        aeroCameraRotYAngle = DataMgrSingleton<EtcParam>.Inst.horizCameraRotY;

        // Enum.Parse throws if the configured name does not match an EaseType member.
        horizRollHorizSpeedEaseType = (EasingCurvesUtil.EaseType)(int)System.Enum.Parse(typeof(EasingCurvesUtil.EaseType), DataMgrSingleton<EtcParam>.Inst.horizRollHorizSpeedEaseType);





    }

    /// <summary>
    /// Run after Init and before each roll. It zeroes the stage timers, picks the lateral direction
    /// (negative for RollLeft) and records the starting camera and spin pose.
    /// </summary>
    public void Prepare()
    {
        stateRest = false;
        isSendEndMsg = false;

        ClearAllUsedViriable();
        
		horizInitSpeed = playerControl.AerobaticType == AerobaticType.RollLeft ? -horizonFullSpeed : horizonFullSpeed;
        leftSpeed = horizInitSpeed;

		tempV = Vector3.zero;

		// Tells listeners to reset the camera offset rotation from its current angles over the
		// stage 1 duration.
		Messenger<Vector3,float,bool>.Broadcast("ResetCameraoffsetTFRot", cameraOffsetTF.localEulerAngles, horizStep1Time, true);

		cameraAeroFirstPos = cameraAero.localPosition;

		playerStep1RotZ = modelTF.localEulerAngles.z;
		aeroRotateFirstRot = aeroRotate.localEulerAngles;
		// Unity reports euler angles in 0..360, so 350 becomes -10 here. Easings that start from
		// this value then do not sweep nearly a full extra turn.
		if(aeroRotateFirstRot.z > 180){
			aeroRotateFirstRot.z -= 360;
		}
		
		cameraAeroFirstRot = cameraAero.localEulerAngles;
		if(cameraAeroFirstRot.y > 180){
			cameraAeroFirstRot.y -= 360;
		}
	}
	
	public void Update(){
        DoPlayerHorizonRoll();
	}

    /// <summary>
    /// 执行菱形
    /// </summary>
    private void DoPlayerHorizonRoll()
    {
        smoothDeltaTime = Time.smoothDeltaTime;
        // Until stage 3 sets stateRest, the player keeps normal flight control and forward motion.
        // After that, only the sideways drift is applied.
        if (!stateRest)
        {
            flyControl.setGravityMove(playerControl.currentAcceleration, true);
            flyControl.setFighterLocal(playerControl.currentAcceleration, playerControl.maxFighterAngle);
            flyControl.DoGeneralFollow();
            thisTransform.Translate(leftSpeed * smoothDeltaTime,
                                 0,
                                 (playerControl.speedControl.playerSpeed + playerControl.speedControl.__currentGravitySpeed) * smoothDeltaTime);
        }
        else
        {
            thisTransform.Translate(leftSpeed * smoothDeltaTime, 0, 0);
        }

        //开始旋转	
        if (step1usedTime < horizStep1Time)
        {//状态1

            // Stage 1 holds full lateral speed while the camera slides out and the model spins.
            leftSpeed = horizInitSpeed;

            //摄像机Step1位置
            CameraStep1Position();
            //摄像机Step1角度
            CameraStep1Rot();

            //模型Step1和2的旋转
            ModelStep1And2Rotate();

            step1usedTime += smoothDeltaTime;

            if (step1usedTime >= horizStep1Time)
            {
                // Read on the frame stage 1 finishes, so stage 2 scales the camera return by the
                // bank at that moment.
                playerStep2RotZ = modelTF.localEulerAngles.z;
            }
        }
        else if (step2usedTime < horizStep2Time)
        {//状态2

            //横向速度变化步骤
            float tempProgress = Mathf.Abs(cameraAero.localPosition.x / aeroCameraOffset.x);
            // Progress measures how far the camera has come back from its side offset. With
            // aeroCameraOffset.x at -3 and camera x at -1.5, the ratio is 0.5 and progress is 0.5.
            // At the full offset progress is 0, and at the centre it is 1, which drives leftSpeed
            // from horizInitSpeed toward 0.
            tempProgress = tempProgress >= 1f ? 1f : tempProgress;
            tempProgress = 1 - tempProgress;

            leftSpeed = EasingCurvesUtil.Easing(horizInitSpeed, 0f, tempProgress, horizRollHorizSpeedEaseType);

            //摄像机step2与Step3角度
            CameraStep2And3Position();
            CameraStep2And3Rot();

            //模型Step1和2的旋转
            ModelStep1And2Rotate();

            step2usedTime += smoothDeltaTime;
        }
        else if (step3usedTime < horizStep3Time)
        {//状态3

            //横向速度变化步骤
            float tempProgress = Mathf.Abs(cameraAero.localPosition.x / aeroCameraOffset.x);
            tempProgress = tempProgress >= 1f ? 1f : tempProgress;
            tempProgress = 1 - tempProgress;

            leftSpeed = EasingCurvesUtil.Easing(horizInitSpeed, 0f, tempProgress, horizRollHorizSpeedEaseType);


            ModelStep3Rotate();

            // stateRest and isSendEndMsg make the reset and the trail message fire only once per
            // roll. Prepare clears both flags.
            if (canDoNextAerobatic() && !stateRest)
            {
                stateRest = true;

                ResetAfterHozironRoll();
            }

            if (CanSendMsgEndingForTrail() && !isSendEndMsg)
            {
                isSendEndMsg = true;
                // Passes twice the stage 3 duration as the remaining time.
                SendMsgEndingForTrail(playerControl.AerobaticType, horizStep3Time * 2);
            }


            //摄像机step2与Step3角度
            CameraStep2And3Position();
            CameraStep2And3Rot();

            // Once this passes the stage 3 duration, the next frame takes the final branch, where
            // ResetEnd zeroes all counters. A further Update would then start stage 1 again, so
            // updates must stop or Prepare must run.
            step3usedTime += smoothDeltaTime;
        }
        else
        {
            //结束高速翻滚
            ResetEnd(true);

            //发送清除高速翻滚结束消息
            SendMsgEndForTrail();
        }
    }

    /// <summary>
    /// 执行Step1和Step2的模型旋转
    /// </summary>
    private void ModelStep1And2Rotate()
    {
        // Spin progress spans stages 1 and 2 together and includes this frame's delta. For
        // example, 1.0 s used of a 2.0 s total, plus 0.02 s, gives 0.51.
        float tempProgress = (step1usedTime + step2usedTime + smoothDeltaTime) / (horizStep1Time + horizStep2Time);
        tempProgress = tempProgress >= 1f ? 1f : tempProgress;
        // Eases from the captured start angle up to horizRollAngleZ. RollRight applies the same
        // angle negated.
        modelStep1And2Rot.z = EasingCurvesUtil.easeOutQuad(0, horizRollAngleZ - aeroRotateFirstRot.z, tempProgress);
        modelStep1And2Rot.z += aeroRotateFirstRot.z;

        if (playerControl.AerobaticType == AerobaticType.RollLeft)
        {
            aeroRotate.localEulerAngles = new Vector3(0, 0, modelStep1And2Rot.z);
        }
        else
        {
            aeroRotate.localEulerAngles = new Vector3(0, 0, -modelStep1And2Rot.z);
        }
    }

    private void ModelStep3Rotate()
    {
        Vector3 targetRot = Vector3.zero;
        float tempProgress = (step3usedTime + smoothDeltaTime) / horizStep3Time;
        tempProgress = tempProgress >= 1f ? 1f : tempProgress;
        // Starting from the angle modulo 720 drops whole double turns, so after 736 the unwind
        // covers 16 degrees rather than 736.
        targetRot.z = EasingCurvesUtil.easeOutCubic(modelStep1And2Rot.z % 720, 0, tempProgress);

        if (playerControl.AerobaticType == AerobaticType.RollLeft)
        {
            aeroRotate.localEulerAngles = new Vector3(0, 0, targetRot.z);
        }
        else
        {
            aeroRotate.localEulerAngles = new Vector3(0, 0, -targetRot.z);
        } 
    }
	
	//摄像机角度控制
    private void CameraStep1Rot()
    {
        // Over stage 1 the camera yaws linearly from its captured yaw to the signed target, which
        // is negative for RollLeft.
        float targetRotY = aeroCameraRotYAngle;
        if (playerControl.AerobaticType == AerobaticType.RollLeft)
        {
            targetRotY = -aeroCameraRotYAngle;
        }
        else
        {
            targetRotY = aeroCameraRotYAngle;
        }
        Vector3 cameraRot = cameraAero.localEulerAngles;

		float tempProgress = (step1usedTime + smoothDeltaTime) / horizStep1Time;
		tempProgress = tempProgress >= 1f ? 1f:tempProgress;
		cameraRot.y = EasingCurvesUtil.linear(0, targetRotY - cameraAeroFirstRot.y, tempProgress);
		cameraRot.y += cameraAeroFirstRot.y;


		cameraAero.localEulerAngles = cameraRot;
    }

    /// <summary>
    /// 执行摄像机位置
    /// </summary>
    private void CameraStep1Position()
    {
        Vector3 cameraPos = cameraAero.localPosition;

        if (playerControl.AerobaticType == AerobaticType.RollLeft)
        {
            // The sideways target is the offset X times the stage 1 ratio, between 0.666 and 1
            // depending on bank. CameraStep1PosX covers the distance left from the starting X.
            float tempOffsetX = -aeroCameraOffset.x * GetHorizXByPlayTempRotZ(1);
			cameraPos.x = CameraStep1PosX(tempOffsetX - cameraAeroFirstPos.x, cameraPos.x, ref tempV.x, step1usedTime, horizStep1Time);
        }
        else
        {
            float tempOffsetX = aeroCameraOffset.x * GetHorizXByPlayTempRotZ(1);
			cameraPos.x = CameraStep1PosX(tempOffsetX - cameraAeroFirstPos.x, cameraPos.x, ref tempV.x, step1usedTime, horizStep1Time);
        }

		float tempProgress = (step1usedTime + smoothDeltaTime) / horizStep1Time;
		tempProgress = tempProgress >= 1f ? 1f:tempProgress;
		
		// Z eases out over stage 1 from its starting value to aeroCameraOffset.z.
		cameraPos.z = EasingCurvesUtil.easeOutCubic(0, aeroCameraOffset.z - cameraAeroFirstPos.z, tempProgress) + cameraAeroFirstPos.z;

        cameraAero.localPosition = cameraPos;

		cameraAeroStep1LastPos = cameraAero.localPosition;

    }

    private void CameraStep2And3Rot()
    {
        float targetRotY = 0;
        if (playerControl.AerobaticType == AerobaticType.RollLeft)
        {
            targetRotY = -aeroCameraRotYAngle;
        }
        else
        {
            targetRotY = aeroCameraRotYAngle;
        }
        Vector3 cameraRot = cameraAero.localEulerAngles;

        float tempProgress = (step2usedTime + step3usedTime + smoothDeltaTime) / (horizStep2Time + horizStep3Time);
        tempProgress = tempProgress >= 1f ? 1f : tempProgress;
        // Progress across stages 2 and 3 is multiplied by the stage 2 ratio (1.2 to 1.6) and
        // clamped, so the camera is back at yaw 0 before the stages end. With ratio 1.5, progress
        // 0.5 becomes 0.75.
        float tempHorizXPro = tempProgress * GetHorizXByPlayTempRotZ(2);
        tempHorizXPro = tempHorizXPro >= 1f ? 1f : tempHorizXPro;

        cameraRot.y = EasingCurvesUtil.easeOutQuad(targetRotY, 0, tempHorizXPro);


        cameraAero.localEulerAngles = cameraRot;
    }

    private void CameraStep2And3Position()
    {
        Vector3 cameraPos = cameraAero.localPosition;

        float tempProgress = (step2usedTime + step3usedTime + smoothDeltaTime) / (horizStep2Time + horizStep3Time);
        tempProgress = tempProgress >= 1f ? 1f : tempProgress;

        float tempHorizXPro = tempProgress * GetHorizXByPlayTempRotZ(2);
        tempHorizXPro = tempHorizXPro >= 1f ? 1f : tempHorizXPro;
        cameraPos.x = EasingCurvesUtil.easeOutQuart(cameraAeroStep1LastPos.x, 0f, tempHorizXPro);
        // During the stage 2 span, Z moves from its stage 1 end by step2AeroCameraOffsetZ. After
        // that span, it eases from there to 0 over the stage 3 duration.
        if ((step2usedTime + step3usedTime + smoothDeltaTime) <= horizStep2Time)
        {
            tempProgress = (step2usedTime + step3usedTime + smoothDeltaTime) / horizStep2Time;
            cameraPos.z = EasingCurvesUtil.easeInQuad(cameraAeroStep1LastPos.z, cameraAeroStep1LastPos.z + step2AeroCameraOffsetZ, tempProgress);
        }
        else
        {
            tempProgress = (step2usedTime + step3usedTime + smoothDeltaTime - horizStep2Time) / horizStep3Time;
            tempProgress = tempProgress >= 1f ? 1f : tempProgress;
            cameraPos.z = EasingCurvesUtil.easeOutQuart(cameraAeroStep1LastPos.z + step2AeroCameraOffsetZ, 0, tempProgress);
        }
        cameraAero.localPosition = cameraPos;
    }

    protected override bool canDoNextAerobatic()
    {
        // With a horizStep1EndZ of 4, the offset Z is -4 and the threshold is -1.8.
        if (cameraAero.localPosition.z >= aeroCameraOffset.z * canDoNextAeroPosZ)
        {
            return true;
        }

        return false;

    }

    /// <summary>
    /// Advances curpos by one frame of a speed profile that covers distance in needtime. Speed
    /// stays constant at pv for the first 60% of the time, then falls linearly to zero. pv =
    /// 2d/(1.2T + 0.4T) makes the areas sum to d: for d = 3 and T = 2, pv = 1.875 and the
    /// deceleration is 2.34375, giving 2.25 + 0.75 = 3. A frame that crosses a phase boundary is
    /// split there. Because the result adds to curpos, nothing else may move camera X during stage
    /// 1.
    /// </summary>
    private float CameraStep1PosX(float distance, float curpos, ref float curV,float usedtime, float needtime)
    {
		//匀速运动時间比率
		float proTime = 0.6f;


		float proTimeTime = needtime * proTime;
        float lerpTime = needtime - proTimeTime;
		float pv = 2 * distance / (2 * proTimeTime + lerpTime);
		float lerpa = pv / lerpTime;
		
		float resultPos = curpos;
		if(usedtime < proTimeTime){
			curV = pv;
			if(usedtime + smoothDeltaTime <= proTimeTime){
				resultPos += curV*smoothDeltaTime;
			}else{
				resultPos += curV * (proTimeTime-usedtime); 
				resultPos += curV*(smoothDeltaTime+usedtime-proTimeTime)-0.5f*lerpa*Mathf.Pow(smoothDeltaTime+usedtime-proTimeTime,2);
			}
		}else if(usedtime < needtime){
			// curV is the speed at the start of this frame. The last frame is clipped so the
			// motion ends exactly at needtime.
			curV = lerpa * (needtime - usedtime);
			if(usedtime + smoothDeltaTime <= needtime){
				resultPos += curV * smoothDeltaTime - 0.5f*lerpa*Mathf.Pow(smoothDeltaTime,2);
			}else{
				resultPos += curV * (needtime-usedtime) - 0.5f*lerpa*Mathf.Pow(needtime-usedtime,2);
			}
		}else{
			curV = 0;
		}
		
		return resultPos;
	}
	
	/// <summary>
	/// Uses the same camera Z test as canDoNextAerobatic, but the fraction depends on bank. It is
	/// 0.05 when banked against the roll; otherwise it is Mathf.Lerp from 0.01 to 0.7 by bank /
	/// maxFighterAngle. A bank of 15 with maxFighterAngle 30 gives 0.355.
	/// </summary>
	protected bool CanSendMsgEndingForTrail()
    {
		
		//默认剩余距离最远为0.7
		float defLeftDis = 0.7f;
		
		//最小距离为0.01
		float minLeftDis = 0.01f;
		
		float tempEndProgress = 0;
		
		Vector3 rot = modelTF.localEulerAngles;
		rot.z = CorrectRot(rot.z);
		if(IsReverseHozironRoll(rot.z)){
			tempEndProgress = 0.05f;
		}else{
			float tempRotZ = Mathf.Abs(rot.z);
			tempEndProgress = Mathf.Lerp(minLeftDis, defLeftDis, tempRotZ/playerControl.maxFighterAngle);
		}
		
		if(cameraAero.localPosition.z >= aeroCameraOffset.z * tempEndProgress){
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// 获取x位置比例
	/// </summary>
	/// <returns>The horizontal x ratio.</returns>
	/// <param name="step">Step.</param>
	private float GetHorizXByPlayTempRotZ(int step){
		//走第二步时，飞机旋转角度由正常转为反向
		
		float tempProgress = 1;
		// Step 1 shrinks the sideways camera travel from 1 toward 0.666 as bank approaches
		// maxFighterAngle, unless the bank opposes the roll. Step 2 speeds the camera return from
		// 1.2 up to 1.6. Mathf.Lerp clamps its input, so larger banks give the end value. Any
		// other step number returns 1.
		if(step == 1){
			
			float tempPlayerRotZ = CorrectRot(playerStep1RotZ);
			if(IsReverseHozironRoll(tempPlayerRotZ)){
				tempProgress = 1;
			}else{
				tempProgress = Mathf.Lerp(1, 0.666f, Mathf.Abs(tempPlayerRotZ/playerControl.maxFighterAngle));
			}
		}else if(step == 2){
			
			float tempPlayerRotZ = CorrectRot(playerStep2RotZ);
			if(IsReverseHozironRoll(tempPlayerRotZ)){
				tempProgress = 1.2f;
			}else{
				tempProgress = Mathf.Lerp(1.2f, 1.6f, Mathf.Abs(tempPlayerRotZ/playerControl.maxFighterAngle));
			}
		}else{
			tempProgress = 1;
		}
		
		return tempProgress;
	}
	
	private bool IsReverseHozironRoll(float rotZ){
		// Angles within ±5 degrees count as not reversed. A positive angle counts as reversed for
		// RollRight, and a negative angle for RollLeft.
		if(rotZ > 5){
			if(playerControl.AerobaticType == AerobaticType.RollRight){
				return true;
			}else{
				return false;
			}
		}else if(rotZ < -5){
			if(playerControl.AerobaticType == AerobaticType.RollLeft){
				return true;
			}else{
				return false;
			}
		}else{
			return false;
		}
	}
	
	private void ResetAfterHozironRoll(){
        playerControl.setSpecialReset();
	}
	
	private void ClearAllUsedViriable(){
		step1usedTime = 0;
		step2usedTime = 0;
		step3usedTime = 0;
		
		tempV = Vector3.zero;
		
		modelStep1And2Rot = Vector3.zero;
	}

	/// <summary>
	/// 结束横滚
	/// </summary>
	public override void ResetEnd(bool normalEnd){
		ClearAllUsedViriable();
		// ResetEnd(false), used when a new maneuver starts before this one finished, leaves the
		// camera where it is. Only a normal finish snaps cameraAero back to zero.
		if(normalEnd){
			cameraAero.localPosition = Vector3.zero;
			cameraAero.localEulerAngles = Vector3.zero;
		}
		
		leftSpeed = 0;

        // Clearing this flag makes the next AerobaticsManager.Prepare skip its reset pass.
        playerControl.AerobaticLastStep = false;
    }
	
}
