/*
 * Loads per-terrain cloud parameters from the terrainCloudParam config and serves them by terrain
 * name. Each terrain's attribute names are mapped to TerrainCloudAttr and the texts are wrapped in
 * a TerrainCloudParam.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;
using MyDebug;
using Debug = MyDebug.Debug;

public class TerrainCloudParamMgr : DataMgrSingleton<TerrainCloudParamMgr>
{
	Dictionary<string ,TerrainCloudParam> cloudParamDic = new Dictionary<string, TerrainCloudParam>();

	protected override void LoadConfig()
	{
		// Clearing first makes a reload replace the previous data rather than merge with it.
		cloudParamDic.Clear();
		string conf = ConfigDataHelper.ReadFileContent("terrainCloudParam");
		Dictionary<string ,object> dic =  Json.Deserialize(conf) as Dictionary<string ,object>;
		if (dic == null)
		{
			Debug.LogError("param is not exist!!!!");
			return;
		}
		foreach (KeyValuePair<string, object> item in dic) {
			string terrain = item.Key;
			Dictionary<TerrainCloudAttr, string> attrDic = new Dictionary<TerrainCloudAttr, string>();
			// Each value is turned back into text and parsed again, so it must be a string holding
			// a JSON object. Anything else gives null, and that terrain is logged and skipped.
			Dictionary<string ,object> attrs = Json.Deserialize(item.Value.ToString()) as Dictionary<string ,object>;
			if (attrs == null)
			{
				Debug.LogError(terrain + " param is not exist!!!");
				continue;
			}
			foreach (KeyValuePair<string, object> attr in attrs) {
				// Attribute names are matched case-sensitively; an unknown name throws and stops
				// loading the remaining terrains.
				TerrainCloudAttr type =  (TerrainCloudAttr)Enum.Parse(typeof(TerrainCloudAttr),attr.Key );
				attrDic.Add(type , attr.Value.ToString());
			}
			TerrainCloudParam tcParam = new TerrainCloudParam(attrDic);
			cloudParamDic.Add(terrain , tcParam);
		}
	}
	
	public Dictionary<string, Vector3> getAttrDic(string terrain, TerrainCloudAttr attrtype){
		if (cloudParamDic.ContainsKey(terrain))
		{
			return cloudParamDic[terrain].getAttrList(attrtype);
		}
		// An unknown terrain logs and returns null; getCloudColor instead falls back to white.
		Debug.LogError(terrain +" param is not exist!!!");
		return null;
	}
	
	public Color getCloudColor(string terrain){
		if (cloudParamDic.ContainsKey(terrain))
		{
			return cloudParamDic[terrain].getCloudColor();
		}
		Debug.LogError(terrain +" cloud color is not exist!!!");
		return Color.white;
	}
}
