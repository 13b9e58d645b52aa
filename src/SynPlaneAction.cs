/*
 * Mirrors a plane owned by another networked player: incoming RPCs drive its cannon, missiles,
 * damage, healing and destruction in place of local input. Missile RPCs that arrive before their
 * lag-adjusted fire time are stored as MissileFireState entries, which Update drains each frame,
 * and destruction launches whatever is still queued. Damage dealt to this copy is forwarded to the
 * owning peer while the connection is steady and applied here otherwise. Cannon fire runs for a
 * duration the remote side supplies, one shot per reload interval.
 */
using System.Collections.Generic;
using UnityEngine;

public class SynPlaneAction : PlaneActionBase
{

    /// <summary>
    /// Peer id that damage requests and hit effects are addressed to through SendMessageToPeers.
    /// </summary>
    public string realityPhotonID;
    private RpcMissilePack missilePack;
    /// <summary>
    /// Snapshot of every argument MissileFire_Base_Remote needs, so DoDelayMissileFire can replay a
    /// launch later.
    /// </summary>
    protected struct MissileFireState
    {
        /// <summary>
        /// Network time at or after which the queued missile is launched.
        /// </summary>
        public double needFireTime;
        public MissileProperty property;
        public Transform synPlaneTransform;
        public Transform targetTransforem;
        public Quaternion relQua;
        public Vector3 misPos;
        public float angle;
        public Camps camp;
        public int viewID;
        public string gameObjectName;
        public int otherSidePing;
        public float startSpeed;    
        public bool damageLocal;
    }

    public PlaneProperty planeProperty;
    private PlaneSmokeControl planeSmokeControl;
    private List<MissileFireState> missileFireQueue = new List<MissileFireState>();
    /// <summary>
    /// Chooses the damage route in ApplyDamage: true forwards the hit to the owning peer, false
    /// applies it to this copy. InitUnitAction resets it to true.
    /// </summary>
    private bool isConnectionSteady = true;
    /// <summary>
    /// Remaining cannon burst time. Update fires while it is positive, CannonFire_Remote sets it
    /// and Cancel_CannonFire_Remote zeroes it.
    /// </summary>
    private float cannonPressLeftTime;

    public void SetConnectionSteady(bool isConnectionSteady)
    {
        this.isConnectionSteady = isConnectionSteady;
    }

    public override void BeDestroy()
    {
    }

    private void Update()
    {
        // Launches queued missiles whose time has come before the cannon is handled.
        DoDelayMissileFire();

        //机炮开火
        if (cannonPressLeftTime > 0)
        {
            cannonPressLeftTime -= Time.deltaTime;
            // Fires one shot per reload: isReloaded is cleared here and set again by ReloadCannon
            // after sparkInterval. With sparkInterval 0.1 and a burst of 1.0, about ten shots go
            // out, depending on frame timing.
            if (cannonProperty.isReloaded)
            {
                cannonProperty.isReloaded = false;
                Invoke("ReloadCannon", cannonProperty.sparkInterval);
                CannonFire_Base(cannonProperty, myTransform, myTransform, false);
            }
        }
    }

    [RPC]
    public void BeDestroy_Remote(string lastAttacker)
    {
        LastAttackerName = lastAttacker;
        // Launches every queued missile, due or not, before the object is destroyed, so pending
        // shots still leave from this plane.
        DoDelayMissileFire(true);

        base.BeDestroy();

        ExplosionManager.inst.BigExplosion(myTransform.position, myTransform.forward);
        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        // Unsubscribes the two listeners added in MyAwake; both events route to
        // RemotePlayerDisconnect.
        Messenger<string>.RemoveListener("RemotePlayerDisconnect", RemotePlayerDisconnect);
        Messenger<string>.RemoveListener("RemotePlayerSurrender", RemotePlayerDisconnect);
    }

    public override void CannonFire()
    {

    }

    public override void MissileFire()
    {

    }

    protected override void MyAwake()
    {

        Messenger<string>.AddListener("RemotePlayerDisconnect", RemotePlayerDisconnect);
        Messenger<string>.AddListener("RemotePlayerSurrender", RemotePlayerDisconnect);
        cannonPressLeftTime = 0;

        missileFireQueue.Clear();
    }

    protected override string GetAlias()
    {
        return unitAlias;
    }

