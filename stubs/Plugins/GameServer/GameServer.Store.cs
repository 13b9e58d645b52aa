// The back end's store: the market of the day, supply boxes, in-app purchases checked against billing's record, monthly cards, the
// push pack of the day and the week's weapon discount.
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

public static partial class GameServer
{
	const double Day = 86400;

	// Date and time in the server time zone, as the game's records write them.
	static string ZoneTime(double t)
	{
		return TimeManager.UNIX_START.AddSeconds(t + TimeManager.PRCZoomOffsetSeconds).ToString("yyyy-MM-dd HH:mm:ss");
	}

	static Dictionary<string, object> Data(string file)
	{
		return (Dictionary<string, object>)Json.Deserialize(ConfigDataHelper.ReadFileContent(file));
	}

	// Renewed at login: the push pack offer (the first of the data's push packs the player has not bought) until the day's end, and
	// the week's weapon discount (the data's discount types in turn, week by week: a cannon and a missile of the type) with its
	// purchases counted anew.
	static void Offers()
	{
		double dayEnd = Math.Floor((Now + TimeManager.PRCZoomOffsetSeconds) / Day) * Day + Day - TimeManager.PRCZoomOffsetSeconds;
		IAPProduct pack = DataMgrSingleton<IAPProductManager>.Inst.productsOfPush.FirstOrDefault(p => !Peek(caller, "PushPack").ContainsKey(p.id));
		if (pack == null) caller.Remove("PushPackOffer");
		else if (Convert.ToDouble(Peek(caller, "PushPackOffer").GetValueOrDefault("expireAt", 0)) <= Now)
			caller["PushPackOffer"] = new Dictionary<string, object> { { "id", pack.id }, { "expireAt", dayEnd } };

		DateTime week = TimeManager.GetWeekFirstDay(ZoomNow);
		var discount = Peek(Rec("Weapon"), "discount");
		if (week.ToString("yyyy-MM-dd").Equals(discount.GetValueOrDefault("wk"))) return;
		var types = (Dictionary<string, object>)Data("weaponDiscount")["discount"];
		var type = types.ElementAt((int)((week - TimeManager.UNIX_START).TotalDays / 7) % types.Count);
		var weapons = DataMgrSingleton<WeaponPropertyMgr>.Inst;
		Func<WeaponType, string> pick = t => ((Dictionary<string, object>)type.Value).Keys.FirstOrDefault(w => weapons.GetWeaponProperty(w).weaponType == t) ?? string.Empty;
		Rec("Weapon")["discount"] = new Dictionary<string, object> { { "wk", week.ToString("yyyy-MM-dd") }, { "dtf", type.Key },
			{ "dc", pick(WeaponType.Cannon) }, { "dm", pick(WeaponType.Missile) }, { "pct", 0 }, { "pmt", 0 } };
	}

	// "Class-id" as the market and the supply boxes name what they give: a weapon, blueprints ("CAD"), gold or diamonds ("Pay"),
	// parts or raw materials, or a new piece of equipment of a code and level ("E-A_1").
	static void Grant(string key, int n)
	{
		string[] k = key.Split('-');
		if (k[0] == "E")
		{
			caller["MarketPurchaseEquip"] = NewEquipment(k[1].Split('_')[0], k[1].Split('_')[1]);
			Echo("MarketPurchaseEquip");
			return;
		}
		if (k[0] == "Cannon" || k[0] == "Missile" || k[0] == "CAD")
		{
			string rec = k[0] == "CAD" ? "Blueprint" : "Weapon";
			Add(Rec(rec), k[1], n);
			Echo(rec);
			return;
		}
		CostType t = k[0] != "Pay" ? CostHelper.ConvertCostType(k[1]) : k[1] == "Gold" ? CostType.gold : CostType.diamond;
		var purse = Purse(t);
		Give(t, n);
		Echo(purse == caller ? Key(t) : caller.First(kv => kv.Value == purse).Key);
	}

	static partial class Requests
	{
		// The market of the day, from midnight in the server time zone: some of the data's items at random, each with its stock.
		static void MarketFresh(List<object> a)
		{
			double day = Math.Floor((Now + TimeManager.PRCZoomOffsetSeconds) / Day) * Day;
			if (Convert.ToDouble(caller.GetValueOrDefault("MarketID", "0")) < day)
			{
				var data = Data("marketData");
				var random = new Random();
				caller["Market"] = ((Dictionary<string, object>)data["items"]).OrderBy(i => random.Next()).Take(Convert.ToInt32(data["size"]))
					.ToDictionary(i => i.Key, i => (object)new Dictionary<string, object>((Dictionary<string, object>)i.Value) { { "rec", 0 } });
				caller["MarketID"] = day.ToString();
			}
			Echo("Market", "MarketID");
			Reply("Broadcast", "MarketFresh");
		}

