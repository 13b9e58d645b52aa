/*
 * Smooths tilt input into plane motion: setGravityMove turns it into a rotation speed applied to
 * the plane transform, setFighterLocal eases the model's local pitch, yaw and roll toward angles
 * derived from it, and setCameraOffset passes a sideways offset to ZoomCameraCombine. Each eased
 * value goes through getMoveValue or getBDMoveValue, which keep a velocity, a run start, the
 * previous target and an accumulated time per axis in ref fields. initTransfomrAndScript must run
 * before setGravityMove or setCameraOffset, because those read speedControl and zoomCameraCombine,
 * and OnUpdate stores the input that setCameraOffset reads.
 */
using System;
using UnityEngine;

[Serializable]
public class FlyControl
{

	private Transform thisTransform;
	private Transform modelTF;
	
	
	private ZoomCameraCombine zoomCameraCombine;
	private SpeedControl speedControl;
	private PlayerBalanceKeeper balanceKeeper;
	
	public FlyCtlParams flyControlParams = new FlyCtlParams();
	/// <summary>
	/// Last input given to OnUpdate. Only setCameraOffset reads it; the other public methods take
	/// the input as a parameter.
	/// </summary>
	private Vector3 currentAcceleration = Vector3.zero;
	/// <summary>
	/// Rotation speed in degrees per second about local x and y. setGravityMove eases it and
	/// ResetGravityParams zeroes it.
	/// </summary>
	public Vector3 currentRotateSpeed;
	private float gravityMovePro;
	

	public void initTransfomrAndScript(ExecuteOrder executeOrder)
	{
		speedControl = executeOrder.speedControl;
		zoomCameraCombine = executeOrder.zoomCameraCombine;
	}

	/// <summary>
	/// The balance keeper is bound to the same transform that setGravityMove rotates.
	/// </summary>
	public FlyControl(Transform thisTF, Transform _modelTF)
	{
		thisTransform = thisTF;
		modelTF = _modelTF;
		this.balanceKeeper = new PlayerBalanceKeeper(thisTF);
	}

	public void OnUpdate(Vector3 input)
	{
		currentAcceleration = input;
	}
	#region Gravity Move
	public float GravityMovePro {
		get {
			return gravityMovePro;
		}
	}
		
	/// <summary>
	/// Per-axis state for setGravityMove, passed by ref into getMoveValue: previous target,
	/// velocity, start of the current run of targets, and time spent in that run.
	/// </summary>
	private float lastGXS = 0;
	private float lastGXV = 0;
	private float GXAccStartS = 0;
	private float GXAccTime = 0;

	private float lastGYS = 0;
	private float lastGYV = 0;
	private float GYAccStartS = 0;
	private float GYAccTime = 0;

	public void setGravityMove(Vector3 currentAcceleration, bool isAutoAdjust)
	{
		Vector3 shouldValue = Vector3.zero;

		float xLastMaxRot = speedControl.gravityRotateSpeed.x;
		float yLastMaxRot = speedControl.gravityRotateSpeed.y;
		
		// Horizontal tilt sets the target for rotation about y, and vertical tilt sets the target
		// about x. Progress is the absolute input over the FlightAcceleration limit and is not
		// clamped here.
		float progressX = CalcInputProgressX(currentAcceleration);
		shouldValue.y = EasingCurvesUtil.easeInQuad(0, xLastMaxRot, progressX);


		float progressY = CalcInputProgressY(currentAcceleration);
		shouldValue.x = EasingCurvesUtil.easeInQuad(0, yLastMaxRot, progressY);

		// The summed progress is capped at 1: inputs giving 0.3 and 0.5 yield 0.8, while 0.6 and
		// 0.7 yield 1.
		gravityMovePro = progressX + progressY;
		gravityMovePro = gravityMovePro > 1 ? 1 : gravityMovePro;
		
		// The easing works on magnitudes, so the input's sign is restored afterwards.
		if (currentAcceleration.x < 0)
            shouldValue.y = -shouldValue.y;

		if (currentAcceleration.y < 0)
            shouldValue.x = -shouldValue.x;

		AccDecParams accDecParam;
		accDecParam = new AccDecParams();
		accDecParam.VProS = flyControlParams.gravityMoveVProS;
		accDecParam.accTimeMax = flyControlParams.gravityMoveAccTimeMax;
		accDecParam.accTimeMin = flyControlParams.gravityMoveAccTimeMin;
		accDecParam.accTimeEaseType = flyControlParams.gravityMoveAccTimeEaseType;
		
		currentRotateSpeed.x = getMoveValue(currentRotateSpeed.x, shouldValue.x, xLastMaxRot , accDecParam, ref lastGXV , ref GXAccStartS, ref lastGXS, ref GXAccTime);
		currentRotateSpeed.y = getMoveValue(currentRotateSpeed.y, shouldValue.y, yLastMaxRot , accDecParam, ref lastGYV , ref GYAccStartS, ref lastGYS, ref GYAccTime);
		thisTransform.Rotate(currentRotateSpeed * Time.smoothDeltaTime , Space.Self);


        if (isAutoAdjust)
        {
            balanceKeeper.AutoKeepBalance(currentAcceleration);
        }
	}
	
