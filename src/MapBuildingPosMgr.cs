/*
 * Resolves named map points to world positions by finding a direct child transform with that name;
 * the instance is reachable through Inst, which Awake sets and OnDestroy clears.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapBuildingPosMgr : MonoBehaviour
{
    private Dictionary<string, Vector3> posDic = new Dictionary<string, Vector3>();

    private static MapBuildingPosMgr _inst = null;
    public static MapBuildingPosMgr Inst
    {
        get
        {
            return _inst;
        }
    }

    private void Awake()
    {
        _inst = this;
    }

    private void OnDestroy()
    {
        _inst = null;
    }

    public bool TryGetPos(string key, out Vector3 position)
    {
        bool ret = true;
        Vector3 pos = Vector3.zero;
        // A hit is cached on the first lookup, so later moves of that child are not seen; a miss
        // is not cached and returns false with position zero.
        if (!posDic.TryGetValue(key, out pos))
        {
            Transform posTrans = transform.FindChild(key);
            if (posTrans != null)
            {
                pos = posTrans.position;
                posDic[key] = pos;
            }
            else
            {
                ret = false;
            }
        }
        position = pos;
        return ret;
    }
}
