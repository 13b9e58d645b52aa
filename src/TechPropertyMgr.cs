/*
 * Reads per-PlaneNature tech bonus data from "techProperty" and display data from "techEtc". The
 * bonus data holds the values for each level plus one property type per position; the display data
 * holds an icon and a name per position. Each table keeps one list per nature, and each position
 * has at most one entry in it, found by a backward linear search and created on demand. As a
 * result, GetTechProperty and GetTechEtc never return null, and looking up an unknown position
 * adds an empty entry. TechPropertyWrapper takes a plane code and a position-to-level map, adds
 * each position's value at its level into a total per property type, and returns 0 for any type it
 * never saw.
 */
using System.Collections.Generic;
using UnityEngine;
using CYBEVIO;
using MyDebug;

/// <summary>
/// One position's bonus: its property type and its value for each level, where index 0 holds level
/// 1.
/// </summary>
public class TechProperty {
    public int techPos;
    public TechPropertyType tpType;
    public List<float> propertyValueList;

    public TechProperty() {
        propertyValueList = new List<float>();
    }

    /// <summary>
    /// Gets the value of the property.
    /// </summary>
    /// <returns>The property value.</returns>
    /// <param name="level">Level.</param>
    public float GetPropertyValue(int level) {
        // The level must be between 1 and the count. With values [0.05, 0.1, 0.15], level 2 gives
        // 0.1, while level 0 or level 4 gives 0.
        if (null != propertyValueList && propertyValueList.Count >= level && level > 0) {
            return propertyValueList[level - 1];
        }
        return 0;
    }

    /// <summary>
    /// 获取指定级别及之前的科技属性加成值
    /// </summary>
    /// <returns>The total property value.</returns>
    /// <param name="level">Level.</param>
    public float GetTotalPropertyValue(int level) {
        float res = 0;
        if (null != propertyValueList) {
            // Adds the values for levels 1 up to the given level and stops at the end of the list.
            // With [0.05, 0.1, 0.15], level 2 gives about 0.15 and level 5 gives about 0.3.
            for (int i = 0; i < level; ++i) {
                if (i >= propertyValueList.Count) {
                    break;
                }
                res += propertyValueList[i];
            }
        }
        return res;
    }
}

public class TechPropertyMgr : DataMgrSingleton<TechPropertyMgr> {

    private Dictionary<PlaneNature, List<TechProperty>> propertyDataDic = new Dictionary<PlaneNature, List<TechProperty>>();

    protected override void LoadConfig() {
        LoadTechProperty();
        LoadTechIcon();
    }

    private void LoadTechProperty() {
        propertyDataDic.Clear();
        string dataStr = ConfigDataHelper.ReadFileContent("techProperty");
        Dictionary<string, object> planeNatureType = MiniJSON.Json.Deserialize(dataStr) as Dictionary<string, object>;
        foreach (var pair in planeNatureType)
        {
            PlaneNature nature = (PlaneNature)System.Enum.Parse(typeof(PlaneNature), pair.Key);
            var tempPropertyDic = GetTechOrNewPropertyList(nature);
            // The helper has already stored this list, so this line assigns the same object again.
            propertyDataDic[nature] = tempPropertyDic;

            Dictionary<string, object> tempInfo = pair.Value as Dictionary<string, object>;

            Dictionary<string, object> propType = tempInfo["propValue"] as Dictionary<string, object>;
            foreach (var pair2 in propType)
            {
                // Only the part before '_' is used, so the level comes from read order: values are
                // appended in the order the deserialized dictionary enumerates its keys.
                string[] s = pair2.Key.Split(new char[] { '_' });
                int pos = int.Parse(s[0]);
                float value = CYBEVIO.Utils.PercentStrToFloat(pair2.Value.ToString(), 2);
                TechProperty pr = FindOrNewTechProperty(tempPropertyDic, pos);
                pr.propertyValueList.Add(value);
            }

            // propType maps a position to a TechPropertyType name. A position listed only here
            // keeps an empty value list, so its value at every level is 0.
            Dictionary<string, object> propProp = tempInfo["propType"] as Dictionary<string, object>;
            foreach (var pair3 in propProp)
            {
                int pos = int.Parse(pair3.Key);
                TechProperty pr = FindOrNewTechProperty(tempPropertyDic, pos);
                pr.tpType = (TechPropertyType)System.Enum.Parse(typeof(TechPropertyType), pair3.Value.ToString());
            }
        }
    }

    private TechProperty FindOrNewTechProperty(List<TechProperty> propertyList, int techPos) 
    {
        TechProperty ret = null;
        // Positions are unique within a list, so the first match found from the end is the only
        // one.
        for (int i = propertyList.Count - 1; i >= 0; i--)
        {
            if (propertyList[i].techPos == techPos)
            {
                ret = propertyList[i];
                break;
            }              
        }

        if (ret == null) {
            ret = new TechProperty();
            ret.techPos = techPos;
            propertyList.Add(ret);
        }
        return ret;
    }

    private List<TechProperty> GetTechOrNewPropertyList(PlaneNature planeNature)
    {
        List<TechProperty> dic = null;
        if (propertyDataDic.ContainsKey(planeNature))
        {
            dic = propertyDataDic[planeNature];
        }
        else 
        {
            dic = new List<TechProperty>();
            propertyDataDic[planeNature] = dic;
        }
        return dic;
    }

