/*
 * Loads four data files one after another (language text for the current language, config, filter
 * words and leader names), each fetched from the cache or downloaded by its own asset manager.
 * Progress reports how far the sequence has got as a fraction from 0 to 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MyDebug;
using Debug = MyDebug.Debug;

/// <summary>
/// AssetBundle管理器
/// </summary>
public class AssetBundleManager : MonoBehaviourSingleton<AssetBundleManager>
{
    int progress = 0;
    /// <summary>
    /// Four load steps of perProgress each make 4 × 10 = 40, so after the last step Progress is 40
    /// / 40 = 1.0.
    /// </summary>
    int totleProgress = 40;
    int perProgress = 10;

    public override void Init()
    {
        DontDestroyOnLoad(gameObject);
    }

    public float Progress
    {
        get
        {
            // This guard keeps the float division from dividing by zero.
            if(totleProgress == 0)
            {
                return 0;
            }
            // For example, after two steps this is 20 / 40 = 0.5.
            return (float)progress / totleProgress;
        }
    }

    public IEnumerator CheckAssetBundleVersion(object obj)
    {
        Debug.Log("CheckAssetBundleVersion");

        // obj must be a dictionary keyed by the current language name, "ConfigFile", "FilterWords"
        // and "LeaderNames", and each value needs "fileName", "url" and "sha1"; otherwise the
        // lookups below throw.
        var dic = obj as Dictionary<string, object>;

        var languageDict = dic[MonoBehaviourSingleton<LanguageManager>.inst.Language.ToString()] as Dictionary<string, object>;
        var configDict = dic["ConfigFile"] as Dictionary<string, object>;
        var filterWordsDict = dic["FilterWords"] as Dictionary<string, object>;
        var leaderNamesDict = dic["LeaderNames"] as Dictionary<string, object>;

        // Each yield waits for the previous coroutine to finish, so the four loads run one at a
        // time in this fixed order.
        yield return StartCoroutine(MonoSingleton<LanguageFileAssetManager>.inst.LoadFromCacheOrDownload(MonoBehaviourSingleton<LanguageManager>.inst.Language.ToString(), languageDict["fileName"].ToString(), languageDict["url"].ToString(), languageDict["sha1"].ToString()));
        // Progress is advanced only after a load's coroutine has ended, so the value lags the load
        // that is running.
        progress += perProgress;

        yield return StartCoroutine(MonoSingleton<ConfigFileAssetManager>.inst.LoadFromCacheOrDownload(configDict["fileName"].ToString(), configDict["url"].ToString(), configDict["sha1"].ToString()));
        progress += perProgress;
        
        yield return StartCoroutine(MonoSingleton<FilterWordsFileAssetManager>.inst.LoadFromCacheOrDownload(filterWordsDict["fileName"].ToString(), filterWordsDict["url"].ToString(), filterWordsDict["sha1"].ToString()));
        progress += perProgress;

        yield return StartCoroutine(MonoSingleton<LeaderNamesFileAssetManager>.inst.LoadFromCacheOrDownload(leaderNamesDict["fileName"].ToString(), leaderNamesDict["url"].ToString(), leaderNamesDict["sha1"].ToString()));
        progress += perProgress;
    }

    public override void Release()
    {
    }
}
