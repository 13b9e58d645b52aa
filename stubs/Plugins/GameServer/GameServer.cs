// Stand-in for the game's back end (JSON-RPC at the settings' URL), served in-process: it keeps every player's records in
// <persistentDataPath>/GameServer.json, does the work of each request against them and answers with JSON-RPC replies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using MiniJSON;
using UnityEngine;

public static partial class GameServer
{
	const string NotEnough = "-32001", NotAllowed = "-32002", NoMethod = "-32601", InternalError = "-32603";

	class Refused : Exception
	{
		public Refused(string code) : base(code) { }
	}

	static Dictionary<string, object> store, caller;
	static HashSet<string> echo;
	static List<object> pending;
	static string userId;

	static string StorePath { get { return Path.Combine(Application.persistentDataPath, "GameServer.json"); } }
	static GameConfig Config { get { return MonoSingleton<GameConfigManager>.inst.Config; } }
	static double Now { get { return (DateTime.UtcNow - TimeManager.UNIX_START).TotalSeconds; } }

	// A batch (a JSON list of JSON-RPC request texts) in, the replies (a JSON list of JSON-RPC texts) out.
	public static string Post(string batch)
	{
		var replies = new List<object>();
		foreach (object text in (List<object>)Json.Deserialize(batch))
		{
			string json = text.ToString();
			var req = (Dictionary<string, object>)Json.Deserialize(Config.encrypt ? DESEncryption.Decrypt(json, Config.privateKey) : json);
			replies.AddRange(Serve(req["method"].ToString(), (List<object>)req["params"]));
		}
		return Json.Serialize(replies);
	}