	/// <summary>
	/// Clears the gravity smoothing state and stops rotation, so the next setGravityMove starts
	/// from rest; the model-angle state used by setFighterLocal is kept.
	/// </summary>
	public void ResetGravityParams()
	{
		lastGXS = 0;
		lastGXV = 0;
		GXAccStartS = 0;
		GXAccTime = 0;

		lastGYS = 0;
		lastGYV = 0;
		GYAccStartS = 0;
		GYAccTime = 0;
		
		currentRotateSpeed = Vector3.zero;
	}
	#endregion

	/// <summary>
	/// Moves curValue one frame toward shouldValue and returns it, keeping lastV, startValue,
	/// lastShouldValue and accTime per axis between calls. When the velocity already reaches 57
	/// times distance times VProS, it takes a direct step at 60 times that rate and stops at the
	/// target. Otherwise it uses Mathf.SmoothDamp with a smoothing time eased between accTimeMax
	/// and accTimeMin. lastShouldValue is updated on every call, even when the value already equals
	/// its target.
	/// </summary>
	private float getMoveValue(float curValue, float shouldValue, float maxValue, AccDecParams accDecParam, ref float lastV, ref float startValue, ref float lastShouldValue, ref float accTime)
	{
		float ret = curValue;
		if (ret != shouldValue)
		{
			float start = ret;
			// A velocity pointing away from the new target is dropped before any step is taken.
			if ((shouldValue - ret) * lastV < 0) {
				lastV = 0;
			}
			
			float deltaTime = Time.smoothDeltaTime;
			float distance = shouldValue - ret;
			
			
			float endAccPro = 0f;
			// Example: distance 10 and VProS 0.06 give VJudge 0.6 and a threshold of 34.2 per
			// second toward the target.
			float VJudge = distance * accDecParam.VProS;
			float VProS = VJudge * 57f;
			float VPro23 = VJudge * 60f;

			if (distance > 0)
			{

				if (lastV >= VProS )
				{
					float changeProgress;
					changeProgress = VJudge
						/ (Mathf.Pow(
							(1f + accDecParam.VProS), 
							deltaTime)
					);
					// Continuing that example at 60 frames per second, lastV becomes about 35.97
					// and the step about 0.6; both shrink as the distance closes.
					lastV = changeProgress * 60;
					ret += lastV * deltaTime;
					if (ret > shouldValue) {
						ret = shouldValue;
					}
				}
				else
				{
                    float modelRotYTimeMainPro = flyControlParams.modelRotYTimeMainPro;
                    float zoomCamereXContinusAccPro = flyControlParams.zoomCamereXContinusAccPro;

					// A zero or opposing velocity starts a new run from the last target, with no
					// accumulated time.
					if (distance * lastV <= 0)
					{
						lastV = 0;
						startValue = lastShouldValue;
						accTime = 0;
					}
					
                    // A large change in the target that continues the run, and is also large
                    // relative to maxValue, keeps accumulating time. Any other large change
                    // restarts the run, and a small change counts as steady input.
                    float changeToShouldValueProgress = shouldValue - lastShouldValue;
                    if (Mathf.Abs(changeToShouldValueProgress) >= Mathf.Abs(lastShouldValue - startValue) * zoomCamereXContinusAccPro * deltaTime * 30)
					{
						if (changeToShouldValueProgress * (lastShouldValue - startValue) > 0 && Mathf.Abs(changeToShouldValueProgress) >= maxValue * zoomCamereXContinusAccPro * deltaTime * 30)
						{
							accTime += Time.smoothDeltaTime;
						}
						else
						{
							startValue = lastShouldValue;
							accTime = 0;
						}
					}
					else
                        accTime += Time.smoothDeltaTime;

					// Far from the target, endAccPro approaches 1. A maxValue of 0 gives infinity
					// here, which the cap turns into 1.
					endAccPro = Mathf.Abs(distance) / maxValue;
					endAccPro = endAccPro > 1 ? 1 : endAccPro;
					
					float maxAngleProgress = (accTime / accDecParam.accTimeMax);
					maxAngleProgress = maxAngleProgress > 1 ? 1 : maxAngleProgress;
					
					float accTimeMaxByEndAccPro = EasingCurvesUtil.Easing(accDecParam.accTimeMax, accDecParam.accTimeMin, endAccPro, accDecParam.accTimeEaseType);
                    float accTimeMaxByMaxAngleAccPro = EasingCurvesUtil.Easing(accDecParam.accTimeMax, accDecParam.accTimeMin, maxAngleProgress, accDecParam.accTimeEaseType);
					
					float accTimeMax = 0;
					// The larger of the two progresses gets weight modelRotYTimeMainPro and the
					// smaller gets the rest; with the default 0.1, that is a 0.1 and 0.9 split.
					if (endAccPro >= maxAngleProgress)
					{
                        accTimeMax = modelRotYTimeMainPro * accTimeMaxByEndAccPro + (1f - modelRotYTimeMainPro) * accTimeMaxByMaxAngleAccPro;
					} 
					else {
                        accTimeMax = modelRotYTimeMainPro * accTimeMaxByMaxAngleAccPro + (1f - modelRotYTimeMainPro) * accTimeMaxByEndAccPro;
					}

					// SmoothDamp writes the new velocity back into lastV for the next frame.
					ret = Mathf.SmoothDamp(ret, shouldValue, ref lastV, accTimeMax);
				}
			} 
			else 
			{

				// Mirror of the branch above for a target below the value. VProS is negative here,
				// so the test and the clamp are reversed.
				if (lastV <= VProS )
				{
					float changeProgress;
					changeProgress = VJudge
							/ (Mathf.Pow(
								(1f + accDecParam.VProS), 
								deltaTime)
						);
					lastV = changeProgress * 60;
					ret += lastV * deltaTime;
					if (ret < shouldValue) {
						ret = shouldValue;
					}
				}
				else
				{
                    float modelRotYTimeMainPro = flyControlParams.modelRotYTimeMainPro;
                    float zoomCamereXContinusAccPro = flyControlParams.zoomCamereXContinusAccPro;

					if (distance * lastV <= 0)
					{
						lastV = 0;
						startValue = lastShouldValue;
						accTime = 0;
					}
					
                    float changeToShouldValueProgress = shouldValue - lastShouldValue;
                    if (Mathf.Abs(changeToShouldValueProgress) >= Mathf.Abs(lastShouldValue - startValue) * zoomCamereXContinusAccPro * deltaTime * 30)
					{
						if (changeToShouldValueProgress * (lastShouldValue - startValue) > 0 && Mathf.Abs(changeToShouldValueProgress) >= maxValue * zoomCamereXContinusAccPro * deltaTime * 30)
						{
							accTime += Time.smoothDeltaTime;
						}
						else
						{
							startValue = lastShouldValue;
							accTime = 0;
						}
					}
					else
                        accTime += Time.smoothDeltaTime;

					endAccPro = Mathf.Abs(distance) / maxValue;
					endAccPro = endAccPro > 1 ? 1 : endAccPro;
					
					float maxAngleProgress = (accTime / accDecParam.accTimeMax);
					maxAngleProgress = maxAngleProgress > 1 ? 1 : maxAngleProgress;
					
					float accTimeMaxByEndAccPro = EasingCurvesUtil.Easing(accDecParam.accTimeMax, accDecParam.accTimeMin, endAccPro, accDecParam.accTimeEaseType);
                    float accTimeMaxByMaxAngleAccPro = EasingCurvesUtil.Easing(accDecParam.accTimeMax, accDecParam.accTimeMin, maxAngleProgress, accDecParam.accTimeEaseType);
					
					float accTimeMax = 0;
					if (endAccPro >= maxAngleProgress)
					{
                        accTimeMax = modelRotYTimeMainPro * accTimeMaxByEndAccPro + (1f - modelRotYTimeMainPro) * accTimeMaxByMaxAngleAccPro;
					} 
					else {
                        accTimeMax = modelRotYTimeMainPro * accTimeMaxByMaxAngleAccPro + (1f - modelRotYTimeMainPro) * accTimeMaxByEndAccPro;
					}
					ret = Mathf.SmoothDamp(ret, shouldValue, ref lastV, accTimeMax);
				}
			}
        }
		lastShouldValue = shouldValue;
		return ret;
	}
	
