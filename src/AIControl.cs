/*
 * Unity component that owns one AI plane's AIEntity and runs it each frame. Awake creates the
 * entity and its state machine and finds the "Fighter" model child. Start registers global states
 * chosen by plane type and battle mode, then calls AIUtilities.ChangeStateByDistance. Update runs
 * the state machine and then moves the plane forward along its local z at its current speed.
 * SetUnitAction or SetRobotUnitAction fill the flight and weapon properties that Update reads; the
 * other public setters feed the entity targets and threats.
 */
using UnityEngine;


public class AIControl : MonoBehaviour
{
    #region f1
    AIEntity entity;
    Transform thisTransform;
    public AIEntity Entity
    {
        get
        {
            return entity;
        }
    }

    #endregion

    #region Mono

    void Awake()
    {
        thisTransform = transform;
        // The entity constructor also creates the state machine, so entity.sm exists before Start
        // adds states to it.
        entity = new AIEntity(gameObject);

        // fighterTF is the model child that the roll maneuvers spin; Find returns null if no child
        // is named "Fighter".
        Transform fighterTrans = transform.Find("Fighter");
        entity.fighterTF = fighterTrans;

        // Added in Awake and removed in OnDestroy, so each instance registers exactly once.
        AddListener();
    }

    void OnDestroy()
    {
        RemoveListener();
    }

    void Start()
    {
        AddGlobalState();
		AIUtilities.ChangeStateByDistance(entity);
    }

    void Update()
    {
        if (TimeEx.IsPaused)
            return;
        // The state machine runs before the move, so a rotation it applies this frame already
        // steers this frame's translation.
        if (entity.sm != null)
        {
            entity.sm.machineExcute();
        }
		// During a movie, boss planes with positive speed are not moved here; all other units keep
		// moving.
		if (BattleManager.Inst.isInMovie && entity.aiPlaneAction.unitProperty.nowSpeed > 0 && entity.aiPlaneAction.specificType == SpecificType.BossPlanes) {
			return;
		}
		// Speed comes from aiPlaneAction, so SetUnitAction or SetRobotUnitAction must have run
		// before the first Update.
		thisTransform.Translate(0, 0, entity.aiPlaneAction.unitProperty.nowSpeed * Time.deltaTime);
    }
    #endregion
    void AddGlobalState()
    {
		// Needs a UnitManager on the same object; its specific type chooses robot or general
		// aerobatics and whether flame tracing is added.
		SpecificType sType = transform.GetComponent<UnitManager>().unitAction.specificType;
        entity.sm.AddGlobalState(new InMovieState());
        entity.sm.AddGlobalState(new AvoidObstacleState());
		entity.sm.AddGlobalState(new AvoidTerrianByHeightState());
        entity.sm.AddGlobalState(new AvoidOutRangeState());

        // Independent combat takes the scuffle variant of the missing-target state; otherwise the
        // single-battle one is used.
        if (MonoSingleton<BeforeGameInfo>.inst.IsIndependentCombat)
            entity.sm.AddGlobalState(new TargetNullStateScuffle());
        else
            entity.sm.AddGlobalState(new TargetNullStateSingle());
        if (sType == SpecificType.RobotPlanes || sType == SpecificType.BossPlanes) {
			entity.sm.AddGlobalState(new AIAerobaticStateRobot());
		} else {
			entity.sm.AddGlobalState(new AIAerobaticStateGeneral());
		}
        if (sType == SpecificType.BossPlanes)
        {
            entity.sm.AddGlobalState(new FlameTraceState());
        }
        entity.sm.AddGlobalState(new AdjustSpeedState());
        // Gives lastAerobaticFinishTime the spawn time before any state is entered.
        initStateData();
        entity.sm.EnterAllGlobalState();
    }

    public void SetIntelligent(int grade, bool isRobot)
	{
        entity.SetIntelligent(grade, isRobot);
    }

    public void SetUnitAction(PlaneActionBase unitAction, int grade, SpecificType specType, string planeCode)
    {
        // The cast throws if the action is not an AIPlaneAction. Unit properties go last because
        // they also push agility and lock range to the entity.
        entity.aiPlaneAction = (AIPlaneAction)unitAction;
		InitCannonProperty(entity.aiPlaneAction.cannonProperty, grade, specType, planeCode);
		InitMissileProperty(entity.aiPlaneAction.missilePropertyToAir, grade, specType, planeCode);
		InitUnitProperty(entity.aiPlaneAction.unitProperty, grade, specType, planeCode);
    }

