/*
 * Eases the player plane's forward speed toward a max, min or normal target when speed-up or
 * slow-down button messages arrive, and moves camera zoom, field of view, engine volume and pitch,
 * and turn rate along with it. StartOfSpeedControl must run before Update, because it fetches the
 * shared references from ExecuteOrder and the unit's speed limits. SpeedUpAction and
 * SpeedDownAction only set a target, a start speed, a start time and a duration. Update then
 * advances toward that target each frame: RetrieveFirstStep follows an easing curve over the
 * duration, and RetrieveLastStep SmoothDamps the final approach back to normal speed. It also
 * derives a pitch-dependent gravity speed and broadcasts InUpSpeed, InDownSpeed, InAdjustSpeed and
 * OutOfEnergy.
 */
using UnityEngine;
using System.Collections;

public class SpeedControl : MonoBehaviour {
	/// <summary>
	/// Records the last button pressed and is never reset to none after a release, so Update can
	/// pick the matching recovery branch.
	/// </summary>
	public enum SpeedControlType {
		none,
		speedUp,
		speedDown
	}

	/// <summary>
	/// Current forward speed, rewritten each frame by the easing steps and reset to the unit's
	/// normal speed by initAgilityData.
	/// </summary>
	public float playerSpeed = 180f;

	/// <summary>
	/// Set by a speed-up press; cleared by a slow-down press, by releasing speed-up while slow-down
	/// is also up, or by running out of energy.
	/// </summary>
	public bool isSpeedUp;
    private PlayerControl5 playerControl;
	private ZoomCameraCombine zoomCameraCombine;
	private PlayerPlaneAction playerPlaneAction;
	private SpeedLineManager speedLineManager;
	private PlaneSpeedUpAirflow planeSpeedUpAirflow;
	private AudioSource planeAudioSource;

	private SpeedControlType speedControlType = SpeedControlType.none;

	/// <summary>
	/// Update treats a button as held while its flag is false, and runs recovery only when both are
	/// true.
	/// </summary>
	private bool isUpReleased = true;
	private bool isDownReleased = true;

	/// <summary>
	/// Current turn rate; slowing down raises it by addRotateSpeed and recovery eases it back to
	/// originRotateSpeed.
	/// </summary>
	public UnityEngine.Vector3 rotateSpeed = new UnityEngine.Vector3 (40, 40, 0);
	/// <summary>
	/// Divides a speed difference to give a transition duration in seconds; StartOfSpeedControl
	/// recomputes it.
	/// </summary>
	private float adjustSpeedAcc = 75f;

	[HideInInspector]
	public Vector3 originRotateSpeed = new Vector3 (40, 40, 0);
	private Vector3 rotateSpeedVelocity = Vector3.zero;

	public float addRotateSpeed = 10f;
	/// <summary>
	/// SmoothDamp times for raising and restoring the turn rate; StartOfSpeedControl sets both to
	/// 0.6.
	/// </summary>
	private float rotateSpeedUpTime = 1f;
	private float rotateSpeedAdjustTime = 0.6f;

	//无动力时的滑翔参数
	private float gravityArg = 0.2f;
	/// <summary>
	/// Per-axis sine frequencies for the speed-up camera shake; a squared magnitude below 1 skips
	/// the shake.
	/// </summary>
	public Vector3 cameraMove = new Vector3(15, 20, 25);
	public float cameraMoveTime = 0.75f;

	/// <summary>
	/// 视角变差比例
	/// </summary>
	public float fieldViewRatio = 1f;

	void Start () {
		speedControlType = SpeedControlType.none;
	}

	void OnEnable () {
		AddListener ();
	}

	void OnDisable () {
		RemoveListener ();
	}

	void OnDestroy () {
		RemoveListener ();
	}

