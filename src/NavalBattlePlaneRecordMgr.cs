/*
 * Tracks which planes the player has picked for each mission and plane category, and separately
 * which planes fill the wingman slots. Player picks live in recordDic. ChoosePlane writes the
 * whole list to LocalUserProfileManager as a JSON array on every change.
 * LoadNavalBattleChoosePlane walks the missions and levels in NavalBattleDataMgr and restores each
 * saved list, keeping only planes that are still owned and still allowed. Wingman picks stay in
 * memory only, are not tied to a mission, and are reset with ClearWingmanPlane.
 */
using System.Collections.Generic;
using MiniJSON;
using MyDebug;

public class NavalBattlePlaneRecordMgr
{
    /// <summary>
    /// 我方机体搭载数量，配置相关
    /// </summary>
    const int NEED_PLANE_CNT = 3;
    /// <summary>
    /// Prefix of the profile key. GetKey appends the mission id and category name, so mission 2
    /// gives "NBCP_2_" followed by the PlaneCategory member name.
    /// </summary>
    const string LocalRecordKey = "NBCP_";
    // 记录
    // key : LocalRecordKey + missionID + "_" + planeCategory
    // value : 机体编号列表 planecode
    Dictionary<string, List<string>> recordDic = new Dictionary<string, List<string>>();

    // 僚机机体
    List<string> wingmanPlaneList = new List<string>();

    /// <summary>
    /// Created on first access through Inst. The private constructor keeps it the only instance.
    /// </summary>
    private static NavalBattlePlaneRecordMgr _inst;

    private NavalBattlePlaneRecordMgr() { }