	/// <summary>
	/// Takes the same SmoothDamp path as getMoveValue, without the direct-step branch, and takes
	/// its timing from the modelRotY fields. setFighterLocal uses it for model pitch and yaw.
	/// </summary>
	private float getBDMoveValue(float curValue, float shouldValue, float maxValue, ref float lastV, ref float startValue, ref float lastShouldValue, ref float accTime)
	{
		float ret = curValue;
		if (ret != shouldValue)
		{
			float start = ret;
			if ((shouldValue - ret) * lastV < 0) {
				lastV = 0;
			}
			
			
			float modelRotYTimeMax = flyControlParams.modelRotYTimeMax;
			float modelRotYTimeMin = flyControlParams.modelRotYTimeMin;
			EasingCurvesUtil.EaseType modelRotYTimeEaseType = flyControlParams.modelRotYTimeEaseType;
			float modelRotYTimeMainPro = flyControlParams.modelRotYTimeMainPro;
			float zoomCamereXContinusAccPro = flyControlParams.zoomCamereXContinusAccPro;

			float distance = shouldValue - ret;
			if (distance * lastV <= 0)
			{
				lastV = 0;
				startValue = lastShouldValue;
				accTime = 0;
			}
			
			float deltaTime = Time.smoothDeltaTime;
            float changeToShouldValueProgress = shouldValue - lastShouldValue;
            if (Mathf.Abs(changeToShouldValueProgress) >= Mathf.Abs(lastShouldValue - startValue) * zoomCamereXContinusAccPro * deltaTime * 30)
			{
				if (changeToShouldValueProgress * (lastShouldValue - startValue) > 0 && Mathf.Abs(changeToShouldValueProgress) >= maxValue * zoomCamereXContinusAccPro * deltaTime * 30)
				{
					accTime += deltaTime;
				}
				else
				{
					startValue = lastShouldValue;
					accTime = 0;
				}
			}
			else
                accTime += deltaTime;


			float endAccPro = Mathf.Abs(distance) / maxValue;
			endAccPro = endAccPro > 1 ? 1 : endAccPro;
			
			float maxAngleProgress = (accTime / modelRotYTimeMax);
			maxAngleProgress = maxAngleProgress > 1 ? 1 : maxAngleProgress;
			
			float accTimeMaxByEndAccPro = EasingCurvesUtil.Easing(modelRotYTimeMax, modelRotYTimeMin, endAccPro, modelRotYTimeEaseType);
            float accTimeMaxByMaxAngleAccPro = EasingCurvesUtil.Easing(modelRotYTimeMax, modelRotYTimeMin, maxAngleProgress, modelRotYTimeEaseType);
			
			float accTimeMax = 0;
			if (endAccPro >= maxAngleProgress)
			{
                accTimeMax = modelRotYTimeMainPro * accTimeMaxByEndAccPro + (1f - modelRotYTimeMainPro) * accTimeMaxByMaxAngleAccPro;
			}
			else
			{
                accTimeMax = modelRotYTimeMainPro * accTimeMaxByMaxAngleAccPro + (1f - modelRotYTimeMainPro) * accTimeMaxByEndAccPro;
			}
			
			
			ret = Mathf.SmoothDamp(ret, shouldValue, ref lastV, accTimeMax);
        }
		lastShouldValue = shouldValue;
		return ret;
	}

