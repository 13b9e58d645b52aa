/*
 * Shared firing helpers for plane units. They take missiles, cannon shells and flame tracers from
 * named pools and hand each one its owner, target and settings. Subclasses hold the missile and
 * cannon settings in the public fields and call these helpers from their own fire methods.
 */
using UnityEngine;

public abstract class PlaneActionBase : UnitActionBase
{
	public MissileProperty missilePropertyToAir;

	public CannonProperty cannonProperty;

	public abstract void CannonFire();

	public abstract void MissileFire();

	protected void MissileFire_Base(MissileProperty missileProperty, Transform firer, Transform target, Transform firerPos, Camps camp, int viewID, string gameObjectName, bool isLocal, bool isAI, bool damageLocal = true, bool enableCollider = true)
	{
		GameObject gameObject = null;
		// The AI PvP pool is used only when the shooter is AI and the match is PvP; all other
		// cases use "MissilePool".
		gameObject = ((!isAI || !MonoSingleton<BeforeGameInfo>.inst.PvpMode) ? MonoSingleton<PoolManager>.inst.Spawn("MissilePool", firerPos.position, firer.rotation) : MonoSingleton<PoolManager>.inst.Spawn("MissilePoolPvpAI", firerPos.position, firer.rotation));
		MissileManager component = gameObject.GetComponent<MissileManager>();
		component.CreateMissileBase(target, firer, missileProperty, camp, viewID, gameObjectName, isLocal, isAI, 0f, damageLocal, enableCollider);
	}

	protected void MissileFire_Base_Remote(MissileProperty missileProperty, Transform firer, Transform target, Quaternion relQua, Vector3 pos, float angle, Camps camp, int viewID, string gameObjectName, bool isAI, float startSpeed = 0f, bool damageLocal = true)
	{
		Quaternion rotation = Quaternion.identity;
		// Applying the sender's relative rotation to our copy of the target gives roughly the
		// sender's heading, even if the target's pose differs here.
		rotation = ((!(target == null)) ? (relQua * target.rotation) : relQua);
		GameObject gameObject = null;
		gameObject = ((!isAI || !MonoSingleton<BeforeGameInfo>.inst.PvpMode) ? MonoSingleton<PoolManager>.inst.Spawn("MissilePool", pos, rotation) : MonoSingleton<PoolManager>.inst.Spawn("MissilePoolPvpAI", pos, rotation));
		if (target != null)
		{
			Vector3 vector = target.position - gameObject.transform.position;
			float num = Vector3.Angle(gameObject.transform.forward, vector);
			// Only the part of the off-nose angle beyond the sender's is corrected. Sender 10°,
			// here 25°: the missile turns 15° toward the target.
			num -= angle;
			if (num > 0f)
			{
				gameObject.transform.rotation = Quaternion.RotateTowards(gameObject.transform.rotation, Quaternion.LookRotation(vector, gameObject.transform.up), num);
			}
		}
		MissileManager component = gameObject.GetComponent<MissileManager>();
		// Remote missiles always pass isLocal false.
		component.CreateMissileBase(target, firer, missileProperty, camp, viewID, gameObjectName, false, isAI, startSpeed, damageLocal);
	}

	protected void MissileFire_Base_WithPosAndRot(MissileProperty missileProperty, Transform firer, Transform target, Vector3 initPos, Quaternion initRot, Camps camp, int viewID, string gameObjectName, bool isLocal, bool isAI)
	{
		GameObject gameObject = null;
		gameObject = ((!isAI || !MonoSingleton<BeforeGameInfo>.inst.PvpMode) ? MonoSingleton<PoolManager>.inst.Spawn("MissilePool", initPos, initRot) : MonoSingleton<PoolManager>.inst.Spawn("MissilePoolPvpAI", initPos, initRot));
		MissileManager component = gameObject.GetComponent<MissileManager>();
		component.CreateMissileBase(target, firer, missileProperty, camp, viewID, gameObjectName, isLocal, isAI);
	}

	protected void CannonFire_Base(CannonProperty cannonProperty, Transform firer, Transform firerPos, bool isLocal)
	{
		// Random.insideUnitSphere has components within ±1, and Euler reads them as degrees, so
		// each shell gets under a degree of spread per axis.
		GameObject gameObject = MonoSingleton<PoolManager>.inst.Spawn("CannonPool", firerPos.position, firerPos.rotation * Quaternion.Euler(Random.insideUnitSphere));
		BulletMove component = gameObject.GetComponent<BulletMove>();
		BulletDisplay component2 = gameObject.GetComponent<BulletDisplay>();
		// The shell's look is bound before InitBullet and MoveForward set it moving.
		component2.BindCannon(cannonProperty.name);
		component.InitBullet(firer, cannonProperty, isLocal);
		component.MoveForward();
	}

	protected void FlameTracerFire_Base()
	{
		// The tracer spawns three local units behind the plane's origin, facing the same way, and
		// is given this plane through BeginMove.
		GameObject gameObject = MonoSingleton<PoolManager>.inst.Spawn("FlameTracerPool", myTransform.TransformPoint(0f, 0f, -3f), myTransform.rotation);
		FlameTracer component = gameObject.GetComponent<FlameTracer>();
		component.BeginMove(this);
	}
}
