/*
 * Drives a network-synced AI fighter. It sets up stat objects and wing trails, applies damage, and
 * spawns local missiles, cannon shells and flame tracers through the base class. In PvP it mirrors
 * damage, missile launches, cannon bursts and destruction to peers over reliable RPCs. Each
 * *_Remote handler replays the event on the receiving copy without sending it on again. Update
 * fades the engine sound by distance to the listener and fires the cannon bursts that peers have
 * started.
 */
using UnityEngine;

public class AIPlaneAction : PlaneActionBase
{
	/// <summary>
	/// Compared against a squared distance, so the sound fades to silence at 800 units (800² =
	/// 640000).
	/// </summary>
	private const float volumeDistanceLimit = 640000f;

	private PlaneSmokeControl planeSmokeControl;

	private float cannonPressLeftTime;

	private float cannonFireInterval;

	/// <summary>
	/// The engine audio's authored volume, captured on the first Update where it is nonzero and
	/// used as the ceiling for distance fading.
	/// </summary>
	private float orgVolume;

	protected override string GetAlias()
	{
		// Falls back to the base alias whenever no unitAlias is set.
		if (string.IsNullOrEmpty(unitAlias))
		{
			return base.GetAlias();
		}
		return unitAlias;
	}

	public override void InitUnitAction(Camps camp, UnitType unitType, SpecificType specificType)
	{
		base.InitUnitAction(camp, unitType, specificType);
		// Fresh property objects replace any earlier ones, so calling this again resets the
		// plane's stats.
		unitProperty = new UnitProperty();
		myTransform = base.transform;
		missilePropertyToAir = new MissileProperty();
		cannonProperty = new CannonProperty();
		// Trails are attached only under the child anchors "Fighter/TL" and "Fighter/TR"; a
		// missing anchor is skipped.
		AssemblyTrail("TL");
		AssemblyTrail("TR");
	}