	/// <summary>
	/// Precondition: an ExecuteOrder component on the same object with all references set; Update
	/// dereferences them and would fail if this had not run.
	/// </summary>
	public void StartOfSpeedControl () {
		rotateSpeedUpTime = 0.6f;
		rotateSpeedAdjustTime = 0.6f;

		AddListener ();
		ExecuteOrder executeOrder = this.transform.GetComponent<ExecuteOrder> ();
        playerControl = executeOrder.playerControl;
		zoomCameraCombine = executeOrder.zoomCameraCombine;
		playerPlaneAction = executeOrder.playerPlaneAction;
		planeAudioSource = executeOrder.planeAudioSource;
		// Base volume; the speed states aim at offsets from it (+0.6 speeding, -0.1 slowing).
		orgPlaneVolome = planeAudioSource.volume;
		speedLineManager = executeOrder.speedLineManager;
		planeSpeedUpAirflow = executeOrder.planeSpeedUpAirflow;
		UnitProperty unitProperty = playerPlaneAction.unitProperty;
		maxSpeed = unitProperty.maxSpeed;
		minSpeed = unitProperty.minSpeed;
		originSpeed = unitProperty.normalSpeed;
		// Used as the Lerp rate for restoring field of view; a rotateSpeed of 60 gives
		// 60³·5/129600 ≈ 8.33.
		fieldViewRatio = Mathf.Pow (unitProperty.rotateSpeed, 3f) * 5f / 129600f;
		// Example: normalSpeed 180 and acceleration 2 give 180·0.5·2 = 180 speed units per second.
		adjustSpeedAcc = originSpeed * 0.5f * unitProperty.acceleration;
		initAgilityData ();
		gravityArg = DataMgrSingleton<UtilArgs>.Inst.GravityArg;
	}

	/// <summary>
	/// Restores speed and turn rate to the unit's normal values and keeps gravityRotateSpeed equal
	/// to them.
	/// </summary>
	public void initAgilityData()
    {
        playerSpeed = playerPlaneAction.unitProperty.normalSpeed;
        originRotateSpeed.x = originRotateSpeed.y = playerPlaneAction.unitProperty.rotateSpeed;
        rotateSpeed = originRotateSpeed;
		gravityRotateSpeed.x = rotateSpeed.x;
		gravityRotateSpeed.y = rotateSpeed.y;
    }

	void Update ()
    {
        // During a climb-out, speed is frozen and the transition timing is restarted every frame,
        // so the eased transition begins from the current speed once the manoeuvre ends; the
        // duration floor keeps RetrieveFirstStep from dividing by zero.
        if (playerControl.IsAerobatic && playerControl.AerobaticType == AerobaticType.Climbout && !playerControl.AerobaticLastStep)
        {//拉起不调整速度
			StopSpeedUpEffect ();
			adjustSpeedStartTime = Time.time;
			adjustSpeedStartSpeed = playerSpeed;
			adjustStartZoomForward = zoomCameraCombine.currentZoomForward;
			adjustSpeedNeedTime = Mathf.Abs (adjustSpeed - playerSpeed) / adjustSpeedAcc;
			adjustSpeedNeedTime = adjustSpeedNeedTime <= Time.smoothDeltaTime ? Time.smoothDeltaTime : adjustSpeedNeedTime;
			return;
		}

		// The angle to world up runs 0..180, so this gives -90 for nose straight up and +90 for
		// straight down. Example: speed 180 and gravityArg 0.2 give 36; a 30° dive gives 36/90·30
		// = 12.
		float gravitySpeedArg = Vector3.Angle (transform.forward, Vector3.up) - 90;
		gravitySpeed = playerSpeed * gravityArg;
		currentGravitySpeed = gravitySpeed / 90 * gravitySpeedArg;

		// Smoothed copy of the gravity speed, lagging by about half a second.
		__currentGravitySpeed = Mathf.SmoothDamp (__currentGravitySpeed, currentGravitySpeed, ref currentGravitySpeedVec, 0.5f);

		// Both buttons up: ease back toward the target set on release, normally the original
		// speed.
		if (isUpReleased && isDownReleased) {
			if (speedControlType == SpeedControlType.speedUp) {
				RetrieveFromUpSpeed ();
				RetrieveRotateSpeed ();
				MonoSingleton<CameraManager>.inst.CurrentCamera.fieldOfView = Mathf.Lerp(MonoSingleton<CameraManager>.inst.CurrentCamera.fieldOfView, CameraManager.normalFieldView, Time.deltaTime * fieldViewRatio * .5f);
			} else if (speedControlType == SpeedControlType.speedDown) {
				RetrieveFromDownSpeed ();
				RetrieveRotateSpeed ();
				MonoSingleton<CameraManager>.inst.CurrentCamera.fieldOfView = Mathf.Lerp(MonoSingleton<CameraManager>.inst.CurrentCamera.fieldOfView, CameraManager.normalFieldView, Time.deltaTime * fieldViewRatio * .5f);
			}
			// Effects are stopped every frame nothing is held; StopSpeedUpEffect only acts if they
			// are running.
			StopSpeedUpEffect ();
		} else {
			if (speedControlType == SpeedControlType.speedUp) {
				SpeedUp ();
				// Speed lines and airflow play only outside aerobatics.
				if (!playerControl.IsAerobatic) {
					StartSpeedUpEffect ();
				} else {
					StopSpeedUpEffect ();
				}
			} else if (speedControlType == SpeedControlType.speedDown) {
				SpeedDown ();
				// Slowing down raises the turn rate.
				IncreaseRotateSpeed ();
				StopSpeedUpEffect ();
			}
		}
	}

