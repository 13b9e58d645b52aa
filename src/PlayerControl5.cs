/// <summary>
/// 第二套操控方式（飞机默认根据飞行系重力方向做自旋运动，玩家可以通过飞机当前屏幕位置和光束中心的差值控制飞机指向。
/// </summary>

using UnityEngine;

public class PlayerControl5 : MonoBehaviour
{
	Transform thisTransform;	// 本机y轴，指向重力反方向
	Transform modelTF;			// 本机y轴，进行翻滚，转向的局部偏移
	public ExecuteOrder executeOrder; 
	public SpeedControl speedControl;
	public ZoomCameraCombine zoomCameraCombine;
	public FlyControl flyControl;
	AerobaticsManager aerobaticsManager;

	private DFMStateMachine dfmStateMachine;
	private PlayerPlaneAction playerPlaneAction;
	public float maxFighterAngle;
	private AerobaticType aerobaticType;
	private bool aerobaticLastStep = false;
	public bool AerobaticLastStep { get { return aerobaticLastStep; } set { aerobaticLastStep = value; } }
	public AerobaticType AerobaticType { get { return aerobaticType; } }

	public bool IsAerobatic = false;
	/// <summary>
	/// Makes the first aerobatic frame call Prepare and later frames call Update; only
	/// setSpecialReset sets it back to true.
	/// </summary>
	private bool aerobaticFlag = true;

	/// <summary>
	/// Anchors the model once, on the first update.
	/// </summary>
	private bool ResetFighter = false;
	public Vector3 currentAcceleration = Vector3.zero;

	void Awake()
	{
		thisTransform = transform;
		IsAerobatic = false;
	}

	/// <summary>
	/// Must run before UpdateOfPlayerControl or GetFlyCtrParams, since it creates flyControl and
	/// aerobaticsManager.
	/// </summary>
	public void StartOfPlayerControl()
	{
		executeOrder = thisTransform.GetComponent<ExecuteOrder>();
		playerPlaneAction = executeOrder.playerPlaneAction;
		modelTF = executeOrder.FightRotate;
		speedControl = executeOrder.speedControl;
		zoomCameraCombine = executeOrder.zoomCameraCombine;

		flyControl = new FlyControl(thisTransform, modelTF);
		flyControl.initTransfomrAndScript(executeOrder);

		aerobaticsManager = new AerobaticsManager();
		aerobaticsManager.Init(executeOrder);

		dfmStateMachine = thisTransform.GetComponent<DFMStateMachine>();
		DataMgrSingleton<FlyControllerParam>.Inst.UpdateParams(this, playerPlaneAction.planeProperty.rotateSpeed);
	}

	public void UpdateOfPlayerControl()
	{
		if (!ResetFighter)
		{
			ResetFighter = true;
			executeOrder.ResetModelAnchor();
		}

		// Input comes from the joystick or from FlightAcceleration depending on the user's pad
		// setting; both fill currentAcceleration for the rest of the frame.
		if (MonoSingleton<LocalUserProfileManager>.inst.IsControlPad)
		{
			executeOrder.stickControl.UpdateOfJoyStickControl();
			currentAcceleration = JoyStickEF3.CurrentAcceleration;
		}
		else
		{
			FlightAcceleration.OnUpdate();
			currentAcceleration = FlightAcceleration.currentAcceleration;
		}

		// 先设置跟主角转向相关
		flyControl.OnUpdate(currentAcceleration);

		if (IsAerobatic)
		{
			if (aerobaticFlag)
			{
				aerobaticFlag = false;
				aerobaticsManager.Prepare();
			}
			else
			{
				aerobaticsManager.Update();
			}
		}
		else
		{
			// After setSpecialReset ends a stunt, this keeps the manager updating while
			// aerobaticLastStep stays true, alongside normal flight.
			if (aerobaticLastStep)
			{
				aerobaticsManager.Update();
			}

			// In Normal state the state machine updates before moving; other states also call
			// DoGeneralFollow afterwards.
			if (DFMStateMachine.dfmStateEnum == DfmStateEnum.Normal)
			{
				dfmStateMachine.UpdateOfDFMStateMachine();
				flyControl.setGravityMove(currentAcceleration, true);
				flyControl.setFighterLocal(currentAcceleration, maxFighterAngle);
			}
			else
			{
				if (DFMStateMachine.dfmStateEnum == DfmStateEnum.Following)
				{// 跟随敌机时
					dfmStateMachine.UpdateOfDFMStateMachine();
				}

				flyControl.setGravityMove(currentAcceleration, true);// 更新位置

				if (DFMStateMachine.dfmStateEnum == DfmStateEnum.Following)
				{// 跟随敌机时
					// The follow offset biases x and is clamped: x 0.3 plus offset 0.25 gives
					// 0.55, clamped to 0.4.
					Vector3 newAcce = currentAcceleration + new Vector3(dfmStateMachine.followOffset, 0, 0);
					newAcce.x = Mathf.Clamp(newAcce.x, -0.4f, 0.4f);
					flyControl.setFighterLocal(newAcce, maxFighterAngle);
				}
				else
				{
					flyControl.setFighterLocal(currentAcceleration, maxFighterAngle);
				}
			
				flyControl.DoGeneralFollow();
			}

			// During a movie the forward translation is skipped, so the plane turns but does not
			// advance.
			if (BattleManager.Inst.isInMovie)
			{
				return;
			}

			// Moves along local z by the sum of base and gravity speed for this frame.
			thisTransform.Translate(0, 0, (speedControl.playerSpeed + speedControl.__currentGravitySpeed) * Time.smoothDeltaTime);
		}
	}
	
	/// <summary>
	/// Ends a stunt and re-arms aerobaticFlag so the next stunt calls Prepare again.
	/// </summary>
	public void setSpecialReset()
	{
		IsAerobatic = false;
		aerobaticLastStep = true;
		aerobaticFlag = true;
	}

	/// <summary>
	/// 开始特技
	/// </summary>
	/// <param name="aerobaticType">Aerobatic type.</param>
	public void StartAerobatic(AerobaticType aerobaticType)
	{
		// The stunt begins on the next UpdateOfPlayerControl, which runs Prepare only if
		// aerobaticFlag is still true.
		this.aerobaticType = aerobaticType;
		IsAerobatic = true;
	
	}

	public FlyCtlParams GetFlyCtrParams()
	{
		return flyControl.flyControlParams;
	}
}
