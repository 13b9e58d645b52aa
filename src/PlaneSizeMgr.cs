/*
 * Loads per-prefab plane dimensions from the planeSize JSON, where each value is a vector string.
 * Size queries arrive by plane code, which PlaneCodeMgr first translates to a prefab name before
 * the lookup.
 */
using MyDebug;
using System.Collections.Generic;
using UnityEngine;
using Debug = MyDebug.Debug;

public class PlaneSizeMgr : DataMgrSingleton<PlaneSizeMgr>
{
    protected override void LoadConfig()
    {
        dataDic.Clear();

        string content = ConfigDataHelper.ReadFileContent("planeSize");
        Dictionary<string, object> json = MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;
        foreach (var item in json)
        {
            string planeCode = item.Key;
            try
            {
                Vector3 size = CYBEVIO.Utils.StringToVector3(item.Value.ToString());
                dataDic[planeCode] = size;
            }
            catch (System.Exception e)
            {
                // A value that fails to convert is logged with its raw text and skipped, so that
                // prefab falls back to DefaultSize.
                Debug.LogError(e);
                Debug.LogError(item.Value.ToString());
            }
        }
    }

    /// <summary>
    /// Returned by GetSize for any prefab without a loaded entry.
    /// </summary>
    private static readonly Vector3 DefaultSize = new Vector3(10, 3, 18);

    public Vector3 GetSize(string planeCode)
    {
        string name = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneName(planeCode);
        string prefab = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlanePrefabName(name);
        if (dataDic.ContainsKey(prefab))
        {
            return dataDic[prefab];
        }

        return DefaultSize;
    }

    public void TestData()
    {
        List<string> planeList = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneList();
        foreach (var item in planeList)
        {
            Debug.Log(item + "  :" + GetSize(item));
        }
    }

    private Dictionary<string, Vector3> dataDic = new Dictionary<string, Vector3>();
}
