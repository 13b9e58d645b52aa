/*
 * Animates one control surface of the player's plane. Init classifies the object by its name into
 * a surface type and side. Start reads that plane's angle limits from PlaneRudderAngleDataMgr,
 * using the prefab name as key. Update then either opens the spoiler while the plane slows down,
 * or turns wings and tails from the current input acceleration.
 */
using UnityEngine;
using MyDebug;

public class RudderAnimation : MonoBehaviour
{

	public bool isLeft = true;

	public bool isUp = true;

	public bool speedEffect = false;

	private Transform myTransform;

	private string gameObjectName;

	public enum RudderType
	{
		Spoiler,//扰流
		VerticalTrail,//垂直尾舵
		HorizontalTrail,//水平尾舵
		Wing,//机翼
		FrontHorizontalTrail,//前水平尾舵
		None
	}

	public RudderType rudderType;

	public float maxRotateAngleWing = 90.0f;

	public float maxRotateAngleTail = 25.0f;

	public Vector3 speedDownAngle = new Vector3(60, 0, 0);

	private float angleWing;

	private float angleTail;

	private float velocityWing;

	private float velocityTrail;

	private Vector3 velocitySpeedDown;

	private bool speedDown;

	void Awake()
	{
		// Init reads this name, so the name must be cached first.
		myTransform = transform;
		gameObjectName = myTransform.name;
		//Init方法会覆盖,设置方法,必须在OnAwake方法之后
		Init();
		// speedEffect here is the value Init just set, not the inspector value, and only spoilers
		// can turn it on.
		if(speedEffect)
		{
			Messenger.AddListener("InUpSpeed", SpeedUpingAction);
			Messenger.AddListener("InDownSpeed", SpeedDowningAction);
			Messenger.AddListener("InAdjustSpeed", AdjustSpeed);
		}
	}

	void OnDestroy()
	{
		// Removal uses the same flag as registration, so speedEffect must not change between Awake
		// and OnDestroy.
		if(speedEffect)
		{
			Messenger.RemoveListener("InUpSpeed", SpeedUpingAction);
			Messenger.RemoveListener("InDownSpeed", SpeedDowningAction);
			Messenger.RemoveListener("InAdjustSpeed", AdjustSpeed);
		}
	}

	private void SpeedUpingAction()
	{
		speedDown = false;
	}
	private void SpeedDowningAction()
	{
		speedDown = true;
	}
	private void AdjustSpeed()
	{
		speedDown = false;
	}

	private void Init()
	{
		// These reset lines discard any inspector values for the three flags.
		isLeft = false;
		isUp = false;
		speedEffect = false;
		//是否为扰流
		if (RegexPools.SpoilerRegex.IsMatch(gameObjectName))
		{
			rudderType = RudderType.Spoiler;
			//上下扰流
			if(gameObjectName.EndsWith("S"))
			{
				isUp = true;
			}
			else if(gameObjectName.EndsWith("X"))
			{
				isUp = false;
			}
			else
			{
				isUp = true;
			}
			//左右扰流
			if(RegexPools.SpoilerLRegex.IsMatch(gameObjectName))
			{
				isLeft = true;
			}
			else if(RegexPools.SpoilerRRegex.IsMatch(gameObjectName))
			{
				isLeft = false;
			}
			else
			{
				isLeft = true;
			}
			
			speedEffect = DataMgrSingleton<PlaneRudderAngleDataMgr>.Inst.speedDownEffect;
		}
		else if (RegexPools.WingQRegex.IsMatch(gameObjectName))
		{
			rudderType = RudderType.FrontHorizontalTrail;
			// A name ending in "L" is left; any other ending is right.
			if (gameObjectName.EndsWith("L"))
			{
				isLeft = true;
			}
			else
			{
				isLeft = false;
			}
		}
		else if (RegexPools.WingMRegex.IsMatch(gameObjectName))
		{
			rudderType = RudderType.Wing;
			if (gameObjectName.EndsWith("L"))
			{
				isLeft = true;
			}
			else
			{
				isLeft = false;
			}
		}
		else if (RegexPools.TailHRegex.IsMatch(gameObjectName))
		{
			rudderType = RudderType.HorizontalTrail;

			if (gameObjectName.EndsWith("L"))
			{
				isLeft = true;
			}
			else
			{
				isLeft = false;
			}
		}
		else if (RegexPools.TailVRegex.IsMatch(gameObjectName))
		{
			// Vertical tails have no side, so isLeft stays false.
			rudderType = RudderType.VerticalTrail;
		}
		else
		{
			rudderType = RudderType.None;
		}
	}

