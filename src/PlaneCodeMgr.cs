/*
 * Answers display and asset lookups for planes, such as name, prefab, shadow and texture names,
 * positions, rotations, scales and missile prefab paths, from string tables in the "planeCode"
 * config. LoadConfig fills one string dictionary per config section, plus a nested map of missile
 * prefabs for each plane prefab. Each getter falls back when a key is missing: it returns its
 * input, the plane name, a "Default" hangar entry, or a zero or unit value. Several getters first
 * pass the code through ProcessPlaneCode, so codes that match the plane-code regex share the
 * entries of their shortened form.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlaneCodeMgr : DataMgrSingleton<PlaneCodeMgr>
{
    // 飞机代码，飞机名称
    private Dictionary<string, string> planeNameDic = new Dictionary<string, string>();
    // 飞机代码，飞机Prefab名称
    private Dictionary<string, string> planePrefabDic = new Dictionary<string, string>();
    // 飞机Prefab名称,导弹名称,导弹Prefab名称
    private Dictionary<string, Dictionary<string, string>> missilePrefabDic = new Dictionary<string, Dictionary<string, string>>();
    // 飞机 代码,影子图片名称
    private Dictionary<string, string> planeShadowDic = new Dictionary<string, string>();
    // 飞机展示位置
    private Dictionary<string, string> planeDisplayPositionDic = new Dictionary<string, string>();
    private Dictionary<string, string> planeDisplayPositionDic_3DHangar = new Dictionary<string, string>();
    private Dictionary<string, string> planeDisplayRotationDic_3DHangar = new Dictionary<string, string>();
    // 飞机展示大小
    private Dictionary<string, string> planeDisplayScaleDic = new Dictionary<string, string>();
    // 飞机吊仓展示位置
    private Dictionary<string, string> planePodPositionDic = new Dictionary<string, string>();

    // 战机武器导弹大小显示
    private Dictionary<string, string> planeMissileScaleDic = new Dictionary<string, string>();

    // 飞机贴图
    private Dictionary<string, string> planeTextureDic = new Dictionary<string, string>();

    // 蓝图
    private Dictionary<string, string> planeBlueprintDic = new Dictionary<string, string>();

    public PlaneCodeMgr() { }

    /// <summary>
    /// Every section is copied into its own dictionary; a missing section is logged and skipped so
    /// the remaining sections still load.
    /// </summary>
    protected override void LoadConfig()
    {
        planePrefabDic.Clear();
        missilePrefabDic.Clear();
        planeShadowDic.Clear();
        planeNameDic.Clear();
        planeDisplayPositionDic.Clear();
        planeDisplayPositionDic_3DHangar.Clear();

        string planeCode_configText = ConfigDataHelper.ReadFileContent("planeCode");
        Dictionary<string, object> dic = MiniJSON.Json.Deserialize(planeCode_configText) as Dictionary<string, object>;

        try
        {
            ParseFromDic(dic, "planePrefab", this.planePrefabDic);
            ParseFromDic(dic, "planeShadow", this.planeShadowDic);
            ParseFromDic(dic, "planeName", this.planeNameDic);
            ParseFromDic(dic, "planeDisplayPosition", this.planeDisplayPositionDic);
            ParseFromDic(dic, "planeDisplayPosition_3D", this.planeDisplayPositionDic_3DHangar);
            ParseFromDic(dic, "planeDisplayRotation_3D", this.planeDisplayRotationDic_3DHangar);
            ParseFromDic(dic, "planeDisplayScale", this.planeDisplayScaleDic);
            ParseFromDic(dic, "planePodPosition", this.planePodPositionDic);
            ParseFromDic(dic, "planeMissileScale", this.planeMissileScaleDic);
            ParseFromDic(dic, "planeBlueprint", this.planeBlueprintDic);
            ParseFromDic(dic, "planeTexture", this.planeTextureDic);

            object missilePrefabObj = null;
            // missilePrefab is nested one level deeper than the other sections, so it is parsed
            // separately and only when it is a JSON object.
            if (dic.TryGetValue("missilePrefab", out missilePrefabObj) && missilePrefabObj is Dictionary<string, object>)
            {
                ParseMissilePrefab((Dictionary<string, object>)missilePrefabObj);
            }

        }
        catch (System.Exception e)
        {
            MyDebug.Debug.LogError(e);
        }
    }

    //TargetPlaneC041(1)
    static string ProcessPlaneCode(string planeCode)
    {
        // A code that matches the regex loses its last two characters; any other code is returned
        // as it is.
        string newPlaneCode = RegexPools.planeCodeRegex.IsMatch(planeCode) ? planeCode.Substring(0, planeCode.Length - 2) : planeCode;
        return newPlaneCode;
    }

    /// <summary>
    /// Each plane prefab name maps to a table of missile name to missile prefab name. Entries whose
    /// value is not an object are skipped, and repeated keys overwrite earlier ones.
    /// </summary>
    private void ParseMissilePrefab(Dictionary<string, object> dict)
    {
        foreach (var kv in dict)
        {
            if (kv.Value is Dictionary<string, object>)
            {

                Dictionary<string, object> planeDic = (Dictionary<string, object>)kv.Value;
                Dictionary<string, string> newDic = new Dictionary<string, string>();
                foreach (var innerKv in planeDic)
                {
                    newDic[innerKv.Key] = innerKv.Value.ToString();
                }
                missilePrefabDic[kv.Key] = newDic;
            }
        }
    }

    /// <summary>
    /// Turns every value into a string with ToString and overwrites existing keys, so a reload
    /// keeps the last value seen.
    /// </summary>
    private void ParseFromDic(Dictionary<string, object> srcDic, string key, Dictionary<string, string> destDic)
    {
        if (!srcDic.ContainsKey(key))
        {
            MyDebug.Debug.LogError(key + " 数据不存在");
            return;
        }
        Dictionary<string, object> planeNameDic = srcDic[key] as Dictionary<string, object>;
        foreach (var kv in planeNameDic)
        {
            destDic[kv.Key] = kv.Value.ToString();
        }
    }

    /// <summary>
    /// Falls back to the code itself, so the result is never null for a non-null code.
    /// </summary>
    public string GetPlaneName(string planeCode)
    {
        string planeName = planeCode;
        if (this.planeNameDic.ContainsKey(planeCode))
        {
            planeName = this.planeNameDic[planeCode];
        }

        return planeName;
    }

    /// <summary>
    /// Returns one name per input code, in the same order.
    /// </summary>
    public List<string> GetPlaneNameList(List<string> planeCodeList)
    {
        List<string> retVal = new List<string>();
        foreach (var planeCode in planeCodeList)
        {
            retVal.Add(this.GetPlaneName(planeCode));
        }

        return retVal;
    }

    /// <summary>
    /// Looks up the shortened code and returns that shortened code when there is no entry.
    /// </summary>
    public string GetPlaneShadowTexture(string planeCode)
    {
        planeCode = ProcessPlaneCode(planeCode);

        string planeShadowTextureName = planeCode;
        if (this.planeShadowDic.ContainsKey(planeCode))
        {
            planeShadowTextureName = this.planeShadowDic[planeCode];
        }

        return planeShadowTextureName;
    }

    /// <summary>
    /// The position string is turned into a vector by CYBEVIO.Utils.StringToVector3; Vector3.zero
    /// is returned when no entry exists.
    /// </summary>
    public Vector3 GetPlaneDisplayPosition(string planeCode)
    {
        planeCode = ProcessPlaneCode(planeCode);

        Vector3 displayPosition = Vector3.zero;
        if (this.planeDisplayPositionDic.ContainsKey(planeCode))
        {
            displayPosition = CYBEVIO.Utils.StringToVector3(this.planeDisplayPositionDic[planeCode]);
        }

        return displayPosition;
    }

    private const string defaultHangar = "Default";
    // 一期库房界面位置
    public Vector3 GetPlaneDisplayPosition_3DHangar(string planeCode)
    {
        // Does not shorten the code first. A missing code falls back to the "Default" entry, and
        // then to Vector3.zero.
        Vector3 displayPosition = Vector3.zero;
        if (this.planeDisplayPositionDic_3DHangar.ContainsKey(planeCode))
        {
            displayPosition = CYBEVIO.Utils.StringToVector3(this.planeDisplayPositionDic_3DHangar[planeCode]);
        }
        else
        {
            string defaultDisplayPosStr = null;
            if (planeDisplayPositionDic_3DHangar.TryGetValue(defaultHangar, out defaultDisplayPosStr))
            {
                displayPosition = CYBEVIO.Utils.StringToVector3(defaultDisplayPosStr);
            }
        }

        return displayPosition;
    }

    // 一期库房界面角度
    public Vector3 GetGetPlaneDisplayRotation_3DHangar(string planeCode)
    {
        // Uses the same fallback order as the hangar position: first the code, then "Default",
        // then Vector3.zero.
        Vector3 displayRotation = Vector3.zero;
        if (this.planeDisplayRotationDic_3DHangar.ContainsKey(planeCode))
        {
            displayRotation = CYBEVIO.Utils.StringToVector3(this.planeDisplayRotationDic_3DHangar[planeCode]);
        }
        else
        {
            string defaultDisplayRotationStr = null;
            if (planeDisplayRotationDic_3DHangar.TryGetValue(defaultHangar, out defaultDisplayRotationStr))
            {
                displayRotation = CYBEVIO.Utils.StringToVector3(defaultDisplayRotationStr);
            }
        }

        return displayRotation;
    }

    /// <summary>
    /// A matching code adds 0.02 for each letter its last character sits after 'A'. For example, a
    /// suffix of 'C' adds 2 × 0.02 = 0.04 on top of the configured or default 1.0 scale. The code
    /// is then shortened by two characters before the lookup.
    /// </summary>
    public float GetPlaneDisplayScale(string planeCode)
    {
        float extraVal = 0;

        //处理B/C/D 结尾
        if (RegexPools.planeCodeRegex.IsMatch(planeCode))
        {
            char charSuffix = planeCode[planeCode.Length - 1];   // D = 68;
            extraVal = (charSuffix - 'A') * 0.02f;
            planeCode = planeCode.Substring(0, planeCode.Length - 2);
        }
        float planeDisplayScale = 1.0f;
        if (this.planeDisplayScaleDic.ContainsKey(planeCode))
        {
            planeDisplayScale = float.Parse(this.planeDisplayScaleDic[planeCode], System.Globalization.CultureInfo.InvariantCulture);
        }
        return planeDisplayScale + extraVal;
    }

    /// <summary>
    /// Looked up by pod name rather than plane code; it returns the origin when the pod is not
    /// listed.
    /// </summary>
    public Vector3 GetPlanePodPosition(string podName)
    {
        Vector3 podPosition = new Vector3(0, 0, 0);
        if (this.planePodPositionDic.ContainsKey(podName))
        {
            podPosition = CYBEVIO.Utils.StringToVector3(this.planePodPositionDic[podName]);
        }
        return podPosition;
    }

    /// <summary>
    /// Looked up by missile name and returns unit scale when the name is not listed, so missiles
    /// keep their size.
    /// </summary>
    public Vector3 GetPlaneMissileScale(string missileName)
    {
        Vector3 missileScale = new Vector3(1.0f, 1.0f, 1.0f);
        if (this.planeMissileScaleDic.ContainsKey(missileName))
        {
            missileScale = CYBEVIO.Utils.StringToVector3(this.planeMissileScaleDic[missileName]);
        }
        return missileScale;
    }

    // 预制件名称
    public string GetPlanePrefabName(string _planeName)
    {
        _planeName = ProcessPlaneCode(_planeName);

        // 返回值为预制件名称
        string prefabName = _planeName;
        if (this.planePrefabDic.ContainsKey(_planeName))
        {
            prefabName = this.planePrefabDic[_planeName];
        }

        return prefabName;
    }

    /// <summary>
    /// Returns missileName itself when either the plane prefab or the missile has no entry.
    /// </summary>
    public string GetMissilePrefabNameWithPlanePrefabName(string planePrefabName, string missileName)
    {
        string missilePrefabName = missileName;
        Dictionary<string, string> temp_missilePrefabDic = null;
        if (this.missilePrefabDic.TryGetValue(planePrefabName, out temp_missilePrefabDic))
        {
            if (temp_missilePrefabDic.ContainsKey(missileName))
            {
                missilePrefabName = temp_missilePrefabDic[missileName];
            }
        }
        return missilePrefabName;
    }

    /// <summary>
    /// Goes from code to display name, from that name to prefab name, and then to the missile
    /// prefab. The prefab lookup is given the plane's name, not its code.
    /// </summary>
    public string GetMissilePrefabNameWithPlaneCode(string planeCode, string missileName)
    {
        string planeName = GetPlaneName(planeCode);
        string planePrefabName = GetPlanePrefabName(planeName);
        return GetMissilePrefabNameWithPlanePrefabName(planePrefabName, missileName);
    }

    /// <summary>
    /// The folder is picked by LevelManager.IsInLevel2(); the file name is the resolved missile
    /// prefab name.
    /// </summary>
    public string GetMissilPrefabPathWithPlaneCode(string planeCode, string missileName)
    {
        string missilPrefabName = GetMissilePrefabNameWithPlaneCode(planeCode, missileName);
        if (LevelManager.IsInLevel2())
        {
            return "Prefabs/MissilePrefabs_HAN_LOD/" + missilPrefabName;
        }
        return "Prefabs/MissilePrefabs_LOD/" + missilPrefabName;
    }

    /// <summary>
    /// Falls back to GetPlaneName, which in turn falls back to the code.
    /// </summary>
    public string GetPlaneTexture(string planeCode)
    {
        string textureName = planeCode;
        if (this.planeTextureDic.ContainsKey(planeCode))
        {
            textureName = this.planeTextureDic[planeCode];
        }
        else
        {
            textureName = GetPlaneName(planeCode);
        }

        return textureName;
    }

    /// <summary>
    /// 获取飞机蓝图
    /// </summary>
    public string GetPlaneBlueprintTexture(string planeCode){

        string blueprintTexture = planeCode;
        if (this.planeBlueprintDic.ContainsKey(planeCode))
        {
            blueprintTexture = this.planeBlueprintDic[planeCode];
        }
        else
        {
            blueprintTexture = GetPlaneName(planeCode);
        }

        return "BP_" + blueprintTexture;
    }
}