    public static NavalBattlePlaneRecordMgr Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new NavalBattlePlaneRecordMgr();
            }
            return _inst;
        }
    }

    /// <summary>
    /// Number of wingman slots filled since the last ClearWingmanPlane.
    /// </summary>
    public int WingmanPlaneCnt
    {
        get { return wingmanPlaneList.Count; }
    }

    /// <summary>
    /// Rebuilds the picks from saved data. With no missions loaded in NavalBattleDataMgr, nothing
    /// is restored.
    /// </summary>
    public void LoadNavalBattleChoosePlane()
    {
        LoadRecord();
    }

    /// <summary>
    /// Visits mission ids 1..MissionCnt and each of their levels. Levels sharing one category map
    /// to one key, and relPlaneCategory makes sure each mission and category pair is restored only
    /// once. GetChoosedPlaneList creates the empty list before it is filled.
    /// </summary>
    void LoadRecord()
    {
        recordDic.Clear();

        List<string> relPlaneCategory = new List<string>();
        for (int i = 1, cnt = NavalBattleDataMgr.Inst.MissionCnt; i <= cnt; i++)
        {
            NavalBattleBean nbBean = NavalBattleDataMgr.Inst.GetNavalBattleBean(i);
            if (nbBean == null)
            {
                continue;
            }
            for (int j = 1; j <= nbBean.LevelCnt; j++)
            {
                NavalBattleLevelBean planeCateoryBean = nbBean.GetLevelBean(j);
                if (planeCateoryBean != null)
                {
                    string key = GetKey(i, planeCateoryBean.planeCategory);
                    if (!relPlaneCategory.Contains(key))
                    {
                        relPlaneCategory.Add(key);
                        var list = GetChoosedPlaneList(i, planeCateoryBean.planeCategory);
                        LoadToListAndValidate(i, planeCateoryBean.planeCategory, list);
                    }
                }
            }
        }

    }

    /// <summary>
    /// Replays each saved entry through ChoosePlane, skipping planes no longer owned or refused by
    /// CanChoosePlane. ChoosePlane appends when the slot is past the end, so a skipped entry shifts
    /// later ones down: saved ["A","B","C"] with B not owned becomes ["A","C"]. A repeated plane is
    /// dropped because it is already listed, unless it is the basic plane. Each accepted plane
    /// rewrites the saved value.
    /// </summary>
    void LoadToListAndValidate(int missionID, PlaneCategory planeCategory, List<string> list)
    {
        string key = GetKey(missionID, planeCategory);
        string json = LocalUserProfileManager.inst.GetString(key, string.Empty);

        if (!string.IsNullOrEmpty(json))
        {
            object data = Json.Deserialize(json);
            if (data is List<object>)
            {
                List<object> oList = (List<object>)data;
                for (int i = 0; i < oList.Count; i++)
                {
                    string pc = oList[i].ToString();
                    if (PlaneRecordMgr.inst.IsPlaneOwned(pc) && CanChoosePlane(pc, missionID, planeCategory))
                    {
                        ChoosePlane(pc, i, missionID, planeCategory);
                    }
                }
            }
        }
    }

    public string GetChoosePlane(int slotIdx, int missionID, PlaneCategory planeCategory)
    {
        var list = GetChoosedPlaneList(missionID, planeCategory);
        // Returns an empty string for a slot that has not been filled.
        if (list.Count > slotIdx)
        {
            return list[slotIdx];
        }
        return string.Empty;
    }

    public void ChoosePlane(string plane, int slotIdx, int missionID, PlaneCategory planeCategory)
    {
        // Unowned planes are logged and ignored.
        if (!PlaneRecordMgr.inst.IsPlaneOwned(plane))
        {
            Debug.LogError("No plane :" + plane);
            return;
        }
        var list = GetChoosedPlaneList(missionID, planeCategory);
        // An index inside the list replaces that slot; any larger index appends, so slot 5 on a
        // two-entry list lands at index 2.
        if (list.Count > slotIdx)
        {
            list[slotIdx] = plane;
        }
        else
        {
            list.Add(plane);
        }

        string key = GetKey(missionID, planeCategory);
        // The whole list is saved, so the profile matches the in-memory list after each call.
        LocalUserProfileManager.inst.SetString(key, Json.Serialize(list));
    }

    /// <summary>
    /// Returns the first slot holding the plane, or -1 when it is not chosen.
    /// </summary>
    public int GetChoosePlaneSlotIdx(string planeCode, int missionID, PlaneCategory planeCategory)
    {
        var list = GetChoosedPlaneList(missionID, planeCategory);
        int ret = -1;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == planeCode)
            {
                ret = i;
                break;
            }
        }
        return ret;
    }

    /// <summary>
    /// The plane's etc info must exist and its category must match. The basic plane from
    /// PlaneEtcInfoMgr may be chosen any number of times. Any other plane is allowed only if it is
    /// not already in this mission and category's list.
    /// </summary>
    public bool CanChoosePlane(string planeCode, int missionID, PlaneCategory planeCategory)
    {
        bool result = false;
        var etcInfo = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(planeCode);
        if (etcInfo != null && etcInfo.Category == planeCategory)
        {
            string basicPlaneCode = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetBasicPlane();
            if (planeCode == basicPlaneCode)
            {
                result = true;
            }
            else if (!IsChoosedPlane(planeCode, missionID, planeCategory))
            {
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// 是否已選的机体
    /// </summary>
    /// <param name="plane"> 机体代号 plane</param>
    public bool IsChoosedPlane(string plane, int missionID, PlaneCategory planeCategory)
    {
        if (!string.IsNullOrEmpty(plane))
        {
            var list = GetChoosedPlaneList(missionID, planeCategory);
            return list.Contains(plane);
        }
        return false;
    }

    /// <summary>
    /// True once at least NEED_PLANE_CNT (3) planes are chosen for this mission and category.
    /// </summary>
    public bool IsEnoughPlaneCnt(int missionID, PlaneCategory planeCategory)
    {
        int cnt = GetChoosedPlaneCnt(missionID, planeCategory);
        return cnt >= NEED_PLANE_CNT;
    }
    public int GetChoosedPlaneCnt(int missionID, PlaneCategory planeCategory)
    {
        var list = GetChoosedPlaneList(missionID, planeCategory);
        return list.Count;
    }

    string GetKey(int missionID, PlaneCategory planeCategory)
    {
        string key = LocalRecordKey + missionID + "_" + planeCategory;
        return key;
    }

    /// <summary>
    /// Creates and stores an empty list on first use, so even read-only queries add a key. The
    /// stored list itself is returned, so callers that change it change the record.
    /// </summary>
    List<string> GetChoosedPlaneList(int missionID, PlaneCategory planeCategory)
    {
        string key = GetKey(missionID, planeCategory);
        List<string> list = null;
        if (recordDic.ContainsKey(key))
        {
            list = recordDic[key];
        }

        if (list == null)
        {
            list = new List<string>();
            recordDic[key] = list;
        }
        return list;
    }

    /// <summary>
    /// 把 已選機體 状态 重置
    /// </summary>
    public void ClearWingmanPlane()
    {
        wingmanPlaneList.Clear();
    }

    // 僚機 已選機體 slot代號
    public string GetWingmanChoosedPlane(int slotIdx)
    {
        // Returns an empty string for an unfilled wingman slot.
        if (wingmanPlaneList.Count > slotIdx)
        {
            return wingmanPlaneList[slotIdx];
        }
        return string.Empty;
    }

    // 僚機 是否已選過 該機體
    /// <summary>
    /// 是否已選的机体
    /// </summary>
    /// <param name="plane"> 机体代号 plane</param>
    public bool IsWingmanChoosedPlane(string plane)
    {
        if (!string.IsNullOrEmpty(plane))
        {
            return wingmanPlaneList.Contains(plane);
        }
        return false;
    }

    // 僚機 可否選某機體代號
    public bool CanWingmanChoosePlane(string planeCode, int missionID, PlaneCategory planeCategory)
    {
        // Unlike CanChoosePlane, this does not check ownership or category, and the basic plane
        // gets no exception. A plane is refused if the player already picked it for this mission
        // and category, or if it is already a wingman.
        bool result = true;

        // 自己关卡 已选过的机体类型 不能选
        if (NavalBattlePlaneRecordMgr.Inst.IsChoosedPlane(planeCode, missionID, planeCategory) || IsWingmanChoosedPlane(planeCode))
        {
            result = false;
        }

        return result;
    }

    public void WingmanChoosePlane(string plane, int slotIdx)
    {
        // Uses the same owned check and replace-or-append rule as ChoosePlane, but nothing is
        // saved and no mission or category is involved.
        if (!PlaneRecordMgr.inst.IsPlaneOwned(plane))
        {
            Debug.LogError("No plane :" + plane);
            return;
        }
        if (wingmanPlaneList.Count > slotIdx)
        {
            wingmanPlaneList[slotIdx] = plane;
        }
        else
        {
            wingmanPlaneList.Add(plane);
        }
    }

    /// <summary>
    /// Returns the first wingman slot holding the plane, or -1.
    /// </summary>
    public int GetWingmanChoosePlaneSlotIdx(string planeCode)
    {
        int ret = -1;
        for (int i = 0; i < wingmanPlaneList.Count; i++)
        {
            if (wingmanPlaneList[i] == planeCode)
            {
                ret = i;
                break;
            }
        }
        return ret;
    }
}
