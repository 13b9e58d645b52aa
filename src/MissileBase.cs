/*
 * Holds the flight and hit state of one guided missile and works with the MissileManager that owns
 * its GameObject. InitMissile copies per-missile values from a MissileProperty and shared tuning
 * from MissileComAttrMgr, sets up the box collider, and then calls MoveForward, which resets
 * per-flight state and tells the manager to start moving. The public trigger handlers sort a touch
 * into terrain, water, flame tracer, another missile or an enemy unit. They hand damage to the Lua
 * function manager and end the flight through EndMoveForwardByHitUnit. The move, canHit and
 * isExploded flags make stopping, hitting and exploding happen once per flight, and Trace is left
 * for subclasses to fill.
 */
using System;
using UnityEngine;

public abstract class MissileBase
{
	protected Vector3 missileInitRotate = Vector3.zero;
	protected float beginRotateTime = 0.1f;
	protected const float setBeFiringDis = 3000f;
	protected const float setBeFireingAngel = 60f;
	public MissileManager missileManager;
	public float speedup;
	protected float maxSpeed;
	public float speedModule;
	public GameObject gameObject;
	protected Transform myTransform;
	public Transform modelTF;
	public string damageName;
	public Transform attackerTrans;
	public Camps camp;
	public string damagerTag;
	public MissileModelManager missileModelManager;
	public Transform redHead;
	protected float speeduptime;
	public float colliderSize;
	public float damage;
	public BoxCollider myCollider;
	protected float missileInitDis;
	protected float flyTime;
	/// <summary>
	/// 导弹追踪能力基准值
	/// </summary>
	protected float tracePreBasic;
	/// <summary>
	/// 导弹追踪减值
	/// </summary>
	protected float tracePreDec;
	/// <summary>
	/// 最后追踪值的某个基础值
	/// </summary>
	protected float lastBasicMul;
	/// <summary>
	/// 最后追踪值衰减
	/// </summary>
	protected float lastMul;
	/// <summary>
	/// 飞行初始追踪值的乘
	/// </summary>
	protected float initBasicMul;
	/// <summary>
	/// 与角度的相关性
	/// </summary>
	protected float initMul;
	/// <summary>
	/// 起始追踪跟距离的相关性
	/// </summary>
	protected float initDisMul;
	/// <summary>
	/// 起始追踪开始阶段的状态
	/// </summary>
	protected float initTraceMul;
	/// <summary>
	/// 最大角度加成
	/// </summary>
	protected float maxAngleAdd;
	protected float forecastRate;
	protected bool firstForecast;
	protected float lastForecastTime;
	public float speed;
	public float normalDamageProbability;
	/// <summary>
	/// Crit cone in degrees, derived in InitMissile from x2DamageProbability and read by GetDamage.
	/// </summary>
	protected float x2DamangeAngle;
	public float x2DamageProbability;
	public float liveTime;
	public float maxRotateAngle;
	public float traceAbility;
	protected Vector3 initMissileForward;
	protected float totleRotateAngle;
	public Transform lastTarget;
	public Transform target;
	protected Vector3 lastTargetPosition;
	/// <summary>
	/// True from MoveForward until the first end call; it guards the MissileHit broadcast so that
	/// broadcast fires once per flight.
	/// </summary>
	protected bool move;
	public float nowSpeed;
	private UnitManager attackerUnitManger;
	protected PlayerControl5 playerControl;
	protected Vector3 direction;
	protected bool isHited;
	protected float liveTimeTemp;
	protected MissileInfo missileInfo;

	private MissileProperty missileProperty;
	private float beginDistanceToTarget;

    protected BoxCollider collider;
	protected float startSpeed;

	/// <summary>
	/// MoveForward sets this and every end method clears it, so triggers that arrive after a hit
	/// are ignored.
	/// </summary>
	private bool canHit = true;

	/// <summary>
	/// Latch shared by all the explosion helpers: only the first one called per flight spawns an
	/// effect, and InitMissile clears it.
	/// </summary>
	protected bool isExploded = false;
	public bool isAI = false;
	/// <summary>
	/// InitMissile sets this to true outside PvP mode.
	/// </summary>
	protected bool cancelTraceAfterAttackerDestroy;
	public bool Move
	{
		get{
			return this.move;
		}
	}

