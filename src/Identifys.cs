/*
 * Gives ids that persist in PlayerPrefs. A missing or empty value is replaced by a new GUID
 * written as 32 hex digits without hyphens and saved, so later reads return the same id. The
 * UserId setter overwrites the stored value directly.
 */
using System;
using UnityEngine;

// 用户和设备标识: 首次取用时生成, 保存在 PlayerPrefs
public static class Identifys
{
    public static string UserId
    {
        get { return GetOrCreate("UserId"); }
        set { PlayerPrefs.SetString("UserId", value); }
    }

    public static string DeviceId
    {
        get { return GetOrCreate("DeviceId"); }
    }

    static string GetOrCreate(string key)
    {
        string id = PlayerPrefs.GetString(key);
        if (String.IsNullOrEmpty(id))
        {
            id = Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString(key, id);
        }
        return id;
    }
}
