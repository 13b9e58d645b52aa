// Stand-in for the game's back end, its rewards: daily tasks and their chests, mail and its rewards, gift codes,
// festival gifts and the monthly card's daily diamonds. Mail is kept per player ("Inbox"), gift codes in the store ("giftCodes": {code: gift}).
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

public static partial class GameServer
{
	const int TaskCooldown = 2 * 3600;

	static DateTime ZoomNow { get { return DateTime.UtcNow.AddSeconds(TimeManager.PRCZoomOffsetSeconds); } }
	static string Today { get { return ZoomNow.ToString("yyyy-MM-dd"); } }

	static Dictionary<string, object> Cfg(string file)
	{
		return (Dictionary<string, object>)Json.Deserialize(ConfigDataHelper.ReadFileContent(file));
	}

	// "<cost type>|n,..."
	static void Give(object rewards)
	{
		foreach (Cost c in DataUtil.ParseCostList(rewards.ToString())) Give(c.CostType, c.CostValue);
	}

	static void Grant(int gold, int diamond, Dictionary<string, object> weapons)
	{
		Give(CostType.gold, gold);
		Give(CostType.diamond, diamond);
		var owned = Rec("Weapon");
		foreach (var w in weapons ?? new Dictionary<string, object>()) Add(owned, w.Key, Convert.ToInt32(w.Value));
		Echo("Gold", "Diamond", "Weapon");
	}

	// The score chest the tasks and free chests fill (three in turn): each needs 50 points and holds 10 diamonds.
	static Dictionary<string, object> ScoreChest()
	{
		var chest = Rec("ScoreChest");
		if (!chest.ContainsKey("id"))
		{
			chest["id"] = 1;
			chest["score"] = 50;
			chest["rwd"] = "diamond|10";
		}
		Echo("ScoreChest");
		return chest;
	}

	// A slot waits for its next task until its time ("next").
	static bool Waiting(Dictionary<string, object> slot)
	{
		return Convert.ToDouble(slot.GetValueOrDefault("next", 0)) > Now;
	}

	// A fight's kills count toward the Kill tasks, a won fight toward the Win tasks.
	static void CountTasks(int kills, bool won)
	{
		var cfg = Cfg("commonTaskCfg");
		foreach (var slot in Rec("CommonTask").Values.OfType<Dictionary<string, object>>().Where(t => Int(t, "id") > 0 && !Waiting(t)))
		{
			string name = ((Dictionary<string, object>)cfg[Int(slot, "id").ToString()])["name"].ToString();
			slot["cur"] = Math.Min(Int(slot, "tgt"), Int(slot, "cur") + (name == "Kill" ? kills : name == "Win" && won ? 1 : 0));
		}
		Echo("CommonTask");
	}

	static void NewTask(Dictionary<string, object> slot)
	{
		var cfg = Cfg("commonTaskCfg");
		var task = cfg.ElementAt(new Random().Next(cfg.Count));
		var item = (Dictionary<string, object>)task.Value;
		slot["id"] = int.Parse(task.Key);
		slot["next"] = 0;
		slot["cur"] = 0;
		slot["tgt"] = item["tgtNum"];
		slot["rwd"] = item["reward"];
		ScoreChest();
	}

	static partial class Requests
	{
		static void RefreshCommonTask(List<object> a)
		{
			var slot = Table(Rec("CommonTask"), S(a, 0));
			if (Int(slot, "id") == 0 && Int(slot, "next") <= Now) NewTask(slot);
			Echo("CommonTask");
		}

		// Once a day a slot waiting for its next task gets a task at once.
		static void ManualReplaceCommonTask(List<object> a)
		{
			var tasks = Rec("CommonTask");
			var slot = Table(tasks, S(a, 0));
			Allow(!Today.Equals(tasks.GetValueOrDefault("rep")) && (Int(slot, "id") == 0 || Waiting(slot)));
			tasks["rep"] = Today;
			NewTask(slot);
			Echo("CommonTask");
		}

		static void ReceiveCommonTaskReward(List<object> a)
		{
			var slot = Table(Rec("CommonTask"), S(a, 0));
			Allow(Int(slot, "id") > 0 && !Waiting(slot) && Int(slot, "cur") >= Int(slot, "tgt"));
			Give(slot["rwd"]);
			Add(ScoreChest(), "cur", CfgDataCollection.GetCommonTaskCfgData(true).GetCommonTaskCfgDetail(Int(slot, "id")).score);
			NewTask(slot);
			slot["next"] = Now + TaskCooldown;
			Echo("CommonTask");
		}

