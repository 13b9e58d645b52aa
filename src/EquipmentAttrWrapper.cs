/*
 * Sums the effects of a plane's equipment into a table keyed by effect, and items that are being
 * strengthened count double. The table is built once in the constructor, so a timer that changes
 * later needs a new instance. Lookups return 0 for effects that no item gives.
 */
using System.Collections.Generic;

public class EquipmentAttrWrapper
{
	private Dictionary<EquipmentEffect, float> attrDic = new Dictionary<EquipmentEffect, float>();

	public EquipmentAttrWrapper(string planeCode, List<string> equipList)
	{
		attrDic.Clear();
		List<string> list = new List<string>();
		for (int i = 0; i < equipList.Count; i++)
		{
			bool flag = EquipRecordMgr.Inst.IsEquipInStrengthen(planeCode, equipList[i]);
			if (flag)
			{
				list.Add(equipList[i]);
			}
		}
		attrDic = DataMgrSingleton<EquipmentDataMgr>.Inst.CalcTotalEffect(equipList, list);
		if (attrDic == null)
		{
			attrDic = new Dictionary<EquipmentEffect, float>();
		}
	}

	public float GetEquipmentAttrValue(EquipmentEffect effectType)
	{
		float value = 0f;
		if (!attrDic.TryGetValue(effectType, out value))
		{
			value = 0f;
		}
		return value;
	}
}