    /// <summary>
    /// Eases toward max speed, drains energy, and pushes volume and pitch toward their boosted
    /// values over the transition duration.
    /// </summary>
    void SpeedUp () {
        EasingCurvesUtil.EaseType upEaseType = playerControl.GetFlyCtrParams ().speedControlUpEaseType;
		UpdateZoomCameraPosAndPlaySpeed (false, upEaseType);
        Messenger.Broadcast("InUpSpeed");

		// Can set both release flags, so the next Update runs recovery instead of this method.
		ReduceEnergy ();
        planeAudioSource.volume = Mathf.SmoothDamp(planeAudioSource.volume, orgPlaneVolome + 0.6f, ref volumeVelocity, adjustSpeedNeedTime);
        planeAudioSource.pitch = Mathf.SmoothDamp(planeAudioSource.pitch, 2.5f, ref pitchVelocity, adjustSpeedNeedTime);
	}

	void SpeedDown () {
        EasingCurvesUtil.EaseType downEaseType = playerControl.GetFlyCtrParams ().speedControlDownEaseType;
		UpdateZoomCameraPosAndPlaySpeed (false, downEaseType);
        Messenger.Broadcast("InDownSpeed");

        planeAudioSource.volume = Mathf.SmoothDamp(planeAudioSource.volume, orgPlaneVolome - 0.1f, ref volumeVelocity, adjustSpeedNeedTime);
        planeAudioSource.pitch = Mathf.SmoothDamp(planeAudioSource.pitch, 0.8f, ref pitchVelocity, adjustSpeedNeedTime);
	}

	/// <summary>
	/// Passes true, so once within 20 units of the target, the approach switches from the easing
	/// curve to SmoothDamp.
	/// </summary>
	void RetrieveFromUpSpeed () {//从加速状态恢复
        EasingCurvesUtil.EaseType upRetEaseType = playerControl.GetFlyCtrParams().speedControlUpRetEaseType;
		UpdateZoomCameraPosAndPlaySpeed (true, upRetEaseType);
        Messenger.Broadcast("InAdjustSpeed");

        planeAudioSource.volume = Mathf.SmoothDamp(planeAudioSource.volume, orgPlaneVolome, ref volumeVelocity, adjustSpeedNeedTime);
        planeAudioSource.pitch = Mathf.SmoothDamp(planeAudioSource.pitch, 1, ref pitchVelocity, adjustSpeedNeedTime);
	}