	public void DoGeneralFollow()
	{
		setCameraOffset();
	}

	/// <summary>
	/// Reads the input stored by OnUpdate, so it reflects the last stored tilt if OnUpdate has not
	/// run since.
	/// </summary>
	public void setCameraOffset()
	{
		Vector3 xy = currentAcceleration;


		float xProgress = CalcInputProgressX(xy);
		// Offset is the SX curve at the horizontal progress times zoomCameraX, signed like the
		// input. With the default straight SX, a progress of 0.5 gives 1.45.
		float xCameraOffset = flyControlParams.SX.Evaluate(xProgress) * flyControlParams.zoomCameraX;
		
		if (xy.x < 0)
			xCameraOffset = -xCameraOffset;

		zoomCameraCombine.setZoomCameraRight(
            xCameraOffset
            , flyControlParams.zoomCameraX
			, flyControlParams.modelRotYTimeMin
			, flyControlParams.modelRotYTimeMax
			, flyControlParams.modelRotYTimeMainPro
			, flyControlParams.zoomCamereXContinusAccPro
			, flyControlParams.modelRotYTimeEaseType
		);
	}


    /// <summary>
    /// Progress is the absolute input divided by the FlightAcceleration limit, so the limit 0.4144
    /// maps to 1 and half of it maps to 0.5.
    /// </summary>
    private float CalcInputProgressX(Vector3 acceleration)
    {
        return 1f / FlightAcceleration.maxAcceleration.x * Mathf.Abs(acceleration.x);
    }

