/*
 * Caches Unity assets by their Resources path, so that repeated requests return the stored object
 * instead of calling Resources.Load again. Shared player and effect prefabs are loaded once
 * ObbManager reports the OBB as loaded. The "PreLoadLevel" message loads AI and other battle unit
 * prefabs before "Level4" and drops them before "Level2_3D". Menu plane prefabs requested through
 * LoadPlaneObject are tracked separately so they can be flushed in batches. Removing an entry only
 * forgets the cached reference; Resources.UnloadUnusedAssets is called only in LoadPlaneObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ResourcePool : MonoSingleton<ResourcePool>
{
    /// <summary>
    /// When this many menu plane paths are tracked, the next LoadPlaneObject call flushes them
    /// first; for example, with 9 tracked, the 10th request clears all 9 before loading.
    /// </summary>
    private const int dynamicMenuPlayNum = 9;
    /// <summary>
    /// Only successful loads are stored here, so a path that fails to load is retried with
    /// Resources.Load on every request.
    /// </summary>
    private Dictionary<string, UnityEngine.Object> resourceDic = new Dictionary<string, UnityEngine.Object>();
    /// <summary>
    /// LoadAIPrefabsInBattle fills this list and UnloadAIPrefabsInBattle reads it, so the paths
    /// removed are exactly the ones that were added.
    /// </summary>
    private List<string> AIPlanePrefabPathList = new List<string>();
    private List<string> etcUnitPrefabPathList = new List<string>();

    /// <summary>
    /// Holds only paths that LoadPlaneObject found uncached, so this list never claims entries that
    /// were cached some other way.
    /// </summary>
    private List<string> dynamicMenuPlayPlaneRes = new List<string>();

    private void Awake()
    {
        Messenger<string>.AddListener("PreLoadLevel", OnPreLoadLevel);
    }

    /// <summary>
    /// Checks the flag once per frame, so the shared prefabs load only after the OBB data is
    /// available.
    /// </summary>
    private IEnumerator Start()
    {
        while (!ObbManager.ObbLoaded)
        {
            yield return null;
        }
        InitOtherResource();
    }

    public override void Release()
    {
        // Unsubscribing before the cache is nulled stops OnPreLoadLevel from running against it
        // afterwards.
        Messenger<string>.RemoveListener("PreLoadLevel", OnPreLoadLevel);
        resourceDic = null;
    }

    private void OnPreLoadLevel(string levelName)
    {
        // Any other level name leaves the cache unchanged.
        if (levelName == "Level4")
        {
            LoadAIPrefabsInBattle();
            // Runs between the two battle loads and trims the menu planes down to the player's
            // current plane.
            ReleaseUnusedPlayerPlanePrefab();
            LoadEtcUnitPrefabsInBattle();
        }
        else if (levelName == "Level2_3D")
        {
            UnloadAIPrefabsInBattle();
            UnloadEtcUnitPrefabsInBattle();
        }
    }

    private void LoadAIPrefabsInBattle()
    {
        var presetPlaneNameList = BattlefieldPlaneMgr.Inst.GetNpcPlaneNameListToPool();
        // Replaces the previous list and sizes it to the number of names returned.
        AIPlanePrefabPathList = new List<string>(presetPlaneNameList.Count);
        for (int i = 0; i < presetPlaneNameList.Count; i++)
        {
            string planePrefabName = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlanePrefabName(presetPlaneNameList[i]);
            string path = "Prefabs/AIFighterPrefabs/" + planePrefabName;
            AIPlanePrefabPathList.Add(path);
            CreateResource(path);
        }
    }

    private void UnloadAIPrefabsInBattle()
    {
        for (int i = 0; i < AIPlanePrefabPathList.Count; i++)
        {
            RemoveResource(AIPlanePrefabPathList[i]);
        }
    }

    private void LoadEtcUnitPrefabsInBattle()
    {
        etcUnitPrefabPathList = BattlefieldPlaneMgr.Inst.GetEtcUnitPrefabPathsToPool();
        for (int i = 0; i < etcUnitPrefabPathList.Count; i++)
        {
            string path = etcUnitPrefabPathList[i];
            CreateResource(path);
        }
    }

    private void UnloadEtcUnitPrefabsInBattle()
    {
        for (int i = 0; i < etcUnitPrefabPathList.Count; i++)
        {
            string path = etcUnitPrefabPathList[i];
            RemoveResource(path);
        }
    }

    private void InitOtherResource()
    {
        CreateResource("Prefabs/PlayerPrefab/Player");
        CreateResource("Prefabs/OhterPrefabs/EngineFlame");
        CreateResource("Prefabs/OhterPrefabs/EngineFlameSmall");
        CreateResource("Prefabs/OhterPrefabs/EngineFlameBig");
        CreateResource("Prefabs/OhterPrefabs/EngineFlameBigX");
        CreateResource("Prefabs/OhterPrefabs/GunFireA");
        CreateResource("Prefabs/OhterPrefabs/GunFireB");
        CreateResource("Prefabs/OhterPrefabs/GunFireC");
        CreateResource("Prefabs/OhterPrefabs/AirFlow");
        CreateResource("Prefabs/Other/ClimboutAirflow");
        CreateResource("Prefabs/OhterPrefabs/Trail");
    }

    /// <summary>
    /// Calls Resources.Load only on a cache miss; a null result is logged and returned but not
    /// stored.
    /// </summary>
    private UnityEngine.Object CreateResource(string path)
    {
        if (!resourceDic.ContainsKey(path))
        {
            UnityEngine.Object obj = UnityEngine.Resources.Load(path);
            if (obj != null)
            {
                resourceDic.Add(path, obj);
            }
            else
            {
                MyDebug.Debug.LogError("Error path:" + path);
            }

            return obj;
        }

        return resourceDic[path];
    }

    private void RemoveResource(string path)
    {
        if (resourceDic.ContainsKey(path))
        {
            resourceDic.Remove(path);
        }
    }

    /// <summary>
    /// A hit returns the cached object, and a miss goes through CreateResource, which loads the
    /// asset and caches it.
    /// </summary>
    public UnityEngine.Object LoadResource(string path)
    {
        if (resourceDic.ContainsKey(path))
        {
            return resourceDic[path];
        }

        return CreateResource(path);
    }

    [ContextMenu("ShowResourcePool")]
    public void DebugResourcePool()
    {
        MyDebug.Debug.Log(MiniJSON.Json.Serialize(resourceDic.Keys.ToList()));
    }

    public UnityEngine.Object LoadPlaneObject(string planeName)
    {
        // Removes the whole batch from the cache and then asks Unity to unload assets nothing
        // references, so menu previews do not pile up.
        if (dynamicMenuPlayPlaneRes.Count >= dynamicMenuPlayNum)
        {
            for (int i = 0; i < dynamicMenuPlayPlaneRes.Count; i++)
            {
                RemoveResource(dynamicMenuPlayPlaneRes[i]);
            }
            dynamicMenuPlayPlaneRes.Clear();
            UnityEngine.Resources.UnloadUnusedAssets();
        }
        string planePrefabName = planeName;
        string path = "Prefabs/FighterPrefabs/" + planePrefabName;
        // Paths that are already cached are not tracked, so a later flush leaves them in place.
        if (!resourceDic.ContainsKey(path))
        {
            dynamicMenuPlayPlaneRes.Add(path);
        }
        return LoadResource(path);
    }

    /// <summary>
    /// Builds the player's prefab path the same way LoadPlaneObject does, so the comparison below
    /// matches tracked entries.
    /// </summary>
    private void ReleaseUnusedPlayerPlanePrefab()
    {
        string playerPlaneName = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneName((Singleton<PlaneRecordMgr>.inst.CurrentPlane));
        string planePrefabName = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlanePrefabName(playerPlaneName);
        string path = "Prefabs/FighterPrefabs/" + planePrefabName;
        for (int i = 0; i < dynamicMenuPlayPlaneRes.Count; i++)
        {
            if (dynamicMenuPlayPlaneRes[i] != path)
            {
                RemoveResource(dynamicMenuPlayPlaneRes[i]);
            }
        }
        // If the current plane was tracked, the list is reset to that one path; otherwise the list
        // keeps its old entries.
        if (dynamicMenuPlayPlaneRes.Contains(path))
        {
            dynamicMenuPlayPlaneRes.Clear();
            dynamicMenuPlayPlaneRes.Add(path);
        }
    }

    /// <summary>
    /// 离开机库的时候释放资源
    /// </summary>
    public void ReleaseHangarMusicRes()
    {
        // Each music name becomes a path through UnitsAudioHelper.GetAudioPath, and only entries
        // already cached are affected.
        var tempList = new string[]
        {
            "MainMenuMusic"
        };

        for (int i = 0; i < tempList.Length; i++)
        {
            string musicPath = UnitsAudioHelper.GetAudioPath(tempList[i]);
            RemoveResource(musicPath);
        }
    }

    /// <summary>
    /// 离开战斗的时候释放
    /// </summary>
    public void ReleaseBattlefieldMusicRes()
    {
        // Applies the same path lookup and removal to the six battle music tracks.
        string[] tempList = new string[]
        {
            "InGameMusic",
            "InGameMusic_boss",
            "InGameMusic_dare",
            "InGameMusic_endless",
            "InGameMusic_1v1",
            "InGameMusic_2v2"
        };
        for (int i = 0; i < tempList.Length; i++)
        {
            string musicPath = UnitsAudioHelper.GetAudioPath(tempList[i]);
            RemoveResource(musicPath);
        }
    }
}