		static void ReceiveScoreChest(List<object> a)
		{
			var chest = ScoreChest();
			Allow(I(a, 0) == Int(chest, "id") && Int(chest, "cur") >= Int(chest, "score"));
			Add(chest, "cur", -Int(chest, "score"));
			chest["id"] = Int(chest, "id") % 3 + 1;
			Give(chest["rwd"]);
		}

		// A new day's free chests, open on the days of freeChestCfg (days from Monday): blueprints of a plane of the data at once, then
		// gold and diamonds, each an hour after the last.
		static void RefreshFreeChest(List<object> a)
		{
			var rec = Rec("FreeChest");
			Echo("FreeChest");
			if (Today.Equals(rec.GetValueOrDefault("day"))) return;
			var cfg = Cfg("freeChestCfg");
			int day = (int)(ZoomNow - TimeManager.GetWeekFirstDay(ZoomNow)).TotalDays;
			rec["day"] = Today;
			rec["open"] = cfg.Keys.Any(k => ActivityModeLimitDataMgr.ReadTime(k, cfg) / 86400 == day);
			rec["start"] = Now;
			string[] planes = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.PlaneIDs;
			rec["chests"] = new List<object> {
				new Dictionary<string, object> { { "score", 10 }, { "type", "BP-" + planes[dice.Next(planes.Length)] }, { "amount", 3 }, { "wait", 0 } },
				new Dictionary<string, object> { { "score", 10 }, { "type", "gold" }, { "amount", 200 }, { "wait", 3600 } },
				new Dictionary<string, object> { { "score", 10 }, { "type", "diamond" }, { "amount", 5 }, { "wait", 3600 } } };
		}

		// Each in turn, when its wait since the last one is over.
		static void ReceiveFreeChest(List<object> a)
		{
			var rec = Rec("FreeChest");
			var chests = List(rec, "chests").Cast<Dictionary<string, object>>().ToList();
			int id = I(a, 0);
			Allow(true.Equals(rec.GetValueOrDefault("open")) && id >= 1 && id <= chests.Count && Int(chests[id - 1], "rcv") == 0
				&& (id == 1 || Int(chests[id - 2], "rcv") == 1) && Convert.ToDouble(rec["start"]) + Int(chests[id - 1], "wait") <= Now);
			var chest = chests[id - 1];
			chest["rcv"] = 1;
			rec["start"] = Now;
			string type = chest["type"].ToString();
			if (type.StartsWith("BP-")) Grant("CAD-" + type.Substring(3), Int(chest, "amount"));
			else Give(DataUtil.ParseCostType(type), Int(chest, "amount"));
			Add(ScoreChest(), "cur", Int(chest, "score"));
			Echo("FreeChest");
		}

		static void ReceiveInboxReward(List<object> a)
		{
			int uid = I(a, 0);
			var mail = List(caller, "Inbox").Cast<Dictionary<string, object>>().FirstOrDefault(m => Int(m, "uid") == uid);
			var received = List(caller, "InboxReward");
			Allow(mail != null && mail.ContainsKey("reward") && !received.Any(r => Convert.ToInt32(r) == uid));
			received.Add(uid);
			var reward = new InboxReward((Dictionary<string, object>)mail["reward"]);
			Grant(reward.gold, reward.diamond, reward.weapons);
			Echo("InboxReward");
		}

		// A code the store knows, once per player.
		static void ReceiveChannelGift(List<object> a)
		{
			var used = List(caller, "GiftCodes");
			object gift;
			Allow(Table(store, "giftCodes").TryGetValue(S(a, 0), out gift) && !used.Contains(S(a, 0)));
			used.Add(S(a, 0));
			ChannelGift content = DataMgrSingleton<ChannelGiftDataManager>.Inst.GetGift(gift.ToString());
			Grant(content.gold, content.diamond, content.weapons);
			Reply("ReceiveGiftSuccess", gift);
		}

		static void ReceiveGift(List<object> a)
		{
			ReceiveChannelGift(a);
		}

		// Once in each period of the festival.
		static void ReceiveFestivalGift(List<object> a)
		{
			var gift = new FestivalGiftDataMgr.FestivalGiftCfgItem(S(a, 0), (Dictionary<string, object>)Cfg("festivalGift")[S(a, 0)]);
			var rec = Rec("FestivalGift");
			double now = Now + TimeManager.PRCZoomOffsetSeconds, last = Convert.ToDouble(rec.GetValueOrDefault(S(a, 0), 0));
			Allow(gift.hasGift && gift.IsActive(now) && !(last >= gift.startTime && last <= gift.endTime));
			rec[S(a, 0)] = now;
			Grant(gift.gold, gift.diamond, gift.weapons);
			Echo("FestivalGift");
			Reply("Broadcast", "UpdateInbox");
		}
	}
}