	public void SetRobotUnitAction(PlaneActionBase unitAction, PlaneProperty planeProperty, CannonProperty cannonProperty, MissileProperty missileProperty)
	{
		entity.aiPlaneAction = (AIPlaneAction)unitAction;
		// Robot planes use the prepared property objects as given, and only agility is pushed to
		// the entity here.
		entity.aiPlaneAction.unitProperty = planeProperty;
		entity.aiPlaneAction.cannonProperty = cannonProperty;
		entity.aiPlaneAction.missilePropertyToAir = missileProperty;
		setAgility(entity.aiPlaneAction.unitProperty.rotateSpeed);
	}

	#region Set
	/// <summary>
	/// beFiringMissileTF = null时，记录新的发射物体。
	/// 当该物体仍然在场景中，且导弹目标是自己时，记录距离；
	/// 否则重记距离为0，beFiringMissileTF = null。
	/// </summary>
	/// <param name="missileInfo">导弹的发射物体、目标及发射时距离的平方。</param>
	public void SetBeFiringDistance(MissileInfo missileInfo)
	{
		Transform srcTF = missileInfo.srcTF;
		// The first report sets the tracked launcher. While that launcher stays active and reports
		// target this plane, only its reports update the distance, and a report from another
		// launcher changes nothing. A report aimed elsewhere, or an inactive tracked launcher,
		// clears both the distance and the tracked launcher.
		if (entity.beFiringMissileTF == null)
		{
			entity.beFiringMissileTF = srcTF;
		}
		if (entity.beFiringMissileTF.gameObject.activeInHierarchy
			&& missileInfo.destTF == thisTransform)
		{
			if (entity.beFiringMissileTF == srcTF)
			{
				entity.beFiringDistanceSqrm = missileInfo.distanceSqrm;
			}
		}
		else
		{
			entity.beFiringDistanceSqrm = 0;
			entity.beFiringMissileTF = null;
        }
	}

	public void SetBeFiring()
	{
        // Cleared again by setSpecialMoveReset when a maneuver ends.
        entity.isBeFiring = true;
	}

    /// <summary>
    /// 设置目标
    /// </summary>
    /// <param name="srcTF"></param>
    public void SetDfmTarget(Transform srcTF)
    {
   
        // The entity's setter also caches the target's UnitManager.
        entity.targetTransform = srcTF;
     
    }
    #endregion
    void initStateData()
    {
        entity.lastAerobaticFinishTime = Time.time;
    }

	void setAgility(float rotateSpeed)
	{
		entity.setAgility(rotateSpeed);
	}

	void setLockRange(float lockDistance)
	{
		entity.SetLockDistance(lockDistance);
	}

	void InitUnitProperty(UnitProperty unitProperty, int level, SpecificType specType, string planeCode)
	{
		// Attributes are fetched by grade; the overload below does the work.
		AIPlaneAttr attr = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetAttr(level);
		InitUnitProperty(unitProperty, attr, specType, planeCode);

	}
	void InitUnitProperty(UnitProperty unitProperty, AIPlaneAttr attr, SpecificType specType, string planeCode)
	{
		float agilityScale = 1f;
		float armorScale = 1f;
		// Per-plane scaling applies only when the grade's attributes enable it, and it looks up
		// the plane's nature by its code.
		if (attr.UseExtraAttrScale)
		{
			PlaneNature planeNature = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneNature(planeCode);
			agilityScale = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetExtraAttrScale(planeNature, PlaneAttrType.Agility);
			armorScale = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetExtraAttrScale(planeNature, PlaneAttrType.Armor);
		}
		unitProperty.rotateSpeed = attr.GetAttrValueOrDefault(PlaneAttrType.Agility) * agilityScale;
		unitProperty.OriginalHP = attr.GetAttrValueOrDefault(PlaneAttrType.Armor) * armorScale;
        // The plane starts at full HP.
        unitProperty.HP = unitProperty.OriginalHP;
        unitProperty.normalSpeed = attr.GetAttrValueOrDefault(PlaneAttrType.Speed);
		// The speed range derives from normal speed: normal 300 gives a maximum of 600 and a
		// minimum of 180, and the plane starts at 300.
		unitProperty.maxSpeed = unitProperty.normalSpeed * 2f;
        unitProperty.minSpeed = unitProperty.normalSpeed*0.6f;
        unitProperty.nowSpeed = unitProperty.normalSpeed;

		// Agility sets the entity's turn speeds, and the missile lock range sets its lock
		// distance.
		setAgility(unitProperty.rotateSpeed);
		setLockRange(attr.GetAttrValueOrDefault(PlaneAttrType.MLockRng));
	}

