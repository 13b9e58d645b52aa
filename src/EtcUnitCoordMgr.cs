/*
 * Loads fixed unit placements per scene from the "etcUnitCoord" config and serves them by scene,
 * unit type and index. The config is a two-level JSON object, scene to entry key to a
 * "position&rotation" string, which LoadConfig flattens into coordDic under "scene_entryKey".
 * GetUnitCoord rebuilds that key from its arguments, so each inner key must read
 * "SpecificType_index" to be found. Any lookup that misses returns a fresh placeholder far above
 * the origin and logs an error instead of throwing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using CYBEVIO;
using MyDebug;
using Debug = MyDebug.Debug;

public class EtcUnitCoordMgr : DataMgrSingleton<EtcUnitCoordMgr> {
    private Dictionary<string, UnitCoord> coordDic = new Dictionary<string, UnitCoord>();

    public Dictionary<string, UnitCoord> CoordDic{
        get{
            return coordDic;
        }
    }
    
    /// <summary>
    /// 加载表格配置。
    /// </summary>
    override protected void LoadConfig() {
	    try {
	        // Cleared first so reloading does not keep stale entries; if parsing throws, the
	        // entries added before the exception remain.
	        coordDic.Clear();
	        var configJson = ConfigDataHelper.ReadFileContent("etcUnitCoord");
            var jsonDic = Json.Deserialize(configJson) as Dictionary<string, object>;
            foreach(var kv in jsonDic) {
                var sceneStr = kv.Key;
                var specTypeDic = kv.Value as Dictionary<string, object>;
                foreach(var kv2 in specTypeDic) {
                    var specTypeStr = kv2.Key;
                    // The text before '&' becomes the position and the text after it becomes Euler
                    // angles in degrees for Quaternion.Euler.
                    var posAndRot = kv2.Value.ToString().Split('&');
                    var unitCoord = new UnitCoord();
                    unitCoord.position = Utils.StringToVector3(posAndRot[0]);
                    unitCoord.rotation = Quaternion.Euler(Utils.StringToVector3(posAndRot[1]));
                    // A later entry with the same scene and inner key overwrites an earlier one.
                    coordDic[sceneStr + "_" + specTypeStr] = unitCoord;
                }
            }
	    }
	    catch (Exception e) {
		    Debug.LogError(e);
	    }
	}

    public UnitCoord GetUnitCoord(TerrainNames scene, SpecificType specType, int idx) {
        // Enums format as their member names, so scene X, type Y and idx 2 give the key "X_Y_2".
        string key = scene + "_" + specType+"_"+idx;
        UnitCoord value = null;
        coordDic.TryGetValue(key, out value);
        if(value == null) {
            value = new UnitCoord();
            // A new object is built on each miss, so callers can change it without affecting other
            // lookups.
            value.position = Vector3.up * 1000f;
            value.rotation = Quaternion.identity;
            Debug.LogError(key+"   未配置.");
        }
        return value;
    }

     // 单位坐标数据
    public class UnitCoord {
        public Vector3 position; // 位置
        public Quaternion rotation; // 旋转
        public override string ToString() {
            return string.Format("[UnitCoord: position={0}, rotation={1}]", position, rotation);
        }
    }
}
