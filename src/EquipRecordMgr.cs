using System;
using System.Collections.Generic;
using MiniJSON;
using MyDebug;

public class EquipRecordMgr
{
	private List<string> spareEquipList = new List<string>();
	private Dictionary<string, List<string>> activeEquipments = new Dictionary<string, List<string>>();
	private static EquipRecordMgr _inst;

	public string jsonStr;

	private EquipRecordMgr()
	{
	}

	public List<string> SpareEquipList { get { return spareEquipList; } }
	public static EquipRecordMgr Inst
	{
		get
		{
			if (_inst == null)
			{
				_inst = new EquipRecordMgr();
			}
			return _inst;
		}
	}

	public void LoadActiveEquipmentsRecord(string txtRecord)
	{
		jsonStr = txtRecord;
		activeEquipments.Clear();
		try
		{
			if (!string.IsNullOrEmpty(txtRecord))
			{
				Dictionary<string, object> dictionary = Json.Deserialize(txtRecord) as Dictionary<string, object>;
				if (dictionary != null)
				{
					foreach (KeyValuePair<string, object> item in dictionary)
					{
						string key = item.Key;
						List<string> list = new List<string>();
						List<object> list2 = item.Value as List<object>;
						if (list2 == null)
						{
							Debug.LogError("已激活装备,数据错误:" + item.Value);
							continue;
						}
						foreach (object item2 in list2)
						{
							string text = item2.ToString();
							EquipmentRecordIndexDetail equipmentRecordIndexDetail = EquipmentRecordIndexDetail.DissectToDetail(text);
							if (equipmentRecordIndexDetail.isValid)
							{
								list.Add(text);
							}
						}
						activeEquipments[key] = list;
					}
				}
			}
		}
		catch (Exception ex)
		{
			Debug.LogError("装备存档数据错误." + ex);
		}
	}

	public void LoadSpareSlotRecord(string txtRecord)
	{
		spareEquipList.Clear();
		try
		{
			if (string.IsNullOrEmpty(txtRecord))
			{
				return;
			}
			List<object> list = Json.Deserialize(txtRecord) as List<object>;
			if (list == null)
			{
				return;
			}
			foreach (object item in list)
			{
				if (item == null)
				{
					continue;
				}
				string text = item.ToString();
				EquipmentRecordIndexDetail equipmentRecordIndexDetail = EquipmentRecordIndexDetail.DissectToDetail(text);
				if (equipmentRecordIndexDetail.isValid)
				{
					spareEquipList.Add(text);
				}
			}
		}
		catch (Exception ex)
		{
			Debug.LogError(ex);
		}
	}

	private int GetSpareEquipmentNum()
	{
		return spareEquipList.Count;
	}

	public List<string> GetSpareEquipList(EquipmentType eType)
	{
		List<string> list = new List<string>();
		string equipmentCode = EquipmentDataMgr.GetEquipmentCode(eType);
		for (int i = 0; i < spareEquipList.Count; i++)
		{
			if (spareEquipList[i].StartsWith(equipmentCode))
			{
				list.Add(spareEquipList[i]);
			}
		}
		return list;
	}

	public bool RemoveFromSpare(string equipIdx)
	{
		return spareEquipList.Remove(equipIdx);
	}

	public void AddToSpare(string equipIdx)
	{
		spareEquipList.Add(equipIdx);
	}

	public List<string> GetAllActiveEquipments(string planeCode)
	{
		List<string> value = null;
		if (!activeEquipments.TryGetValue(planeCode, out value))
		{
			value = new List<string>();
			activeEquipments[planeCode] = value;
		}
		return value;
	}

	public string GetActiveEquipment(string planCode, EquipmentType equipmentType)
	{
		List<string> allActiveEquipments = GetAllActiveEquipments(planCode, equipmentType);
		if (allActiveEquipments.Count > 0)
		{
			return allActiveEquipments[0];
		}
		return null;
	}

	public List<string> GetAllActiveEquipments(string planCode, EquipmentType equipmentType)
	{
		List<string> list = new List<string>();
		List<string> allActiveEquipments = GetAllActiveEquipments(planCode);
		foreach (string item in allActiveEquipments)
		{
			EquipmentRecordIndexDetail equipmentRecordIndexDetail = EquipmentRecordIndexDetail.DissectToDetail(item);
			EquipmentType equipmentType2 = EquipmentDataMgr.GetEquipmentType(equipmentRecordIndexDetail.code);
			if (equipmentType == equipmentType2)
			{
				list.Add(item);
			}
		}
		return list;
	}