    public TechProperty GetTechProperty(PlaneNature planeNature, int techPos)
    {
        // An unknown nature or position creates and stores an empty entry. Its tpType is the enum
        // default and its value is 0 at every level.
        var techPropertyList = GetTechOrNewPropertyList(planeNature);
        return FindOrNewTechProperty(techPropertyList, techPos);
    }

    /// <summary>
    /// Display data per nature: one TechEtc (icon and name) for each position.
    /// </summary>
    private Dictionary<PlaneNature, List<TechEtc>> techEtcDataDic = new Dictionary<PlaneNature, List<TechEtc>>();

    private void LoadTechIcon() 
    {
        techEtcDataDic.Clear();
        string dataStr = ConfigDataHelper.ReadFileContent("techEtc");
        Dictionary<string, object> planeNatureType = MiniJSON.Json.Deserialize(dataStr) as Dictionary<string, object>;
        foreach (var pair in planeNatureType) 
        {
            PlaneNature nature = (PlaneNature)System.Enum.Parse(typeof(PlaneNature), pair.Key);
            var tempInfoList = GetTechOrNewEtcList(nature);
            techEtcDataDic[nature] = tempInfoList;
            Dictionary<string, object> tempInfo = pair.Value as Dictionary<string, object>;

            // Both the "icon" and "name" maps must be present, or the indexer throws. A position
            // that appears in only one of them keeps null for the other field.
            Dictionary<string, object> iconDic = tempInfo["icon"] as Dictionary<string, object>;
            foreach (var pair2 in iconDic) 
            {
                string iconname = pair2.Value.ToString();
                int techPos = int.Parse(pair2.Key);
                TechEtc ter = FindOrNewTechEtc(tempInfoList, techPos);
                ter.techIcon = iconname;
            }

            Dictionary<string, object> nameDic = tempInfo["name"] as Dictionary<string, object>;
            foreach (var pair3 in nameDic)
            {
                int techPos = int.Parse(pair3.Key);
                TechEtc ter = FindOrNewTechEtc(tempInfoList, techPos);
                ter.techName = pair3.Value.ToString();
            }


        }
    }

    private List<TechEtc> GetTechOrNewEtcList(PlaneNature planeNature)
    {
        List<TechEtc> etcList = null;
        if (techEtcDataDic.ContainsKey(planeNature)) 
        {
            etcList = techEtcDataDic[planeNature];
        }
        else 
        {
            etcList = new List<TechEtc>();
            techEtcDataDic[planeNature] = etcList;
        }
        return etcList;
    }

    private TechEtc FindOrNewTechEtc(List<TechEtc> etcList, int techPos)
    {
        TechEtc ret = null;
        for (int i = etcList.Count - 1; i >= 0; i--)
        {
            if (etcList[i].techPos==techPos)
            {
                ret = etcList[i];
                break;
            }              
        }

        if (ret == null)
        {
            ret = new TechEtc();
            ret.techPos = techPos;
            etcList.Add(ret);
        }
        return ret;
    }

    public TechEtc GetTechEtc(PlaneNature planeNature, int techPos)
    {
        var etcList = GetTechOrNewEtcList(planeNature);
        return FindOrNewTechEtc(etcList, techPos);
    }
}

/// <summary>
/// Display data for one position; ToString formats all three fields for logging.
/// </summary>
public class TechEtc {
    public int techPos;
    public string techIcon;
    public string techName;

    public override string ToString()
    {
        return string.Format("[TechEtc: techPos={0}, techIcon={1}, techName={2}]", techPos, techIcon, techName);
    }
}

/// <summary>
/// Bonus totals per property type for one plane, built once in the constructor.
/// </summary>
public class TechPropertyWrapper {

    private Dictionary<TechPropertyType, float> attrDic = new Dictionary<TechPropertyType, float>();

    public TechPropertyWrapper(string planeCode, Dictionary<int, int> techDic) {
        attrDic.Clear();
        // A null map leaves every total at 0.
        if (null == techDic) {
            return;
        }
        PlaneNature planeNature = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneNature(planeCode);
        foreach (var pair in techDic) {
            int pos = pair.Key;
            int level = pair.Value;
            TechProperty techProperty = TechPropertyMgr.Inst.GetTechProperty(planeNature, pos);
            if (null == techProperty) {
                continue;
            }
            float oldValue = 0;
            // Positions that share a type add together. For example, two positions of the same
            // type at values 0.1 and 0.05 for their levels give 0.15.
            if (!attrDic.TryGetValue(techProperty.tpType, out oldValue)) {
                oldValue = 0;
            }
            // This uses the value at the current level alone, not the cumulative sum that
            // GetTotalPropertyValue gives.
            float temp = techProperty.GetPropertyValue(level);
            attrDic[techProperty.tpType] = oldValue + temp;
        }
    }
    
    public float GetAttrOrDefault(TechPropertyType pType) {
        if (attrDic.ContainsKey(pType)) {
            return attrDic[pType];
        }
        return 0;
    }

}
