/*
 * Loads the equipmentSynthesize config into EquipmentSynthesizeItem rows and answers cost queries
 * for an equipment type and level. Every getter goes through GetEquipmentSynthesizeItem, which
 * builds the row key from the type's code and the level. When no row has that key, the getters
 * return Cost.None, or 0 for the duration. Install and uninstall costs are scaled by the plane's
 * EquipPriceScale from PlaneEtcInfoMgr, and the other costs are returned as stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EquipmentSynthesizeMgr: DataMgrSingleton<EquipmentSynthesizeMgr>
{
	private List<EquipmentSynthesizeItem> dataList = new List<EquipmentSynthesizeItem>();

	#region implemented abstract members of DataMgrSingleton

	protected override void LoadConfig ()
	{
		string configJson = ConfigDataHelper.ReadFileContent("equipmentSynthesize");
		var rawDict = MiniJSON.Json.Deserialize (configJson) as Dictionary<string,object>;

		// Nothing here is caught, so a row missing any of from, to, ins, un, sth or tm throws out
		// of LoadConfig. JSON that is not an object just leaves the list empty.
		dataList.Clear ();
		if (rawDict != null) {
			foreach (var entry in rawDict) {
				var equipment = entry.Key;
				var itemJson = entry.Value as Dictionary<string, object>;

				var item = new EquipmentSynthesizeItem ();
				item.equipment = equipment;
				item.price = DataUtil.ParseCost (itemJson ["from"].ToString (), ':');
				item.reclaim = DataUtil.ParseCost (itemJson ["to"].ToString (), ':');
				item.install = DataUtil.ParseCost (itemJson ["ins"].ToString (), ':');
				item.uninstall = DataUtil.ParseCost (itemJson ["un"].ToString (), ':');
				item.strengthen = DataUtil.ParseCost (itemJson ["sth"].ToString (), ':');
				// Only the part after the first colon is read and multiplied by 60, so a tm value
				// whose second field is 5 gives a sustain of 300.
				var sustain = itemJson ["tm"].ToString ().Split (':');
				item.sustain = int.Parse(sustain [1]) * 60;

				dataList.Add (item);
			}
		}
	}
	#endregion

	private EquipmentSynthesizeItem GetEquipmentSynthesizeItem(EquipmentType equipType, int level){
		var equipCode = EquipmentDataMgr.GetEquipmentCode (equipType);
		// Keys take the form <code>_<level>, e.g. level 3 gives "<code>_3". The lookup is a linear
		// scan that returns the first row with that key.
		var equipment = equipCode + "_" + level;

		EquipmentSynthesizeItem item = null;
		for (int i = 0; i < dataList.Count; i++) {
			if (dataList [i].equipment == equipment) {
				item = dataList [i];
				break;
			}
		}
		return item;
	}

	public Cost GetPrice(EquipmentType equipType, int level){
		var item = GetEquipmentSynthesizeItem (equipType, level);
		if (item != null)
			return item.price;
		else
			return Cost.None;
	}

	public Cost GetReclaim(EquipmentType equipType, int level){
		var item = GetEquipmentSynthesizeItem (equipType, level);
		if (item != null)
			return item.reclaim;
		else
			return Cost.None;
	}

	public Cost GetInstallPrice(string planeCode, EquipmentType equipType, int level){

		var item = GetEquipmentSynthesizeItem (equipType, level);
		if (item != null) {
			PlaneEtcInfo planeEtcInfo = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo (planeCode);  
			// CeilToInt rounds the scaled cost up, e.g. an install cost of 10 with a scale of 1.25
			// gives 12.5, which is charged as 13.
			return new Cost (item.install.CostType, Mathf.CeilToInt (item.install.CostValue * planeEtcInfo.EquipPriceScale));
		}

		return Cost.None;
	}

	public Cost GetUninstalPrice(string planeCode, EquipmentType equipType, int level){
		var item = GetEquipmentSynthesizeItem (equipType, level);
		if (item != null) {
			PlaneEtcInfo planeEtcInfo = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo (planeCode);  
			return new Cost (item.uninstall.CostType, Mathf.CeilToInt (item.uninstall.CostValue * planeEtcInfo.EquipPriceScale));
		}
		
		return Cost.None;
	}

	public Cost GetStrengthenPrice(EquipmentType equipType, int level){
		var item = GetEquipmentSynthesizeItem (equipType, level);
		if (item != null)
			return item.strengthen;
		else
			return Cost.None;
	}

	public int GetStrengthenSustain(EquipmentType equipType, int level){
		var item = GetEquipmentSynthesizeItem (equipType, level);
		if (item != null)
			return item.sustain;
		else
			return 0;
	}
}
