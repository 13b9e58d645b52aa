/*
 * Editor utility that builds one record per fighter prefab under the Resources folder
 * Prefabs/FighterPrefabs/, mapping labels to the local positions of its named child mount points,
 * and logs all records as one JSON string. Each prefab is instantiated under a new Temp object,
 * and each listed child name is looked up on the clone. Found positions are stored as strings
 * under a label, and absent children are left out of that plane's entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class GetAllPlanePosition : MonoBehaviour
{
	/// <summary>
	/// ContextMenu lets GetPosition run from the component's context menu in the Inspector,
	/// including in edit mode.
	/// </summary>
	[ContextMenu("GetPosition")]
	void GetPosition()
	{
		Dictionary<string, Dictionary<string, string>> allPlanesInfo = new Dictionary<string, Dictionary<string, string>>();
		
		// An empty folder gives an empty array and logs an empty JSON object.
		UnityEngine.Object[] modelObjs = Resources.LoadAll("Prefabs/FighterPrefabs/", typeof(GameObject));
		// The Temp object and its clones stay in the open scene after the call, so each run adds
		// another set.
		GameObject temp = new GameObject("Temp");
		foreach (var v in modelObjs)
		{
			GameObject go = (UnityEngine.Object.Instantiate(v) as GameObject);
			go.transform.parent = temp.transform;
			Dictionary<string, string> onePlaneInfo = new Dictionary<string, string>();
			// Transform.Find with a plain name searches direct children only, so mount points
			// nested deeper are not found.
			if(go.transform.Find("DC") != null)
			{
				Vector3 temp0 = go.transform.Find("DC").localPosition;
				// Positions are formatted by CYBEVIO.Utils.Vector3ToString2. The labels for DC and
				// the CannonGun children differ from the child names.
				onePlaneInfo.Add("弹仓", CYBEVIO.Utils.Vector3ToString2(temp0));
			}
			if(go.transform.Find("CannonGun") != null)
			{
				Vector3 temp2 = go.transform.Find("CannonGun").localPosition;
				onePlaneInfo.Add("机炮1", CYBEVIO.Utils.Vector3ToString2(temp2));
			}
			if(go.transform.Find("CannonGun2") != null)
			{
				Vector3 temp2 = go.transform.Find("CannonGun2").localPosition;
				onePlaneInfo.Add("机炮2", CYBEVIO.Utils.Vector3ToString2(temp2));
			}
			if(go.transform.Find("EL") != null)
			{
				Vector3 temp3 = go.transform.Find("EL").localPosition;
				onePlaneInfo.Add("EL", CYBEVIO.Utils.Vector3ToString2(temp3));
			}
			if(go.transform.Find("ER") != null)
			{
				Vector3 temp4 = go.transform.Find("ER").localPosition;
				onePlaneInfo.Add("ER", CYBEVIO.Utils.Vector3ToString2(temp4));
			}
			if(go.transform.Find("ERS") != null)
			{
				Vector3 temp5 = go.transform.Find("ERS").localPosition;
				onePlaneInfo.Add("ERS", CYBEVIO.Utils.Vector3ToString2(temp5));
			}
			if(go.transform.Find("ELS") != null)
			{
				Vector3 temp6 = go.transform.Find("ELS").localPosition;
				onePlaneInfo.Add("ELS", CYBEVIO.Utils.Vector3ToString2(temp6));
			}
			if(go.transform.Find("ERX") != null)
			{
				Vector3 temp7 = go.transform.Find("ERX").localPosition;
				onePlaneInfo.Add("ERX", CYBEVIO.Utils.Vector3ToString2(temp7));
			}
			if(go.transform.Find("ELX") != null)
			{
				Vector3 temp8 = go.transform.Find("ELX").localPosition;
				onePlaneInfo.Add("ELX", CYBEVIO.Utils.Vector3ToString2(temp8));
			}
			if(go.transform.Find("EM") != null)
			{
				Vector3 temp14 = go.transform.Find("EM").localPosition;
				onePlaneInfo.Add("EM", CYBEVIO.Utils.Vector3ToString2(temp14));
			}
			if(go.transform.Find("EM2") != null)
			{
				Vector3 temp15 = go.transform.Find("EM2").localPosition;
				onePlaneInfo.Add("EM2", CYBEVIO.Utils.Vector3ToString2(temp15));
			}
			if(go.transform.Find("TL") != null)
			{
				Vector3 temp9 = go.transform.Find("TL").localPosition;
				onePlaneInfo.Add("TL", CYBEVIO.Utils.Vector3ToString2(temp9));
			}
			if(go.transform.Find("TR") != null)
			{
				Vector3 temp10 = go.transform.Find("TR").localPosition;
				onePlaneInfo.Add("TR", CYBEVIO.Utils.Vector3ToString2(temp10));
			}
			if(go.transform.Find("ML0") != null)
			{
				Vector3 temp11 = go.transform.Find("ML0").localPosition;
				onePlaneInfo.Add("ML0", CYBEVIO.Utils.Vector3ToString2(temp11));
			}
			if(go.transform.Find("MR0") != null)
			{
				Vector3 temp12 = go.transform.Find("MR0").localPosition;
				onePlaneInfo.Add("MR0", CYBEVIO.Utils.Vector3ToString2(temp12));
			}
			if(go.transform.Find("ML1") != null)
			{
				Vector3 temp16 = go.transform.Find("ML1").localPosition;
				onePlaneInfo.Add("ML1", CYBEVIO.Utils.Vector3ToString2(temp16));
			}
			if(go.transform.Find("MR1") != null)
			{
				Vector3 temp17 = go.transform.Find("MR1").localPosition;
				onePlaneInfo.Add("MR1", CYBEVIO.Utils.Vector3ToString2(temp17));
			}
			// The key is the clone's name, which Instantiate suffixes with (Clone). Two prefabs
			// with the same name make Dictionary.Add throw and end the run.
			allPlanesInfo.Add(go.name, onePlaneInfo);
		}

		// The logged object maps each clone name to an object of label-to-position strings.
		Debug.Log(Json.Serialize(allPlanesInfo));
	}
}
