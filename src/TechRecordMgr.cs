/*
 * Holds the player's tech levels per plane (plane code, then position, then level), loaded from
 * server JSON. It answers level, openness and progress queries and performs upgrades.
 * LoadTechnologyRecord replaces all records and keeps the raw text in jsonStr. UpgradeTechnology
 * raises one level locally, up to the cap from TechMaxLevMgr, broadcasts "TechnologyUpdate", and
 * then sends "UpgradeTech" to the server. The whole-tree queries loop over positions 1 to
 * TechPathMgr.TotalTechNum and read caps from TechMaxLevMgr, so those configs must be loaded
 * first. A missing plane or position counts as level 0.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using MyDebug;
using Debug = MyDebug.Debug;

public class TechRecordMgr
{
    private Dictionary<string, Dictionary<int, int>> dataDic;
    private static TechRecordMgr _inst;

    public string jsonStr;

    private TechRecordMgr()
    {
        dataDic = new Dictionary<string, Dictionary<int, int>>();
    }

    public static TechRecordMgr Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new TechRecordMgr();
            }
            return _inst;
        }
    }

    public void LoadTechnologyRecord(string json)
    {
        // jsonStr keeps the text as received. UpgradeTechnology does not update it, whereas
        // ExportTechnologyToJson reflects local upgrades.
        jsonStr = json;
        dataDic.Clear();
        Dictionary<string, object> dic = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
        if (dic != null)
        {
            foreach (var pair in dic)
            {
                Dictionary<int, int> planeCodeDic = new Dictionary<int, int>();
                // A plane whose value is not an object gets an empty level map.
                Dictionary<string, object> v = pair.Value as Dictionary<string, object>;
                if (null != v)
                {
                    foreach (var pair2 in v)
                    {
                        planeCodeDic[int.Parse(pair2.Key)] = int.Parse(pair2.Value.ToString());
                    }
                }
                dataDic[pair.Key] = planeCodeDic;
            }
        }
        // The broadcast is sent even when the text fails to parse and the records end up empty.
        Messenger.Broadcast("TechnologyUpdate");
    }

    public string ExportTechnologyToJson()
    {
        return MiniJSON.Json.Serialize(dataDic);
    }

    /// <summary>
    /// 获取指定飞机的科技数据
    /// </summary>
    public Dictionary<int, int> GetTechRecordDic(string planeCode)
    {
        Dictionary<int, int> ret = null;
        if (!dataDic.TryGetValue(planeCode, out ret))
        {
            // An unknown plane gets a new empty map that is not stored. A known plane returns the
            // stored map itself, so changes made by the caller alter the records.
            ret = new Dictionary<int, int>();
        }
        return ret;
    }

    /// <summary>
    /// 获取指定飞机指定科技的等级
    /// </summary>
    public int GetTechLevel(string planeCode, int techPos)
    {
        int level = 0;
        // A null or empty plane code returns 0 without a lookup.
        if (!string.IsNullOrEmpty(planeCode))
        {
            Dictionary<int, int> pdic = null;
            if (dataDic.TryGetValue(planeCode, out pdic))
            {
                if (!pdic.TryGetValue(techPos, out level))
                {
                    level = 0;
                }
            }
        }
        return level;
    }

    /// <summary>
    /// 升级科技
    /// </summary>
    public void UpgradeTechnology(string planeCode, int techPos)
    {
        Dictionary<int, int> tdic = null;
        dataDic.TryGetValue(planeCode, out tdic);
        if (null == tdic)
        {
            tdic = new Dictionary<int, int>();
            dataDic[planeCode] = tdic;
        }
        int lev = 0;
        if (!tdic.TryGetValue(techPos, out lev))
        {
            lev = 0;
        }

        // Worked example: with a cap of 5, level 4 becomes 5 and the request is sent; at level 5
        // nothing happens and no broadcast is made. A position with no cap entry has a cap of 0
        // and never upgrades.
        int maxLev = TechMaxLevMgr.Inst.GetTechMaxLev(techPos);
        if (lev < maxLev)
        {
            tdic[techPos] = lev + 1;
            Messenger.Broadcast("TechnologyUpdate");
            // The level is raised and announced locally before the server request is sent.
            MonoSingleton<Client>.inst.Request("UpgradeTech", new object[] { planeCode, techPos });
        }
    }

    /// <summary>
    /// Builds a map with every position at its cap, describing a fully upgraded plane.
    /// </summary>
    public Dictionary<int, int> GetFullTech() {
        Dictionary<int, int> tdic = new Dictionary<int, int>();
        int totalNum = TechPathMgr.Inst.TotalTechNum;
        for (int i = 1; i <= totalNum; i++) {
            int maxLev = TechMaxLevMgr.Inst.GetTechMaxLev(i);
            tdic[i] = maxLev;
        }
        return tdic;
    }

    public bool IsFullTech(string planeCode) {
        // With TotalTechNum at 0 the loop does not run and the result is true.
        bool isFull = true;
        int totalNum = TechPathMgr.Inst.TotalTechNum;
        for (int i = 1; i <= totalNum; i++) {
            int lev = GetTechLevel(planeCode, i);
            int maxLev = TechMaxLevMgr.Inst.GetTechMaxLev(i);
            if (lev < maxLev) {
                isFull = false;
                break;
            }
        }

        return isFull;
    }

    /// <summary>
    /// 计算进度(0 ~ 1).
    /// </summary>
    /// <returns>The technique progress.</returns>
    public float CaclTechProgress(string planeCode) {
        float res = 0;
        int totalNum = TechPathMgr.Inst.TotalTechNum;
        int totalLevel = 0;
        int totalCurLevel = 0; 
        // Worked example: caps of 5 and 3 with levels 2 and 3 give 5/8 = 0.625. A level above its
        // cap is clamped to the cap and logged.
        for (int i = 1; i <= totalNum; i++) {

            int maxLev = TechMaxLevMgr.Inst.GetTechMaxLev(i);
   

            int lev = GetTechLevel(planeCode, i);
            if(lev > maxLev)
            {
                lev = maxLev;
                Debug.LogError("Some thing wrong!!!");
            }

            totalLevel += maxLev;
            totalCurLevel += lev;
        }
        // If every cap is 0, the total is 0 and the progress is reported as 0 instead of dividing
        // by zero.
        if (totalLevel != 0) {
            res = (float)totalCurLevel / (float)totalLevel;
        }
        else {
            res = 0;
        }
        if(res > 1)
        {
            res = 1;
            Debug.LogError("Some thing wrong!!!");
        }

        return res;
    }
	
	/// <summary>
	/// 是否有科技点可以直接升级(要钱够＋等级相邻开启)
	/// </summary>
	public bool HasTechToUpgradeDirect(string planeCode) {
		// Stops at the first open position below its cap whose next-level price, scaled for this
		// plane by TechPriceMgr, is affordable according to CostHelper.IsMoneyEnough.
		bool hasTech = false;
		int totalNum = TechPathMgr.Inst.TotalTechNum;
		for (int i = 1; i <= totalNum; i++) {
			bool posOpen = IsTechPosOpen (planeCode, i);
			if (posOpen) {
				int lev = GetTechLevel (planeCode, i);
				int maxLev = TechMaxLevMgr.Inst.GetTechMaxLev (i);
				if (lev < maxLev) {
					int nextLevel = lev + 1;
					TechPrice price = TechPriceMgr.Inst.GetTechPrice (planeCode, i, nextLevel);
					bool enoughMoney = CostHelper.IsMoneyEnough (price.costList,false);
					if (enoughMoney) {
						hasTech = true;
						break;
					}
				}
			}
		}
		return hasTech;
	}

    public bool IsTechPosOpen(string planeCode, int techPos) {
        bool isOpen = false;
        // A position is open if it already has a level. Otherwise any one prerequisite at its cap
        // opens it, not all of them; for example, with prerequisites [2,3], position 3 at its cap
        // opens it even if position 2 is at 0.
        int curLv = Inst.GetTechLevel(planeCode, techPos);
        if (curLv > 0) {
            isOpen = true;
        }
        else {
            List<int> preTechPosList = TechPathMgr.Inst.GetPrePos(techPos);
            foreach (int pretechPos in preTechPosList) {
                if (pretechPos == techPos) { // PrePos是本身，这种情况指的是无前置POS，直接开放的情况
                    isOpen = true;
                }
                else {
                    int maxLvl = TechMaxLevMgr.Inst.GetTechMaxLev(pretechPos);
                    int prelv = Inst.GetTechLevel(planeCode, pretechPos);
                    if (prelv >= maxLvl) { // 前置POS满级
                        isOpen = true;
                    }
                }

                if (isOpen) {
                    break;
                }
            }
        }

        return isOpen;
    }


}
