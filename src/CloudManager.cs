/*
 * Positions and scales each child cloud from TerrainCloudParamMgr data for the current terrain,
 * and holds the cloud colour that CloudController reads once the terrain is loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class CloudManager : MonoBehaviour {

	Transform myTransform;
	
	public Color cloudColor = Color.white;

	void Awake()
	{
		myTransform = transform;	
		
		cloudColor = TerrainCloudParamMgr.Inst.getCloudColor(BeforeGameInfo.inst.TerrainName.ToString());
	}
	
	void Start () {
		string terName = BeforeGameInfo.inst.TerrainName.ToString();
		
		Dictionary<string,Vector3> tmpPositionDic = TerrainCloudParamMgr.Inst.getAttrDic(terName, TerrainCloudAttr.positionAttr);
		Dictionary<string,Vector3> tmpScaleDic = TerrainCloudParamMgr.Inst.getAttrDic(terName, TerrainCloudAttr.scaleAttr);
		
		if(tmpPositionDic != null && tmpScaleDic != null)
		{
	        for (int i = 0; i < myTransform.childCount; i++)
	        {
				Transform ttPerCloud = myTransform.GetChild(i);
				
				string key = i.ToString();
				
				// Keys are child indices as strings ("0", "1", ...), so every child needs an entry
				// in both dictionaries or the lookup throws KeyNotFoundException.
				ttPerCloud.localPosition = tmpPositionDic[key];
				
				ttPerCloud.localScale = tmpScaleDic[key];
	        }
		}
		
		cloudColor = TerrainCloudParamMgr.Inst.getCloudColor(terName);
	}
}