	/// <summary>
	/// Defaults that InitMissile overwrites for speed, liveTime, traceAbility, colliderSize,
	/// speeduptime and maxSpeed; the single MissileInfo instance is reused for every flight.
	/// </summary>
	protected MissileBase()
	{
		this.colliderSize = 30f;
		this.speed = 700f;
		this.normalDamageProbability = 0.7f;
		this.liveTime = 7f;
		this.maxRotateAngle = 90f;
		this.traceAbility = 40f;
		this.missileInitRotate = Vector3.zero;
		this.beginRotateTime = 0.1f;
		this.speeduptime = 1f;
		this.maxSpeed = 600f;
		this.missileInfo = new MissileInfo();
    }

	/// <summary>
	/// attackerTrans must not be null, because its name and tag are read unconditionally, and
	/// missileManager and redHead must already be assigned. target may be null, which skips the
	/// distance, resistance and model lookups.
	/// </summary>
	public void InitMissile(GameObject gameObject, Transform target, Transform attackerTrans, MissileProperty missileProperty, Camps camp, bool isAI ,float _startSpeed = 0f ,bool enableCollider = true)
	{
		this.isAI = isAI;
		this.gameObject = gameObject;
		this.lastTarget = target;
		this.target = target;
		this.attackerTrans = attackerTrans;
		this.damageName = attackerTrans.name;
		this.myTransform = gameObject.transform;
		this.startSpeed = _startSpeed;

		this.missileProperty = missileProperty;
        // Fraction of tracking removed by the target's interference stat; it stays 0 when there is
        // no target or the target has no UnitManager.
        float unitImpactResist = 0f;
		if ((UnityEngine.Object)target != (UnityEngine.Object)null && (UnityEngine.Object)attackerTrans != (UnityEngine.Object)null) {
			this.beginDistanceToTarget = Vector3.Distance (attackerTrans.position, target.position);
			UnitManager targetUnitMgr = target.GetComponent<UnitManager> ();
			attackerUnitManger = attackerTrans.GetComponent<UnitManager> ();
			if (targetUnitMgr != null) {
				unitImpactResist = targetUnitMgr.unitAction.unitProperty.interferMTraceAbility;
			}

			this.modelTF = target.FindChild ("Fighter/FighterRotate");
			this.lastTargetPosition = target.position;
        }

		cancelTraceAfterAttackerDestroy = !MonoSingleton<BeforeGameInfo>.inst.PvpMode;
		bool isplayer = false;
		playerControl = null;
		if ((UnityEngine.Object)MonoSingleton<GameInfo>.inst.Player != (UnityEngine.Object)null && (UnityEngine.Object)attackerTrans == (UnityEngine.Object)MonoSingleton<GameInfo>.inst.Player.transform) {
			
			playerControl = attackerTrans.GetComponent<PlayerControl5> ();
			if ((UnityEngine.Object)playerControl != (UnityEngine.Object)null) {
				UnitsAudioHelper.PlayClip("Missile_fire_" + missileProperty.name, myTransform.position);
				isplayer = true;
				// A player launch inherits the player's current flight speed, replacing
				// _startSpeed.
				startSpeed = playerControl.speedControl.playerSpeed;
			}
		}
        if (!isplayer) {
			UnitsAudioHelper.PlayClip("Missile_fire_enemy", myTransform.position);
        }

		this.camp = camp;
		this.damagerTag = attackerTrans.tag;
		this.damage = missileProperty.damage;
		this.speed = missileProperty.speed;
		this.speedup = missileProperty.speedup;
		this.speeduptime = DataMgrSingleton<MissileComAttrMgr>.Inst.SpeedUpTime;
		this.maxSpeed = DataMgrSingleton<MissileComAttrMgr>.Inst.MaxSpeed;
		this.forecastRate = missileProperty.forecastRate;
		this.firstForecast = true;
		this.lastForecastTime = 0.0f;
		this.tracePreBasic = DataMgrSingleton<MissileComAttrMgr>.Inst.TracePreBasic;
		this.tracePreDec = DataMgrSingleton<MissileComAttrMgr>.Inst.TracePreDec;
		this.lastBasicMul = DataMgrSingleton<MissileComAttrMgr>.Inst.LastBasicMul;
		this.lastMul = DataMgrSingleton<MissileComAttrMgr>.Inst.LastMul;
		this.initBasicMul = DataMgrSingleton<MissileComAttrMgr>.Inst.InitBasicMul;
		this.initMul = DataMgrSingleton<MissileComAttrMgr>.Inst.InitMul;
		this.initDisMul = DataMgrSingleton<MissileComAttrMgr>.Inst.InitDisMul;
		this.initTraceMul = DataMgrSingleton<MissileComAttrMgr>.Inst.InitTraceMul;
		this.maxAngleAdd = DataMgrSingleton<MissileComAttrMgr>.Inst.MaxAngleAdd;
		this.colliderSize = missileProperty.colliderSize;
        // Life is never shorter than 7 seconds, whatever the property says.
        this.liveTime = Mathf.Max(7f, missileProperty.liveTime);
		if(MonoSingleton<BeforeGameInfo>.inst.PvpMode){
			// Resistance scales tracking down and is floored at zero. For example, base 40 plus a
			// PvP add of 10 with resist 0.25 gives 50 × 0.75 = 37.5, and a resist of 1 or more
			// gives 0.
			this.traceAbility = (missileProperty.traceAbility + missileProperty.traceAbilityAdd) * Mathf.Max (1 - unitImpactResist, 0);
		}else{
			this.traceAbility = missileProperty.traceAbility * Mathf.Max (1 - unitImpactResist, 0);
		}
		this.x2DamageProbability = missileProperty.x2DamageProbability;
		// Probability 0.5 gives a 45 degree cone; GetDamage doubles damage inside half of that
		// cone and applies ×1.5 in the rest.
		this.x2DamangeAngle = this.x2DamageProbability * 0.9f * 100f;
        this.collider = this.gameObject.GetComponent<BoxCollider>();
        if (enableCollider)
        {
			collider.enabled = true;
            this.collider.isTrigger = true;
            // The trigger collider is a cube of colliderSize on each side. With enableCollider
            // false it becomes a solid collider, and its enabled state is left as it was.
            this.collider.size = new Vector3(this.colliderSize, this.colliderSize, this.colliderSize);
        }
        else
        {
            this.collider.isTrigger = false;
        }
		this.missileInfo.destTF = target;
		this.missileInfo.srcTF = this.myTransform;

        this.missileManager.MissileVisible(true);
		this.redHead.gameObject.SetActive(true);
		isExploded = false;
        // Starting the flight last ensures every field above is set before MoveForward reads
        // target, liveTime and missileProperty.
        MoveForward();
    }

