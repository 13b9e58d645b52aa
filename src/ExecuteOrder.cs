/*
 * Holds the player plane's parts and drives them in a fixed order. AwakeExecuteOrder finds the
 * child transform chain and registers game-over and pause listeners. StartOfExecuteOrder collects
 * the sibling components and starts them, and Update forwards each frame to PlayerControl5 once
 * the entry animation has finished and the game is not paused. AwakeExecuteOrder must be called
 * first, because initScript reads the thisTransform and cameraTF values that initTransform sets.
 * OnDestroy removes the camera offset object and the listeners.
 */
using UnityEngine;

public class ExecuteOrder : MonoBehaviour 
{
	public PlayerControl5 playerControl;
	public PlayerAerobaticControl specialMove;
	public SpeedControl speedControl;
	public PlayerAutoPilot playerAutoPilot;
	public PlayerPlaneAction playerPlaneAction;
	public ZoomCameraCombine zoomCameraCombine;
	public DFMStateMachine dfmStateMachine;

	public SpeedLineManager speedLineManager;
	public PlaneSpeedUpAirflow planeSpeedUpAirflow;
	public JoyStickEF3 stickControl;
	public AudioSource planeAudioSource;
	PlayerEnterAnimTrigger enterAnim;

	public Transform cameraOffsetTF;

	public Transform cameraOffsetTemp;
	public Transform playerTempTF;
	public Transform cameraTF;
	
	public Transform thisTransform;

	private Transform fighterTF;
	private Transform fightRotate;
	private Transform aeroRotate;
	private Transform layerX;
	private Transform modelMaster;
	private Transform realModel;

	/// <summary>
	/// Read-only access to the transforms found in initTransform. These are null until
	/// AwakeExecuteOrder has run.
	/// </summary>
	public Transform FighterTF
	{
		get{ return fighterTF;}
	}

	public Transform FightRotate
	{
		get{return fightRotate;}
	}

	public Transform AeroRotate
	{
		get{return aeroRotate;}
	}

	public Transform LayerX
	{
		get{return layerX;}
	}

	public Transform ModelMaster
	{
		get{return modelMaster;}
	}

	public Transform RealModel
	{
		get{return realModel;}
	}

	public void AwakeExecuteOrder()
	{
		thisTransform = transform;

		initTransform();
		AddListener();
	}

    public void StartOfExecuteOrder()
    {
        // Must come first, because it fills the fields the following start calls are made on.
        initScript();
        specialMove.StartOfSpecialMoveGUI();
        playerControl.StartOfPlayerControl();
        speedControl.StartOfSpeedControl();
        playerAutoPilot.StartOfPlayerAutoPilot();

        zoomCameraCombine.StartOfZoomCameraCombine(this);
    }

	public void ResetModelAnchor()
	{
		// Puts Fighter back on the plane root with no offset or rotation.
		fighterTF.localPosition = Vector3.zero;
		fighterTF.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Expects the path Fighter/FighterRotate/AeroRotate/LayerX, with EccentricWheel/Model and
	/// Master under LayerX. Each Find is called on the previous result, so a missing link ends in a
	/// NullReferenceException.
	/// </summary>
	private void initTransform()
	{
		planeAudioSource = GetComponent<AudioSource>();
		planeAudioSource.clip = UnitsAudioHelper.GetAudioClip("PlaneFlySound");
		cameraOffsetTF = thisTransform.Find("CameraOffset");
		cameraOffsetTemp = thisTransform.Find("CameraOffsetTemp");
		// Camera.main is the camera tagged MainCamera; ZoomCameraCombine is read from it later.
		cameraTF = Camera.main.gameObject.transform;
		fighterTF = thisTransform.Find("Fighter");
		fightRotate = fighterTF.Find("FighterRotate");
		aeroRotate = fightRotate.Find("AeroRotate");
		layerX = aeroRotate.Find("LayerX");
		realModel = layerX.Find("EccentricWheel/Model");
		
		modelMaster = layerX.Find("Master");

		playerTempTF = thisTransform.Find("PlayerTemp");
	}

	private void initScript()
	{
		dfmStateMachine = thisTransform.GetComponent<DFMStateMachine>();
		playerPlaneAction = thisTransform.GetComponent<PlayerPlaneAction>();

		playerControl = thisTransform.GetComponent<PlayerControl5> ();
		specialMove = thisTransform.GetComponent<PlayerAerobaticControl>();
		speedControl = thisTransform.GetComponent<SpeedControl>();
		zoomCameraCombine = cameraTF.GetComponent<ZoomCameraCombine>();
		playerAutoPilot = thisTransform.GetComponent<PlayerAutoPilot> ();
		enterAnim = thisTransform.GetComponent<PlayerEnterAnimTrigger> ();

		// The joystick comes from the HUD page singleton, so the HUD must exist first.
		stickControl = MonoSingleton<HUDPageLogic>.inst.joystickControl;

		// These search the whole scene and give null when no such object exists.
		speedLineManager = FindObjectOfType(typeof(SpeedLineManager)) as SpeedLineManager;
		planeSpeedUpAirflow = FindObjectOfType(typeof(PlaneSpeedUpAirflow)) as PlaneSpeedUpAirflow;
	}

	void Update()
	{
		if ( TimeEx.IsPaused ) return;
		// Input is ignored until the entry animation reports finished. enterAnim is set in
		// initScript, so StartOfExecuteOrder must run before the first Update.
		if (!enterAnim.IsFinished)
			return;

		playerControl.UpdateOfPlayerControl();

	}

	void OnDestroy ()
	{
		// Skipped when the offset was never found or is already destroyed.
		if(cameraOffsetTF)
		Destroy (cameraOffsetTF.gameObject);
		RemoveListener();
	}

	private void AddListener()
	{
		Messenger.AddListener("GameOver", OnGameOver);
        Messenger<bool>.AddListener("ManualPauseGame", OnManualPauseGame);
    }

	private void RemoveListener()
	{
        Messenger.RemoveListener("GameOver", OnGameOver);
        Messenger<bool>.RemoveListener("ManualPauseGame", OnManualPauseGame);
    }

	private void OnGameOver()
	{
		planeAudioSource.mute = true;

		SetEccentricWheelSpin(false);
	}

    private void OnManualPauseGame(bool isPuase)
    {
        // Spinning stops while paused and resumes when unpaused.
        SetEccentricWheelSpin(!isPuase);
    }

    /// <summary>
    /// Does nothing if LayerX has no EccentricWheel child or that child has no SimpleSpin.
    /// </summary>
    private void SetEccentricWheelSpin(bool enableSpin)
    {
        Transform eccentricWheelTF = layerX.Find("EccentricWheel");
        if (eccentricWheelTF != null)
        {
            SimpleSpin inst = eccentricWheelTF.GetComponent<SimpleSpin>();
            if (inst != null)
            {
                inst.enabled = enableSpin;
            }
        }
    }
}