	void Start()
	{
		// The plane's prefab name, not the plane's own name, is the lookup key for the angle
		// table.
		string planeName = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneName(MonoSingleton<GameInfo>.inst.CurrentPlaneName);
		string prefabName = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlanePrefabName(planeName);
		//飞机名包含在字典中
		if (DataMgrSingleton<PlaneRudderAngleDataMgr>.Inst.planeAngles.ContainsKey(prefabName))
		{
			//扰流
			if (rudderType == RudderType.Spoiler)
			{
				// "Angle" is the base value. "Angle_Up" overrides it for up spoilers and
				// "Angle_Down" for down spoilers. Each read is mirrored: y is negated on the right
				// side and x for down spoilers, so (60,10,0) on a right, down spoiler becomes
				// (-60,-10,0).
				if(DataMgrSingleton<PlaneRudderAngleDataMgr>.Inst.planeAngles[prefabName][rudderType.ToString()].ContainsKey("Angle"))
				{
					speedDownAngle = CYBEVIO.Utils.StringToVector3(DataMgrSingleton<PlaneRudderAngleDataMgr>.Inst.planeAngles[prefabName][rudderType.ToString()]["Angle"].ToString());
					if(!isLeft)
					{
						speedDownAngle.y *= -1;
					}
					if(!isUp)
					{
						speedDownAngle.x *= -1;
					}
				}
				if(DataMgrSingleton<PlaneRudderAngleDataMgr>.Inst.planeAngles[prefabName][rudderType.ToString()].ContainsKey("Angle_Up") && isUp)
				{
					speedDownAngle = CYBEVIO.Utils.StringToVector3(DataMgrSingleton<PlaneRudderAngleDataMgr>.Inst.planeAngles[prefabName][rudderType.ToString()]["Angle_Up"].ToString());
					if(!isLeft)
					{
						speedDownAngle.y *= -1;
					}
					if(!isUp)
					{
						speedDownAngle.x *= -1;
					}
				}
				if(DataMgrSingleton<PlaneRudderAngleDataMgr>.Inst.planeAngles[prefabName][rudderType.ToString()].ContainsKey("Angle_Down") && !isUp)
				{
					speedDownAngle = CYBEVIO.Utils.StringToVector3(DataMgrSingleton<PlaneRudderAngleDataMgr>.Inst.planeAngles[prefabName][rudderType.ToString()]["Angle_Down"].ToString());
					if(!isLeft)
					{
						speedDownAngle.y *= -1;
					}
					if(!isUp)
					{
						speedDownAngle.x *= -1;
					}
				}
			}
			else if (rudderType == RudderType.VerticalTrail)//垂尾
			{
				// Vertical tails read only their "Tail" limit.
				maxRotateAngleTail = float.Parse(DataMgrSingleton<PlaneRudderAngleDataMgr>.Inst.planeAngles[prefabName][rudderType.ToString()]["Tail"].ToString());
			}
			else
			{
				//机翼最大角度
				maxRotateAngleWing = float.Parse(DataMgrSingleton<PlaneRudderAngleDataMgr>.Inst.planeAngles[prefabName][rudderType.ToString()]["Wing"].ToString());
				//水平尾舵最大角度
				maxRotateAngleTail = float.Parse(DataMgrSingleton<PlaneRudderAngleDataMgr>.Inst.planeAngles[prefabName][rudderType.ToString()]["Tail"].ToString());
			}
			//前水平尾翼
			if (rudderType == RudderType.FrontHorizontalTrail)
			{
				// The front horizontal tail deflects opposite to the rear one.
				maxRotateAngleTail *= -1;
			}
			//机翼和尾舵 - 左边取反
			if (rudderType == RudderType.HorizontalTrail || rudderType == RudderType.Wing || rudderType == RudderType.FrontHorizontalTrail)
			{
				// Left surfaces invert only the wing limit, so rolling inputs move the left and
				// right sides in opposite directions.
				if (isLeft)
				{
					maxRotateAngleWing *= -1;
				}
			}
		}
		else
		{
			// Without an entry, the inspector values stay in use: 90, 25 and (60,0,0).
			MyDebug.Debug.LogError("PlaneRudderAngleDataMgr not contain : " + prefabName);
		}
		
	}
	private Vector3 angleSpoiler;
	void Update()
	{
		if (rudderType == RudderType.Spoiler)
		{
			if(speedDown)
			{
				// The spoiler opens with a 0.12 s smoothing time and closes with 0.20 s, so
				// closing is slower.
				angleSpoiler = Vector3.SmoothDamp(angleSpoiler, speedDownAngle, ref velocitySpeedDown, 0.12f);
			}
			else
			{
				angleSpoiler = Vector3.SmoothDamp(angleSpoiler, Vector3.zero, ref velocitySpeedDown, 0.20f);
			}
			
			myTransform.localEulerAngles = angleSpoiler;
		}
		else//一般飞机部件转动
		{
		
			Vector3 acceleration = Vector3.zero;
			
			if(EnterAnimMgr.IsAnimPlaying)
			{
				// During the entry animation there is no input, so the surfaces ease back to
				// neutral.
				acceleration = Vector3.zero;
			}
			else
			{
				if(MonoSingleton<LocalUserProfileManager>.inst.IsControlPad)
				{		
					acceleration = JoyStickEF3.CurrentAcceleration;
				}
				else
				{
					acceleration = FlightAcceleration.currentAcceleration;
				}
				// Only x and y are scaled to the -1 to 1 range. For example, x at half its maximum
				// gives 0.5, and a wing target of 0.5 * 90 = 45 degrees.
				acceleration.x /= FlightAcceleration.maxAcceleration.x;
				acceleration.y /= FlightAcceleration.maxAcceleration.y;
			}
			
			//垂直尾舵
			if (rudderType == RudderType.VerticalTrail)
			{
				// The vertical tail yaws against the x input: with x 0.5 and a limit of 25, it
				// targets -12.5 degrees.
				angleTail = Mathf.SmoothDampAngle(angleTail, -maxRotateAngleTail * acceleration.x, ref velocityTrail, 0.5f);
				myTransform.localEulerAngles = new Vector3(0, angleTail, 0);
			}
			//机翼 水平
			if (rudderType == RudderType.HorizontalTrail || rudderType == RudderType.FrontHorizontalTrail || rudderType ==RudderType.Wing)
			{
				angleWing = Mathf.SmoothDampAngle(angleWing, maxRotateAngleWing * acceleration.x, ref velocityWing, 0.5f);
				angleTail = Mathf.SmoothDampAngle(angleTail, -maxRotateAngleTail * acceleration.y, ref velocityTrail, 0.25f);
				// Wing roll and tail pitch add up into one x rotation. A wing at 45 and a tail at
				// -12.5 give 32.5 degrees.
				myTransform.localEulerAngles = new Vector3(angleTail + angleWing, 0, 0);
			}
				
		}
	}

}