    public virtual void Trace()
	{
	}

	Collider observeMissileCollider;
	void ClearObserveMissile(){
		observeMissileCollider = null;
	}

	/// <summary>
	/// Finishes a missile-to-missile hit that OnTriggerEnter deferred. While the remembered
	/// collider stays inside, the missile stops and explodes once the squared distance falls to
	/// M2mTriggerSqrDis. Skipped in PvP.
	/// </summary>
	public void OnTriggerStay(Collider other){
			if (IsIgnoreMissileHitMissile ()) {
				return;
			}
			if (observeMissileCollider != null && other == observeMissileCollider) {
				Vector3 vec3 = other.transform.position - myTransform.position;
				float distance = vec3.sqrMagnitude;
				if(distance <= DataMgrSingleton<GameEtcCfgMgr>.Inst.M2mTriggerSqrDis)
				{
					EndMoveForwardByHit ();
					MissileExplosionLong ();
					ClearObserveMissile();
				}

			}
		}

	/// <summary>
	/// Forgets the deferred missile once it leaves the trigger, so OnTriggerStay stops checking it.
	/// </summary>
	public void OnTriggerExit(Collider other){
			if (other == observeMissileCollider) {
				ClearObserveMissile ();
			}
		}

    public void OnTriggerEnter(Collider col)
    {
		// Touches are ignored once the flight has ended or the battle is over.
		if (!canHit)
        {
            return;
        }
		if (BattleManager.IsGameOver) {
			return;
		}


		Transform ctf = col.transform;
		// The hit root is the touched transform when it carries a UnitManager, otherwise its scene
		// root; touching the launcher itself is ignored.
		if (col.transform.GetComponent<UnitManager>() != null) {
			ctf = col.transform;
		} else {
			ctf = col.transform.root;
		}

		if (ctf == attackerTrans) {
			return;
		}
		// Missile-versus-missile hits only happen outside PvP. When missiles from different
		// attackers are within the squared trigger distance, both stop and only the one with the
		// larger instance ID spawns the explosion, so the pair shows one effect. Farther ones are
		// remembered for OnTriggerStay.
		if (!IsIgnoreMissileHitMissile ()) {
			ClearObserveMissile ();
			if (col.transform.CompareTag ("Weapon")) {

				MissileManager otherMissileMgr = col.transform.GetComponent<MissileManager> ();
				if (otherMissileMgr != null) {
					if (otherMissileMgr.missileBase.attackerTrans != missileManager.missileBase.attackerTrans) {
						Vector3 vec3 = ctf.transform.position - myTransform.position;
						float distance = vec3.sqrMagnitude;
						if(distance <= DataMgrSingleton<GameEtcCfgMgr>.Inst.M2mTriggerSqrDis)
						{
							EndMoveForwardByHit ();
							if (myTransform.GetInstanceID () > col.transform.GetInstanceID ()) {
								MissileExplosionLong ();
							}
						}else{
							observeMissileCollider = col;
						}
						return;
					}
				}

			}
		}
		// A flame tracer on layer 12 from another camp steals the lock: target and lastTarget
		// switch to its first moving part.
		if (col.gameObject.layer == 12) {
			FlameTracer flameTracer = col.gameObject.GetComponent<FlameTracer> ();
			if (flameTracer.camp == this.camp) {
				return;
			}
			this.target = flameTracer.flameTracerMoves [0].transform;
			this.lastTarget = flameTracer.flameTracerMoves [0].transform;
		}

		if (col.transform.CompareTag ("FlameTracer")) {
			EndMoveForwardByHit ();
			MissileExplosionLong ();
		} else if (!CYBEVIO.Utils.IsEnemyTag (ctf.tag, damagerTag) && col.gameObject.layer != 11 && col.gameObject.layer != 4) {
			return;
		} else if (col.gameObject.layer == 11) {
			if (canHit) {
                ExplosionManager.inst.MissileToTerrainExplosion(myTransform.position);
			}
            EndMoveForwardByHit();
        } 
        else if (col.gameObject.layer == 4) {
            if (canHit)
            {
                ExplosionManager.inst.MissileToWaterExplosion(myTransform.position);
				UnitsAudioHelper.PlayClip("MissileWater_exp", myTransform.position);
            }
            EndMoveForwardByHit();
        } else if(CYBEVIO.Utils.IsEnemyTag(ctf.tag , damagerTag) ){
			UnitManager unitManager = ctf.GetComponent<UnitManager> ();
			if (unitManager != null) {

				// In PvP with damageLocal, the local copy always deals damage and a remote copy
				// damages only non-Player units. Without damageLocal, RemotePlayerPlane units are
				// not damaged here.
				if (MonoSingleton<BeforeGameInfo>.inst.PvpMode) {
					if (missileManager.damageLocal) {
						if (missileManager.isLocal) {
							ApplyDamage (ctf, unitManager);
						} else if (unitManager.unitAction.unitType != UnitType.Player) {
							ApplyDamage (ctf, unitManager);
						}
					} else {
						if (unitManager.unitAction.unitType != UnitType.RemotePlayerPlane) {
							ApplyDamage (ctf, unitManager);
						}
					}
				} else {
					ApplyDamage (ctf, unitManager);
				}


				if (canHit) {
					if (MonoSingleton<GameInfo>.inst.Player != null && ctf == MonoSingleton<GameInfo>.inst.Player.transform) {
						MonoSingleton<DamageRedControl>.inst.Enable ();
						Messenger<ShakeType>.Broadcast ("ShakeCameraBegin", ShakeType.ShootByMissile);
					}
					if (!unitManager.IsDied) {
						// Several of these branches can request an explosion for the same hit; the
						// isExploded latch keeps it to one effect.
						if (MonoSingleton<BeforeGameInfo>.inst.PvpMode) {
							if (unitManager.unitAction.unitType == UnitType.Player) {
								MissileExplodeOnPlayer ();
							} else if (missileManager.damageLocal) {
								MissileExplosionLong ();
							} else if (unitManager.unitAction.unitType != UnitType.RemotePlayerPlane) {
								MissileExplosionLong ();
							}
							if (missileManager.damageLocal) {
								if (missileManager.isLocal) {
									if (unitManager.unitAction.unitType == UnitType.Player) {
										MissileExplodeOnPlayer ();
									} else {
										MissileExplosionLong (); 
									}
								} else if (unitManager.unitAction.unitType != UnitType.Player) {
									MissileExplosionLong ();
								}
							} else if (unitManager.unitAction.unitType != UnitType.RemotePlayerPlane) {
								if (unitManager.unitAction.unitType == UnitType.Player) {
									MissileExplodeOnPlayer ();
								} else {
									MissileExplosionLong (); 
								}
							}
						} else if (unitManager.unitAction.unitType == UnitType.Player) {
							MissileExplodeOnPlayer ();
						} else {
							MissileExplosionLong (); 
						}
					}

					//碰撞为AIPlane
					if (unitManager.unitAction.unitType == UnitType.AIPlane) {
						EndMoveForwardByHitUnit (unitManager, true);
					}
					//碰撞目标为角色飞机
					else if (unitManager.unitAction.unitType == UnitType.Player) {
						// When a missile hits the player in PvP, it stops locally and tells peers
						// to stop their copies, unless damage is local and this copy is remote.
						if (MonoSingleton<BeforeGameInfo>.inst.PvpMode) {
							if (!missileManager.damageLocal || missileManager.isLocal) {
								EndMoveForwardByHitUnit (unitManager, true);
								missileManager.SendMessageToAllPeersReliably ("EndMoveForwardByHit_Remote", string.Empty);
							}
						} else {
							EndMoveForwardByHitUnit (unitManager, true);
						}
					}
					// 碰撞物为地面怪物
					else if (unitManager.unitAction.unitType == UnitType.AIGround) {
						EndMoveForwardByHitUnit (unitManager, true);
					}
					// 碰撞物为异次元飞机
					else if (unitManager.unitAction.unitType == UnitType.RemotePlayerPlane) {
						if (missileManager.damageLocal) {
							EndMoveForwardByHitUnit (unitManager, true);
							missileManager.SendMessageToAllPeersReliably ("EndMoveForwardByHit_Remote", string.Empty);
						}
					}
					else if (unitManager.unitAction.unitType == UnitType.Etc) {
						EndMoveForwardByHitUnit (unitManager, true);
					}
				}
			}
		}
	}