    private float CalcInputProgressY(Vector3 acceleration)
    {
        return 1f / FlightAcceleration.maxAcceleration.y * Mathf.Abs(acceleration.y);
    }

    /// <summary>
    /// Vertical tilt drives the model's pitch, and horizontal tilt drives its yaw and roll. All
    /// three angles are written at once at the end.
    /// </summary>
    public void setFighterLocal(Vector3 currentAcceleration, float maxAngleZ)
	{
        float progressY = CalcInputProgressY(currentAcceleration);
        progressY = progressY >= 1 ? 1 : progressY;


        // 通过输入速度算出x方向应有的动画角度
        float shouldLocalX = flyControlParams.SX.Evaluate(progressY) * flyControlParams.maxAngleX;
		if (currentAcceleration.y < 0) {
			shouldLocalX *= -1;
		}


		// 当前model的x欧拉角度 转 正负值
		float curLocalX = CorrectRot(modelTF.localEulerAngles.x);

		
		// 通过输入速度算出z方向应有的动画角度
        float progressX = CalcInputProgressX(currentAcceleration);
        progressX = progressX >= 1 ? 1 : progressX;
        // Roll reaches its full share early: with modelRotZMul 1.1, a progress of about 0.91
        // already gives 1.
        float rotZPro = progressX * flyControlParams.modelRotZMul;
        rotZPro = rotZPro >= 1 ? 1 : rotZPro;
        float shouldLocalZ = EasingCurvesUtil.Easing(0, 1, rotZPro, flyControlParams.modelRotateValueZEaseType) * maxAngleZ;



		// Roll takes the opposite sign of horizontal tilt, while yaw below takes the same sign.
		if (currentAcceleration.x > 0)
			shouldLocalZ *= -1;
		
		float curLocalZ = CorrectRot(modelTF.localEulerAngles.z);
		
        float shouldModelRotY = flyControlParams.SX.Evaluate(progressX) * flyControlParams.modelMaxRotateY;
		if (currentAcceleration.x < 0)
			shouldModelRotY *= -1;
		
		
		float curModelRotY = CorrectRot(modelTF.localEulerAngles.y);

		// Pitch and yaw use the modelRotY timing. Roll uses getMoveValue with the modelRotZ
		// parameters and is bounded by the caller's maxAngleZ.
		curLocalX = getBDMoveValue(curLocalX, shouldLocalX, flyControlParams.maxAngleX, ref lastXV, ref xAccStartS, ref lastXS, ref xAccTime);
		curModelRotY = getBDMoveValue(curModelRotY, shouldModelRotY, flyControlParams.modelMaxRotateY, ref lastYV, ref yAccStartS, ref lastYS, ref yAccTime);
		
		AccDecParams accDecParam;
		accDecParam = new AccDecParams();
		accDecParam.VProS = flyControlParams.modelRotZVProS;
		accDecParam.accTimeMax = flyControlParams.modelRotZAccTimeMax;
		accDecParam.accTimeMin = flyControlParams.modelRotZAccTimeMin;
		accDecParam.accTimeEaseType = flyControlParams.modelRotZAccTimeEaseType;
		
        curLocalZ = getMoveValue(curLocalZ, shouldLocalZ, maxAngleZ, accDecParam ,ref lastZV , ref zAccStartS , ref lastZS, ref zAccTime);

		
		modelTF.localEulerAngles = new Vector3(curLocalX, curModelRotY, curLocalZ);
	}
	
	/// <summary>
	/// Per-axis smoothing state for model pitch, yaw and roll, kept apart from the gravity state.
	/// </summary>
	private float lastXS = 0;
	private float lastXV = 0;
	private float xAccStartS = 0;
	private float xAccTime = 0;

	private float lastYS = 0;
	private float lastYV = 0;
	private float yAccStartS = 0;
	private float yAccTime = 0;

	private float lastZS = 0;
	private float lastZV = 0;
	private float zAccStartS = 0;
	private float zAccTime = 0;
	/// <summary>
	/// Maps a Euler angle to a signed range so that distances to targets are measured the short
	/// way. For example, 350 becomes -10, -190 becomes 170, 180 stays 180, and anything within
	/// 0.0005 of 0 becomes exactly 0.
	/// </summary>
	private float CorrectRot(float rot)
	{
		float ret = 0;
		if (rot >= 0) {
            if (rot <= 0.0005f)
			{
				ret = 0;
			}
			else {
				ret = rot <= 180f ? rot : rot - 360f ;
			}
		} 
		else {
            if (rot >= -0.0005f)
			{
				ret = 0;
			}
			else {
				ret = rot > -180f ? rot : rot + 360f;
			}
		}
		return ret;
	}
}
