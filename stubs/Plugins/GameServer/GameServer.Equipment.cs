// Stand-in for the game's back end, the lab's part: new equipment (made in the lab or bought in the market) gets a stat and a nature
// drawn from equipmentData.
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

public static partial class GameServer
{
	static readonly Random dice = new Random();

	static string Draw(IEnumerable<string> keys, Func<string, int> weight)
	{
		var list = keys.ToList();
		int roll = dice.Next(list.Sum(weight));
		return list.First(k => (roll -= weight(k)) < 0);
	}

	// A new piece of equipment of the code and level in the repository, while it has room.
	static string NewEquipment(string code, string level)
	{
		var spare = List(caller, "SpareSlot");
		var data = (Dictionary<string, object>)Json.Deserialize(ConfigDataHelper.ReadFileContent("equipmentData"));
		var stats = Peek(data, "attrValue").Where(kv => kv.Key.StartsWith(code + "_" + level + "_")).ToDictionary(kv => kv.Key, kv => (Dictionary<string, object>)kv.Value);
		Allow(spare.Count < DataMgrSingleton<UtilArgs>.Inst.EquipRepMaxVolume && stats.Count > 0);
		string stat = Draw(stats.Keys, k => 1);
		var natures = Peek(Peek(data, "natureProb"), level);
		string equip = stat + "_" + Draw(stats[stat].Keys, k => 1) + "_" + Draw(natures.Keys, k => Int(natures, k));
		spare.Add(equip);
		Echo("SpareSlot");
		return equip;
	}

	static partial class Requests
	{
		static void CreateEquipment(List<object> a)
		{
			string equip = NewEquipment(S(a, 0), S(a, 1));
			Pay(DataMgrSingleton<EquipmentSynthesizeMgr>.Inst.GetPrice(EquipmentDataMgr.GetEquipmentType(S(a, 0)), I(a, 1)));
			Reply("CreateEquipmentSuccess", new Dictionary<string, object> { { "NewCreatedEquipment", equip } });
		}
	}
}
