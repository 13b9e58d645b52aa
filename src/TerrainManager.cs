/*
 * Loads terrain scenes additively and caches one instantiated "_Main" prefab per terrain, parked
 * inactive far from the origin until it is shown. LoadTerrainMainPartToMemory preloads the fixed
 * terrain list into the cache. CreateTerrain loads a terrain scene, spawns an uncached copy if the
 * main part is not cached, and then sets IsTerrainLoaded. Showing a part moves it to the origin
 * and activates it; hiding parks it at preLoadPosition and deactivates it, with the current
 * terrain taken from BeforeGameInfo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class TerrainManager : MonoSingleton<TerrainManager>
{
    [System.Serializable]
    public class CacheTerrain
    {
        public TerrainNames terrainName;
        public GameObject terrainObj;
    }
    /// <summary>
    /// Unity serializes this list, so entries can be set in the inspector; lookups match on
    /// terrainName.
    /// </summary>
    public List<CacheTerrain> cacheTerrainList = new List<CacheTerrain>();
    private bool isLoaded = false;

    public bool IsTerrainLoaded { get { return isLoaded; } }

    public int smallMemorySize = 512;//MB

    private Vector3 preLoadPosition = new Vector3(100000f, 100000f, 100000f);
    private List<TerrainNames> preLoadTerrains = new List<TerrainNames>
    {
        TerrainNames.DXG,
        TerrainNames.XS
    };

    public void CreateTerrain(TerrainNames terrainName)
    {
        // Cleared first so that IsTerrainLoaded reads false for the whole coroutine run.
        isLoaded = false;
        StartCoroutine(CreateTerrainSyn(terrainName));
    }

    private GameObject GetCacheTerrainObj(TerrainNames terrainName)
    {
        GameObject obj = null;
        for (int i = 0; i < cacheTerrainList.Count; i++)
        {
            // The loop has no break, so when names are duplicated the last matching entry wins.
            if (cacheTerrainList[i] != null && cacheTerrainList[i].terrainName == terrainName)
            {
                obj = cacheTerrainList[i].terrainObj;
            }
        }
        return obj;
    }

    private void SetCaheTerrainObj(TerrainNames terrainName, GameObject obj)
    {
        bool isObjExit = false;
        for (int i = 0; i < cacheTerrainList.Count; i++)
        {
            // Every entry with this name is overwritten, and a new entry is appended only when
            // none matched.
            if (cacheTerrainList[i] != null && cacheTerrainList[i].terrainName == terrainName)
            {
                cacheTerrainList[i].terrainObj = obj;
                isObjExit = true;
            }
        }
        if (!isObjExit)
        {
            CacheTerrain newCacheTerrain = new CacheTerrain();
            newCacheTerrain.terrainName = terrainName;
            newCacheTerrain.terrainObj = obj;
            cacheTerrainList.Add(newCacheTerrain);
        }
    }


    IEnumerator CreateTerrainSyn(TerrainNames terrainName)
    {
        AsyncOperation async = Application.LoadLevelAdditiveAsync(terrainName.ToString());
        yield return async;
        GameObject terrainObj = GetCacheTerrainObj(terrainName);
        if (terrainObj == null)
        {
            // This is a non-persistent load: the copy is placed at the origin but never cached, so
            // ToggleTerrain and UnloadTerrain cannot reach it.
            yield return StartCoroutine(PreLoadTerrain(terrainName, false));
        }

        RenderSettings.fog = false;

        // Waits one end of frame after fog is turned off before IsTerrainLoaded becomes true.
        yield return Yielders.EndOfFrame;

        isLoaded = true;
    }

    public void ActiveCurrentTerrainMainPart()
    {
        ToggleTerrain(MonoSingleton<BeforeGameInfo>.inst.TerrainName, true);
    }

    public void InactiveCurrentTerrainMainPart()
    {
        ToggleTerrain(MonoSingleton<BeforeGameInfo>.inst.TerrainName, false);
        isLoaded = false;
    }

    public void LoadTerrain()
    {
        ActiveCurrentTerrainMainPart();
    }
    public void UnloadTerrain()
    {
        InactiveCurrentTerrainMainPart();
        // In PvP mode every cached main part is hidden, not only the current one.
        if (MonoSingleton<BeforeGameInfo>.inst.PvpMode)
        {
            InactiveAllTerrainMainPart();
        }
    }


    public void InactiveAllTerrainMainPart()
    {
        for (int i = 0; i < cacheTerrainList.Count; i++)
        {
            GameObject obj = cacheTerrainList[i].terrainObj;
            // Only active parts are moved; inactive ones are left where they are.
            if (obj != null && obj.activeSelf)
            {
                obj.transform.localPosition = preLoadPosition;
                obj.SetActive(false);
            }

        }
    }

    private void ToggleTerrain(TerrainNames terrainName, bool shown)
    {
        GameObject obj = GetCacheTerrainObj(terrainName);
        if (obj != null)
        {
            if (shown)
            {
                obj.transform.localPosition = Vector3.zero;
            }
            else
            {
                obj.transform.localPosition = preLoadPosition;
            }
            obj.SetActive(shown);
        }
    }

    public IEnumerator LoadTerrainMainPartToMemory(LoadingModel loadingModel, float relativeProgress)
    {
        foreach (TerrainNames terrainName in preLoadTerrains)
        {
            yield return StartCoroutine(PreLoadTerrain(terrainName, true));

        }
    }


    IEnumerator PreLoadTerrain(TerrainNames terrainName, bool persistent)
    {
        ResourceRequest rq = Resources.LoadAsync(terrainName + "_Main", typeof(GameObject));
        yield return rq;
        var prefab = rq.asset as GameObject;
        // The copy is instantiated at the origin; only the persistent path reparents it under this
        // manager, parks it and disables it.
        GameObject mterrain = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
        if (persistent)
        {
            SetCaheTerrainObj(terrainName, mterrain);
            mterrain.transform.parent = transform;
            mterrain.transform.localPosition = preLoadPosition;
            mterrain.SetActive(false);
        }
    }

    public void SetPreLoadTerrainCount(int count)
    {
        // The stored count is clamped to the size of the preload list: with two preload terrains,
        // 5 is saved as 2 and -1 as 0. The prompt shows the stored value for 4 seconds.
        PlayerPrefs.SetInt("PreLoadTerrainCount", Mathf.Clamp(count, 0, preLoadTerrains.Count));
        PlayerPrefs.Save();
        MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash("text", "PreLoadTerrainCount : " + PlayerPrefs.GetInt("PreLoadTerrainCount"), "sustain", 4f));

    }

    public override void Release()
    {

    }
}