		// Each purchase of an item costs its price once more than the last.
		static void MarketPurchase(List<object> a)
		{
			var item = Peek(Rec("Market"), S(a, 0));
			int rec = Int(item, "rec");
			Allow(rec < Int(item, "stock"));
			Pay(new Cost(CostHelper.ConvertCostType(item["costType"].ToString()), Int(item, "cost") * (rec + 1)));
			item["rec"] = rec + 1;
			Grant(S(a, 0), Int(item, "amout"));
			Echo("Market", "Gold", "Diamond");
			Reply("Broadcast", "MarketFresh");
			Reply("Broadcast", "MarketPurchaseSuccess");
		}

		// A box gives each of its fixed items in an amount between the data's bounds, and for each class (S, A, B, C) the data
		// counts blueprints for, that many of a plane of the class at random.
		static void PurchaseSupplyBox(List<object> a)
		{
			SupplyBoxType type = (SupplyBoxType)Enum.Parse(typeof(SupplyBoxType), S(a, 0));
			var boxes = DataMgrSingleton<SupplyBoxDataMgr>.Inst;
			var planes = DataMgrSingleton<PlaneEtcInfoMgr>.Inst;
			Pay(boxes.GetSupplyCost(type));
			var random = new Random();
			var bonus = new Dictionary<string, object>();
			foreach (Dictionary<string, object> item in ((Dictionary<string, object>)Data("supplyBox")[S(a, 0) + "BoxStatic"]).Values)
			{
				int[] bounds = item["amout"].ToString().Split('|').Select(int.Parse).ToArray();
				bonus[item["key"].ToString()] = random.Next(bounds[0], bounds[1] + 1);
			}
			string[] counts = boxes.GetSupplyInfo(type);
			PlaneCategory[] classes = { PlaneCategory.S, PlaneCategory.A, PlaneCategory.B, PlaneCategory.C };
			for (int i = 0; i < counts.Length && i < classes.Length; i++)
			{
				string[] codes = planes.PlaneIDs.Where(p => planes.GetPlaneCategory(p) == classes[i]).ToArray();
				if (codes.Length > 0 && int.Parse(counts[i]) > 0) bonus["CAD-" + codes[random.Next(codes.Length)]] = int.Parse(counts[i]);
			}
			foreach (var b in bonus) Grant(b.Key, (int)b.Value);
			caller["SupplyBox"] = bonus;
			Echo("SupplyBox", "Gold", "Diamond");
			Reply("Broadcast", "SupplyBoxPurchaseSuc");
		}

		// Billing's purchase record is checked: the product, a purchased state and this player's payload. A monthly card gives its
		// diamonds day by day from today on; a bought push pack is no longer offered.
		static void InAppPurchase_GooglePlay(List<object> a)
		{
			var purchase = Json.Deserialize(S(a, 0)) as Dictionary<string, object>;
			string productId = purchase["productId"].ToString();
			IAPProduct product = DataMgrSingleton<IAPProductManager>.Inst.GetProduct(productId);
			if (product == null || Convert.ToInt32(purchase["purchaseState"]) != 0 || purchase["developerPayload"].ToString() != userId)
			{
				Reply("VerificationFailed", productId);
				return;
			}
			if (product.type == IAPType.Monthly)
			{
				Rec("Monthly")[product.id] = new Dictionary<string, object> { { "expire", ZoneTime(Now + 30 * Day) }, { "last", ZoneTime(Now - Day) } };
				Echo("Monthly");
			}
			else
			{
				Give(CostType.gold, product.gold);
				Give(CostType.diamond, product.diamond + (product.type == IAPType.Diamond ? DataMgrSingleton<FestivalShopAddDataMgr>.Inst.GetShopAddition().diamondAdd[product.index] : 0));
				var weapons = Rec("Weapon");
				foreach (var weapon in product.weapons ?? new Dictionary<string, object>()) Add(weapons, weapon.Key, Convert.ToInt32(weapon.Value));
				var planes = List(caller, "OwnerPlanes");
				planes.AddRange((product.planes ?? new List<object>()).Where(p => !planes.Contains(p.ToString())).Select(p => p.ToString()));
				Echo("Gold", "Diamond", "Weapon", "OwnerPlanes");
			}
			if (product.type == IAPType.Starter || product.type == IAPType.Weekend)
			{
				Rec("PushPack")[product.id] = Now;
				caller.Remove("PushPackOffer");
				Echo("PushPack");
			}
			Reply("VerificationSuccess", new Dictionary<string, object> { { "receiptId", S(a, 1) }, { "productId", productId }, { "test", false } });
		}

		// Once a day while the card lasts.
		static void ReceiveMonthlyReward(List<object> a)
		{
			var card = Peek(Rec("Monthly"), S(a, 0));
			string now = ZoneTime(Now);
			Allow(card.Count > 0 && string.CompareOrdinal(now, card["expire"].ToString()) < 0 && !card["last"].ToString().StartsWith(now.Substring(0, 10)));
			card["last"] = now;
			Give(CostType.diamond, DataMgrSingleton<IAPProductManager>.Inst.productOfMonthly.Find(p => p.id == S(a, 0)).diamond);
			Echo("Monthly", "Diamond");
		}
	}
}