	/// <summary>
	/// Unlike the speed-up recovery, this always stays on the easing curve until the end.
	/// </summary>
	void RetrieveFromDownSpeed () {//从降速状态恢复
        EasingCurvesUtil.EaseType downEaseType = playerControl.GetFlyCtrParams().speedControlDownEaseType;
		UpdateZoomCameraPosAndPlaySpeed (false, downEaseType);
        Messenger.Broadcast("InAdjustSpeed");

        planeAudioSource.volume = Mathf.SmoothDamp(planeAudioSource.volume, orgPlaneVolome, ref volumeVelocity, adjustSpeedNeedTime);
        planeAudioSource.pitch = Mathf.SmoothDamp(planeAudioSource.pitch, 1, ref pitchVelocity, adjustSpeedNeedTime);
	}

	private float gravitySpeed;		//玩家当前重力速度

	/// <summary>
	/// Unsmoothed pitch-scaled gravity speed from Update; __currentGravitySpeed is its smoothed
	/// form.
	/// </summary>
	[HideInInspector]
	public float currentGravitySpeed;

	/// <summary>
	/// SmoothDamp velocity state for the smoothed gravity speed.
	/// </summary>
	float currentGravitySpeedVec;

	float orgPlaneVolome;

    public float __currentGravitySpeed;

	/// <summary>
	/// Shares rotateSpeedVelocity with RetrieveRotateSpeed, so switching between raising and
	/// restoring keeps the current rate of change.
	/// </summary>
	void IncreaseRotateSpeed () {
		rotateSpeed.x = Mathf.SmoothDamp (rotateSpeed.x, originRotateSpeed.x + addRotateSpeed, ref rotateSpeedVelocity.x, rotateSpeedUpTime);
		rotateSpeed.y = Mathf.SmoothDamp (rotateSpeed.y, originRotateSpeed.y + addRotateSpeed, ref rotateSpeedVelocity.y, rotateSpeedUpTime);

		//两个转动速度一致
		gravityRotateSpeed.x = rotateSpeed.x;
		gravityRotateSpeed.y = rotateSpeed.y;
	}

	/// <summary>
	/// Kept equal to rotateSpeed on x and y; z is never written here.
	/// </summary>
	[HideInInspector]
	public Vector3 gravityRotateSpeed;

	void UpdateZoomCameraPosAndPlaySpeed (bool needRetLastStep, EasingCurvesUtil.EaseType easeType)
    {
		if (needRetLastStep) {
			// Example: speed 195 and target 180 differ by 15, under 20, so the SmoothDamp last
			// step runs.
			if (Mathf.Abs (playerSpeed - adjustSpeed) >= 20f) {
				RetrieveFirstStep (easeType);
			} else {
				RetrieveLastStep ();
			}
		} else {
			RetrieveFirstStep (easeType);
		}
	}

	/// <summary>
	/// Starts each effect only if it is not already running, so calling it every frame does not
	/// restart them.
	/// </summary>
	void StartSpeedUpEffect () {
        if (playerControl.IsAerobatic)
        {
            StopSpeedUpEffect();
        }
        else
        {
            if (speedLineManager != null && !speedLineManager.isActive)
            {
                speedLineManager.BeginSpeedLine();
            }
            if (planeSpeedUpAirflow != null && !planeSpeedUpAirflow.IsSpeeding)
            {
                planeSpeedUpAirflow.StartSpeedUpEffect();
            }
        }
	}

	/// <summary>
	/// ShakeCameraEnd is broadcast only when the speed lines were actually active.
	/// </summary>
	void StopSpeedUpEffect () {
		if (speedLineManager != null && speedLineManager.isActive) {
			speedLineManager.StopSpeedLine ();
			Messenger<ShakeType>.Broadcast("ShakeCameraEnd", ShakeType.UpSpeed);
		}
		if (planeSpeedUpAirflow != null && planeSpeedUpAirflow.IsSpeeding) {
			planeSpeedUpAirflow.StopSpeedUpEffect ();
		}
	}

