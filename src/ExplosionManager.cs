/*
 * Plays pooled visual effects. Each public method picks a pool name and a pose and calls Play,
 * which spawns the object from PoolManager and starts its ExplosionParticlesControl with the same
 * pool name. Effects triggered from a transform also pass it on as bindTrans. PlaneSmoke instead
 * returns the spawned PlaneSmokeControl, already aimed at its target, to the caller.
 */
using UnityEngine;

// 爆炸与烟雾特效: 从对象池取出并播放, 播完由 ExplosionParticlesControl 放回
public class ExplosionManager : MonoSingleton<ExplosionManager>
{
	private void Play(string poolName, Vector3 position, Quaternion rotation, Transform bindTrans = null)
	{
		GameObject go = MonoSingleton<PoolManager>.inst.Spawn(poolName, position, rotation);
		// Every prefab in these pools must carry ExplosionParticlesControl, or GetComponent
		// returns null and this call throws.
		go.GetComponent<ExplosionParticlesControl>().Play(poolName, bindTrans);
	}

	public PlaneSmokeControl PlaneSmoke(Transform target)
	{
		// The smoke's position is taken once from target here; following it afterwards is left to
		// PlaneSmokeControl through the target field.
		PlaneSmokeControl smoke = MonoSingleton<PoolManager>.inst.Spawn("PlaneSmoke", target.position, Quaternion.identity).GetComponent<PlaneSmokeControl>();
		smoke.target = target;
		return smoke;
	}

	public void BigExplosion(Vector3 position, Vector3 forward)
	{
		// The rotation looks along forward, so the effect faces the direction the caller passes.
		Play("BigExplosionPool", position, Quaternion.LookRotation(forward));
	}

	public void BigExplosionPlayer(Vector3 position, Vector3 forward)
	{
		Play("BigExplosionPlayerPool", position, Quaternion.LookRotation(forward));
	}

	public void MissileExplosionShort(Transform bindTrans)
	{
		Play("MissileExplosionPoolShortPool", bindTrans.position, bindTrans.rotation, bindTrans);
	}

	/// <summary>
	/// Both MissileExplosionLong overloads share one pool; only this one binds the effect to a
	/// transform.
	/// </summary>
	public void MissileExplosionLong(Transform bindTrans)
	{
		Play("MissileExplosionLongPool", bindTrans.position, bindTrans.rotation, bindTrans);
	}

	public void MissileExplosionLong(Vector3 position)
	{
		Play("MissileExplosionLongPool", position, Quaternion.identity);
	}

	public void MissileToTerrainExplosion(Vector3 position)
	{
		Play("MissileToTerrainExplosionPool", position, Quaternion.identity);
	}

	public void MissileToWaterExplosion(Vector3 position)
	{
		Play("MissileToWaterPool", position, Quaternion.identity);
	}

	public void CannonExplosion(Vector3 position, Quaternion rotation)
	{
		Play("CannonExplosionPool", position, rotation);
	}

	public void CannonToTerrainExplosion(Vector3 position)
	{
		Play("CannonToTerrainExplosionPool", position, Quaternion.identity);
	}

	public void CannonToWaterExplosion(Vector3 position)
	{
		Play("CannonToWaterExplosionPool", position, Quaternion.identity);
	}

	public void GroundUnitExplosion(Vector3 position)
	{
		Play("GroundUnitExplosionPool", position, Quaternion.identity);
	}

	public override void Release()
	{
	}
}