    /// <summary>
    /// Damage is handed to the Lua function manager along with this missile, the hit root and its
    /// UnitManager.
    /// </summary>
    private void ApplyDamage(Transform hitUnitTrans , UnitManager hitUnitManager)
    {
        DataMgrSingleton<LuaScriptMgr>.Inst.FuncMgr.MissileApplyDamage(this, hitUnitTrans, hitUnitManager); 
    }


	protected void MoveForward()
	{
        canHit = true;
        liveTimeTemp = liveTime;
		isHited = false;
		initMissileForward = myTransform.forward;
		// Reciprocal of speed; for example, speed 700 gives about 0.00143.
		speedModule = 1f / speed;
		// Every flight starts at 300, regardless of startSpeed.
		nowSpeed = 300f;
		flyTime = 0;
		if ((UnityEngine.Object)playerControl != (UnityEngine.Object)null) {
			missileInitRotate = playerControl.flyControl.currentRotateSpeed;
		} else {
			missileInitRotate = Vector3.zero;
		}


		if (target != null) {
			missileInitDis = Vector3.Distance (target.position, myTransform.position);
		}

		if (isAI) {
			beginRotateTime = 0f;
		} else {
			float minR = DataMgrSingleton<MissileComAttrMgr>.Inst.RotateMinTime;
			float maxR = DataMgrSingleton<MissileComAttrMgr>.Inst.RotateMaxTime;

			float x = DataMgrSingleton<MissileComAttrMgr>.Inst.FormulaParamX;
			float y = missileProperty.paramY;

			beginRotateTime = maxR;
			if (target != null) {
				// A non-AI missile waits longer before turning when launched farther away. With
				// distance 2000, FormulaParamX 500 and paramY 1000 the delay is 1.5 s, then
				// clamped to RotateMinTime..RotateMaxTime; with no target it is RotateMaxTime, and
				// AI missiles use 0.
				beginRotateTime = (missileInitDis - x) / y;
			}
            beginRotateTime = Mathf.Clamp(beginRotateTime, minR, maxR);
        }
		if(target){
			// Notifies the target that it is being fired at; DontRequireReceiver keeps the call
			// silent if nothing handles it.
			target.SendMessage("SetBeFiring", SendMessageOptions.DontRequireReceiver);
		}
        move = true;
        missileManager.MoveForward();
    }

