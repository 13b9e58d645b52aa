/*
 * Loads the equipmentData config into lookup tables; each table is flattened from a two-level JSON
 * object by joining the outer and inner keys with an underscore. Each loader catches its own
 * failure, so one bad section leaves the other tables filled. Lookups rebuild the same joined keys
 * from the fields of a parsed index and fall back to 0 or NULL when a key is missing.
 * CalcTotalEffect combines these lookups into summed effect values. Static helpers map the four
 * equipment types to one-letter codes and back.
 */
using MiniJSON;
using System;
using System.Collections.Generic;
using MyDebug;

public class EquipmentDataMgr : DataMgrSingleton<EquipmentDataMgr>
{
	private Dictionary<string, float> attrValueDic = new Dictionary<string, float>();

	private Dictionary<string, int> limitSlotDic = new Dictionary<string, int>();

	private Dictionary<string, EquipmentEffect> effectTypeDic = new Dictionary<string, EquipmentEffect>();

	private Dictionary<string, Dictionary<EquipmentNature, int>> equipNatureProbDic = new Dictionary<string, Dictionary<EquipmentNature, int>>();

	protected override void LoadConfig()
	{
		// If the text does not parse to a JSON object, dict is null, and each loader fails and
		// logs on its first lookup.
		string jsonString = ConfigDataHelper.ReadFileContent("equipmentData");
		Dictionary<string, object> dict = Json.Deserialize(jsonString) as Dictionary<string, object>;
		LoadEquipmentAttrValue(dict);
		LoadLimitSlot(dict);
		LoadAttrEffect(dict);
		LoadNatureProb(dict);
	}

	/// <summary>
	/// Unlike the other loaders, a failure here keeps the entries parsed before it instead of
	/// clearing the table.
	/// </summary>
	private void LoadNatureProb(Dictionary<string, object> dict)
	{
		equipNatureProbDic.Clear();
		try
		{
			Dictionary<string, object> natureProbJson = dict["natureProb"] as Dictionary<string, object>;
			foreach (KeyValuePair<string, object> item in natureProbJson)
			{
				Dictionary<string, object> probJson = item.Value as Dictionary<string, object>;
				Dictionary<EquipmentNature, int> probDict = new Dictionary<EquipmentNature, int>();
				foreach (KeyValuePair<string, object> item2 in probJson)
				{
					EquipmentNature key = (EquipmentNature)int.Parse(item2.Key);
					int value = int.Parse(item2.Value.ToString());
					probDict[key] = value;
				}
				equipNatureProbDic[item.Key] = probDict;
			}
		}
		catch (Exception ex)
		{
			Debug.LogError(ex);
		}
	}

	/// <summary>
	/// The joined key must read code_level_idxInLevel_effectIdx, the form GetEquipmentAttrValue
	/// builds. A single unparsable number clears the whole table.
	/// </summary>
	private void LoadEquipmentAttrValue(Dictionary<string, object> dict)
	{
		try
		{
			attrValueDic.Clear();
			Dictionary<string, object> attrValueJson = dict["attrValue"] as Dictionary<string, object>;
			foreach (KeyValuePair<string, object> item in attrValueJson)
			{
				Dictionary<string, object> valueJson = item.Value as Dictionary<string, object>;
				foreach (KeyValuePair<string, object> item2 in valueJson)
				{
					string key = item.Key + "_" + item2.Key;
					float value = float.Parse(item2.Value.ToString());
					attrValueDic[key] = value;
				}
			}
		}
		catch (Exception ex)
		{
			Debug.LogError(ex);
			attrValueDic.Clear();
		}
	}

	/// <summary>
	/// The joined key must read code_level, the form GetLimitSlotCnt builds.
	/// </summary>
	private void LoadLimitSlot(Dictionary<string, object> dict)
	{
		try
		{
			limitSlotDic.Clear();
			Dictionary<string, object> limitSlotJson = dict["limitSlot"] as Dictionary<string, object>;
			foreach (KeyValuePair<string, object> item in limitSlotJson)
			{
				Dictionary<string, object> slotJson = item.Value as Dictionary<string, object>;
				foreach (KeyValuePair<string, object> item2 in slotJson)
				{
					string key = item.Key + "_" + item2.Key;
					int value = int.Parse(item2.Value.ToString());
					limitSlotDic[key] = value;
				}
			}
		}
		catch (Exception ex)
		{
			Debug.LogError(ex);
			limitSlotDic.Clear();
		}
	}

	/// <summary>
	/// The joined key must read code_effectIdx, and each value must be an EquipmentEffect member
	/// name. One unknown name throws and clears the whole table.
	/// </summary>
	private void LoadAttrEffect(Dictionary<string, object> dict)
	{
		try
		{
			effectTypeDic.Clear();
			Dictionary<string, object> attrJson = dict["attr"] as Dictionary<string, object>;
			foreach (KeyValuePair<string, object> item in attrJson)
			{
				Dictionary<string, object> effectJson = item.Value as Dictionary<string, object>;
				foreach (KeyValuePair<string, object> item2 in effectJson)
				{
					string key = item.Key + "_" + item2.Key;
					EquipmentEffect equipmentEffect = (EquipmentEffect)Enum.Parse(typeof(EquipmentEffect), item2.Value.ToString());
					effectTypeDic[key] = equipmentEffect;
				}
			}
		}
		catch (Exception ex)
		{
			Debug.LogError(ex);
			effectTypeDic.Clear();
		}
	}