	static List<object> Serve(string method, List<object> ps)
	{
		store = Json.Deserialize(File.Exists(StorePath) ? File.ReadAllText(StorePath) : null) as Dictionary<string, object> ?? new Dictionary<string, object>();
		userId = ps[1].ToString();
		caller = Player(userId);
		echo = new HashSet<string>();
		pending = new List<object>();
		MethodInfo m = typeof(Requests).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static);
		if (m == null)
		{
			Reply("ProcessError", new List<object> { NoMethod, method });
			return pending;
		}
		try
		{
			m.Invoke(null, new[] { ps[0] });
		}
		catch (TargetInvocationException e)
		{
			if (!(e.InnerException is Refused)) Debug.LogException(e.InnerException);
			pending.Clear();
			Reply("ProcessError", new List<object> { e.InnerException is Refused ? e.InnerException.Message : InternalError, method });
			return pending;
		}
		File.WriteAllText(StorePath, Json.Serialize(store));
		List<object> replies = pending;
		pending = new List<object>();
		if (echo.Count > 0) Reply("UpdateProfile", Profile(echo));
		pending.AddRange(replies);
		return pending;
	}

	// A new player starts with the base plane, the money the hangar guide's purchases need (HangarGuider's guide amounts) and a map due for its first refresh.
	static Dictionary<string, object> Player(string user)
	{
		var players = Table(store, "players");
		if (!players.ContainsKey(user))
		{
			int id = 10001 + players.Count;
			players[user] = new Dictionary<string, object> { { "id", id }, { "region", (int)ServerRegion.Global }, { "UserAlias", "Pilot" + id },
				{ "UserAvatar", "1" }, { "Gold", 1800 }, { "Diamond", 20 }, { "OwnerPlanes", new List<object> { PlaneRecordMgr.basePlaneName } },
				{ "MapBuilding", new Dictionary<string, object> { { "refreshTime", 0 } } } };
		}
		var player = (Dictionary<string, object>)players[user];
		// A player's tag is made from the id, as the game's PlayerTagManager makes the robots'.
		if (!player.ContainsKey("PlayerTag")) player["PlayerTag"] = PlayerTagManager.Encode(Int(player, "id"));
		// Columns of the userprofile table that a row lacks read as their defaults.
		foreach (string column in new[] { "Exp", "Gold", "Diamond", "VSPoint", "TeamId", "SharedPlane", "Linked", "ADShow" })
		{
			if (!player.ContainsKey(column)) player[column] = 0;
		}
		return player;
	}

	// The userprofile table as the game reads it: records are JSON text.
	static Dictionary<string, object> Profile(IEnumerable<string> keys, Dictionary<string, object> player = null)
	{
		player = player ?? caller;
		return keys.ToDictionary(k => k, k => player[k] is IDictionary || player[k] is IList ? Json.Serialize(player[k]) : player[k]);
	}

	static void Reply(string method, object ps)
	{
		string text = Json.Serialize(new Dictionary<string, object> { { "jsonrpc", "2.0" }, { "method", method }, { "params", ps } });
		pending.Add(Config.encrypt ? DESEncryption.Encrypt(text, Config.privateKey) : text);
	}

	static Dictionary<string, object> Peek(Dictionary<string, object> d, string key)
	{
		object v;
		return d.TryGetValue(key, out v) && v is Dictionary<string, object> ? (Dictionary<string, object>)v : new Dictionary<string, object>();
	}

	static Dictionary<string, object> Table(Dictionary<string, object> d, string key)
	{
		return (Dictionary<string, object>)(d[key] = Peek(d, key));
	}

	static Dictionary<string, object> Rec(string key)
	{
		return Table(caller, key);
	}

	static List<object> List(Dictionary<string, object> d, string key)
	{
		object v;
		return (List<object>)(d[key] = d.TryGetValue(key, out v) && v is List<object> ? v : new List<object>());
	}

	// What the client did not work out itself goes back to it.
	static void Echo(params string[] keys)
	{
		echo.UnionWith(keys);
	}

	static int Int(Dictionary<string, object> d, string key)
	{
		object v;
		return d.TryGetValue(key, out v) ? Convert.ToInt32(v) : 0;
	}

	static void Add(Dictionary<string, object> d, string key, int n)
	{
		d[key] = Int(d, key) + n;
	}

	static void Allow(bool ok)
	{
		if (!ok) throw new Refused(NotAllowed);
	}

	static string Key(CostType t)
	{
		return t == CostType.gold ? "Gold" : t == CostType.diamond ? "Diamond" : t.ToString();
	}

	static Dictionary<string, object> Purse(CostType t)
	{
		return t == CostType.gold || t == CostType.diamond ? caller : Rec(t >= CostType.P1 && t <= CostType.P8 ? "Parts" : "RawMat");
	}

	static int Own(CostType t)
	{
		return Int(Purse(t), Key(t));
	}

	static void Give(CostType t, int n)
	{
		Add(Purse(t), Key(t), n);
	}

	// As the game's CostHelper.ConsumeCost: what is missing is paid in diamonds.
	static void Pay(IEnumerable<Cost> costs)
	{
		int diamonds = 0;
		foreach (Cost c in costs)
		{
			diamonds += CostHelper.CalDiamondForMissing(c.CostType, c.CostValue - Own(c.CostType));
			Give(c.CostType, -Math.Min(c.CostValue, Own(c.CostType)));
		}
		if (diamonds > Own(CostType.diamond)) throw new Refused(NotEnough);
		Give(CostType.diamond, -diamonds);
	}

	static void Pay(Cost cost)
	{
		Pay(new[] { cost });
	}

	static string S(List<object> a, int i)
	{
		return a[i].ToString();
	}

	static int I(List<object> a, int i)
	{
		return Convert.ToInt32(a[i]);
	}

	// Seasons run from the 1st and the 16th of each month, server time zone; back 1: the last season.
	static Dictionary<string, object> Season(int back = 0)
	{
		DateTime day = DateTime.UtcNow.AddSeconds(TimeManager.PRCZoomOffsetSeconds).Date, start = day;
		for (int i = 0; i <= back; i++, day = start.AddDays(-1)) start = new DateTime(day.Year, day.Month, day.Day < 16 ? 1 : 16);
		DateTime end = start.Day == 1 ? start.AddDays(15) : start.AddMonths(1).AddDays(-15);
		return new Dictionary<string, object> { { "startAt", start.ToString("yyyy-MM-dd HH:mm:ss") }, { "endAt", end.ToString("yyyy-MM-dd HH:mm:ss") } };
	}

	// A player's medals of the season that started then: the current record, or the last once a new season began (null: none).
	static Dictionary<string, object> SeasonMedals(Dictionary<string, object> p, object startAt)
	{
		var medals = Peek(p, "MedalRecord");
		return new[] { Peek(medals, "cur"), Peek(medals, "last") }.FirstOrDefault(s => startAt.Equals(s.GetValueOrDefault("startAt")));
	}

	// The season's board of a category (C, B, A, S or T): the players with medals of the season, most first.
	static List<object> Board(object startAt, string category)
	{
		return Table(store, "players").Values.Cast<Dictionary<string, object>>().Select(p => new { p, s = SeasonMedals(p, startAt) }).Where(x => x.s != null)
			.OrderByDescending(x => Int(x.s, category)).Select((x, i) => Row(x.p, x.s, category, i + 1)).ToList<object>();
	}

	static Dictionary<string, object> Row(Dictionary<string, object> p, Dictionary<string, object> season, string category, int rank)
	{
		return new Dictionary<string, object> { { "id", p["id"] }, { "UserAlias", p["UserAlias"] }, { "Medal", Int(season, category) }, { "TotalMedal", Int(season, "T") },
			{ "Exp", Int(p, "Exp") }, { "Rank", rank }, { "TeamId", Int(p, "TeamId") }, { "region", p["region"] } };
	}

	// Achievements whose count the battle record keeps (achievementData's type is its field) are kept as reached (0) once the count
	// reaches their condition, until received (1), as AchievementManager reads them.
	static void Achievements()
	{
		var battle = Peek(caller, "BattleRecord");
		foreach (var a in (Dictionary<string, object>)Json.Deserialize(ConfigDataHelper.ReadFileContent("achievementData")))
		{
			var item = (Dictionary<string, object>)a.Value;
			string type = item["type"].ToString();
			if (battle.ContainsKey(type) && Int(battle, type) >= Int(item, "condition") && !Peek(caller, "Achievement").ContainsKey(a.Key)) Rec("Achievement")[a.Key] = 0;
		}
	}

	static partial class Requests
	{
		// The profile's medal total is the current season's, the achievements its counts reached are kept; the day's and the week's
		// offers are renewed.
		static void Login(List<object> a)
		{
			caller["VSPoint"] = Int(SeasonMedals(caller, Season()["startAt"]) ?? new Dictionary<string, object>(), "T");
			Achievements();
			Offers();
			var data = Profile(caller.Keys.ToList());
			data["srvTm"] = Now;
			data["Season"] = Season();
			// The announcements the operators posted (tables of the store, for every player).
			foreach (string k in new[] { "Announcement", "LoginAnnouncement" })
			{
				if (store.ContainsKey(k)) data[k] = store[k];
			}
			Reply("Login", data);
		}

		static void NewChangeAlias(List<object> a)
		{
			if (I(a, 1) != 0)
			{
				var rec = Rec("UserAliasRecord");
				if (Int(rec, "changed") >= 1) Pay(new Cost(CostType.diamond, DataMgrSingleton<UtilArgs>.Inst.ChangeNameDiamond));
				Add(rec, "changed", 1);
			}
			caller["UserAlias"] = S(a, 0);
		}

		static void ChangeAvatar(List<object> a)
		{
			caller["UserAvatar"] = S(a, 0);
		}

		static void BindFaceBook(List<object> a)
		{
			caller["FacebookId"] = S(a, 0);
		}

		static void UnBindFaceBook(List<object> a)
		{
			caller["FacebookId"] = string.Empty;
		}

		static void SharedPlaneSuccess(List<object> a)
		{
			Allow(Int(caller, "SharedPlane") == 0);
			caller["SharedPlane"] = 1;
			Give(CostType.diamond, DataMgrSingleton<UtilArgs>.Inst.sharePlaneReward);
		}

		static void ReceiveAchievmentReward(List<object> a)
		{
			var rec = Rec("Achievement");
			Allow(Int(rec, S(a, 0)) == 0);
			rec[S(a, 0)] = 1;
			Give(CostType.diamond, DataMgrSingleton<AchievementDataMgr>.Inst.GetAchievement(S(a, 0)).reward);
		}

		static void CompleteTutorialStage(List<object> a)
		{
			Rec("Tutorial")[S(a, 0)] = 1;
		}

		// The week's discount the player's record names (dtf type; dc cannon, dm missile) holds for the config's number of purchases.
		static void PurchaseWeaponV2(List<object> a)
		{
			WeaponPrice price = DataMgrSingleton<WeaponPriceMgr>.Inst.GetWeaponPrice(S(a, 0));
			var discounts = DataMgrSingleton<WeaponDiscountDataMgr>.Inst;
			var rec = Peek(Rec("Weapon"), "discount");
			bool cannon = DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponProperty(S(a, 0)).weaponType == WeaponType.Cannon;
			string times = cannon ? "pct" : "pmt";
			WeaponDiscountInfo off = discounts.IsOpen && S(a, 0).Equals(rec.GetValueOrDefault(cannon ? "dc" : "dm")) && Int(rec, times) < discounts.PurchaseLimitTimes
				? discounts.FindWeaponDiscountInfo(rec.GetValueOrDefault("dtf") as string, S(a, 0)) : null;
			Pay(off == null ? price.Cost : new Cost(price.Cost.CostType, off.costValue));
			Add(Rec("Weapon"), S(a, 0), off == null ? price.Amount : off.amount);
			if (off != null) Add(rec, times, 1);
		}

		static void UpgradeTech(List<object> a)
		{
			var tech = Table(Rec("Technology"), S(a, 0));
			int lev = Int(tech, S(a, 1));
			Allow(lev < DataMgrSingleton<TechMaxLevMgr>.Inst.GetTechMaxLev(I(a, 1)));
			Pay(DataMgrSingleton<TechPriceMgr>.Inst.GetTechPrice(S(a, 0), I(a, 1), lev + 1).costList);
			tech[S(a, 1)] = lev + 1;
		}

		static void UpgradePlaneLevel(List<object> a)
		{
			string plane = S(a, 0);
			var up = DataMgrSingleton<PlaneUpgradeDataMgr>.Inst;
			var levels = Rec("PlaneLevel");
			var bp = Rec("Blueprint");
			int lev = Math.Max(Int(levels, plane), 1), need = up.GetUpgradeBlueprint(plane, lev);
			Allow(lev < up.GetPlaneMaxLevel(plane) && Int(bp, plane) >= need);
			Pay(new Cost(CostType.gold, up.GetUpragdeGold(plane, lev)));
			Add(bp, plane, -need);
			levels[plane] = lev + 1;
		}

		static void PurchasePlane(List<object> a)
		{
			var planes = List(caller, "OwnerPlanes");
			Allow(!planes.Contains(S(a, 0)));
			PlaneEtcInfo info = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(S(a, 0));
			Pay(I(a, 1) == 2 ? info.AdvCost : info.Cost);
			planes.Add(S(a, 0));
			if (!caller.ContainsKey("PushPlane")) return;
			var push = Rec("PushPlane");
			List(push, info.Category.ToString()).Remove(S(a, 0));
			if (S(a, 0).Equals(push["code"])) push["buyed"] = true;
			Echo("PushPlane");
		}

		static void PurchasePushPlane(List<object> a)
		{
			PurchasePlane(a);
		}

		static void PurchaseFestivalPushPlane(List<object> a)
		{
			PurchasePlane(a);
		}

		static void FreshPushPlane(List<object> a)
		{
			var push = Rec("PushPlane");
			foreach (string category in new[] { "C", "B", "A", "S" }) List(push, category);
			if (S(a, 2) == "1") push[S(a, 1)] = new List<object>();
			List(push, S(a, 1)).Add(S(a, 0));
			push["code"] = S(a, 0);
			push["time"] = Now + TimeManager.PRCZoomOffsetSeconds;
			push["buyed"] = false;
			Echo("PushPlane");
			Reply("Broadcast", "FreshPushPlaneSuc");
		}

		static void InstallEquipment(List<object> a)
		{
			var detail = EquipmentRecordIndexDetail.DissectToDetail(S(a, 1));
			Allow(List(caller, "SpareSlot").Remove(S(a, 1)));
			Pay(DataMgrSingleton<EquipmentSynthesizeMgr>.Inst.GetInstallPrice(S(a, 0), detail.equipType, detail.level));
			var active = List(Rec("ActiveEquipments"), S(a, 0));
			active.RemoveAll(e => EquipmentRecordIndexDetail.DissectToDetail(e.ToString()).equipType == detail.equipType);
			active.Add(S(a, 1));
		}

		static void UninstallEquipment(List<object> a)
		{
			var detail = EquipmentRecordIndexDetail.DissectToDetail(S(a, 1));
			Allow(List(caller, "SpareSlot").Count < DataMgrSingleton<UtilArgs>.Inst.EquipRepMaxVolume && List(Rec("ActiveEquipments"), S(a, 0)).Remove(S(a, 1)));
			Pay(DataMgrSingleton<EquipmentSynthesizeMgr>.Inst.GetUninstalPrice(S(a, 0), detail.equipType, detail.level));
			List(caller, "SpareSlot").Add(S(a, 1));
			Rec("Timing").Remove("Equip_" + S(a, 0) + "_" + S(a, 1));
		}

		static void StrengthenEquipment(List<object> a)
		{
			var detail = EquipmentRecordIndexDetail.DissectToDetail(S(a, 1));
			var synth = DataMgrSingleton<EquipmentSynthesizeMgr>.Inst;
			Allow(List(Rec("ActiveEquipments"), S(a, 0)).Contains(S(a, 1)));
			Pay(synth.GetStrengthenPrice(detail.equipType, detail.level));
			Rec("Timing")["Equip_" + S(a, 0) + "_" + S(a, 1)] = new Dictionary<string, object> { { "s", a[2] }, { "t", synth.GetStrengthenSustain(detail.equipType, detail.level) } };
		}

		static void ReclaimEquipment(List<object> a)
		{
			var detail = EquipmentRecordIndexDetail.DissectToDetail(S(a, 0));
			Allow(List(caller, "SpareSlot").Remove(S(a, 0)));
			Cost gain = DataMgrSingleton<EquipmentSynthesizeMgr>.Inst.GetReclaim(detail.equipType, detail.level);
			Give(gain.CostType, gain.CostValue);
			if (detail.level == 3) Add(Rec("BattleRecord"), "ReclEpicCnt", 1);
		}

		static void SellPart(List<object> a)
		{
			var parts = Rec("Parts");
			Allow(Int(parts, S(a, 0)) >= I(a, 1));
			Add(parts, S(a, 0), -I(a, 1));
			Cost price = DataMgrSingleton<PartsDataMgr>.Inst.GetSellPartPrice(CostHelper.ConvertCostType(S(a, 0)));
			Give(price.CostType, price.CostValue * I(a, 1));
		}

		static void GoldExchange(List<object> a)
		{
			GoldExchange exchange = DataMgrSingleton<GoldExchangeDataMgr>.Inst.GetExchangeData()[S(a, 0)];
			Pay(new Cost(CostType.diamond, exchange.diamond));
			Give(CostType.gold, exchange.gold + DataMgrSingleton<FestivalShopAddDataMgr>.Inst.GetShopAddition().goldAdd[exchange.index]);
			Echo("Gold", "Diamond");
		}

		static void PurchasePremium(List<object> a)
		{
			var premiums = DataMgrSingleton<PremiumDataMgr>.Inst;
			Premium premium = premiums.GetPremium(I(a, 0));
			Pay(premium.price);
			var rec = Rec("Premium");
			string key = premiums.GetPremium(premium.type).id.ToString();
			string[] old = (rec.ContainsKey(key) ? rec[key].ToString() : "0@0").Split('@');
			double left = double.Parse(old[0]), start = double.Parse(old[1]);
			rec[key] = left - (Now - start) > 0 ? (left + premium.time) + "@" + start : premium.time + "@" + Now;
		}

		static void ReceiveLoginBonus(List<object> a)
		{
			foreach (Dictionary<string, object> bonus in (List<object>)Json.Deserialize(S(a, 2)))
			{
				string hash = bonus["hash"].ToString();
				int num = Convert.ToInt32(bonus["num"]);
				string category = bonus["bc"].ToString();
				if (category == "Cannon" || category == "Missile") Add(Rec("Weapon"), hash, num);
				else Give(CostHelper.ConvertCostType(hash), num);
			}
			Rec("LoginBonus")["time"] = a[0];
		}

		static void RecordAttackEndless(List<object> a)
		{
			var endless = Table(Rec("ActivityMode"), "endless");
			if (Convert.ToDouble(endless.GetValueOrDefault("cst", 0)) != Convert.ToDouble(a[0])) endless["tms"] = 0;
			Add(endless, "tms", 1);
			endless["cst"] = a[0];
		}

		static void ResetActivityModePeriod(List<object> a)
		{
			bool endless = S(a, 0) == GameModes.Endless.ToString();
			Rec("ActivityMode")[endless ? "endless" : "dare"] = endless
				? new Dictionary<string, object> { { "wav", 0 }, { "tms", 0 }, { "cst", 0 }, { "prd", a[1] } }
				: new Dictionary<string, object> { { "stg", 1 }, { "prd", a[1] } };
		}

		static void EscapeDelVSPoint(List<object> a)
		{
			var cur = SeasonNow();
			cur[S(a, 1)] = Math.Max(0, Int(cur, S(a, 1)) + I(a, 0));
			Total(cur);
			Reply("Broadcast", "EscapeDelVsPointSuc");
		}

		static void RefreshLocalInfo(List<object> a)
		{
			caller["LocalInfo"] = a;
		}

		// Nobody pays in the editor: its purchases are never granted.
		static void InAppPurchase_Editor(List<object> a)
		{
			Reply("VerificationFailed", S(a, 0));
		}

		static void GetToken(List<object> a)
		{
			Reply("UpdateToken", "user_" + caller["region"] + "_" + caller["id"]);
		}

		static void ReportUser(List<object> a)
		{
			Table(store, "reports")[S(a, 0)] = Int(Table(store, "reports"), S(a, 0)) + 1;
			Reply("ReportSuccess", new Dictionary<string, object> { { "ReportId", a[0] } });
		}

		static void GetPlayerInfo_Region(List<object> a)
		{
			var player = Table(store, "players").Values.Cast<Dictionary<string, object>>().FirstOrDefault(p => Convert.ToInt32(p["id"]) == I(a, 0));
			Allow(player != null);
			var shown = new[] { "id", "region", "UserAlias", "UserAvatar", "PlayerTag", "Exp", "BattleRecord", "OwnerPlanes", "MedalRecord", "TeamId" };
			var info = Profile(shown.Where(player.ContainsKey), player);
			var team = Peek(Peek(store, "teams"), Int(player, "TeamId").ToString());
			foreach (string k in new[] { "TeamName", "TeamAvatar" }.Where(team.ContainsKey)) info[k] = team[k];
			Reply("UpdatePlayerInfo", info);
		}

		// This season's board and the top three of the last season's.
		static void GetTopPlayersLeaderboard(List<object> a)
		{
			var rows = Board(Season()["startAt"], S(a, 0));
			Reply("UpdateLeaderboard", new Dictionary<string, object> { { "Category", S(a, 0) }, { "TopPlayers", rows },
				{ "RelatePlayers", rows.Where(r => ((Dictionary<string, object>)r)["id"].Equals(caller["id"])).ToList() },
				{ "LastTopPlayers", Board(Season(1)["startAt"], S(a, 0)).Take(3).ToList() } });
		}

		static void GetFriendsLeaderboard(List<object> a)
		{
			var ids = (List<object>)a[0];
			var rows = Table(store, "players").Values.Cast<Dictionary<string, object>>().Where(p => p == caller || ids.Contains(p.ContainsKey("FacebookId") ? p["FacebookId"] : null))
				.Select(p => Row(p, SeasonMedals(p, Season()["startAt"]) ?? new Dictionary<string, object>(), "T", 0)).ToList<object>();
			Reply("UpdateLeaderboardFriend", new Dictionary<string, object> { { "FriendPlayers", rows } });
		}
	}
}