    /// <summary>
    /// Shakes the camera's local rotation with a sine on each axis whose amplitude falls linearly
    /// from 1 degree to 0 over cameraMoveTime; at halfway the amplitude is 0.5.
    /// </summary>
    IEnumerator SpeedUpCameraMove()
    {
		if (cameraMove.sqrMagnitude < 1)
			yield break;

		// Waits a single frame if the entry animation is playing.
		if (EnterAnimMgr.IsAnimPlaying) {
			yield return null;
		}

        if (MonoSingleton<Level4>.inst.LevelFullReady && MonoSingleton<GameInfo>.inst.Player != null && !playerControl.IsAerobatic)
        {
            float passTime = 0f;
            while (passTime < cameraMoveTime)
            {
                // Stops the shake as soon as an aerobatic begins.
                if (playerControl.IsAerobatic)
                    yield break;

                float scale = Mathf.Lerp(1, 0, passTime / cameraMoveTime);
                float x = scale * Mathf.Sin(passTime * cameraMove.x);
                float y = scale * Mathf.Sin(passTime * cameraMove.y);
                float z = scale * Mathf.Sin(passTime * cameraMove.z);
                MonoSingleton<CameraManager>.inst.currentCamera.transform.localEulerAngles = new Vector3(x, y, z);
                yield return null;
                passTime += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Progress is elapsed time over the planned duration, clamped to 0..1. Speed and zoom are read
    /// from the easing curve, and the per-frame change is stored as a velocity so
    /// RetrieveLastStep's SmoothDamp continues at the same rate.
    /// </summary>
    void RetrieveFirstStep(EasingCurvesUtil.EaseType easeType)
    {
        float passedTime = Time.time - adjustSpeedStartTime;
        // Example: duration 2 s and 0.5 s elapsed give 0.25.
        float radio = passedTime / adjustSpeedNeedTime;
        radio = Mathf.Clamp01(radio);

        float tempCurrentZoomForeword = zoomCameraCombine.currentZoomForward;
        float tempPlayerSpeed = playerSpeed;

        playerSpeed = EasingCurvesUtil.Easing (adjustSpeedStartSpeed, adjustSpeed, radio, easeType);//新的动力公式.
		zoomCameraCombine.currentZoomForward = EasingCurvesUtil.Easing (adjustStartZoomForward, 
			adjustEndZoomForward, radio, easeType);

		zoomForwardVelocity = (zoomCameraCombine.currentZoomForward - tempCurrentZoomForeword) / Time.deltaTime;
		speedVelocity = (playerSpeed - tempPlayerSpeed) / Time.deltaTime;

        // Remaining planned time; it becomes zero or negative after the duration has passed, which
        // RetrieveLastStep handles.
        retrieveLastNeedTime = adjustSpeedNeedTime - passedTime;
    }

    void RetrieveLastStep()
    {
        // With no time left, a fresh duration is taken from the remaining gap: 15 units at 90 per
        // second gives about 0.17 s.
        if (retrieveLastNeedTime <= 0)
        {
            retrieveLastNeedTime = Mathf.Abs(playerSpeed - adjustSpeed) / adjustSpeedAcc;
        }

		zoomCameraCombine.currentZoomForward = Mathf.SmoothDamp (
			zoomCameraCombine.currentZoomForward, adjustEndZoomForward, ref zoomForwardVelocity, retrieveLastNeedTime);

		playerSpeed = Mathf.SmoothDamp(playerSpeed, adjustSpeed, ref speedVelocity, retrieveLastNeedTime);
    }

	/// <summary>
	/// 恢复转动速度
	/// </summary>
	void RetrieveRotateSpeed () {
		// Eases the turn rate back to its base value over rotateSpeedAdjustTime.
		rotateSpeed.x = Mathf.SmoothDamp (rotateSpeed.x, originRotateSpeed.x, ref rotateSpeedVelocity.x, rotateSpeedAdjustTime);
		rotateSpeed.y = Mathf.SmoothDamp (rotateSpeed.y, originRotateSpeed.y, ref rotateSpeedVelocity.y, rotateSpeedAdjustTime);

		//两个转动速度一致
		gravityRotateSpeed.x = rotateSpeed.x;
		gravityRotateSpeed.y = rotateSpeed.y;
	}

	/// <summary>
	/// Handler for DownSpeedAction: true on press, false on release.
	/// </summary>
	void SpeedDownAction (bool isPress) {
        if (isPress) {
			isDownReleased = false;
			speedControlType = SpeedControlType.speedDown;
			isSpeedUp = false;
			adjustSpeed = minSpeed;
			adjustEndZoomForward = zoomCameraCombine.zoomForwardMax;
			// Speed above normal is shed ratio times faster or slower. Example: speed 240, normal
			// 180, min 120, acc 90, ratio 0.5 give 0.33 + 0.67 = 1.0 s.
			if (playerSpeed > originSpeed) {
				float ratio = playerControl.GetFlyCtrParams ().speedControlExceedTimePro;
				adjustSpeedNeedTime = ratio * (playerSpeed - originSpeed) / adjustSpeedAcc;
				adjustSpeedNeedTime += (originSpeed - adjustSpeed) / adjustSpeedAcc;
			} else {
				adjustSpeedNeedTime = Mathf.Abs (adjustSpeed - playerSpeed) / adjustSpeedAcc;
			}
			adjustSpeedStartTime = Time.time;
			adjustSpeedStartSpeed = playerSpeed;
			adjustStartZoomForward = zoomCameraCombine.currentZoomForward;
			// The floor of one smoothed frame keeps RetrieveFirstStep's division nonzero when
			// already at the target.
			adjustSpeedNeedTime = adjustSpeedNeedTime <= Time.smoothDeltaTime ? Time.smoothDeltaTime : adjustSpeedNeedTime;
		} else {
			isDownReleased = true;
			// Only when the other button is also up does the target return to normal speed;
			// otherwise the current target and timing are kept.
			if (isUpReleased) {
				//释放按键进行还原
				zoomCameraCombine.cameraZoomVelocity.z = 0;
				adjustSpeed = originSpeed;
				adjustEndZoomForward = 0f;
				adjustSpeedNeedTime = Mathf.Abs (adjustSpeed - playerSpeed) / adjustSpeedAcc;
				adjustSpeedStartTime = Time.time;
				adjustSpeedStartSpeed = playerSpeed;
				adjustStartZoomForward = zoomCameraCombine.currentZoomForward;
				adjustSpeedNeedTime = adjustSpeedNeedTime <= Time.smoothDeltaTime ? Time.smoothDeltaTime : adjustSpeedNeedTime;
			}
		}
		// Cleared on every press and release so RetrieveLastStep works out its own duration.
		retrieveLastNeedTime = 0;
		speedVelocity = 0;
	}

	/// <summary>
	/// Mirror of SpeedDownAction for UpSpeedAction; each press also starts a camera shake
	/// coroutine.
	/// </summary>
	void SpeedUpAction (bool isPress) {
        if (isPress) {
			isUpReleased = false;
			speedControlType = SpeedControlType.speedUp;
            isSpeedUp = true;
            StartCoroutine(SpeedUpCameraMove());
			adjustSpeed = maxSpeed;
			adjustEndZoomForward = zoomCameraCombine.zoomForwardMin;
			// Example: speed 150, normal 180, max 270, acc 90, ratio 0.5 give 0.17 + 1.0 = 1.17 s.
			if (playerSpeed < originSpeed) {
				float ratio = playerControl.GetFlyCtrParams ().speedControlExceedTimePro;
				adjustSpeedNeedTime = ratio * (originSpeed - playerSpeed) / adjustSpeedAcc;
				adjustSpeedNeedTime += (adjustSpeed - originSpeed) / adjustSpeedAcc;
			} else {
				adjustSpeedNeedTime = Mathf.Abs (adjustSpeed - playerSpeed) / adjustSpeedAcc;
			}
			adjustSpeedStartTime = Time.time;
			adjustSpeedStartSpeed = playerSpeed;
			adjustStartZoomForward = zoomCameraCombine.currentZoomForward;
			adjustSpeedNeedTime = adjustSpeedNeedTime <= Time.smoothDeltaTime ? Time.smoothDeltaTime : adjustSpeedNeedTime;
		} else {
			isUpReleased = true;
			if (isDownReleased) {
				//释放按键进行还原
				zoomCameraCombine.cameraZoomVelocity.z = 0;
				isSpeedUp = false;
				adjustSpeed = originSpeed;
				adjustEndZoomForward = 0f;
				adjustSpeedNeedTime = Mathf.Abs (adjustSpeed - playerSpeed) / adjustSpeedAcc;
				adjustSpeedStartTime = Time.time;
				adjustSpeedStartSpeed = playerSpeed;
				adjustStartZoomForward = zoomCameraCombine.currentZoomForward;
				adjustSpeedNeedTime = adjustSpeedNeedTime <= Time.smoothDeltaTime ? Time.smoothDeltaTime : adjustSpeedNeedTime;
			}
		}
		retrieveLastNeedTime = 0;
		speedVelocity = 0;
	}

	/// <summary>
	/// Drains energy at a per-second rate. At zero or below it applies the same reset as a full
	/// release and broadcasts OutOfEnergy, so a new press is undone on the next frame while energy
	/// stays at or below zero.
	/// </summary>
	void ReduceEnergy () {
        playerPlaneAction.planeProperty.nowEnergy -= Time.deltaTime * DataMgrSingleton<UtilArgs>.Inst.SpeedUpConsumption;
		if (playerPlaneAction.planeProperty.nowEnergy <= 0) {
			isSpeedUp = false;
			isUpReleased = true;
			isDownReleased = true;
			adjustSpeed = originSpeed;
			adjustEndZoomForward = 0f;
			adjustSpeedStartTime = Time.time;
			adjustSpeedStartSpeed = playerSpeed;
			adjustStartZoomForward = zoomCameraCombine.currentZoomForward;
			adjustSpeedNeedTime = Mathf.Abs (adjustSpeed - playerSpeed) / adjustSpeedAcc;
			adjustSpeedNeedTime = adjustSpeedNeedTime <= Time.smoothDeltaTime ? Time.smoothDeltaTime : adjustSpeedNeedTime;
			retrieveLastNeedTime = 0;
			speedVelocity = 0;
			Messenger.Broadcast ("OutOfEnergy");
		}
	}

	/// <summary>
	/// The flag makes the calls from OnEnable and StartOfSpeedControl register the handlers only
	/// once.
	/// </summary>
	void AddListener () {
		if (!isRegisterListener) {
			isRegisterListener = true;
			Messenger<bool>.AddListener ("DownSpeedAction", SpeedDownAction);
			Messenger<bool>.AddListener ("UpSpeedAction", SpeedUpAction);
		}
	}

	void RemoveListener () {
		if (isRegisterListener) {
			isRegisterListener = false;
			Messenger<bool>.RemoveListener ("DownSpeedAction", SpeedDownAction);
			Messenger<bool>.RemoveListener ("UpSpeedAction", SpeedUpAction);
		}
	}

	bool isRegisterListener;

	/// <summary>
	/// The unit's normal, max and min speeds, copied in StartOfSpeedControl.
	/// </summary>
	[HideInInspector]
	public float originSpeed;
	[HideInInspector]
	public float maxSpeed;
	[HideInInspector]
	public float minSpeed;

	private float retrieveLastNeedTime;			//2次调整的速度时间
	private float adjustSpeedStartSpeed;		//调整速度开始时的速度
	private float adjustSpeed;					//当前调整速度
	private float adjustSpeedNeedTime;			//调整速度需要时间
	private float adjustSpeedStartTime;			//调整速度开始时间
	private float adjustStartZoomForward;		//开始调整时相机位置
	private float adjustEndZoomForward;			//结束调整时相机位置

	/// <summary>
	/// SmoothDamp velocity state for the last step, the zoom, the volume and the pitch.
	/// </summary>
	private float speedVelocity;

	private float zoomForwardVelocity;
	private float volumeVelocity;
	private float pitchVelocity;
}