    /// <summary>
    /// Stops the flight and notifies the manager directly; unlike the hit path, it leaves the
    /// collider, red head and model as they are.
    /// </summary>
    public void EndMoveForward()
    {
        if (move)
        {
            move = false;
            missileManager.EndMoveForward();
            Messenger<MissileInfo>.Broadcast("MissileHit", this.missileInfo);

        }
        canHit = false;
    }

    public void EndMoveForwardByHit()
	{
		EndMoveForwardByHitUnit(null , true);
	}

	// 顺序问题 进行弹载信号转发
	public void EndMoveForwardByHit_Remote(){
		if (move)
		{
			if(lastTarget != null){
				if(lastTarget.gameObject ==  MonoSingleton<GameInfo>.inst.Player)
				{
					MissileExplodeOnPlayer ();
				}else
				{
					MissileExplosionLongWithPos(lastTarget.position);
				}
			}
			else
			{
				MissileExplosionLong ();
			}
		}
		EndMoveForwardByHitUnit(null , false);
	}

	/// <summary>
	/// Shared ending for hits. On the first call per flight it disables the collider, hides the red
	/// head and model, schedules the manager's EndMoveForward through a zero-delay Invoke, and
	/// broadcasts MissileHit; later calls only clear canHit.
	/// </summary>
	void EndMoveForwardByHitUnit(UnitManager hitedUnit,bool explosion){
		if (move)
		{
			move = false;
			collider.enabled = false;
			redHead.gameObject.SetActive(false);
			missileModelManager.MissileModelVisible = false;
			missileManager.Invoke("EndMoveForward" , 0f);
			Messenger<MissileInfo>.Broadcast("MissileHit", missileInfo);
		}
        canHit = false;
	}

