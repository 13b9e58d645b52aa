/*
 * Keeps named object pools of effect prefabs loaded from Resources, so callers spawn and return
 * objects by pool name. Prefabs maps a name to its loaded prefab, and Pools maps the same name to
 * an ObjectPool built from it. A pool can only be created after its prefab is loaded under that
 * name. Start waits for ObbManager.ObbLoaded and then builds the persistent effect pools. Battle
 * HUD pools are added by CreatePoolInBattle and removed by ReleasePoolInBattle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Debug = MyDebug.Debug;

public class PoolManager : MonoSingleton<PoolManager>
{
    private Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
    private Dictionary<string, ObjectPool> Pools = new Dictionary<string, ObjectPool>();

	IEnumerator Start() {
        // Until this loop ends, Pools is empty, so Spawn returns null and GetActiveCount returns 0
        // for every name.
        while (!ObbManager.ObbLoaded)
            yield return null;

		LoadPrefabs();
        CreatePool();
	}

    public void CreatePoolInBattle()
    {
        LoadPrefabs("TargetRectPool", "Prefabs/MenuPrefabs_HD/TargetRect");
        LoadPrefabs("MissileArrowRadarPool", "Prefabs/MenuPrefabs_HD/MissileArrowRadar");
        LoadPrefabs("ArrowRadarPool", "Prefabs/MenuPrefabs_HD/ArrowRadar");
        LoadPrefabs("ShipTargetRectPool", "Prefabs/MenuPrefabs_HD/ShipTargetRect");

        // Each battle pool passes persistent as false, and ShipTargetRectPool passes 0 as
        // preInitCount.
        CreateObjectPool("TargetRectPool", 12, 10, false);
        CreateObjectPool("ArrowRadarPool", 12, 10, false);
        CreateObjectPool("MissileArrowRadarPool", 16, 8, false);
        CreateObjectPool("ShipTargetRectPool", 4, 0, false);
    }

    public void ReleasePoolInBattle()
    {
        // ShipTargetRectPool is not in this list, so its prefab and pool stay registered after
        // this call.
        List<string> poolNames = new List<string>()
        {
            "TargetRectPool",
            "MissileArrowRadarPool",
			"ArrowRadarPool",
        };

        for (int i = 0; i < poolNames.Count; i++)
        {
            string name = poolNames[i];

            if (Prefabs.ContainsKey(name))
            {
                Prefabs.Remove(name);
            }

            if (Pools.ContainsKey(name))
            {
                Pools.Remove(name);
            }
        }
    }

    private void LoadPrefabs() {
        LoadPrefabs("MissilePool", "Prefabs/ExplosionPrefabs/MissileTrace");
        // Two names can share one prefab path; each name gets its own Prefabs entry and so its own
        // pool.
        LoadPrefabs("MissilePoolPvpAI", "Prefabs/ExplosionPrefabs/MissileTrace");
		LoadPrefabs("FlameTracerPool", "Prefabs/ExplosionPrefabs/FlameTracer");
        LoadPrefabs("CannonPool", "Prefabs/ExplosionPrefabs/InstantBullet");
        LoadPrefabs("BigExplosionPool", "Prefabs/ExplosionPrefabs/BigExplosion");
        LoadPrefabs("BigExplosionPlayerPool", "Prefabs/ExplosionPrefabs/BigExplosionPlayer");
        LoadPrefabs("MissileExplosionPoolShortPool", "Prefabs/ExplosionPrefabs/MissileExplosionShort");
        LoadPrefabs("MissileExplosionLongPool", "Prefabs/ExplosionPrefabs/MissileExplosionLong");
        LoadPrefabs("MissileToTerrainExplosionPool", "Prefabs/ExplosionPrefabs/MissileToTerrainExplosion");
        LoadPrefabs("CannonExplosionPool", "Prefabs/ExplosionPrefabs/CannonExplosion");
        LoadPrefabs("CannonToTerrainExplosionPool", "Prefabs/ExplosionPrefabs/CannonToTerrainExplosion");
        LoadPrefabs("CannonToWaterExplosionPool", "Prefabs/ExplosionPrefabs/CannonToWaterExplosion");
        LoadPrefabs("GroundUnitExplosionPool", "Prefabs/ExplosionPrefabs/GroundUnitExplosion");
        LoadPrefabs("MissileToWaterPool", "Prefabs/ExplosionPrefabs/MissileToWaterExplosion");
        LoadPrefabs("PlaneSmoke", "Prefabs/ExplosionPrefabs/PlaneSmoke");
        LoadPrefabs("FakeBulletPool", "Prefabs/ExplosionPrefabs/FakeBullet");
        LoadPrefabs("ChunkPool", "Prefabs/ExplosionPrefabs/MissileChunk");
        LoadPrefabs("PlaneDebris", "Prefabs/ExplosionPrefabs/PlaneDebris");
        LoadPrefabs("PlayerPlaneDebris", "Prefabs/ExplosionPrefabs/PlayerPlaneDebris");
    }

    private void CreatePool() {
		Debug.Log("CreatePool");
        // Clears every pool, battle pools included, while Prefabs keeps all its entries.
        Pools.Clear();
        CreateObjectPool("MissilePool", 16, 5, true);
        CreateObjectPool("MissilePoolPvpAI", 8, 4, true);
        CreateObjectPool("ChunkPool", 8, 5, true);
		CreateObjectPool("FlameTracerPool", 5, 5, true);
        CreateObjectPool("CannonPool", 15, 13, true);
        CreateObjectPool("BigExplosionPool", 2, 2, true);
        CreateObjectPool("BigExplosionPlayerPool", 2, 2, true);
        CreateObjectPool("MissileExplosionPoolShortPool", 5, 2, true);
        CreateObjectPool("MissileExplosionLongPool", 5, 2, true);
        CreateObjectPool("MissileToTerrainExplosionPool", 10, 2, true);
        CreateObjectPool("CannonExplosionPool", 10, 3, true);
        CreateObjectPool("CannonToTerrainExplosionPool", 10, 5, true);
        CreateObjectPool("CannonToWaterExplosionPool", 15, 5, true);
        CreateObjectPool("MissileToWaterPool", 10, 5, true);
        CreateObjectPool("GroundUnitExplosionPool", 10, 5, true);
        CreateObjectPool("PlaneSmoke", 4, 4, true);
        CreateObjectPool("FakeBulletPool", 15, 13, true);
        CreateObjectPool("PlaneDebris", 6, 6, true);
        CreateObjectPool("PlayerPlaneDebris", 3, 3, true);
    }

    // 离开试射模式时对象池资源全部unspawn
    public void UnspawnObjectPoolWhenLeaveBattlefield()
    {
        string[] _poolNames = new string[] {
            "BigExplosionPool",
            "BigExplosionPlayerPool",
            "MissileExplosionPoolShortPool",
            "MissileExplosionLongPool",
            "MissileToTerrainExplosionPool",
            "CannonExplosionPool",
            "CannonToTerrainExplosionPool",
            "CannonToWaterExplosionPool",
            "MissileToWaterPool",
            "PlaneDebris",
            "PlayerPlaneDebris"
        };
        
        foreach (var _poolName in _poolNames) {
            ObjectPool objectPool = null;
            // 对象池是可能不存在的
            if (Pools.TryGetValue(_poolName, out objectPool)) {
                if (objectPool != null) {
                    objectPool.UnspawnAll();
                }
            }
        }
    }

    private void LoadPrefabs(string poolName, string prefabPath) {

        // A name that is already present keeps its first prefab, so a later call with a different
        // path for that name has no effect.
        if (!Prefabs.ContainsKey(poolName)) {

            GameObject prefab = Resources.Load<GameObject>(prefabPath);
            Prefabs.Add(poolName, prefab);
        }
    }
    
    private void CreateObjectPool(string poolName, int initialCapacity, int preInitCount, bool persistent)
    {
        // A missing prefab only logs an error. No pool is created, and a later Spawn on that name
        // returns null.
        if (!Prefabs.ContainsKey(poolName)) {
            Debug.LogError(poolName + " not exit");
            return;
        }
            
        GameObject prefab = Prefabs[poolName];

        ObjectPool pool = new ObjectPool(prefab, initialCapacity, preInitCount, persistent);

        // The indexer replaces any pool already stored under this name instead of throwing, so
        // calling CreatePoolInBattle again rebuilds those pools.
        Pools[poolName] = pool;
    }

    public GameObject Spawn(string poolName, Vector3 position, Quaternion rotation) {
        if (Pools.ContainsKey(poolName)) {

            return Pools[poolName].Spawn(position, rotation);
        }

        return null;
    }

    public void Unspawn(string poolName, GameObject obj, float delay = 0)
    {
        // Only a delay of exactly zero unspawns at once; any other delay, including a negative
        // one, goes through the coroutine. The immediate path indexes Pools directly, so an
        // unknown name throws KeyNotFoundException.
        if (delay == 0) {

            Pools[poolName].Unspawn(obj);
        }
        else {
            StartCoroutine(Unspawn_Coroutine(poolName, obj, delay));
        }
    }

    public int GetActiveCount(string poolName) {
        if (Pools.ContainsKey(poolName)) {
            return Pools[poolName].GetActiveCount();
        }

        return 0;
    }

    IEnumerator Unspawn_Coroutine(string poolName, GameObject obj, float delay)
    {
        yield return Yielders.GetWaitForSeconds(delay);

        // The pool is looked up after the wait. A pool removed during the delay, for example by
        // ReleasePoolInBattle, makes this lookup throw.
        Pools[poolName].Unspawn(obj);
    }

    public override void Release()
    {
        // After this call, any method that reads Prefabs or Pools dereferences null.
        Prefabs = null;
        Pools = null;
    }
}
