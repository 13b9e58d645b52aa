/*
 * Tracks which planes the player owns outright or has hired, and which one is selected. Owned
 * codes come from a JSON array through LoadOwnerPlanesRecord or from purchases, and each passes
 * through AddPlaneToOwnerPlanes. Hired planes live in hirePlanes as a code mapped to its start
 * time. IsPlaneOwned merges both sources, and the selection accessors read and write the local
 * user profile only for planes it accepts, falling back to basePlaneName or an empty string
 * otherwise.
 */
using System;
using System.Collections.Generic;
using MyDebug;
using MiniJSON;

public class PlaneRecordMgr : Singleton<PlaneRecordMgr>
{
    public PlaneRecordMgr()
    {
        ownerPlanes = new List<string>();
        hirePlanes = new Dictionary<string, int>();
    }

    public const string basePlaneName = "C01";
    private List<string> ownerPlanes;
    /// <summary>
    /// Maps a plane code to its hire start in server time; a hire counts as owned until that start
    /// plus the plane's configured Duration.
    /// </summary>
    private Dictionary<string, int> hirePlanes;

    /// <summary>
    /// 获取玩家已拥有飞机信息
    /// </summary>
    public void LoadOwnerPlanesRecord(string json)
    {
        var ownerPlaneJson = Json.Deserialize(json) as List<object>;
        // Input that does not parse as a JSON array leaves the current list untouched; a valid
        // array replaces it.
        if (ownerPlaneJson != null)
        {
            ownerPlanes.Clear();
            
            for (int i =0,max= ownerPlaneJson.Count; i < max; i++)
            {
                string planeCode = ownerPlaneJson[i].ToString();
                AddPlaneToOwnerPlanes(planeCode);
            }
        }
    }

    public void LoadHirePlanesRecord(string json)
    {
        hirePlanes.Clear();
    }

    /// <summary>
    /// Keeps the list free of empty codes, duplicates and codes PlaneEtcInfoMgr rejects, so list
    /// order is the order of first valid addition.
    /// </summary>
    private void AddPlaneToOwnerPlanes(string planeCode)
    {
        if(string.IsNullOrEmpty(planeCode))
        {
            return;
        }

        if (ownerPlanes.Contains(planeCode))
        {
            return;
        }

        if(DataMgrSingleton<PlaneEtcInfoMgr>.Inst.IsValidPlane(planeCode))
        {
            ownerPlanes.Add(planeCode);
        }
    }

    /// <summary>
    /// 购买飞机成功后，使用此方法将新飞机加入列表。
    /// </summary>
    public void AddPlaneAfterPurchaseSuccess(string planeCode)
    {
        AddPlaneToOwnerPlanes(planeCode);
        // The broadcast happens even when the code was already owned or was rejected.
        Messenger<string>.Broadcast("PurchasePlaneSuccess", planeCode);
    }

    public string CurrentPlane
    {
        get
        {
            string curPlane = MonoSingleton<LocalUserProfileManager>.inst.CurrentPlane;
            // An unowned profile choice reads as basePlaneName, but the profile itself is not
            // changed.
            if (!IsPlaneOwned(curPlane))
            {
                curPlane = basePlaneName;
            }

            return curPlane;
        }
        set
        {
            // Setting an unowned plane is silently ignored.
            if (IsPlaneOwned(value))
            {
                MonoSingleton<LocalUserProfileManager>.inst.CurrentPlane = value;
            }
        }
    }

    public string GetCurrentCategoryPlane(PlaneCategory category)
    {
        string curPlane = MonoSingleton<LocalUserProfileManager>.inst.GetCurrentPlane(category);
        if (string.IsNullOrEmpty(curPlane))
        {
            return string.Empty;
        }

        // Returns empty unless the stored plane is owned and its configured category still matches
        // the one asked for.
        if (IsPlaneOwned(curPlane))
        {
            PlaneEtcInfo info = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(curPlane);
            if (info.Category == category)
            {
                return curPlane;
            }
        }

        return string.Empty;
    }

    public void SetCurrentCategoryPlane(string planeCode)
    {
        if (IsPlaneOwned(planeCode))
        {
            var info = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(planeCode);
            MonoSingleton<LocalUserProfileManager>.inst.SetCurrentPlane(info.Category, planeCode);
        }
    }

    public string Plane1 { get { return CurrentPlane; } }
    public string Plane2 { get { return CurrentPlane; } }
    public string Plane3 { get { return CurrentPlane; } }

    public bool IsPlaneOwned(string plane)
    {
        bool ret = false;
        if (ownerPlanes.Contains(plane))
        {
            ret = true;
        }

        // For example, a plane hired at server time 1000 with Duration 3600 counts as owned while
        // ServerTime is below 4600.
        if (!ret && hirePlanes.Count > 0 && hirePlanes.ContainsKey(plane) && (hirePlanes[plane] + 
              DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(plane).Duration) > (int)MonoBehaviourSingleton<TimeManager>.inst.ServerTime)
        {
            ret = true;
        }

        return ret;
    }
  
    public int GetOwnedPlaneIdx(string planeCode)
    {
        // Returns -1 for planes not owned outright, including hired ones.
        return ownerPlanes.IndexOf(planeCode);
    }

    public List<string> GetOwnedPlanes()
    {
        // Builds a new list, so callers can modify it without touching ownerPlanes.
        var ret = new List<string>();
        for (int i = 0, max = ownerPlanes.Count; i < max; i++)
        {
            ret.Add(ownerPlanes[i]);
        }

        return ret;
    }

    public int GetOwnedPlanesCount()
    {
        return GetOwnedPlanes().Count;
    }

    public List<string> GetBoughtPlanes()
    {
        List<string> list = new List<string>();
        //将永久拥有的飞机和租借的飞机加入
        foreach (var item in ownerPlanes)
        {
            list.Add(item);
        }
        // Hired planes are included whatever their remaining time.
        foreach (var item in hirePlanes)
        {
            list.Add(item.Key);
        }
        return list;
    }

    public bool ReadyForVersusMode()
    {
        if (!string.IsNullOrEmpty(Plane1) && !string.IsNullOrEmpty(Plane2) && !string.IsNullOrEmpty(Plane3))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool IsSelectedPlane(string _planeName)
    {
        if (CurrentPlane == _planeName || Plane2 == _planeName || Plane3 == _planeName)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否有拥有飞机，用于打开选机器界面
    /// </summary>
    public bool HasPlane()
    {
        return GetOwnedPlanes().Count > 0;
    }

    public bool IsHirePlane(string plane, out int leftTime)
    {
        if (hirePlanes.ContainsKey(plane))
        {
            // Remaining time is Duration minus the time since the hire began: 3600 − (2000 − 1000)
            // = 2600. It goes negative once the hire has run out, and the method still returns
            // true.
            leftTime = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(plane).Duration - ((int)MonoBehaviourSingleton<TimeManager>.inst.ServerTime - hirePlanes[plane]);
            return true;
        }
        leftTime = 0;
        return false;
    }
}
