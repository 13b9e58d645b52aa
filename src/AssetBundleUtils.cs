/*
 * Keeps a static cache of loaded asset bundles keyed by the url joined with the version.
 * DownloadAssetBundle fetches an outer bundle through Unity's WWW cache and reads its main
 * TextAsset. It can decrypt those bytes with DES, builds a second bundle from them in memory and
 * stores that bundle. GetAssetBundle returns the stored bundle only after that coroutine has
 * finished, and Unload and Clear release it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MyDebug;
using Debug = MyDebug.Debug;

public static class AssetBundleUtils
{
    /// <summary>
    /// Keys are url + version, so "a.bundle" with version 3 becomes "a.bundle3".
    /// </summary>
    static Dictionary<string, AssetBundleRef> dictAssetBundleRefs = new Dictionary<string, AssetBundleRef>();

    public static UnityEngine.AssetBundle GetAssetBundle(string url, int version)
    {
        var keyName = url + version;
        AssetBundleRef abRef;
        if (dictAssetBundleRefs.TryGetValue(keyName, out abRef))
        {
            return abRef.assetBundle;
        }
        // Null means the bundle was never downloaded, is still downloading, or has been unloaded.
        return null;
    }

    public static IEnumerator DownloadAssetBundle(string url, int version, bool encrypt, string privateKey)
    {
        string keyName = url + version;

        // A key that is already cached only waits one frame and is not downloaded again.
        if (dictAssetBundleRefs.ContainsKey(keyName))
        {
            Debug.Log(keyName + " exit! ");
            yield return null;
        }
        else
        {
            Debug.Log("Download " + keyName);

            // Appending the seconds since startup makes each request URL differ, while the cache
            // key below still uses the plain url.
            var newurl = url + "?t=" + Time.realtimeSinceStartup;

            Debug.Log(newurl);

            WWW www = WWW.LoadFromCacheOrDownload(newurl, version);
            {
                yield return www;

                // On a download error nothing is stored, so GetAssetBundle keeps returning null
                // for this key.
                if (www.error != null)
                {
                    Debug.LogError(www.error);
                }
                else
                {
                    AssetBundleRef abRef = new AssetBundleRef(url, version);
                    // The outer bundle's main asset must be a TextAsset whose bytes are themselves
                    // a bundle.
                    var textAsset = www.assetBundle.mainAsset as TextAsset;
                    var content = textAsset.bytes;
                    
                    if (encrypt)
                    {
                        content = DESEncryption.Decrypt(content, privateKey);
                    }

                    AssetBundleCreateRequest abcr = null;

                    try
                    {
                        abcr = AssetBundle.CreateFromMemory(content);
                    }
                    catch (Exception ex)
                    {
                        // If the bytes cannot be turned into a bundle, the whole Unity cache and
                        // the "UpdateList" preference are cleared before the exception is
                        // rethrown.
                        Caching.CleanCache();

                        PlayerPrefs.DeleteKey("UpdateList");
                        
                        throw ex;
                    }
                    yield return abcr;

                    // The outer bundle and all its objects are released once the inner bundle has
                    // loaded from memory.
                    www.assetBundle.Unload(true);
                    abRef.assetBundle = abcr.assetBundle;
                    dictAssetBundleRefs.Add(keyName, abRef);
                }
            }
        }
    }

    public static void Unload(string key, bool allObjects)
    {
        AssetBundleRef abRef;
        // An unknown key makes this a no-op.
        if (dictAssetBundleRefs.TryGetValue(key, out abRef))
        {
            Debug.Log("Unload " + key);
            abRef.assetBundle.Unload(allObjects);
            abRef.assetBundle = null;
            dictAssetBundleRefs.Remove(key);
        }
    }

    public static void Unload(string url, int version, bool allObjects)
    {
        string keyName = url + version;
        Unload(keyName, allObjects);
    }

    public static void Clear()
    {
        // The keys are copied first because Unload removes entries from the dictionary during the
        // loop.
        var keys = dictAssetBundleRefs.Keys.ToList();

        foreach (var key in keys)
        {
            Unload(key, true);
        }

        dictAssetBundleRefs.Clear();
    }

}

/// <summary>
/// Pairs one cached bundle with the url and version it came from.
/// </summary>
public class AssetBundleRef
{
    public string url;
    public int version;
    public AssetBundle assetBundle = null;

    public AssetBundleRef(string url, int version)
    {
        this.url = url;
        this.version = version;
    }
}
