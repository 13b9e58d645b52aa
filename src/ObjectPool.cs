/*
 * Objects move between the idle stack and the active list. Spawn pops an idle object or
 * instantiates a new one, then places and activates it. Unspawn deactivates the object and pushes
 * it back. Preinstantiated objects start inactive. initialCapacity only presizes the collections
 * and does not cap the pool.
 */
using System.Collections.Generic;
using UnityEngine;

// 物体池: 预先生成, Spawn 取出(不够时新建), Unspawn 放回; persistent 的物体跨场景保留
public class ObjectPool
{
    private readonly GameObject prefab;
    private readonly bool persistent;
    private readonly Stack<GameObject> idle;
    private readonly List<GameObject> active;

    public ObjectPool(GameObject prefab, int initialCapacity, int preInitCount, bool persistent)
    {
        this.prefab = prefab;
        this.persistent = persistent;
        idle = new Stack<GameObject>(initialCapacity);
        active = new List<GameObject>(initialCapacity);
        for (int i = 0; i < preInitCount; i++)
        {
            GameObject go = Create();
            go.SetActive(false);
            idle.Push(go);
        }
    }

    public GameObject Spawn(Vector3 position, Quaternion rotation)
    {
        GameObject go = null;
        // Destroyed objects compare equal to null in Unity, so they are discarded here. An example
        // is a non-persistent idle object destroyed by a scene load.
        while (go == null && idle.Count > 0)
        {
            go = idle.Pop();
        }
        if (go == null)
        {
            go = Create();
        }
        go.transform.position = position;
        go.transform.rotation = rotation;
        go.SetActive(true);
        active.Add(go);
        return go;
    }

    public void Unspawn(GameObject go)
    {
        // Only objects currently listed as active are affected, so a second Unspawn of the same
        // object does not push a duplicate.
        if (active.Remove(go))
        {
            go.SetActive(false);
            idle.Push(go);
        }
    }

    public void UnspawnAll()
    {
        // Iterates over a copy, because Unspawn removes entries from active.
        foreach (GameObject go in active.ToArray())
        {
            Unspawn(go);
        }
    }

    public int GetActiveCount()
    {
        return active.Count;
    }

    GameObject Create()
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (persistent)
        {
            Object.DontDestroyOnLoad(go);
        }
        return go;
    }
}