	private void AssemblyTrail(string trailName)
	{
		Transform transform = myTransform.Find("Fighter/" + trailName);
		if (!(transform == null))
		{
			GameObject gameObject = Object.Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource("Prefabs/OhterPrefabs/Trail")) as GameObject;
			gameObject.transform.parent = transform;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localRotation = Quaternion.identity;
		}
	}

	public override void ApplyDamage(string attackerName, float damage, DamageSource damageSource, bool notifyRemote = true)
	{
		// Hits on a plane already at zero HP are dropped, so damage cannot be applied twice after
		// death.
		if (!(unitProperty.HP <= 0f))
		{
			base.ApplyDamage(attackerName, damage, damageSource, true);
			RpcDamagePack rpcDamagePack = new RpcDamagePack();
			rpcDamagePack.damageName = attackerName;
			rpcDamagePack.damage = damage;
			rpcDamagePack.ds = (int)damageSource;
			if (notifyRemote)
			{
				// Outside PvP there are no peers, so nothing is sent; this early return also skips
				// the smoke check below.
				if (MonoSingleton<BeforeGameInfo>.Exist() && !MonoSingleton<BeforeGameInfo>.inst.PvpMode)
				{
					return;
				}
				SendMessageToAllPeersReliably("ApplyDamage_Remote", rpcDamagePack.ToString());
			}
			// Smoke starts once, the first time HP drops under 30; the null check keeps repeated
			// hits from spawning more emitters.
			if (unitProperty.HP < 30f && planeSmokeControl == null)
			{
				planeSmokeControl = ExplosionManager.inst.PlaneSmoke(myTransform);
			}
		}
	}

	[RPC]
	public void ApplyDamage_Remote(string param)
	{
		RpcDamagePack rpcDamagePack = new RpcDamagePack(param);
		// notifyRemote is false so the receiving copy does not broadcast the hit again.
		ApplyDamage(rpcDamagePack.damageName, rpcDamagePack.damage, rpcDamagePack.GetDamageSource(), notifyRemote: false);
	}

	public override void CannonFire()
	{
		CannonFire_Base(cannonProperty, myTransform, myTransform, isLocal: true);
	}

	/// <summary>
	/// Starts a timed burst on peers only; CannonFire_Remote stores the duration and interval, and
	/// Update fires the shots.
	/// </summary>
	public void CannonFireContinues(float leftTime, float interval)
	{
		if (!MonoSingleton<BeforeGameInfo>.Exist() || MonoSingleton<BeforeGameInfo>.inst.PvpMode)
		{
			SendMessageToAllPeersReliably("CannonFire_Remote", cannonProperty.ToString(), leftTime, interval);
		}
	}

	public void CannonFireStop()
	{
		SendMessageToAllPeersReliably("Cancel_CannonFire_Remote");
	}

	private void ReloadCannon()
	{
		cannonProperty.isReloaded = true;
	}

	public override void MissileFire()
	{
		// A view ID is allocated only when connected; offline the missile gets -1.
		int num = -1;
		if (PhotonNetwork.connected)
		{
			num = PhotonNetwork.AllocateViewID();
		}
		string text = "AIMissile";
		// The local missile is created with damageLocal false.
		MissileFire_Base(missilePropertyToAir, myTransform, target, myTransform, camp, num, text, isLocal: true, isAI: true, damageLocal: false);
		if (!MonoSingleton<BeforeGameInfo>.inst.PvpMode)
		{
			return;
		}
		CloudServerRegion region = ServerSettings.FindRegionOfServerAddress(PhotonDataMgr.inst.ServerAddress);
		int ping = MyPingManager.getPing(region);
		RpcMissilePack rpcMissilePack = new RpcMissilePack();
		rpcMissilePack.missileProperty = missilePropertyToAir;
		rpcMissilePack.targetStr = ((target != null) ? target.name : string.Empty);
		rpcMissilePack.firerStr = myTransform.name;
		rpcMissilePack.camp = camp;
		rpcMissilePack.viewID = num;
		rpcMissilePack.gameObjectName = text;
		// The launch is sent relative to the target: the rotation from the target's heading to
		// ours, the offset to the target, and the angle off our nose. MissileFire_Base_Remote uses
		// these to rebuild the aim.
		Quaternion quaternion = Quaternion.identity;
		Vector3 zero = Vector3.zero;
		float f = 0f;
		if (target != null)
		{
			quaternion = Quaternion.FromToRotation(target.forward, myTransform.forward);
			zero = target.position - myTransform.position;
			f = Vector3.Angle(myTransform.forward, zero);
		}
		else
		{
			// Without a target, the absolute rotation and position are sent and the angle is 0.
			quaternion = myTransform.rotation;
			zero = myTransform.position;
			f = 0f;
		}
		if (!MonoSingleton<BeforeGameInfo>.Exist() || MonoSingleton<BeforeGameInfo>.inst.PvpMode)
		{
			SendMessageToAllPeersReliably("MissileFire_Remote", rpcMissilePack.ToString(), ping, quaternion, zero, f, PhotonNetwork.time, false);
		}
	}

	public override float GetSpeed()
	{
		return unitProperty.nowSpeed;
	}

	[RPC]
	public void MissileFire_Remote(string param, int otherSidePing, Quaternion relQua, Vector3 relPos, float angle, double photonTime, bool damageLocal)
	{
		RpcMissilePack rpcMissilePack = new RpcMissilePack(param);
		missilePropertyToAir = rpcMissilePack.missileProperty;
		// Target is resolved by object name; if nothing matches, the missile is created without a
		// target.
		GameObject gameObject = GameObject.Find(rpcMissilePack.targetStr);
		Transform transform = ((gameObject != null) ? gameObject.transform : null);
		int nowRegionPing = MyPingManager.getNowRegionPing();
		float num = DataMgrSingleton<PhotonParamMgr>.Inst.PlayLagMul * (otherSidePing + nowRegionPing);
		num += DataMgrSingleton<PhotonParamMgr>.Inst.getSerializeviewGapByPing(otherSidePing);
		Vector3 zero = Vector3.zero;
		zero = ((!(transform == null)) ? myTransform.position : myTransform.position);
		// The missile spawns at this copy's own position with isAI false and startSpeed 0.
		MissileFire_Base_Remote(missilePropertyToAir, myTransform, transform, relQua, zero, angle, rpcMissilePack.camp, rpcMissilePack.viewID, rpcMissilePack.gameObjectName, isAI: false, 0f, damageLocal);
	}

	[RPC]
	private void CannonFire_Remote(string param, float lefttime, float interval)
	{
		// The sender's cannon settings replace this copy's for the burst.
		cannonProperty = new CannonProperty(param);
		cannonPressLeftTime = lefttime;
		cannonFireInterval = interval;
	}

	[RPC]
	public void Cancel_CannonFire_Remote()
	{
		// Zeroing the remaining time makes Update stop firing on the next frame.
		cannonPressLeftTime = 0f;
	}

	public override void BeDestroy()
	{
		// Outside PvP the plane is destroyed locally. In PvP only the master client destroys it
		// and broadcasts; other clients wait for BeDestroy_Remote.
		if (!MonoSingleton<BeforeGameInfo>.inst.PvpMode)
		{
			base.BeDestroy();
			ExplosionManager.inst.BigExplosion(myTransform.position, myTransform.forward);
			Object.Destroy(base.gameObject);
		}
		else if (MonoSingleton<PhotonOpMgr>.inst.IsMasterClient())
		{
			SendMessageToAllPeersReliably("BeDestroy_Remote", LastAttackerName);
			base.BeDestroy();
			ExplosionManager.inst.BigExplosion(myTransform.position, myTransform.forward);
			Object.Destroy(base.gameObject);
		}
	}

	[RPC]
	public void BeDestroy_Remote(string lastAttacker)
	{
		// The attacker name is stored before base.BeDestroy runs, as on the master.
		LastAttackerName = lastAttacker;
		base.BeDestroy();
		ExplosionManager.inst.BigExplosion(myTransform.position, myTransform.forward);
		Object.Destroy(base.gameObject);
	}

	public void FlameTraceFire()
	{
		FlameTracerFire_Base();
	}

	private void Update()
	{
		if (flyAudio != null && MonoSingleton<LocalSettingManager>.inst.SoundOn)
		{
			// Checked again after capture: a clip authored at volume 0 ends Update here, so the
			// cannon countdown below does not run that frame.
			if (orgVolume == 0f)
			{
				orgVolume = flyAudio.volume;
			}
			if (orgVolume == 0f)
			{
				return;
			}
			float sqrDistance = Vector3.SqrMagnitude(MonoSingleton<AudioListenerInGame>.inst.transform.position - flyAudio.transform.position);
			// At 400 units: (640000 − 160000) / 640000 = 0.75, so volume is 0.75 × orgVolume. Past
			// 800 units the factor is negative and the clamp gives 0.
			float distanceFactor = (volumeDistanceLimit - sqrDistance) / volumeDistanceLimit;
			flyAudio.volume = Mathf.Clamp(orgVolume * distanceFactor, 0f, orgVolume);
			// Pitch follows volume, so nearer planes also sound higher.
			flyAudio.pitch = 0.5f + flyAudio.volume;
			if (!flyAudio.isPlaying)
			{
				flyAudio.Play();
			}
		}
		if (!(cannonPressLeftTime > 0f))
		{
			return;
		}
		cannonPressLeftTime -= Time.deltaTime;
		// isReloaded gates the rate: each shot clears it and ReloadCannon sets it again after
		// cannonFireInterval. At 0.1 the burst fires at most one shell every 0.1 s until the time
		// runs out.
		if (cannonProperty.isReloaded)
		{
			cannonProperty.isReloaded = false;
			Invoke("ReloadCannon", cannonFireInterval);
			CannonFire_Base(cannonProperty, myTransform, myTransform, isLocal: false);
		}
	}
}