	void InitCannonProperty(CannonProperty cp, int level, SpecificType specType, string planeCode)
	{
		AIPlaneAttr attr = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetAttr(level);
		InitCannonProperty(cp, attr, specType, planeCode);
	}

	void InitMissileProperty(MissileProperty mp, int level, SpecificType specType, string planeCode)
	{
		AIPlaneAttr attr = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetAttr(level);
		InitMissileProperty(mp, attr, specType, planeCode);
	}

	void InitCannonProperty(CannonProperty cp, AIPlaneAttr attr, SpecificType specType, string planeCode)
	{
		float cannonDamageScale = 1f;
		if (attr.UseExtraAttrScale)
		{
			PlaneNature planeNature = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneNature(planeCode);
			cannonDamageScale = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetExtraAttrScale(planeNature, PlaneAttrType.CDmg);
		}
		int curCannonID = attr.CannonID;
		WeaponProperty wP = DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponProperty(WeaponType.Cannon, curCannonID);
		// The name is set only when a weapon entry is found; otherwise the property keeps its
		// previous name.
		if (wP != null)
		{
			cp.name = wP.code;
		}
		cp.speed = attr.GetAttrValueOrDefault(PlaneAttrType.CSpd);
		cp.colliderSize = attr.GetAttrValueOrDefault(PlaneAttrType.CPrecision);
		cp.hotTime = attr.GetAttrValueOrDefault(PlaneAttrType.CHotThreshold);
		cp.damage = attr.GetAttrValueOrDefault(PlaneAttrType.CDmg) * cannonDamageScale;
		cp.distance = attr.GetAttrValueOrDefault(PlaneAttrType.CFireRng);
		// Frequency is in shots per second, so 5 gives 0.2 s between shots.
		cp.sparkInterval = 1f / attr.GetAttrValueOrDefault(PlaneAttrType.CFreq);
	}

	void InitMissileProperty(MissileProperty mp, AIPlaneAttr attr, SpecificType specType, string planeCode)
	{
		int curMissileID = attr.MissileID;
		WeaponProperty wP = DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponProperty(WeaponType.Missile, curMissileID);
		if(wP != null)
		{
			mp.name = wP.code;
		}

		float missileDamageScale = 1f;
		if (attr.UseExtraAttrScale)
		{
			PlaneNature planeNature = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneNature(planeCode);
			missileDamageScale = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetExtraAttrScale(planeNature, PlaneAttrType.MDmg);
		}

		mp.colliderSize = attr.GetAttrValueOrDefault(PlaneAttrType.MPrecision);
		mp.forecastRate = 1f;
		// Lock and reload are stored as speeds, so a speed of 2 becomes 0.5 s; lifetime is fixed
		// at 8 and forecastRate at 1.
		mp.lockTime = 1.0f / attr.GetAttrValueOrDefault(PlaneAttrType.MLockSpd);
		mp.reloadTime = 1.0f / attr.GetAttrValueOrDefault(PlaneAttrType.MReloadSpd);
		mp.liveTime = 8;
		mp.speed = attr.GetAttrValueOrDefault(PlaneAttrType.MSpd);
		mp.speedup = attr.GetAttrValueOrDefault(PlaneAttrType.MAcc);
		mp.maxRotateAngle = attr.GetAttrValueOrDefault(PlaneAttrType.MTraceAngMax);
		mp.lockDistance = attr.GetAttrValueOrDefault(PlaneAttrType.MLockRng);
		mp.traceAbility = attr.GetAttrValueOrDefault(PlaneAttrType.MTraceAbility);
		mp.damage = attr.GetAttrValueOrDefault(PlaneAttrType.MDmg) * missileDamageScale;
	}

    #region Event
    void AddListener()
    {
        Messenger.AddListener("BecameMaster", OnBecameMaster);
    }

    void RemoveListener()
    {
        Messenger.RemoveListener("BecameMaster", OnBecameMaster);
    }

    void OnBecameMaster()
    {
        MyDebug.Debug.Log("BecameMaster<<<");
        // Turns this component back on when the BecameMaster message arrives, so Update runs
        // again.
        enabled = true;
    }
    #endregion
}