	public void RemoveActiveEquipment(string planeCode, EquipmentType equipmentType)
	{
		List<string> allActiveEquipments = GetAllActiveEquipments(planeCode, equipmentType);
		List<string> allActiveEquipments2 = GetAllActiveEquipments(planeCode);
		for (int i = 0; i < allActiveEquipments.Count; i++)
		{
			string item = allActiveEquipments[i];
			allActiveEquipments2.Remove(item);
		}
	}

	public bool RemoveRemoveActiveEquipment(string planeCode, string equipIdx)
	{
		List<string> allActiveEquipments = GetAllActiveEquipments(planeCode);
		return allActiveEquipments.Remove(equipIdx);
	}

	public void AddAciveEquipment(string planCode, string equipIdx)
	{
		List<string> allActiveEquipments = GetAllActiveEquipments(planCode);
		allActiveEquipments.Add(equipIdx);
	}

	public bool IsStorageFull()
	{
		return GetSpareEquipmentNum() >= DataMgrSingleton<UtilArgs>.Inst.EquipRepMaxVolume;
	}

	public bool ReclaimEquipment(string equipmentIdx)
	{
		bool flag = false;
		flag = spareEquipList.Remove(equipmentIdx);
		if (flag)
		{
			EquipmentRecordIndexDetail equipmentRecordIndexDetail = EquipmentRecordIndexDetail.DissectToDetail(equipmentIdx);
			Cost reclaim = DataMgrSingleton<EquipmentSynthesizeMgr>.Inst.GetReclaim(equipmentRecordIndexDetail.equipType, equipmentRecordIndexDetail.level);
			UserProfile.inst.IncreaseMoney(reclaim);
			if (equipmentRecordIndexDetail.level == 3)
			{
				Singleton<BattleRecordMgr>.inst.ReclEpicCnt++;
			}
			MonoSingleton<Client>.inst.Request("ReclaimEquipment", equipmentIdx);
			PromptReclaimMsg(reclaim);
		}
		return flag;
	}

