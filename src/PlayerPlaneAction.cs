/*
 * Runs the player's own plane in battle. Each frame it lines the guns up with the flight
 * direction, picks an auto target, handles cannon heat and firing, and regains energy and armor.
 * It then pushes the new values to the HUD through Messenger broadcasts, plays the looping cannon
 * sound and destroys the plane if it drops below a height that depends on the terrain.
 * InitUnitAction must run first: it finds the model's child transforms, builds the plane, missile
 * and cannon properties through PropertyCfg, mounts missile models and muzzle effects, and sets up
 * the TargetLockerManager that missile launches read their locked targets from. Input arrives as
 * Messenger events registered in Start and removed in OnDestroy. Shots, damage, flares and
 * recovered HP are sent to peers through SendMessageToAllPeersReliably, several of them only in
 * PvP mode.
 */
using MyDebug;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerPlaneAction : PlaneActionBase
{
    /// <summary>
    /// Compared against a SqrMagnitude in CanDfm, so the value 1000000 means a reach of 1000 units
    /// without taking a square root.
    /// </summary>
    const int DFM_DIS_SQR = 1000000;//平飞的距离平方
    /// <summary>
    /// Time.time of the last recovered-HP message that ArmorRecover sent; together with the 2
    /// second interval it limits peers to at most one such message every 2 seconds while armor
    /// regenerates.
    /// </summary>
    float lastSynArmorRecoverTime=0;
    const float SynArmorRecoveIntervel = 2.0f;
    Transform modelTransform;
    Transform gunTransform;
    Transform gunFire;
    Transform gunTransform2;
    Transform gunFire2;
    Transform wheelTransform;
    /// <summary>
    /// Only indices 0 and 1 are looked up in InitUnitAction; index 0 serves WeaponType.Missile and
    /// index 1 serves any other missile type in MissileFire.
    /// </summary>
    Transform[] leftMissiles = new Transform[3];
    Transform[] rightMissiles = new Transform[3];
    /// <summary>
    /// Missile models are hung under the pylons at index 0. Each one is renamed to its missile name
    /// so that AssemblyMissile can tell whether the mounted model already matches the active
    /// missile.
    /// </summary>
    GameObject[] leftMissileModes = new GameObject[3];
    GameObject[] rightMissileModes = new GameObject[3];
    /// <summary>
    /// Launches available right now. InternalFireMissile takes one per shot and ReloadMissileDelay
    /// gives one back after reloadTime, never going above 2.
    /// </summary>
    int readyMissileCnt = 2;

    //挂载属性
    public PlaneProperty planeProperty;

    TechPropertyWrapper techWrapper;
    EquipmentAttrWrapper equipWrapper;
    /// <summary>
    /// Mirrors the cannon button state set by CannonPress; CannonFire and PlayerCannonFireSound
    /// both read it every frame.
    /// </summary>
    bool isFiring = false;
    string planeName;
    //飞机的火花
    Dictionary<string, string> gunFirePathDic = new Dictionary<string, string>();
    TargetLockerManager targetLockerManager;
    /// <summary>
    /// The configured traceAbility, cached so MissileFire can rebuild the value from this base on
    /// every launch instead of adding the bonus again and again.
    /// </summary>
    float originAirMissileLimitAngle;
    /// <summary>
    /// Chosen every frame by ChangeGlobalTargetLikeLocker and mirrored into GameInfo.GlobalTarget;
    /// it may be null when nothing is in range and view.
    /// </summary>
    Transform airMissileGlobalTarget;
    Transform airMissileLockedTarget;
    /// <summary>
    /// Square of the missile lockDistance, used as the search radius for the global target.
    /// </summary>
    float airMissileLockDisSqr;
    public string PlaneName
    {
        get
        {
            return planeName;
        }
    }

    public Transform LockedTarget
    {
        get
        {
            return airMissileLockedTarget;
        }
    }

    public Transform AirMissileGlobalTarget
    {
        get
        {
            return airMissileGlobalTarget;
        }
    }

    /// <summary>
    /// Set from outside this class; CanDfm and BeginDfm only read it through LockedTarget.
    /// </summary>
    public void SetAirMissileLockedTarget(Transform target)
    {
        this.airMissileLockedTarget = target;
    }

    PlayerControl5 playerControl;
    ExecuteOrder executeOrder;
    public ExecuteOrder ExeOrder
    {
        get
        {
            return this.executeOrder;
        }
    }

    SpeedControl speedControl;
    bool isLeft = true;
    /// <summary>
    /// Latch so that only the first shot of a burst sends CannonFire_Remote. It is re-armed when
    /// the gun overheats or when the button is released, and a release mid-burst also sends a
    /// cancel.
    /// </summary>
    bool canSendCannonFireRemote = true;
    /// <summary>
    /// The previous button state, kept so that the reload sound plays only when the button goes
    /// from released to pressed.
    /// </summary>
    bool lastIsPressed = false;

    /// <summary>
    /// Every listener added here must have a matching removal in RemoveListener, which OnDestroy
    /// calls.
    /// </summary>
    void Start()
    {
        AddListener();
    }

    /// <summary>
    /// lastAlertTime and lastAlertIntevalTime throttle MissileIncomingAlert. The interval is
    /// replaced by each shown warning's scaleTime, so the warnings repeat faster as the value
    /// shrinks.
    /// </summary>
    float lastAlertTime;
    float lastAlertIntevalTime=0.1f;
    void OnDestroy()
    {
        // Detaches the temporary camera if it is parented under this plane, so that destroying the
        // plane's hierarchy does not take the camera with it.
        if (MonoSingleton<CameraManager>.Exist() && MonoSingleton<CameraManager>.inst.tempCamera != null &&
            MonoSingleton<CameraManager>.inst.tempCamera.transform.IsChildOf(myTransform))
        {
            MonoSingleton<CameraManager>.inst.tempCamera.transform.parent = null;
        }
        RemoveListener();
        // The cannon audio source lives on its own root GameObject, so it has to be destroyed here
        // explicitly.
        DestroyCannonAudioSource();

    }

    /// <summary>
    /// True from a flare launch until FlameTracerCold runs, flameTracerColdTime seconds later.
    /// </summary>
    bool flameColding = false;

    void Update()
    {
        // Both guns are realigned with the plane's forward before CannonFire uses them as muzzles
        // this frame.
        gunTransform.forward = myTransform.forward;
        if (gunTransform2)
        {
            gunTransform2.forward = myTransform.forward;
        }

        // The order matters. Targeting, firing and recovery change state first, so SetEnergyBar
        // and UpadateHUDPage broadcast this frame's values.
        AutoChangeTarget();

        CannonFire();

        EnergyRecover();

        ArmorRecover();

        SetEnergyBar();

        UpadateHUDPage();

        PlayerCannonFireSound();

        // Kill height: -225 by default, raised to 0 on the four listed terrains.
        int dieY = -225;
        if (MonoSingleton<BeforeGameInfo>.inst.TerrainName == TerrainNames.DXG
            || MonoSingleton<BeforeGameInfo>.inst.TerrainName == TerrainNames.HG
            || MonoSingleton<BeforeGameInfo>.inst.TerrainName == TerrainNames.HY
            || MonoSingleton<BeforeGameInfo>.inst.TerrainName == TerrainNames.XS)
        {
            dieY = 0;
        }
        Vector3 myPos = myTransform.position;
        if (myPos.y < dieY)
        {
            // Unknown as the source skips the missile and cannon reductions in ModifyDamage. Once
            // HP is at 0 or below, ApplyDamage returns early, so the repeat on later frames does
            // nothing.
            this.ApplyDamage("Terrain", int.MaxValue, DamageSource.Unknown);
        }
    }
    /// <summary>
    /// Sets up the plane in a fixed order. It runs the base setup, finds the model children, builds
    /// the properties, mounts the weapons and effects, and then starts ExecuteOrder. playerControl
    /// and speedControl only exist after StartOfExecuteOrder, and EnergyRecover, IsSpeedUp and the
    /// energy checks use them.
    /// </summary>
    public override void InitUnitAction(Camps camp, UnitType unitType, SpecificType specificType)
    {
        base.InitUnitAction(camp, unitType, specificType);
        executeOrder = this.transform.GetComponent<ExecuteOrder>();
        // planeName keys every property, equipment, tech and level lookup below.
        planeName = MonoSingleton<GameInfo>.inst.CurrentPlaneName;
        modelTransform = executeOrder.RealModel;
        gunTransform = modelTransform.Find("CannonGun");
        gunTransform2 = modelTransform.Find("CannonGun2");
        wheelTransform = modelTransform.Find("Lz");
        ShowWheel(false);
        for (int i = 0; i < 2; i++)
        {
            leftMissiles[i] = modelTransform.Find("ML" + i);
            rightMissiles[i] = modelTransform.Find("MR" + i);
        }

        string activeMissile = BaseWeanponRecordMgr<MissileRecordMgr>.Inst.GetActiveWeaponTrim();
        string activeCannon = BaseWeanponRecordMgr<CannonRecordMgr>.Inst.GetActiveWeaponTrim();
        // Fills planeProperty, missilePropertyToAir, cannonProperty, techWrapper and equipWrapper
        // through ref. The calls that follow read these fields, so this must come before them.
        PropertyCfg.ConfigPlane(ref planeProperty, ref missilePropertyToAir, ref cannonProperty,
            ref techWrapper, ref equipWrapper,
            planeName, activeMissile, activeCannon,
            EquipRecordMgr.Inst.GetAllActiveEquipments(planeName),
            TechRecordMgr.Inst.GetTechRecordDic(planeName),
            PremiumRecordMgr.Inst.Snapshot,
            Singleton<PlaneLevelRecordMgr>.inst.GetPlaneLevel(planeName)
            );
        // SwitchAirMissile mounts the missile models, tells the UI and refreshes the locker
        // parameters. SwitchCannon rebuilds the muzzle flash and tells the UI.
        SwitchAirMissile();
        SwitchCannon();
        AssemblyMissile();

        AppearanceControl.EquipEngineInBattlefield(planeName, modelTransform);
        AppearanceControl.EquipCraneInBattlefield(planeName, modelTransform);
        AppearanceControl.EquipAirFlow(myTransform);
        AppearanceControl.EquipTrail(modelTransform);
        AppearanceControl.EquipClimboutAirflow(modelTransform);
        AppearanceControl.EquipSpeedUpAirflow(this.modelTransform);
        // Reuses a TargetLockerManager already on the object, so running the setup again does not
        // add a second one.
        if (this.gameObject.GetComponent<TargetLockerManager>() == null)
        {
            targetLockerManager = this.gameObject.AddComponent<TargetLockerManager>();
        }
        else
        {
            targetLockerManager = this.gameObject.GetComponent<TargetLockerManager>();
        }
        RefreshTargetLockerManagerPara();
        // From here on the base-class unitProperty and planeProperty refer to one object. HP
        // lowered by the base ApplyDamage is the same HP that ArmorRecover raises.
        unitProperty = planeProperty;

        executeOrder.StartOfExecuteOrder();
        playerControl = executeOrder.playerControl;
        speedControl = executeOrder.speedControl;

        BroadcastLifeBarMsg();

        // Starts the normal-flight camera shake once setup is done.
        Messenger<ShakeType>.Broadcast("ShakeCameraBegin", ShakeType.NormalFly);
    }

    /// <summary>
    /// True only when a locked target exists within 1000 units. For example, a target 800 units
    /// away gives 640000, below 1000000, so true; one 1200 units away gives 1440000, so false.
    /// </summary>
    public bool CanDfm()
    {
        if (this.LockedTarget != null)
        {
            float sqrtDis = Vector3.SqrMagnitude(this.LockedTarget.position - myTransform.position);
            if (sqrtDis < DFM_DIS_SQR)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Recomputes the cached lock range and base trace angle, then hands the current missile
    /// property to the locker. It runs after every missile switch so the locker never works from an
    /// old missile.
    /// </summary>
    public void RefreshTargetLockerManagerPara()
    {
        RefreshMissileAttrValue();
        if (this.targetLockerManager != null)
        {
            this.targetLockerManager.SetPara(this, missilePropertyToAir);
        }
    }

    //拿到发射器的一些参数
    void RefreshMissileAttrValue()
    {
        if (missilePropertyToAir != null)
        {
            // The lock distance is stored squared to match SqrMagnitude; for example, a
            // lockDistance of 1500 gives 2250000.
            this.airMissileLockDisSqr = Mathf.Pow(missilePropertyToAir.lockDistance, 2);
            this.originAirMissileLimitAngle = missilePropertyToAir.traceAbility;
        }
    }

    public void RenewEnergy()
    {
        planeProperty.nowEnergy = planeProperty.maxEnergy;
    }

    /// <summary>
    /// Rebuilds cannonProperty for the given code with the same equipment, tech, premium and level
    /// inputs as ConfigPlane. CannonFire calls it with FreeCannon once the count reaches zero.
    /// </summary>
    public void SwitchToCannon(string cannonCode)
    {
        cannonProperty=PropertyCfg.ConfigCannonProperty(planeName, equipWrapper, techWrapper, cannonCode,
           PremiumRecordMgr.Inst.Snapshot,
            Singleton<PlaneLevelRecordMgr>.inst.GetPlaneLevel(planeName)
            );
        SwitchCannon();
    }

    /// <summary>
    /// Rebuilds the air missile property for the given code. InternalFireMissile calls it with
    /// FreeMissile once the record manager reports no missiles left.
    /// </summary>
    public void SwitchToMissile(string missileCode)
    {
        missilePropertyToAir=PropertyCfg.ConfigMissilePropertyToAir(planeName, equipWrapper, techWrapper, missileCode,
            PremiumRecordMgr.Inst.Snapshot,
            Singleton<PlaneLevelRecordMgr>.inst.GetPlaneLevel(planeName)
            );
        SwitchAirMissile();
    }

    void SwitchAirMissile()
    {
        AssemblyMissile();
        //通知 UI 来修改枪界面
        Messenger<string>.Broadcast("SwitchMissileInGame", missilePropertyToAir.name);
        this.RefreshTargetLockerManagerPara();
    }

    /// <summary>
    /// Mounts the active missile on the two index-0 pylons. A model is replaced only when it is
    /// missing or carries another missile's name, so calling this again with the same missile
    /// changes nothing. Dividing by the plane's display scale cancels the parent's scale: a missile
    /// scale of (1,1,1) on a plane with scale 0.5 gets a local scale of (2,2,2).
    /// </summary>
    void AssemblyMissile()
    {
        string missileName = missilePropertyToAir.name;
        string modelPath = DataMgrSingleton<PlaneCodeMgr>.Inst.GetMissilPrefabPathWithPlaneCode(planeName, missileName);
        float planeScale = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneDisplayScale(this.planeName);
        Vector3 proper_scale = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneMissileScale(missileName);
        if (leftMissileModes[0] == null || leftMissileModes[0].name != missileName)
        {
            Destroy(leftMissileModes[0]);
            leftMissileModes[0] = Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource(modelPath)) as GameObject;
            leftMissileModes[0].name = missileName;
            leftMissileModes[0].transform.parent = leftMissiles[0];
            leftMissileModes[0].transform.localScale = proper_scale / planeScale;
            // The chained assignment zeroes both localPosition and localEulerAngles.
            leftMissileModes[0].transform.localPosition = leftMissileModes[0].transform.localEulerAngles = Vector3.zero;
        }
        if (rightMissileModes[0] == null || rightMissileModes[0].name != missileName)
        {
            Destroy(rightMissileModes[0]);
            rightMissileModes[0] = Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource(modelPath)) as GameObject;
            rightMissileModes[0].name = missileName;
            rightMissileModes[0].transform.parent = rightMissiles[0];
            rightMissileModes[0].transform.localScale = proper_scale / planeScale;
            rightMissileModes[0].transform.localPosition = rightMissileModes[0].transform.localEulerAngles = Vector3.zero;
        }
    }

    void SwitchCannon()
    {
        AssemblyGunFire();
        Messenger<string>.Broadcast("SwitchCannonInGame", cannonProperty.name);
    }

    void ShowWheel(bool isShow)
    {
        if (wheelTransform)
        {
            wheelTransform.gameObject.SetActive(isShow);
        }
    }

    /// <summary>
    /// Throws away the previous muzzle effects and creates new ones under each gun, the second only
    /// when CannonGun2 exists. The prefab path comes from the record manager's active cannon, not
    /// from cannonProperty.name.
    /// </summary>
    void AssemblyGunFire()
    {
        string path = GetGunFirePrefabPath();
        if (this.gunFire != null)
        {
            GameObject.Destroy(this.gunFire.gameObject);
        }
        GameObject tempObj = Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource(path)) as GameObject;
        this.gunFire = tempObj.transform;
        this.gunFire.transform.parent = gunTransform;
        this.gunFire.transform.localPosition = Vector3.zero;
        this.gunFire.transform.localRotation = Quaternion.identity;
        if (gunTransform2 != null)
        {
            if (this.gunFire2 != null)
            {
                GameObject.Destroy(this.gunFire2.gameObject);
            }
            GameObject tempObj2 = Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource(path)) as GameObject;
            this.gunFire2 = tempObj2.transform;
            this.gunFire2.transform.parent = gunTransform2;
            this.gunFire2.transform.localPosition = Vector3.zero;
            this.gunFire2.transform.localRotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// When the cannon name is not in the map, TryGetValue leaves the path null and the GunFireA
    /// prefab is used.
    /// </summary>
    string GetGunFirePrefabPath()
    {
        string tempCannonName = BaseWeanponRecordMgr<CannonRecordMgr>.Inst.GetActiveWeapon();
        string gunFirePath = null;
        gunFirePathDic.TryGetValue(tempCannonName, out gunFirePath);
        if (gunFirePath == null)
        {
            gunFirePath = "Prefabs/OhterPrefabs/GunFireA";
        }
        return gunFirePath;
    }
   
    protected override void MyAwake()
    {
        base.MyAwake();
        // The keys are cannon names as returned by GetActiveWeapon, which GetGunFirePrefabPath
        // looks up.
        gunFirePathDic["AGUN"] = "Prefabs/OhterPrefabs/GunFireA";
        gunFirePathDic["BGUN"] = "Prefabs/OhterPrefabs/GunFireB";
        gunFirePathDic["CGUN"] = "Prefabs/OhterPrefabs/GunFireB";
        gunFirePathDic["DGUN"] = "Prefabs/OhterPrefabs/GunFireC";
        gunFirePathDic["EGUN"] = "Prefabs/OhterPrefabs/GunFireC";
    }

    /// <summary>
    /// Tells peers who made the last hit before the base teardown runs. It then plays the big
    /// explosion facing along the current camera, or along the plane when there is no camera, and
    /// finally destroys the GameObject, which triggers OnDestroy's cleanup.
    /// </summary>
    public override void BeDestroy()
    {
        SendMessageToAllPeersReliably("BeDestroy_Remote", LastAttackerName);
        base.BeDestroy();

        Vector3 forward = Vector3.forward;
        Camera currentCam = MonoSingleton<CameraManager>.inst.CurrentCamera;
        if (currentCam != null && currentCam.transform != null)
        {
            forward = currentCam.transform.forward;
        }
        else
        {
            forward = myTransform.forward;
        }

        ExplosionManager.inst.BigExplosionPlayer(myTransform.position, forward);

        Messenger.Broadcast("ResetTempCamera");
        Destroy(this.gameObject);
    }

    public override bool IsSpeedUp()
    {
        return speedControl.isSpeedUp;
    }

    /// <summary>
    /// Left empty; missile launches go through MissileFire(WeaponType) from the MissileFire1 event
    /// instead.
    /// </summary>
    public override void MissileFire()
    {
    }
    
    /// <summary>
    /// Runs the heat cycle. While the gun is not overheated and the button is held, nowHotTime
    /// grows by deltaTime. A shot goes out only when isReloaded is set, and ReloadCannon sets it
    /// again after sparkInterval. With hotTime 3 and sparkInterval 0.1 that allows roughly 30 shots
    /// before the gun overheats, sets isHot and starts a coldTime countdown.
    /// </summary>
    public override void CannonFire()//加特林的开火
    {
        if (!cannonProperty.isHot && isFiring)
        {
            if (cannonProperty.nowHotTime < cannonProperty.hotTime)
            {
                cannonProperty.nowHotTime += Time.deltaTime;
                Messenger.Broadcast("PlayerPressCannonAndFire");
                if (cannonProperty.isReloaded)
                {
                    cannonProperty.isReloaded = false;
                    Invoke("ReloadCannon", cannonProperty.sparkInterval);

                    // With a second gun, shots alternate between the two through isLeft.
                    if (gunTransform2 == null)
                    {
                        CannonFire_Base(cannonProperty, myTransform, gunTransform, true);
                    }
                    else
                    {
                        if (isLeft)
                        {
                            CannonFire_Base(cannonProperty, myTransform, gunTransform, true);
                        }
                        else
                        {
                            CannonFire_Base(cannonProperty, myTransform, gunTransform2, true);
                        }
                        isLeft = !isLeft;
                    }
                    if (canSendCannonFireRemote)
                    {
                        // Tells peers how long the burst can still last; adding deltaTime back
                        // counts the frame just spent. For example, hotTime 3, nowHotTime 0.5 and
                        // deltaTime 0.02 give 2.52.
                        float remainFireTime = cannonProperty.hotTime - cannonProperty.nowHotTime + Time.deltaTime;
                        if (MonoSingleton<BeforeGameInfo>.Exist() && MonoSingleton<BeforeGameInfo>.inst.PvpMode)
                        {
                            SendMessageToAllPeersReliably("CannonFire_Remote", cannonProperty.ToString(), remainFireTime, planeName);
                        }
                        canSendCannonFireRemote = false;
                        
                    }
                    // Ammo is lowered both in the live property and in the record manager; at zero
                    // the cannon falls back to the free one.
                    cannonProperty.count--;
                    BaseWeanponRecordMgr<CannonRecordMgr>.Inst.ConsumeWeapon(cannonProperty.name, 1);
                    if (cannonProperty.count <= 0)
                    {
                        SwitchToCannon(DataMgrSingleton<WeaponPropertyMgr>.Inst.FreeCannon);
                    }
                    Messenger<string>.Broadcast("PlayerFireCannon", cannonProperty.name);

                    SwithGunFire(true);

                    Singleton<BattleAnalyzer>.inst.PlayerFireCannon(cannonProperty.name);
                }
            }
            else
            {
                canSendCannonFireRemote = true;
                cannonProperty.isHot = true;
                cannonProperty.nowColdTime = cannonProperty.coldTime;
                SwithGunFire(false);
                UnitsAudioHelper.PlayeUIClip("Cannon_reload");
            }
            
        }
        else
        {
            CannonCold();
            SwithGunFire(false);
        }
    }

    /// <summary>
    /// Ignores hits once HP is at or below 0, so a dead plane takes no further damage. The reduced
    /// damage is logged, applied through the base class and shown on the life bar. The peer message
    /// goes out only when notifyRemote is set, and is skipped when BeforeGameInfo exists with PvP
    /// off.
    /// </summary>
    public override void ApplyDamage(string attackerName, float damage, DamageSource damageSource, bool notifyRemote = true)
    {
        if (this.unitProperty.HP <= 0)
        {
            return;
        }
        damage = ModifyDamage(damage, damageSource);
        Singleton<BattleAnalyzer>.inst.PlayerApplyDamage(attackerName, damage, damageSource);
        base.ApplyDamage(attackerName, damage, damageSource, true);
        BroadcastLifeBarMsg();
        if (notifyRemote)
        {
            RpcDamagePack pack = new RpcDamagePack();
            pack.damageName = attackerName;
            pack.damage = damage;
            pack.ds = (int)damageSource;
            if (MonoSingleton<BeforeGameInfo>.Exist() && !MonoSingleton<BeforeGameInfo>.inst.PvpMode)
            {
                return;
            }
            SendMessageToAllPeersReliably("ApplyDamage_Remote", pack.ToString());
        }
    }
    

    public override float GetSpeed()
    {
        return unitProperty.nowSpeed;
    }
    

    /// <summary>
    /// Clamped to 0..1, so for example 30 of 120 energy gives 0.25.
    /// </summary>
    public override float GetEnergyProgress()
    {
        return Mathf.Clamp(planeProperty.nowEnergy / planeProperty.maxEnergy, 0f, 1f);
    }

    /// <summary>
    /// Adds up every reduction rate that applies and takes that fraction of the original damage
    /// away, never going below 0. For example, 100 missile damage with missileDmgReduce 0.2 during
    /// an aerobatic move with Aero_DmgRdc 0.1 gives 70. A total of zero or less leaves the damage
    /// unchanged.
    /// </summary>
    private float ModifyDamage(float originDamage, DamageSource damageSource)
    {
        float result = originDamage;
        float totalDecRate = 0;
        if (damageSource == DamageSource.Missile)
        {
            totalDecRate += planeProperty.missileDmgReduce;
        }
        else if (damageSource == DamageSource.Cannon)
        {
            totalDecRate += planeProperty.cannonDmgReduce;
        }
        if (this.playerControl!=null && playerControl.IsAerobatic)
        {
            totalDecRate += planeProperty.Aero_DmgRdc;
        }
        if (IsSpecialAttrActive(PlaneAttrType.HighEnergy_DmgRdc))
        {
            totalDecRate += planeProperty.HighEnergy_DmgRdc;
        }
        if (IsSpecialAttrActive(PlaneAttrType.LowArmor_DmgRdc))
        {
            totalDecRate += planeProperty.LowArmor_DmgRdc;
        }

        if (totalDecRate > 0)
        {
            totalDecRate = originDamage * totalDecRate;
            result = Mathf.Max(result - totalDecRate, 0);
        }
        return result;
    }

    private void AddListener()
    {
        Messenger<bool>.AddListener("CannonPress", CannonPress);
        Messenger.AddListener("MissileFire1", OnMissileFire1);
        Messenger.AddListener("FlameTracer", FlameTracerFire);
        Messenger.AddListener("DfmBtn", BeginDfm);
        Messenger<bool>.AddListener("ShowWheel", ShowWheel);

        Messenger<MissileInfo>.AddListener("MissileIncomingAlert", MissileIncomingAlert);
        Messenger<MissileInfo>.AddListener("SetBeFiringDistance", SetBeFiringDistance);

        Messenger.AddListener("GameOver", OnGameOver);
    }
    private void RemoveListener()
    {
        Messenger<bool>.RemoveListener("CannonPress", CannonPress);
        Messenger.RemoveListener("MissileFire1", OnMissileFire1);
        Messenger.RemoveListener("FlameTracer", FlameTracerFire);
        Messenger.RemoveListener("DfmBtn", BeginDfm);
        Messenger<bool>.RemoveListener("ShowWheel", ShowWheel);

        Messenger<MissileInfo>.RemoveListener("MissileIncomingAlert", MissileIncomingAlert);
        Messenger<MissileInfo>.RemoveListener("SetBeFiringDistance", SetBeFiringDistance);

        Messenger.RemoveListener("GameOver", OnGameOver);
    }

    /// <summary>
    /// Does nothing after game over. A fresh press while the gun is overheated only plays the
    /// reload sound. Releasing the button after a burst was announced sends
    /// Cancel_CannonFire_Remote and re-arms the latch.
    /// </summary>
    void CannonPress(bool isPressed)
    {
        if (isGameOver)
        {
            return;
        }
        this.isFiring = isPressed;
        if (isPressed && lastIsPressed != isPressed && cannonProperty.isHot)
        {
            UnitsAudioHelper.PlayeUIClip("Cannon_reload");
        }
        if (!isPressed && !canSendCannonFireRemote)
        {
            canSendCannonFireRemote = true;
            SendMessageToAllPeersReliably("Cancel_CannonFire_Remote");
        }
        lastIsPressed = isPressed;
    }

    /// <summary>
    /// Turns the value in distanceSqrm into a warning duration of 8e-07 per unit, clamped to
    /// 0.12..1. For example, 250000 gives 0.2 seconds and anything above 1250000 gives 1. That
    /// duration also becomes the minimum gap before the next warning.
    /// </summary>
    void MissileIncomingAlert(MissileInfo missileInfo)
    {
        float dis = missileInfo.distanceSqrm;
        float scaleTime = dis * 8e-07f;
        scaleTime = Mathf.Clamp(scaleTime, 0.12f, 1f);
        if (Time.time - lastAlertTime > lastAlertIntevalTime)
        {
            UnitsAudioHelper.PlayeUIClip("MissileIncomming");
            MonoSingleton<TextManager>.inst.ShowMissileWarning(scaleTime);
            lastAlertTime = Time.time;
            lastAlertIntevalTime = scaleTime;
        }
    }

    /// <summary>
    /// Handled exactly like an incoming-missile alert.
    /// </summary>
    void SetBeFiringDistance(MissileInfo missileInfo)
    {
        MissileIncomingAlert(missileInfo);
    }

    /// <summary>
    /// A collider on layer 10 or 11 applies 9999 Unknown damage, with the collider's name as the
    /// attacker.
    /// </summary>
    void RecieveTriggerMessager(Collider other)
    {
        if (other.gameObject.layer == 11 || other.gameObject.layer == 10)
        {
            ApplyDamage(other.transform.name, 9999, DamageSource.Unknown);
        }
    }

    /// <summary>
    /// Acts as a toggle. When the state machine is idle it starts only if CanDfm passes; otherwise
    /// it shows DFMMsg1 when there is no locked target and DFMMsg2 when the target is out of range.
    /// When not idle it broadcasts an exit.
    /// </summary>
    void BeginDfm()
    {
        if (DFMStateMachine.dfmStateEnum == DfmStateEnum.None)
        {
            if (CanDfm())
            {
                Messenger.Broadcast("DfmBegin");
            }
            else
            {
                if (this.LockedTarget == null)
                {
                    TxtMsgPage.PopTxtMsg(MonoBehaviourSingleton<LanguageManager>.inst.GetValue("DFMMsg1"),
                       UIDataUtils.Hash("sustain", 2, "fadeout", 2, "color", Color.red));
                }
                else
                {
                    TxtMsgPage.PopTxtMsg(MonoBehaviourSingleton<LanguageManager>.inst.GetValue("DFMMsg2"),
                         UIDataUtils.Hash("sustain", 2, "fadeout", 2, "color", Color.red));
                }
            }
        }
        else
        {
            Messenger.Broadcast("DfmExit");
        }
    }

    /// <summary>
    /// A flare needs the feature enabled, stock above 0 and the cooldown over. Launching one uses
    /// up a flare, starts the cooldown and tells peers.
    /// </summary>
    void FlameTracerFire()
    {
        if (planeProperty.flameTracerEnable && planeProperty.flameTracerAmount > 0 && !flameColding)
        {
            flameColding = true;
            planeProperty.flameTracerAmount--;
            FlameTracerFire_Base();
            Invoke("FlameTracerCold", planeProperty.flameTracerColdTime);
            SendMessageToAllPeersReliably("FlameTracerFire_Remote", " ");
        }
    }

    /// <summary>
    /// Any exception thrown while launching is caught and logged here, so it does not escape the
    /// Messenger callback.
    /// </summary>
    void OnMissileFire1()
    {
        try
        {
            MissileFire(WeaponType.Missile);
        }
        catch (System.Exception e)
        {
            MyDebug.Debug.LogError("错误,需要处理!!");
            MyDebug.Debug.LogError(e);
        }
    }

    /// <summary>
    /// Rebuilds traceAbility on missilePropertyToAir from the cached base on every call, adding
    /// dfmMissileAngleAdd while the state machine is not idle. It then requests one launch per
    /// locked air target, or one untargeted launch when nothing is locked. readyMissileCnt decides
    /// how many of those requests actually launch.
    /// </summary>
    void MissileFire(WeaponType missileType)//发射导弹啦~~~~,要让多个火箭同时打出去,本装甲威武
    {
        MissileProperty mp = missilePropertyToAir;
        float planeOriginTraceAbility = this.originAirMissileLimitAngle;
        if (DFMStateMachine.dfmStateEnum != DfmStateEnum.None)
        {
            mp.traceAbility = planeOriginTraceAbility + planeProperty.dfmMissileAngleAdd;
        }
        else
        {
            mp.traceAbility = planeOriginTraceAbility;
        }
        Transform leftMissile = null;
        Transform rightMissile = null;
        if (missileType == WeaponType.Missile)
        {
            leftMissile = leftMissiles[0];
            rightMissile = rightMissiles[0];
        }
        else
        {
            leftMissile = leftMissiles[1];
            rightMissile = rightMissiles[1];
        }

        List<MissileTargetManager> lockedTargetsAir = targetLockerManager.GetAirTargets();
        if (lockedTargetsAir.Count > 0)
        {
            for (int i = 0; i < lockedTargetsAir.Count; i++)
            {
                MissileTargetManager mtm = lockedTargetsAir[i];
                InternalFireMissile(missileType, leftMissile, rightMissile, mtm.transform);
            }
        }
        else
        {
            InternalFireMissile(missileType, leftMissile, rightMissile, null);
        }
    }

    /// <summary>
    /// Releasing the trigger first lets CannonPress send its cancel before isGameOver blocks
    /// further presses; the looping cannon sound is then stopped.
    /// </summary>
    bool isGameOver = false;
    void OnGameOver()
    {
        CannonPress(false);
        if (audioSource != null)
        {
            audioSource.loop = false;
            audioSource.Stop();
        }
        isGameOver = true;
    }

    /// <summary>
    /// Each launch uses up one ready slot; with none left only the reload sound plays. A network
    /// view ID is allocated only when connected, otherwise it stays -1. In PvP, local application
    /// follows LocalNetWorkUnblock. When DelayAffectMissile is true, the missile flies untargeted,
    /// is not marked as a hit, and no launch message is sent.
    /// </summary>
    void InternalFireMissile(WeaponType missileType, Transform leftMissile, Transform rightMissile, Transform target)
    {
        bool ok = false;
        if (readyMissileCnt > 0)
        {
            readyMissileCnt--;
            ok = true;
        }
        MissileProperty mp = missilePropertyToAir;
        if (ok)
        {
            int viewID = -1;
            if (PhotonNetwork.connected) viewID = PhotonNetwork.AllocateViewID();
            string rpcTarget = "PlayerMissile";
            bool remoteDelay = MonoSingleton<PhotonOpMgr>.inst.LocalNetWorkUnblock();
            bool applyLocal = true;
            bool isHit = true;
            bool sendHitCheck = false;
            if (MonoSingleton<BeforeGameInfo>.inst.PvpMode)
            {
                applyLocal = remoteDelay;
                if (PvpController.Inst.DelayAffectMissile())
                {
                    isHit = false;
                    sendHitCheck = true;
                }
            }
            else
            {
                applyLocal = true;
            }
            if (sendHitCheck)
            {
                target = null;
            }
            bool leftMissileActive = true;
            // Launches from the left pylon while its model is visible, otherwise from the right.
            // ReloadMissileDelay hides the pylon used and restores it after reloadTime.
            if (leftMissile.gameObject.activeSelf)
            {
                MissileFire_Base(mp, myTransform, target, leftMissile, camp, viewID, rpcTarget, true, false, applyLocal, isHit);
                StartCoroutine(ReloadMissileDelay(missileType, leftMissile, mp.reloadTime, true));
            }
            else if (rightMissile.gameObject.activeSelf)
            {
                leftMissileActive = false;
                MissileFire_Base(mp, myTransform, target, rightMissile, camp, viewID, rpcTarget, true, false, applyLocal, isHit);
                StartCoroutine(ReloadMissileDelay(missileType, rightMissile, mp.reloadTime, false));
            }
            mp.count--;
            BaseWeanponRecordMgr<MissileRecordMgr>.Inst.ConsumeWeapon(mp.name, 1);
            Messenger<string>.Broadcast("PlayerFireMissile", mp.name);
            if (BaseWeanponRecordMgr<MissileRecordMgr>.Inst.GetAmountLeftWithConsume(mp.name) <= 0)
            {
                SwitchToMissile(DataMgrSingleton<WeaponPropertyMgr>.Inst.FreeMissile);
            }
            if (!sendHitCheck)
            {
                // Outside PvP the ping stays at 100; in PvP it is measured for the region of the
                // current server.
                int myPing = 100;
                if (MonoSingleton<BeforeGameInfo>.inst.PvpMode)
                {
                    CloudServerRegion serverRegion = ServerSettings.FindRegionOfServerAddress(PhotonDataMgr.inst.ServerAddress);
                    myPing = MyPingManager.getPing(serverRegion);
                }
                RpcMissilePack missilePack = new RpcMissilePack();
                missilePack.missileProperty = mp;
                missilePack.targetStr = target != null ? target.name : string.Empty;
                missilePack.firerStr = myTransform.name;
                missilePack.camp = camp;
                missilePack.viewID = viewID;
                missilePack.isLeft = leftMissileActive;
                missilePack.plane = this.planeName;
                missilePack.gameObjectName = rpcTarget;
                Quaternion myRotation = Quaternion.identity;
                Vector3 myPos = Vector3.zero;
                float angle = 0;
                // With a target, the message carries the rotation from the target's forward to
                // this plane's forward, the offset to the target and the angle off the nose: a
                // target dead ahead gives 0, one straight to the side 90. Without a target it
                // carries this plane's absolute rotation and position with angle 0.
                if (target != null)
                {
                    myRotation = Quaternion.FromToRotation(target.forward, myTransform.forward);
                    myPos = target.position - myTransform.position;
                    angle = Vector3.Angle(myTransform.forward, myPos);
                }
                else
                {
                    myRotation = myTransform.rotation;
                    myPos = myTransform.position;
                    angle = 0;
                }
                if (MonoSingleton<BeforeGameInfo>.Exist() && MonoSingleton<BeforeGameInfo>.inst.PvpMode)
                {
                    SendMessageToAllPeersReliably("MissileFire_Remote", missilePack.ToString(), myPing,
                        myRotation, myPos, angle, PhotonNetwork.time, playerControl.speedControl.playerSpeed,
                         applyLocal);
                }
            }
            Singleton<BattleAnalyzer>.inst.PlayerFireMissile(mp.name);
        }
        else
        {
            UnitsAudioHelper.PlayeUIClip("Missile_reload");
        }
    }

    /// <summary>
    /// Broadcasts the launch with the count taken right after the shot and hides the pylon model.
    /// After the delay it adds one slot back, capped at 2, shows the model and broadcasts again
    /// with false. For example, firing with 2 ready reports 1, then 2 after the reload.
    /// </summary>
    IEnumerator ReloadMissileDelay(WeaponType missileType, Transform missileTrans, float delay, bool isLeftSide)
    {
        int readyMissileCntCache = readyMissileCnt;
        Messenger<WeaponType, bool, bool, int>.Broadcast("FireMissile", missileType, isLeftSide, true, readyMissileCntCache);
        missileTrans.gameObject.SetActive(false);

        yield return Yielders.GetWaitForSeconds(delay);

        readyMissileCnt++;
        if (readyMissileCnt > 2) readyMissileCnt = 2;
        readyMissileCntCache = readyMissileCnt;
        missileTrans.gameObject.SetActive(true);
        Messenger<WeaponType, bool, bool, int>.Broadcast("FireMissile", missileType, isLeftSide, false, readyMissileCntCache);
    }

    /// <summary>
    /// Calls SetActive only when the state actually changes.
    /// </summary>
    void SwithGunFire(bool enable)
    {
        if (this.gunFire.gameObject.activeSelf != enable)
        {
            this.gunFire.gameObject.SetActive(enable);
        }
        if (this.gunFire2 != null && this.gunFire2.gameObject.activeSelf != enable)
        {
            this.gunFire2.gameObject.SetActive(enable);
        }
    }

    /// <summary>
    /// The start value of -1 lies outside 0..1, so the first heat value is always broadcast; after
    /// that only changes are sent.
    /// </summary>
    float lastCannonHotProgress = -1;
    void UpadateHUDPage()
    {
        // For example, nowHotTime 1.5 with hotTime 3 gives 0.5.
        float cannonHotProgress = Mathf.Clamp01(cannonProperty.nowHotTime / cannonProperty.hotTime);
        if (lastCannonHotProgress != cannonHotProgress)
        {
            lastCannonHotProgress = cannonHotProgress;
            Messenger<float>.Broadcast("SetCannonHeat", cannonHotProgress);
        }
        // While armor regenerates, HP can change every frame, so the life bar is refreshed every
        // frame.
        if (planeProperty.armorRecoverPerSec > 0f)
        {
            BroadcastLifeBarMsg();
        }
    }

    /// <summary>
    /// The audio source is created lazily on a separate root GameObject named CannonAudioSource. It
    /// does not follow the plane's hierarchy, which is why DestroyCannonAudioSource removes it.
    /// </summary>
    AudioSource audioSource;
    AudioClip audioClip;
    public float pitch = 1.6f;
    void PlayerCannonFireSound()
    {
        if (!MonoSingleton<LocalSettingManager>.inst.SoundOn)
        {
            return;
        }
        if (audioSource == null)
        {
            audioSource = new GameObject("CannonAudioSource").AddComponent<AudioSource>();
            audioSource.playOnAwake = false;
        }
        audioSource.pitch = pitch;
        // Uses the same condition as the firing branch of CannonFire. The clip is chosen by cannon
        // name, and a change of clip stops the old one first.
        if (!cannonProperty.isHot && isFiring && cannonProperty.nowHotTime < cannonProperty.hotTime)
        {
            AudioClip ac = UnitsAudioHelper.GetAudioClip("Cannon_fire_" + cannonProperty.name);
            float fireVolume = UnitsAudioHelper.GetAudioVolume("Cannon_fire_" + cannonProperty.name);
            if (audioClip != ac)
            {
                if (audioClip != null)
                {
                    audioSource.loop = false;
                    audioSource.Stop();
                }
                audioClip = ac;
            }
            if (audioSource.clip != audioClip)
            {
                audioSource.clip = audioClip;
            }
            audioSource.volume = fireVolume;

            audioSource.loop = true;
            if (!audioSource.isPlaying)
            {
                audioSource.Play();
            }
        }
        else
        {
            // Turning looping off lets the current clip finish instead of cutting it off.
            audioSource.loop = false;
        }
    }

    private void DestroyCannonAudioSource()
    {
        if (audioSource != null)
        {
            if (audioSource.gameObject != null)
            {
                GameObject.Destroy(audioSource.gameObject);
            }
            else
            {
                GameObject.Destroy(audioSource);
            }
        }
    }

    /// <summary>
    /// Works in two phases. After overheating, nowColdTime counts down, and once it reaches 0 the
    /// gun is unlocked with its heat cleared; with coldTime 2 the gun stays locked about 2 seconds.
    /// Otherwise heat drains at 1 per second and stops at 0.
    /// </summary>
    void CannonCold()
    {
        if (cannonProperty.isHot)
        {
            if (cannonProperty.nowColdTime > 0)
            {
                cannonProperty.nowColdTime -= Time.deltaTime;
            }
            else
            {
                cannonProperty.isHot = false;
                cannonProperty.nowHotTime = 0;
            }
        }
        else
        {
            if (cannonProperty.nowHotTime > 0)
            {
                cannonProperty.nowHotTime -= Time.deltaTime;
            }
            if (cannonProperty.nowHotTime < 0)
            {
                cannonProperty.nowHotTime = 0;
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke, sparkInterval seconds after each shot.
    /// </summary>
    void ReloadCannon()
    {
        cannonProperty.isReloaded = true;
    }

    /// <summary>
    /// Keeps the current global target while it is still within lock range and on camera, even if
    /// another enemy is closer. For example, with a lock distance of 1000, a visible target at 900
    /// is kept over one at 300. Otherwise it picks the nearest visible enemy in range that the
    /// missile's targetType can lock, or null when there is none.
    /// </summary>
    void ChangeGlobalTargetLikeLocker()
    {
        Transform target = null;
        float closestSqr = airMissileLockDisSqr;
        if (this.airMissileGlobalTarget != null)
        {
            float targetSqr = Vector3.SqrMagnitude(airMissileGlobalTarget.position - myTransform.position);
            if (targetSqr <= closestSqr && CYBEVIO.Utils.IsObjInCameraView(airMissileGlobalTarget, MonoSingleton<CameraManager>.inst.CurrentCamera))
            {
                target = airMissileGlobalTarget;
            }
        }
        if (target == null)
        {
            List<UnitManager> enemy = MonoSingleton<GameInfo>.inst.enemyUnitMangerList;
            for (int i = 0; i < enemy.Count; i++)
            {
                UnitManager um = enemy[i];
                if (!um.CanBeLockedBy(this.missilePropertyToAir.targetType))
                {
                    continue;
                }
                Transform trans = um.transform;
                float sqrt = Vector3.SqrMagnitude(trans.position - myTransform.position);
                if (sqrt <= closestSqr && CYBEVIO.Utils.IsObjInCameraView(trans, MonoSingleton<CameraManager>.inst.CurrentCamera))
                {
                    closestSqr = sqrt;
                    target = trans;
                }
            }
        }
        airMissileGlobalTarget = target;
        MonoSingleton<GameInfo>.inst.GlobalTarget = airMissileGlobalTarget;
    }

    void FlameTracerCold()
    {
        flameColding = false;
    }

    /// <summary>
    /// Pushes the HP fraction from the base class's GetHpProgress to the life bar.
    /// </summary>
    void BroadcastLifeBarMsg()
    {
        Messenger<float>.Broadcast("SetLifeBar", GetHpProgress());
    }

    //爬升消耗能量
    public bool EnoughEnergyToClimbout()
    {
        // This check also spends the energy when it passes; the back-roll and horizontal-roll
        // variants below work the same way with their own costs.
        return EnoughEnergyAndNotInSpecialMove(DataMgrSingleton<UtilArgs>.Inst.ClimboutConsumption);
    }

    //后滚翻消耗能量
    public bool EnoughEnergyToBackRoll()
    {
        return EnoughEnergyAndNotInSpecialMove(DataMgrSingleton<UtilArgs>.Inst.FlipFlopConsumption);
    }

    //横滚翻消耗能量
    public bool EnoughEnergyToHoriRoll()
    {
        return EnoughEnergyAndNotInSpecialMove(DataMgrSingleton<UtilArgs>.Inst.HoriRollConsumption);
    }

    /// <summary>
    /// Checks without spending anything. It compares an energy fraction given by the caller with
    /// the reduced horizontal-roll cost as a share of maxEnergy. For example, a cost of 30 reduced
    /// by 0.2 gives 24; with maxEnergy 120 the threshold is 0.2, so a progress of 0.25 passes.
    /// </summary>
    public bool EnoughEnergyToSpecialMove(float progress)
    {
        float x = DataMgrSingleton<UtilArgs>.Inst.HoriRollConsumption;
        if (planeProperty == null)
        {
            return false;
        }
        x = x - x * planeProperty.motionConsumeReduce;

        return progress > x / planeProperty.maxEnergy;
    }

    /// <summary>
    /// Refuses during an aerobatic move. It cuts the cost by motionConsumeReduce and needs strictly
    /// more energy than the result. For example, a cost of 40 with a 0.25 reduction needs more than
    /// 30, so exactly 30 fails. On success the cost is taken off.
    /// </summary>
    bool EnoughEnergyAndNotInSpecialMove(float _needEnergy)
    {
        if (this.playerControl.IsAerobatic)
        {
            return false;
        }
        _needEnergy = _needEnergy - _needEnergy * planeProperty.motionConsumeReduce;
        if (planeProperty.nowEnergy > _needEnergy)
        {
            planeProperty.nowEnergy -= _needEnergy;
            return true;
        }
        return false;
    }


    void AutoChangeTarget()
    {
        ChangeGlobalTargetLikeLocker();
    }

    /// <summary>
    /// Recovery pauses during aerobatic moves, outside the idle state and while speeding up. The
    /// rate is energyAddPerSec times one plus the active bonuses: 10 per second with bonuses of 0.5
    /// gives 15 per second. Energy never rises above maxEnergy.
    /// </summary>
    void EnergyRecover()
    {
        if (playerControl.IsAerobatic || DFMStateMachine.dfmStateEnum != DfmStateEnum.None || speedControl.isSpeedUp)
        {
            return;
        }
        if (planeProperty.nowEnergy < planeProperty.maxEnergy)
        {
            float add = planeProperty.energyAddPerSec;
            float extraAdd = 0;
            if (IsSpecialAttrActive(PlaneAttrType.HighArmor_EnergyRec))
            {
                extraAdd += planeProperty.HighArmor_EnergyRec;
            }
            if (IsSpecialAttrActive(PlaneAttrType.LowEnergy_EnergyRec))
            {
                extraAdd += planeProperty.LowEnergy_EnergyRec;
            }
            add *= (1 + extraAdd);
            planeProperty.nowEnergy += add * Time.deltaTime;
            if (planeProperty.nowEnergy > planeProperty.maxEnergy)
            {
                planeProperty.nowEnergy = planeProperty.maxEnergy;
            }
        }
    }

    /// <summary>
    /// Heals toward OriginalHP without passing it. The sync timer is updated even when PvP is off,
    /// in which case only the send is skipped.
    /// </summary>
    void ArmorRecover()
    {
        if (planeProperty.armorRecoverPerSec > 0 && planeProperty.HP < planeProperty.OriginalHP)
        {
            planeProperty.HP += planeProperty.armorRecoverPerSec * Time.deltaTime;
            if (planeProperty.HP > planeProperty.OriginalHP)
            {
                planeProperty.HP = planeProperty.OriginalHP;
            }
            
            if (Time.time - lastSynArmorRecoverTime > SynArmorRecoveIntervel)
            {
                lastSynArmorRecoverTime = Time.time;
                if (MonoSingleton<BeforeGameInfo>.Exist() && !MonoSingleton<BeforeGameInfo>.inst.PvpMode)
                {
                    return;
                }
                SendMessageToAllPeersReliably("RecorverHP_Remote", planeProperty.HP.ToString());
            }
        }
    }

    float lastEnergy=0;
    /// <summary>
    /// Broadcasts only when energy changed since the last broadcast. The flag is true when energy
    /// fell by at least the climb-out cost, meaning a move spent energy. With a cost of 30, a drop
    /// from 100 to 70 sets it, while regen from 70 to 70.2 does not.
    /// </summary>
    void SetEnergyBar()
    {
        if (lastEnergy != planeProperty.nowEnergy)
        {
            bool actionNeedEnergyEnough = false;
            if (lastEnergy - planeProperty.nowEnergy >= DataMgrSingleton<UtilArgs>.Inst.ClimboutConsumption)
            {
                actionNeedEnergyEnough = true;
            }

            Messenger<float, bool>.Broadcast("SetEnergyBar", GetEnergyProgress(), actionNeedEnergyEnough);
            lastEnergy = planeProperty.nowEnergy;
        }
    }


    #region 缓存的RPC函数
    /// <summary>
    /// Damage from a peer. Values that are not zero or more are rejected, which also catches NaN.
    /// Missile and cannon damage above MaxDmgM or MaxDmgC is dropped. Accepted damage goes through
    /// ApplyDamage with notifyRemote left true, then triggers the cannon-hit or missile-hit
    /// feedback.
    /// </summary>
    [RPC]
    public void ApplyDamage_Request(string param)
    {
        RpcDamagePack pack = new RpcDamagePack(param);
        
        DamageSource eDS = pack.GetDamageSource();
        if (!(pack.damage >= 0))
        {
            return;
        }
        if (eDS == DamageSource.Missile)
        {
            if (pack.damage > DataMgrSingleton<LimitArgs>.Inst.MaxDmgM)
            {
                return;
            }
        }
        else if (eDS == DamageSource.Cannon)
        {
            if (pack.damage > DataMgrSingleton<LimitArgs>.Inst.MaxDmgC)
            {
                return;
            }
        }

        ApplyDamage(pack.damageName, pack.damage, eDS);

        if (eDS == DamageSource.Cannon)
        {
            HitByCannonEffect_Remote(string.Empty);
        }
        else if (eDS == DamageSource.Missile && MonoSingleton<GameInfo>.inst.Player != null)
        {
            //受到导弹攻击
            MonoSingleton<DamageRedControl>.inst.Enable();
            Messenger<ShakeType>.Broadcast("ShakeCameraBegin", ShakeType.ShootByMissile);
        }
    }

    [RPC]
    public void HitByCannonEffect_Remote(string param)
    {
        // Shakes the camera for a cannon hit and tells listeners the player was hit.
        Messenger<ShakeType>.Broadcast("ShakeCameraBegin", ShakeType.ShootByCannon);
        Messenger.Broadcast("PlayerBeHitByCannon");
    }
    #endregion
}