    public float GetDamage(Transform target)
    {
        float damage = this.damage;
        // Crit range grows with crit probability and is capped at CritMaxDis. A crit is possible
        // only when the launch distance to the target was below this range.
        float x2DamageDist = DataMgrSingleton<UtilArgs>.Inst.CritBasicDis + x2DamageProbability * DataMgrSingleton<UtilArgs>.Inst.CritAddDis;
        if (x2DamageDist > DataMgrSingleton<UtilArgs>.Inst.CritMaxDis)
        {
            x2DamageDist = DataMgrSingleton<UtilArgs>.Inst.CritMaxDis;
        }
        if (beginDistanceToTarget < x2DamageDist)
        {
            // A crit applies when the local player launched at a target, or when a non-local
            // missile hits the local player. The angle is measured against the target's backward
            // direction, so a small angle means the missile meets the target head-on.
            if ((target != null && MonoSingleton<GameInfo>.inst.Player != null && attackerTrans == MonoSingleton<GameInfo>.inst.Player.transform)                //伤害为自己，目标玩家
                || (MonoSingleton<GameInfo>.inst.Player != null && target == MonoSingleton<GameInfo>.inst.Player.transform && !missileManager.isLocal))    //伤害为其他目标单位，目标为玩家
            {
                float angel = Vector3.Angle(myTransform.forward, -target.forward);
                if (angel <= x2DamangeAngle)
                {
                    if (angel <= x2DamangeAngle * 0.5f)
                    {
                        damage = damage * 2f;
                        if (attackerTrans == MonoSingleton<GameInfo>.inst.Player.transform)
                        {
                            MonoSingleton<TextManager>.inst.ShowX2damange(string.Format("{0}X2", MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Damage")));
                            Messenger.Broadcast("PlayerCriticalStrike");
                        }
                        else
                        {
                            // When the attacker isn't the local player, the crit text is sent to
                            // peers as ShowX2Damange.
                            missileManager.SendMessageToAllPeersReliably("ShowX2Damange", "X2");
                        }
                    }
                    else
                    {
                        damage = damage * 1.5f;
                        if (attackerTrans == MonoSingleton<GameInfo>.inst.Player.transform)
                        {
                            MonoSingleton<TextManager>.inst.ShowX2damange(string.Format("{0} X1.5", MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Damage")));
                            Messenger.Broadcast("PlayerCriticalStrike");
                        }
                        else
                        {
                            missileManager.SendMessageToAllPeersReliably("ShowX2Damange", "X1.5");
                        }
                    }
                }
            }
        }

        // The electric bonus is added with probability elecDamageProb and skipped when elecDamage
        // is zero.
        if (missileProperty.elecDamage != 0f && UnityEngine.Random.Range(0f, 1f) < missileProperty.elecDamageProb)
        {
            damage = damage + missileProperty.elecDamage;
        }

        // 添加高能伤害
        if (attackerUnitManger != null && attackerUnitManger.unitAction != null && attackerUnitManger.unitAction.unitProperty != null && attackerUnitManger.unitAction.IsSpecialAttrActive(PlaneAttrType.HightEnergy_Atk))
        {
            // The high-energy bonus scales the base damage, not the crit-boosted value: base 100
            // with a ×2 crit and multiplier 0.2 gives 200 + 20 = 220.
            damage += this.damage * attackerUnitManger.unitAction.unitProperty.HightEnergy_Atk;
        }
        return damage;
    }


	// 在X2的情况下 通过导弹碰撞事件
	public void ShowX2Damange(string str){
		if ((UnityEngine.Object)this.attackerTrans != (UnityEngine.Object)null && (UnityEngine.Object)this.attackerTrans.gameObject == (UnityEngine.Object)MonoSingleton<GameInfo>.inst.Player) {
			MonoSingleton<TextManager>.inst.ShowX2damange(string.Format("{0}{1}", MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Damage"),str));
		}
	}

    private void MissileExplosionLong()
    {
        if(!isExploded)
            ExplosionManager.inst.MissileExplosionLong(myTransform.position);
        isExploded = true;
    }

	private void MissileExplosionLongWithPos(Vector3 position){
		if (!isExploded) {
			ExplosionManager.inst.MissileExplosionLong (position);
		}
		isExploded = true;
	}

    private void MissileExplosionLong(Transform bindTrans)
    {
        if (!isExploded)
            ExplosionManager.inst.MissileExplosionLong(bindTrans);
        isExploded = true;
    }

    private void MissileExplosionShort(Transform bindTrans)
    {
        if (!isExploded)
            ExplosionManager.inst.MissileExplosionShort(bindTrans);
        isExploded = true;
    }

    /// <summary>
    /// Uses the short effect bound to ExecuteOrder.RealModel when the local player has that
    /// component, otherwise the long effect at the missile's position.
    /// </summary>
    private void MissileExplodeOnPlayer()
    {
        bool useLong = false;
        if (MonoSingleton<GameInfo>.inst.Player != null)
        {
            var order = MonoSingleton<GameInfo>.inst.Player.GetComponent<ExecuteOrder>();
            if (order != null)
            {
                MissileExplosionShort(order.RealModel);
                useLong = true;
            }
        }
        if (!useLong)
        {
            MissileExplosionLong();
        }
    }

	/// <summary>
	/// A rate of 1 or less allows every call. Otherwise the interval is rate × the current
	/// deltaTime; for example, rate 3 at 0.02 s gives 0.06 s. The first success snaps
	/// lastForecastTime to now, and later ones advance it by one interval so the cadence doesn't
	/// drift.
	/// </summary>
	protected bool canForecase()
	{
		float num = this.forecastRate;
		if ((double)num <= 1.0)
			return true;
		bool flag = true;
		float time = Time.time;
		float num2 = num * Time.deltaTime;
		float num3 = time - this.lastForecastTime;
		if ((double)num3 >= (double)num2)
		{
			if (this.firstForecast)
			{
				this.lastForecastTime = time;
				this.firstForecast = false;
			}
			else
				this.lastForecastTime += num2;
			flag = true;
		}
		else
			flag = false;
		return flag;
	}

	/// <summary>
	/// Missile-versus-missile collisions are off in PvP mode.
	/// </summary>
	private bool IsIgnoreMissileHitMissile()
	{
		return MonoSingleton<BeforeGameInfo>.inst.PvpMode;
	}

}