    public override void InitUnitAction(Camps camp, UnitType unitType, SpecificType specificType)
    {
        base.InitUnitAction(camp, unitType, specificType);
        // The new PlaneProperty is also stored as unitProperty, so HP changes through either field
        // reach the same object, and GetSpeed reads its nowSpeed.
        planeProperty = new PlaneProperty();
        unitProperty = planeProperty;
        // Attaches trail effects to the Fighter/TL and Fighter/TR children, which AssemblyTrail
        // expects to find.
        AssemblyTrail("TL");
        AssemblyTrail("TR");
        isConnectionSteady = true;
    }

    public override float GetSpeed()
    {
        return planeProperty.nowSpeed;
    }

    private void AssemblyTrail(string trailName)
    {
        GameObject obj = Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource("Prefabs/OhterPrefabs/Trail")) as GameObject;
        Transform trailTransform = myTransform.Find("Fighter/" + trailName);
        // Zero local position and rotation put the trail exactly on the named mount point.
        obj.transform.parent = trailTransform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
    }

    [RPC]
    public void MissileFire_Remote(string param, int otherSidePing, Quaternion relQua, Vector3 relPos, float angle, double photonTime, float startSpeed, bool damageLocal)
    {
        missilePack = new RpcMissilePack(param);

        GameObject targetObject = GameObject.Find(missilePack.targetStr);
        Transform targetTransform = (targetObject != null) ? targetObject.transform : null;
        int nowRegionPing = MyPingManager.getNowRegionPing();
        // The launch delay grows with both sides' ping, scaled by PlayLagMul, plus a serialization
        // gap chosen by the sender's ping.
        float playMulpingDeltaTime = DataMgrSingleton<PhotonParamMgr>.Inst.PlayLagMul * (otherSidePing + nowRegionPing);

        playMulpingDeltaTime += DataMgrSingleton<PhotonParamMgr>.Inst.getSerializeviewGapByPing(otherSidePing);

        Vector3 misPos = Vector3.zero;

        bool isNeedWaitSynchronize = false;

        // With no target found, the missile fires at once. With a target, a call received before
        // photonTime plus the delay is queued: photonTime 100.0 with a total delay of 0.3 queues a
        // call arriving at network time 100.1 until 100.3, while one arriving at 100.4 fires
        // immediately.
        if (targetTransform == null)
        {
            isNeedWaitSynchronize = false;
        }
        else if (PhotonNetwork.time < photonTime + playMulpingDeltaTime)
        {
            // The launch position is captured now, even though the launch happens later.
            misPos = myTransform.position;
            MissileFireState state = new MissileFireState();
            state.needFireTime = photonTime + playMulpingDeltaTime;
            state.property = missilePack.missileProperty;
            state.synPlaneTransform = myTransform;
            state.targetTransforem = targetTransform;
            state.relQua = relQua;
            state.misPos = misPos;
            state.angle = angle;
            state.camp = missilePack.camp;
            state.viewID = missilePack.viewID;
            state.gameObjectName = missilePack.gameObjectName;
            state.otherSidePing = otherSidePing;
            state.startSpeed = startSpeed;           
            state.damageLocal = damageLocal;
            lock (missileFireQueue)
            {
                missileFireQueue.Add(state);
            }

            isNeedWaitSynchronize = true;
        }

        if (!isNeedWaitSynchronize)
        {
            misPos = myTransform.position;
            MissileFire_Base_Remote(missilePack.missileProperty, myTransform, targetTransform, relQua, misPos, angle, missilePack.camp, missilePack.viewID, missilePack.gameObjectName, false,startSpeed, damageLocal);
        }
    }

    public void DoDelayMissileFire(bool fireAll = false)
    {
        lock (missileFireQueue)
        {
            // Removing an entry shifts the rest down, so i is decremented to revisit the same
            // index and not skip the next state.
            for (int i = 0; i < missileFireQueue.Count; ++i)
            {
                MissileFireState state = missileFireQueue[i];
                if (state.needFireTime <= PhotonNetwork.time || fireAll)
                {
                    MissileFire_Base_Remote(state.property, state.synPlaneTransform, state.targetTransforem, state.relQua, state.misPos, state.angle, state.camp, state.viewID, state.gameObjectName, false,state.startSpeed, state.damageLocal);
                    missileFireQueue.RemoveAt(i);
                    --i;
                }
            }
        }
    }

    public override void ApplyDamage(string attackerName, float damage, DamageSource damageSource, bool notifyRemote)
    {

        // With notifyRemote false nothing happens here. Damage received through ApplyDamage_Remote
        // goes straight to the base class instead.
        if (notifyRemote)
        {
            if (isConnectionSteady)
            {

                RpcDamagePack param = new RpcDamagePack();
                param.damageName = attackerName;
                param.damage = damage;
                param.ds = (int)damageSource;

                //单机模式下，不发DAMAGE消息
                if (MonoSingleton<BeforeGameInfo>.Exist() && MonoSingleton<BeforeGameInfo>.inst.PvpMode == false) return;
                // The owning peer receives the request; this copy's HP is not changed in this
                // branch.
                SendMessageToPeers(realityPhotonID.ToString(), "ApplyDamage_Request", param.ToString());
            }
            else
            {
                ApplyDamageForMirrorPlayerWhileUnconnect(attackerName, damage, damageSource, notifyRemote);
            }
        }
    }

    private void ApplyDamageForMirrorPlayerWhileUnconnect(string attackerName, float damage, DamageSource damageSource, bool notifyRemote)
    {
        // Ignores hits on a plane whose HP is already zero or below, so it is not destroyed twice.
        if (unitProperty.HP <= 0) return;
        // Applies the damage to this copy itself, because the owner is not reachable.
        base.ApplyDamage(attackerName, damage, damageSource, true);

        RpcDamagePack param = new RpcDamagePack();
        param.damageName = attackerName;
        param.damage = damage;
        param.ds = (int)damageSource;

        if (notifyRemote)
        {
            if (MonoSingleton<BeforeGameInfo>.Exist() && MonoSingleton<BeforeGameInfo>.inst.PvpMode == false) return;
            // Other peers apply the same pack through ApplyDamage_Remote.
            SendMessageToAllPeersReliably("ApplyDamage_Remote", param.ToString());
        }

        // When this hit takes HP to zero or below, the plane is destroyed and LastAttackerName is
        // passed on as the killer.
        if (unitProperty.HP <= 0)
        {
            BeDestroy_Remote(LastAttackerName);
        }
    }

    [RPC]
    public void ApplyDamage_Remote(string param)
    {
        RpcDamagePack damagePack = new RpcDamagePack(param);
        // Passing notifyRemote false keeps the received damage from being sent on again.
        base.ApplyDamage(damagePack.damageName, damagePack.damage, damagePack.GetDamageSource(), false);

        // The null check limits the smoke effect to one instance. It appears once HP drops below
        // 30 while the synPlayerSmoke setting is on.
        if (DataMgrSingleton<EtcParam>.Inst.synPlayerSmoke && unitProperty.HP < 30 && planeSmokeControl == null)
        {
            planeSmokeControl = ExplosionManager.inst.PlaneSmoke(myTransform);
        }

    }

    [RPC]
    public void CannonFire_Remote(string param, float leftTime, string planeName)
    {
        cannonProperty = new CannonProperty(param);
        // Marked as reloaded so the first shot of the burst fires on the next Update.
        cannonProperty.isReloaded = true;
        cannonPressLeftTime = leftTime;
    }

    [RPC]
    public void Cancel_CannonFire_Remote()
    {
        cannonPressLeftTime = 0;
    }

    void ReloadCannon()
    {
        cannonProperty.isReloaded = true;
    }

    [RPC]
    public void FlameTracerFire_Remote(string param)
    {
        FlameTracerFire_Base();
    }

    [RPC]
    public void RecorverHP_Remote(string param)
    {
        // float.Parse throws on a string that is not a number, and HP is then left unchanged.
        float hp = float.Parse(param);
        planeProperty.HP = hp;

        RefreshBlood();
    }

    public void HitByCannonEffect()
    {
        SendMessageToPeers(realityPhotonID.ToString(), "HitByCannonEffect_Remote", (string.Empty) );
    }

    void RemotePlayerDisconnect(string id)
    {
        // Disconnect and surrender events both land here; only the plane whose id matches is
        // removed.
        if (id == this.id)
        {
            BeDestroyByDisconnection();
            Destroy(gameObject);
        }
    }
}
