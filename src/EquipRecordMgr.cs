/*
 * Keeps the player's equipment state in one lazily created instance: a pool of spare equipment
 * index strings and, for each plane code, a list of installed ones. Both lists load from JSON save
 * text, and indices that EquipmentRecordIndexDetail cannot parse are dropped. Install, uninstall,
 * strengthen, reclaim and create change the local lists and send a matching request through
 * Client, and most of them also broadcast a Messenger event. Strengthening is timed by TimingMgr
 * under a key built from the plane code and the index; uninstall stops that timer and
 * EquipmentAttrWrapper reads it.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using MyDebug;

public class EquipRecordMgr
{
	/// <summary>
	/// Spare index strings; AddToSpare appends without a duplicate check, and Remove drops only the
	/// first match.
	/// </summary>
	private List<string> spareEquipList = new List<string>();
	/// <summary>
	/// Maps a plane code to its live list of installed indices; GetAllActiveEquipments hands out
	/// these lists by reference, and callers change them in place.
	/// </summary>
	private Dictionary<string, List<string>> activeEquipments = new Dictionary<string, List<string>>();
	private static EquipRecordMgr _inst;

	public string jsonStr;

	private EquipRecordMgr()
	{
	}

	/// <summary>
	/// Returns the live list, not a copy, so a caller's edits change the pool.
	/// </summary>
	public List<string> SpareEquipList { get { return spareEquipList; } }
	/// <summary>
	/// Created on first access; the constructor is private, so this property is the only way to get
	/// an instance.
	/// </summary>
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

	/// <summary>
	/// Expects a JSON object that maps a plane code to an array of index strings, e.g.
	/// {"P1":["A_2_1_0_3"]}. The record is cleared first, so empty or null text leaves no planes.
	/// Values that are not arrays are logged and skipped. An exception is logged and keeps the
	/// planes stored before it.
	/// </summary>
	public void LoadActiveEquipmentsRecord(string txtRecord)
	{
		jsonStr = txtRecord;
		activeEquipments.Clear();
		try
		{
			if (!string.IsNullOrEmpty(txtRecord))
			{
				Dictionary<string, object> recordDict = Json.Deserialize(txtRecord) as Dictionary<string, object>;
				if (recordDict != null)
				{
					foreach (KeyValuePair<string, object> item in recordDict)
					{
						string key = item.Key;
						List<string> equipList = new List<string>();
						List<object> rawEquipList = item.Value as List<object>;
						if (rawEquipList == null)
						{
							Debug.LogError("已激活装备,数据错误:" + item.Value);
							continue;
						}
						foreach (object rawEquip in rawEquipList)
						{
							string equipIdx = rawEquip.ToString();
							// Keeps only indices that split into a code and four integer parts.
							EquipmentRecordIndexDetail equipmentRecordIndexDetail = EquipmentRecordIndexDetail.DissectToDetail(equipIdx);
							if (equipmentRecordIndexDetail.isValid)
							{
								equipList.Add(equipIdx);
							}
						}
						activeEquipments[key] = equipList;
					}
				}
			}
		}
		catch (Exception ex)
		{
			Debug.LogError("装备存档数据错误." + ex);
		}
	}

	/// <summary>
	/// Expects a JSON array of index strings. The pool is cleared first, and null entries and
	/// unparsable indices are skipped.
	/// </summary>
	public void LoadSpareSlotRecord(string txtRecord)
	{
		spareEquipList.Clear();
		try
		{
			if (string.IsNullOrEmpty(txtRecord))
			{
				return;
			}
			List<object> rawSpareList = Json.Deserialize(txtRecord) as List<object>;
			if (rawSpareList == null)
			{
				return;
			}
			foreach (object item in rawSpareList)
			{
				if (item == null)
				{
					continue;
				}
				string equipIdx = item.ToString();
				EquipmentRecordIndexDetail equipmentRecordIndexDetail = EquipmentRecordIndexDetail.DissectToDetail(equipIdx);
				if (equipmentRecordIndexDetail.isValid)
				{
					spareEquipList.Add(equipIdx);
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

	/// <summary>
	/// Keeps the items whose index starts with the type's one-letter code and returns them in a new
	/// list. Example: radar gives "R", so "R_1_0_2_0" is kept and "A_1_0_2_0" is not.
	/// </summary>
	public List<string> GetSpareEquipList(EquipmentType eType)
	{
		List<string> equipList = new List<string>();
		string equipmentCode = EquipmentDataMgr.GetEquipmentCode(eType);
		for (int i = 0; i < spareEquipList.Count; i++)
		{
			if (spareEquipList[i].StartsWith(equipmentCode))
			{
				equipList.Add(spareEquipList[i]);
			}
		}
		return equipList;
	}

	public bool RemoveFromSpare(string equipIdx)
	{
		return spareEquipList.Remove(equipIdx);
	}

	public void AddToSpare(string equipIdx)
	{
		spareEquipList.Add(equipIdx);
	}

	/// <summary>
	/// A plane with no entry gets an empty list stored under its code. The stored list itself is
	/// returned, so Add and Remove on it change the record.
	/// </summary>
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

	/// <summary>
	/// Returns the first installed index of the given type in list order, or null when the plane
	/// has none of that type.
	/// </summary>
	public string GetActiveEquipment(string planCode, EquipmentType equipmentType)
	{
		List<string> allActiveEquipments = GetAllActiveEquipments(planCode, equipmentType);
		if (allActiveEquipments.Count > 0)
		{
			return allActiveEquipments[0];
		}
		return null;
	}

	/// <summary>
	/// Builds a new list. Each installed index is parsed again and the type of its code is
	/// compared.
	/// </summary>
	public List<string> GetAllActiveEquipments(string planCode, EquipmentType equipmentType)
	{
		List<string> equipList = new List<string>();
		List<string> allActiveEquipments = GetAllActiveEquipments(planCode);
		foreach (string item in allActiveEquipments)
		{
			EquipmentRecordIndexDetail equipmentRecordIndexDetail = EquipmentRecordIndexDetail.DissectToDetail(item);
			EquipmentType itemEquipType = EquipmentDataMgr.GetEquipmentType(equipmentRecordIndexDetail.code);
			if (equipmentType == itemEquipType)
			{
				equipList.Add(item);
			}
		}
		return equipList;
	}

	/// <summary>
	/// Iterates a filtered copy, so removing items from the live list does not disturb the loop.
	/// </summary>
	public void RemoveActiveEquipment(string planeCode, EquipmentType equipmentType)
	{
		List<string> allActiveEquipments = GetAllActiveEquipments(planeCode, equipmentType);
		List<string> planeEquipments = GetAllActiveEquipments(planeCode);
		for (int i = 0; i < allActiveEquipments.Count; i++)
		{
			string item = allActiveEquipments[i];
			planeEquipments.Remove(item);
		}
	}

	public bool RemoveActiveEquipment(string planeCode, string equipIdx)
	{
		List<string> allActiveEquipments = GetAllActiveEquipments(planeCode);
		return allActiveEquipments.Remove(equipIdx);
	}

	/// <summary>
	/// Appends without any check; InstallEquipment clears items of the same type before calling
	/// this.
	/// </summary>
	public void AddAciveEquipment(string planCode, string equipIdx)
	{
		List<string> allActiveEquipments = GetAllActiveEquipments(planCode);
		allActiveEquipments.Add(equipIdx);
	}

	/// <summary>
	/// Reaching the maximum counts as full, e.g. 50 spare items with a maximum of 50.
	/// </summary>
	public bool IsStorageFull()
	{
		return GetSpareEquipmentNum() >= DataMgrSingleton<UtilArgs>.Inst.EquipRepMaxVolume;
	}

	/// <summary>
	/// Only a spare item can be reclaimed; if the item is not in the pool, nothing else happens and
	/// false is returned. Otherwise the refund for its type and level is credited, a level-3 item
	/// increments the epic reclaim counter, and then the server request and the popup follow.
	/// </summary>
	public bool ReclaimEquipment(string equipmentIdx)
	{
		bool removed = false;
		removed = spareEquipList.Remove(equipmentIdx);
		if (removed)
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
		return removed;
	}

	private void PromptReclaimMsg(Cost gainRes)
	{
		string costTypeName = LocalizeUtils.GetCostTypeName(gainRes.CostType);
		string msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("YouGotThe", costTypeName);
		MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash("text", msg, "color", UIDataUtils.GREEN_TXT_COLOR, "keepDepthIfExist", false, "sustain", 3f));
	}

	/// <summary>
	/// Only sends the request and returns true. The new index arrives later through
	/// OnCreateEquipmentSuccess, which broadcasts it without touching the local lists.
	/// </summary>
	public bool CreateEquipment(EquipmentType eType, int level)
	{
		string equipmentCode = EquipmentDataMgr.GetEquipmentCode(eType);
		MonoSingleton<Client>.inst.Request("CreateEquipment", equipmentCode, level);
		return true;
	}

	public void OnCreateEquipmentSuccess(object response)
	{
		Dictionary<string, object> responseDict = response as Dictionary<string, object>;
		string newEquipIdx = responseDict["NewCreatedEquipment"].ToString();
		Messenger<string>.Broadcast("CreateEquipmentSuccess", newEquipIdx);
	}

	/// <summary>
	/// Order matters: the item leaves the spare pool, every installed item of its type is removed
	/// from the plane, and only then is the item appended. Afterwards the plane holds exactly one
	/// item of that type.
	/// </summary>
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

	/// <summary>
	/// Sends the request stamped with the server time. Then it starts a local timer whose length
	/// depends on the item's type and level. The timer key includes the plane, so the same index on
	/// two planes is timed separately.
	/// </summary>
	public void StrengthenEquipment(string planeCode, string equipIdx)
	{
		MonoSingleton<Client>.inst.Request("StrengthenEquipment", planeCode, equipIdx, MonoBehaviourSingleton<TimeManager>.inst.ServerTime);
		EquipmentRecordIndexDetail equipmentRecordIndexDetail = EquipmentRecordIndexDetail.DissectToDetail(equipIdx);
		int strengthenSustain = DataMgrSingleton<EquipmentSynthesizeMgr>.Inst.GetStrengthenSustain(equipmentRecordIndexDetail.equipType, equipmentRecordIndexDetail.level);
		string strengthenTimingKey = GetStrengthenTimingKey(planeCode, equipIdx);
		Singleton<TimingMgr>.inst.StartTiming(strengthenTimingKey, strengthenSustain);
		Messenger.Broadcast("StrengthenEquipmentSuccess");
	}

	/// <summary>
	/// Does nothing unless the item was installed on that plane. In that case the item returns to
	/// spare and its strengthen timer for that plane is stopped.
	/// </summary>
	public void UninstallEquipment(string planeCode, string equipIdx)
	{
		bool removed = RemoveActiveEquipment(planeCode, equipIdx);
		if (removed)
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

	/// <summary>
	/// Example: plane "P1" and index "E_1_0_0_0" give "Equip_P1_E_1_0_0_0".
	/// </summary>
	private string GetStrengthenTimingKey(string planeCode, string equipIdx)
	{
		return "Equip_" + planeCode + "_" + equipIdx;
	}

	public bool IsEquipInStrengthen(string planeCode, string equipIdx)
	{
		double timeRemain = 0.0;
		return IsEquipInStrengthen(planeCode, equipIdx, out timeRemain);
	}

	/// <summary>
	/// Reads one plane's list from save JSON and returns the entries as their ToString text without
	/// any validity check. Empty, malformed or missing input gives an empty list.
	/// </summary>
	public static List<string> ParseEquipList(string jsonRecord, string planeCode)
	{
		List<string> result = new List<string>();
		try
		{
			if (string.IsNullOrEmpty(jsonRecord))
			{
				return result;
			}
			Dictionary<string, object> recordDict = Json.Deserialize(jsonRecord) as Dictionary<string, object>;
			if (recordDict == null)
			{
				return result;
			}
			if (string.IsNullOrEmpty(planeCode))
			{
				return result;
			}
			if (!recordDict.ContainsKey(planeCode))
			{
				return result;
			}
			List<object> rawEquipList = recordDict[planeCode] as List<object>;
			if (rawEquipList == null)
			{
				return result;
			}
			using (List<object>.Enumerator enumerator = rawEquipList.GetEnumerator())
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

	/// <summary>
	/// Checks the types in the fixed order engine, armor, radar, crane. It returns the first one
	/// that can be afforded, or none if no type can.
	/// </summary>
	public EquipmentType EnoughResToCreateEquipment()
	{
		EquipmentType result = EquipmentType.none;
		EquipmentType[] equipTypes = new EquipmentType[4]
		{
			EquipmentType.engine,
			EquipmentType.armor,
			EquipmentType.radar,
			EquipmentType.crane
		};
		foreach (EquipmentType eType in equipTypes)
		{
			if (IsEnoughResToCreateEquipment(eType))
			{
				result = eType;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// True when CostHelper.IsMoneyEnough accepts the price of at least one of levels 1 to 3.
	/// </summary>
	public bool IsEnoughResToCreateEquipment(EquipmentType eType)
	{
		bool isEnough = false;
		for (int i = 1; i <= 3; i++)
		{
			Cost price = DataMgrSingleton<EquipmentSynthesizeMgr>.Inst.GetPrice(eType, i);
			if (CostHelper.IsMoneyEnough(price, false))
			{
				isEnough = true;
				break;
			}
		}
		return isEnough;
	}

	/// <summary>
	/// True when the plane is owned, has an empty slot of some type, and the spare pool holds an
	/// item of that type whose nature matches the plane. Planes that are not owned return false
	/// before any lookup.
	/// </summary>
	public bool HasUnusedEquipmentForPlane(string planeCode)
	{
		bool hasUnused = false;
		if (!Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(planeCode))
		{
			return false;
		}
		EquipmentType[] equipTypes = new EquipmentType[4]
		{
			EquipmentType.engine,
			EquipmentType.armor,
			EquipmentType.radar,
			EquipmentType.crane
		};
		PlaneNature planeNature = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneNature(planeCode);
		for (int i = 0; i < equipTypes.Length; i++)
		{
			EquipmentType eType = equipTypes[i];
			string activeEquipment = Inst.GetActiveEquipment(planeCode, eType);
			if (string.IsNullOrEmpty(activeEquipment))
			{
				List<string> spareEquipList = Inst.GetSpareEquipList(eType);
				for (int j = 0; j < spareEquipList.Count; j++)
				{
					string equipIdx = spareEquipList[j];
					EquipmentRecordIndexDetail equipmentRecordIndexDetail = EquipmentRecordIndexDetail.DissectToDetail(equipIdx);
					bool isMatch = EquipmentDataMgr.IsNatureMatch(equipmentRecordIndexDetail.nature, planeNature);
					if (isMatch)
					{
						hasUnused = true;
						break;
					}
				}
			}
			if (hasUnused)
			{
				break;
			}
		}
		return hasUnused;
	}
}