	/// <summary>
	/// Returns 0 when there is no entry for this type and level.
	/// </summary>
	public int GetLimitSlotCnt(EquipmentType eType, int level)
	{
		string equipmentCode = GetEquipmentCode(eType);
		string key = equipmentCode + "_" + level;
		int value = 0;
		if (!limitSlotDic.TryGetValue(key, out value))
		{
			value = 0;
		}
		return value;
	}

	/// <summary>
	/// Example: code "A", level 2, idxInLevel 1 and effectIdx 0 look up "A_2_1_0"; a missing key
	/// gives 0.
	/// </summary>
	public float GetEquipmentAttrValue(string code, int level, int idxInLevel, int effectIdx)
	{
		float value = 0f;
		string key = code + "_" + level + "_" + idxInLevel + "_" + effectIdx;
		if (!attrValueDic.TryGetValue(key, out value))
		{
			value = 0f;
		}
		return value;
	}

	public EquipmentEffect GetEquipmentEffect(EquipmentType equipType, int equipEffectIdx)
	{
		string equipmentCode = GetEquipmentCode(equipType);
		return GetEquipmentEffect(equipmentCode, equipEffectIdx);
	}

	/// <summary>
	/// A missing key logs an error and returns NULL, so callers still get a usable dictionary key.
	/// </summary>
	public EquipmentEffect GetEquipmentEffect(string code, int equipEffectIdx)
	{
		string key = code + "_" + equipEffectIdx;
		EquipmentEffect value = EquipmentEffect.NULL;
		if (!effectTypeDic.TryGetValue(key, out value))
		{
			value = EquipmentEffect.NULL;
			Debug.LogError("无效参数" + key);
		}
		return value;
	}

	/// <summary>
	/// Each item adds its configured value under its effect, and items in strengthenList count
	/// double; a null strengthenList means nothing is doubled. Example: two items with the same
	/// effect worth 5 and 3, the second strengthened, total 5 + 6 = 11. Items with an unknown
	/// effect add up under NULL.
	/// </summary>
	public Dictionary<EquipmentEffect, float> CalcTotalEffect(List<string> equipmentList, List<string> strengthenList = null)
	{
		Dictionary<EquipmentEffect, float> totalEffect = new Dictionary<EquipmentEffect, float>();
		foreach (string equipment in equipmentList)
		{
			EquipmentRecordIndexDetail equipmentRecordIndexDetail = EquipmentRecordIndexDetail.DissectToDetail(equipment);
			EquipmentEffect equipmentEffect = GetEquipmentEffect(equipmentRecordIndexDetail.code, equipmentRecordIndexDetail.effectIdx);
			float equipmentAttrValue = GetEquipmentAttrValue(equipmentRecordIndexDetail.code, equipmentRecordIndexDetail.level, equipmentRecordIndexDetail.idxInLevel, equipmentRecordIndexDetail.effectIdx);
			if (strengthenList != null && strengthenList.Contains(equipment))
			{
				equipmentAttrValue *= 2f;
			}
			float value = 0f;
			if (totalEffect.TryGetValue(equipmentEffect, out value))
			{
				totalEffect[equipmentEffect] = equipmentAttrValue + value;
			}
			else
			{
				totalEffect[equipmentEffect] = equipmentAttrValue;
			}
		}
		return totalEffect;
	}

	/// <summary>
	/// Any type other than these four logs an error and returns an empty string.
	/// </summary>
	public static string GetEquipmentCode(EquipmentType eType)
	{
		string result = string.Empty;
		switch (eType)
		{
		case EquipmentType.armor:
			result = "A";
			break;
		case EquipmentType.engine:
			result = "E";
			break;
		case EquipmentType.crane:
			result = "C";
			break;
		case EquipmentType.radar:
			result = "R";
			break;
		default:
			Debug.LogError("无效装备类型:" + eType);
			break;
		}
		return result;
	}

	/// <summary>
	/// Reverses GetEquipmentCode for its four codes; null or any other code logs an error and gives
	/// airfoil.
	/// </summary>
	public static EquipmentType GetEquipmentType(string code)
	{
		EquipmentType result = EquipmentType.airfoil;
		string equipCode = code;
		if (equipCode != null)
		{
			if (equipCode == "A")
			{
				result = EquipmentType.armor;
			}
			else if (equipCode == "E")
			{
				result = EquipmentType.engine;
			}
			else if (equipCode == "C")
			{
				result = EquipmentType.crane;
			}
			else if (equipCode == "R")
			{
				result = EquipmentType.radar;
			}
			else
			{
				Debug.LogError("无效装备代号:" + code);
			}
		}
		else
		{
			Debug.LogError("无效装备代号:" + code);
		}
		return result;
	}

	/// <summary>
	/// An equipment nature of none matches every plane. Otherwise the two enum member names must be
	/// identical, so both enums have to keep matching names.
	/// </summary>
	public static bool IsNatureMatch(EquipmentNature eNature, PlaneNature pNature)
	{
		if (eNature == EquipmentNature.none)
		{
			return true;
		}
		return eNature.ToString() == pNature.ToString();
	}
}