	private void PromptReclaimMsg(Cost gainRes)
	{
		string costTypeName = LocalizeUtils.GetCostTypeName(gainRes.CostType);
		string text = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("YouGotThe", costTypeName);
		MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash("text", text, "color", UIDataUtils.GREEN_TXT_COLOR, "keepDepthIfExist", false, "sustain", 3f));
	}

	public bool CreateEquipment(EquipmentType eType, int level)
	{
		string equipmentCode = EquipmentDataMgr.GetEquipmentCode(eType);
		MonoSingleton<Client>.inst.Request("CreateEquipment", equipmentCode, level);
		return true;
	}

	public void OnCreateEquipmentSuccess(object obj)
	{
		Dictionary<string, object> dictionary = obj as Dictionary<string, object>;
		string obj2 = dictionary["NewCreatedEquipment"].ToString();
		Messenger<string>.Broadcast("CreateEquipmentSuccess", obj2);
	}

	public void InstallEquipment(string planeCode, string equipIdx)
	{
		EquipmentRecordIndexDetail equipmentRecordIndexDetail = EquipmentRecordIndexDetail.DissectToDetail(equipIdx);
		RemoveFromSpare(equipIdx);
		RemoveActiveEquipment(planeCode, equipmentRecordIndexDetail.equipType);
		AddAciveEquipment(planeCode, equipIdx);
		MonoSingleton<Client>.inst.Request("InstallEquipment", planeCode, equipIdx);
		Messenger.Broadcast("InstallEquipmentSuccess");
		if (equipmentRecordIndexDetail.equipType == EquipmentType.crane)
		{
			Messenger<string>.Broadcast("SwitchPodInMenu", planeCode);
		}
	}

	public void StrengthenEquipment(string planeCode, string equipIdx)
	{
		MonoSingleton<Client>.inst.Request("StrengthenEquipment", planeCode, equipIdx, MonoBehaviourSingleton<TimeManager>.inst.ServerTime);
		EquipmentRecordIndexDetail equipmentRecordIndexDetail = EquipmentRecordIndexDetail.DissectToDetail(equipIdx);
		int strengthenSustain = DataMgrSingleton<EquipmentSynthesizeMgr>.Inst.GetStrengthenSustain(equipmentRecordIndexDetail.equipType, equipmentRecordIndexDetail.level);
		string strengthenTimingKey = GetStrengthenTimingKey(planeCode, equipIdx);
		Singleton<TimingMgr>.inst.StartTiming(strengthenTimingKey, strengthenSustain);
		Messenger.Broadcast("StrengthenEquipmentSuccess");
	}

	public void UninstallEquipment(string planeCode, string equipIdx)
	{
		bool flag = RemoveRemoveActiveEquipment(planeCode, equipIdx);
		if (flag)
		{
			AddToSpare(equipIdx);
			string strengthenTimingKey = GetStrengthenTimingKey(planeCode, equipIdx);
			Singleton<TimingMgr>.inst.StopTiming(strengthenTimingKey);
			MonoSingleton<Client>.inst.Request("UninstallEquipment", planeCode, equipIdx);
			Messenger.Broadcast("UninstallEquipmentSuccess");
			EquipmentRecordIndexDetail equipmentRecordIndexDetail = EquipmentRecordIndexDetail.DissectToDetail(equipIdx);
			if (equipmentRecordIndexDetail.equipType == EquipmentType.crane)
			{
				Messenger<string>.Broadcast("SwitchPodInMenu", planeCode);
			}
		}
	}

	public bool IsEquipInStrengthen(string planeCode, string equipIdx, out double timeRemain)
	{
		string strengthenTimingKey = GetStrengthenTimingKey(planeCode, equipIdx);
		return Singleton<TimingMgr>.inst.IsTiming(strengthenTimingKey, out timeRemain);
	}

	private string GetStrengthenTimingKey(string planeCode, string equipIdx)
	{
		return "Equip_" + planeCode + "_" + equipIdx;
	}

	public bool IsEquipInStrengthen(string planeCode, string equipIdx)
	{
		double num = 0.0;
		return IsEquipInStrengthen(planeCode, equipIdx, out num);
	}

	public static List<string> ParseEquipList(string jsonRecord, string planeCode)
	{
		List<string> result = new List<string>();
		try
		{
			if (string.IsNullOrEmpty(jsonRecord))
			{
				return result;
			}
			Dictionary<string, object> dictionary = Json.Deserialize(jsonRecord) as Dictionary<string, object>;
			if (dictionary == null)
			{
				return result;
			}
			if (string.IsNullOrEmpty(planeCode))
			{
				return result;
			}
			if (!dictionary.ContainsKey(planeCode))
			{
				return result;
			}
			List<object> list = dictionary[planeCode] as List<object>;
			if (list == null)
			{
				return result;
			}
			using (List<object>.Enumerator enumerator = list.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					object current = enumerator.Current;
					result.Add(current.ToString());
				}
				return result;
			}
		}
		catch (Exception ex)
		{
			Debug.LogError(ex);
		}
		return result;
	}

	public EquipmentType EnoughResToCreateEquipment()
	{
		EquipmentType result = EquipmentType.none;
		EquipmentType[] array = new EquipmentType[4]
		{
			EquipmentType.engine,
			EquipmentType.armor,
			EquipmentType.radar,
			EquipmentType.crane
		};
		foreach (EquipmentType eType in array)
		{
			if (IsEnoughResToCreateEquipment(eType))
			{
				result = eType;
				break;
			}
		}
		return result;
	}

	public bool IsEnoughResToCreateEquipment(EquipmentType eType)
	{
		bool flag = false;
		for (int i = 1; i <= 3; i++)
		{
			Cost price = DataMgrSingleton<EquipmentSynthesizeMgr>.Inst.GetPrice(eType, i);
			if (CostHelper.IsMoneyEnough(price, false))
			{
				flag = true;
				break;
			}
		}
		return flag;
	}

	public bool HasUnusedEquipmentForPlane(string planeCode)
	{
		bool flag = false;
		if (!Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(planeCode))
		{
			return false;
		}
		EquipmentType[] array = new EquipmentType[4]
		{
			EquipmentType.engine,
			EquipmentType.armor,
			EquipmentType.radar,
			EquipmentType.crane
		};
		PlaneNature planeNature = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneNature(planeCode);
		for (int i = 0; i < array.Length; i++)
		{
			EquipmentType eType = array[i];
			string activeEquipment = Inst.GetActiveEquipment(planeCode, eType);
			if (string.IsNullOrEmpty(activeEquipment))
			{
				List<string> spareEquipList = Inst.GetSpareEquipList(eType);
				for (int j = 0; j < spareEquipList.Count; j++)
				{
					string text = spareEquipList[j];
					EquipmentRecordIndexDetail equipmentRecordIndexDetail = EquipmentRecordIndexDetail.DissectToDetail(text);
					bool flag2 = EquipmentDataMgr.IsNatureMatch(equipmentRecordIndexDetail.nature, planeNature);
					if (flag2)
					{
						flag = true;
						break;
					}
				}
			}
			if (flag)
			{
				break;
			}
		}
		return flag;
	}
}
