/*
 * Drives the store and related purchase pages through GameRun clicks on a hangar started from a
 * JSON player record. Each test then checks both the page texts and sprites and the resulting
 * state in UserProfile, the record managers and GameRun.Saved(). The helpers build the shared
 * start: ToHangar splices extra record fields after fixed experience, gold and diamonds, ToStore
 * opens the store from it, and Page fetches whichever page PageController has active. Billing goes
 * through GoogleIAB: without payNextPurchase a purchase fails, and BuyUnpaid checks that
 * started-then-failed message sequence. Most tests end by asserting that GameRun.Errors stayed
 * empty.
 */
using System.Collections.Generic;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class StoreTests
	{
		// The start for a returning player (at level 2 the store is open) with 1000 gold and 100 diamonds and the given records.
		static Transform ToHangar(string records = "", int exp = 100)
		{
			// The records text is appended after Diamond, so a caller can add fields or repeat a
			// key; the tests that pass Diamond 5 or Gold 12000 expect the repeated key to replace
			// the default, e.g. 5 diamonds instead of 100.
			return GameRun.ToHangar("\"Exp\":" + exp + ",\"Gold\":1000,\"Diamond\":100" + records);
		}

		static Transform ToStore(string records = "")
		{
			// With the default 100 experience the player is at level 2, so Store opens StorePage;
			// the last test passes 0 experience and gets the lock page instead.
			GameRun.Click(ToHangar(records), "Store");
			return Page("StorePage");
		}

		static Transform Page(string name)
		{
			// GetActivePage returns null for a page that is not active, as several tests assert,
			// so here that case throws a NullReferenceException instead of returning null.
			return PageController.inst.GetActivePage(name).transform;
		}

		// A purchase that goes to billing: it starts and fails unpaid.
		static void BuyUnpaid(Transform page, string path)
		{
			// The listener is removed right after the click so later purchase messages do not land
			// in this list; the two states are checked immediately, so the click has to carry
			// billing through to its failure.
			var states = new List<IAPPurchaseState>();
			Callback<IAPPurchaseState> watch = states.Add;
			Messenger<IAPPurchaseState>.AddListener(IAPManager.MSG_IAPPurchaseState, watch);
			GameRun.Click(page, path);
			Messenger<IAPPurchaseState>.RemoveListener(IAPManager.MSG_IAPPurchaseState, watch);
			Assert.Equal(new[] { IAPPurchaseState.PurchaseStarted, IAPPurchaseState.PurchaseFailed }, states);
		}

		// The market item of that name.
		static Transform Item(Transform items, string name)
		{
			// First throws InvalidOperationException when no child's Name label matches, so a
			// missing item fails the test at the lookup.
			return items.Cast<Transform>().First(i => GameRun.Text(i, "Name") == name);
		}

		[Fact]
		public void Market_items_are_bought_at_a_rising_price_until_sold_out_and_its_equipment_goes_to_the_repository()
		{
			// The hangar transform is kept so the test can go back to it and open the lab after
			// the store closes.
			Transform main = ToHangar("", 2800);
			GameRun.Click(main, "Store");
			Transform items = Page("StorePage").Find("Scroll/Table/Market/Items");
			Assert.Equal(7, items.childCount);
			Transform missile = Item(items, LocalizeUtils.GetWeaponName("MS2"));
			Assert.Equal("3", GameRun.Text(missile, "Stock"));
			Assert.Equal("Icon_Gold", GameRun.Sprite(missile, "Cost/Icon"));
			Assert.False(GameRun.Shown(missile, "CAD") || GameRun.Shown(missile, "Grade"));
			int missiles = WeaponRecordHelper.GetAmountLeft("MS2");
			// Buying MS2 costs 250 gold (1000 to 750), adds 10 missiles, lowers the stock from 3
			// to 2 and raises the next price shown to 500.
			GameRun.Click(missile, "");
			GameRun.Click(Page("MarketConfirmPage"), "Purchase");
			Assert.Equal(750, UserProfile.inst.Gold);
			Assert.Equal(missiles + 10, WeaponRecordHelper.GetAmountLeft("MS2"));
			Assert.Equal("2", GameRun.Text(missile, "Stock"));
			Assert.Equal("500", GameRun.Text(missile, "Cost"));
			GameRun.Click(Page("MarketConfirmPage"), "Close");

			// The blueprint is priced in diamonds and shows its plane's CAD image and the class B
			// grade.
			Transform blueprint = Item(items, "B08");
			Assert.Equal(new object[] { true, "Icon_B", "Icon_Diamond" }, new object[] { GameRun.Shown(blueprint, "CAD"), GameRun.Sprite(blueprint, "Grade"), GameRun.Sprite(blueprint, "Cost/Icon") });
			Assert.Equal("BP_B08", GameRun.Sprite(blueprint, "CAD"));
			// Two purchases: the confirm page asks 5 then 10 diamonds, so 100 − 5 − 10 = 85
			// diamonds remain and 2 B08 blueprints are owned.
			foreach (string cost in new[] { "5", "10" })
			{
				GameRun.Click(blueprint, "");
				Transform confirm = Page("MarketBluePrintConfirmPage");
				Assert.Equal(cost, GameRun.Text(confirm, "CostVal"));
				// Locked stays shown and UpgradeReady hidden; the push-plane test shows that only
				// C01 is owned at the start, so B08's plane is not.
				Assert.Equal(new object[] { "Icon_Diamond", "Icon_B", true, false }, new object[] { GameRun.Sprite(confirm, "CostVal/Icon"), GameRun.Sprite(confirm, "Grade"), GameRun.Shown(confirm, "Locked"), GameRun.Shown(confirm, "UpgradeReady") });
				GameRun.Click(Page("MarketBluePrintConfirmPage"), "Purchase");
			}
			Assert.Equal(85, UserProfile.inst.Diamond);
			Assert.Equal(2, Singleton<BlueprintRecordMgr>.inst.GetOwnBlueprint("B08"));
			Assert.Equal("0", GameRun.Text(blueprint, "Stock"));
			// With the stock at 0, a click opens the sold-out ConfirmPage and no blueprint confirm
			// page; the saved record holds 85 as a long, the type the saved JSON gives integers.
			GameRun.Click(blueprint, "");
			Assert.Null(PageController.inst.GetActivePage("MarketBluePrintConfirmPage"));
			Assert.Equal("This item is sold out.", GameRun.Text(Page("ConfirmPage"), "Message"));
			Assert.Equal(85L, GameRun.Saved()["Diamond"]);

			// The equipment item shows what it made once bought, and the equipment is in the lab's repository.
			Transform armour = Item(items, "Armour Mk I");
			Assert.Equal("1", GameRun.Text(armour, "Stock"));
			GameRun.Click(armour, "");
			Transform equip = Page("MarketEquipConfirmPage");
			// The equipment costs 300 gold, taking 750 to the 450 checked in the save; the 60
			// frames give the purchase and its save time to complete before the record is read.
			Assert.Equal("300", GameRun.Text(equip, "Cost/Val"));
			Assert.False(equip.Find("Equip").gameObject.activeSelf);
			GameRun.Click(equip, "Purchase");
			EngineHost.RunFrames(60);
			// SpareSlot is saved as a list of equipment ids; only the A_1_1_ prefix of the new id
			// is checked, and the same id is the single entry in EquipRecordMgr's spare list.
			var spare = (List<object>)GameRun.Saved()["SpareSlot"];
			Assert.Single(spare);
			Assert.StartsWith("A_1_1_", spare[0].ToString());
			Assert.Equal(spare[0], EquipRecordMgr.Inst.SpareEquipList.Single());
			Assert.Equal(450L, GameRun.Saved()["Gold"]);
			// The generated name is read from the confirm page, which now shows the Equip panel in
			// place of Purchase, and is later matched against the lab's first repository slot.
			string name = GameRun.Text(equip, "Equip/Name");
			Assert.StartsWith("Armour Mk I", name);
			Assert.True(equip.Find("Equip").gameObject.activeSelf);
			Assert.False(equip.Find("Purchase").gameObject.activeSelf);
			GameRun.Click(equip, "Close");
			Assert.Null(PageController.inst.GetActivePage("MarketEquipConfirmPage"));
			Assert.Equal("0", GameRun.Text(armour, "Stock"));
			GameRun.Click(Page("StorePage"), "Close");
			// Tab3 of the lab's EquipmentPage shows the repository, whose first grid cell must
			// hold the item just bought.
			GameRun.Click(main, "Lab");
			Transform lab = GameObject.Find("EquipmentPage").transform;
			GameRun.Click(lab, "Tab3");
			Assert.Equal(name, GameRun.Text(lab, "Repository/Grid/0/Equip/Name"));
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void An_owned_planes_blueprint_shows_its_upgrade_ready_once_bought_to_the_count()
		{
			// The player already owns 4 C01 blueprints and the C01 plane, so the item is priced in
			// gold and unlocked, and one purchase reaches the 5 of 5 that switches the page to
			// UpgradeReady.
			Transform blueprint = Item(ToStore(",\"Blueprint\":{\"C01\":4}").Find("Scroll/Table/Market/Items"), "C01");
			Assert.Equal(new[] { "Icon_C", "Icon_Gold" }, new[] { GameRun.Sprite(blueprint, "Grade"), GameRun.Sprite(blueprint, "Cost/Icon") });
			GameRun.Click(blueprint, "");
			Transform confirm = Page("MarketBluePrintConfirmPage");
			Assert.Equal(new object[] { "4/5", "Icon_Gold", false, false, true }, new object[] { GameRun.Text(confirm, "Progress"), GameRun.Sprite(confirm, "CostVal/Icon"), GameRun.Shown(confirm, "Locked"), GameRun.Shown(confirm, "UpgradeReady"), GameRun.Shown(confirm, "Arrow") });
			GameRun.Click(confirm, "Purchase");
			Assert.Equal(new object[] { "5/5", false, true }, new object[] { GameRun.Text(confirm, "Progress"), GameRun.Shown(confirm, "Locked"), GameRun.Shown(confirm, "UpgradeReady") });
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_new_day_brings_a_market_of_the_data_items_in_full_stock()
		{
			ToStore();
			// All 7 market records must have a rec of 0, and MarketCurID must lie within the last
			// 86400 seconds of server time, tying the market to the current day.
			List<MarketRecItem> market = MarketRecordMgr.inst.getRecItemList();
			Assert.Equal(7, market.Count);
			Assert.All(market, item => Assert.Equal(0, item.rec));
			Assert.True(MarketRecordMgr.inst.MarketCurID > TimeManager.inst.ServerTimeZoomNow - 86400);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void Diamonds_are_exchanged_for_gold_with_the_festival_addition()
		{
			Transform store = ToStore();
			// The first exchange gives 1000 gold plus an addition of 10, shown as 1010; after the
			// confirm button is notified through UICamera and 30 frames run, diamonds go from 100
			// to 90 and gold to 1000 + 1010 = 2010.
			Assert.Equal("1000", GameRun.Text(store, "Scroll/Table/GoldExchange/Items/0/Amount"));
			Assert.Equal("10", GameRun.Text(store, "Scroll/Table/GoldExchange/Items/0/Add"));
			GameRun.Click(store, "Scroll/Table/GoldExchange/Items/0");
			ExchangeConfirmPage confirm = Page("ExchangeConfirmPage").GetComponent<ExchangeConfirmPage>();
			Assert.Equal(1010, confirm.Count);
			UICamera.Notify(confirm.centerButton, "OnClick", null);
			EngineHost.RunFrames(30);
			Assert.Equal(90, UserProfile.inst.Diamond);
			Assert.Equal(2010, UserProfile.inst.Gold);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void Too_few_diamonds_for_gold_send_to_the_store_diamonds_and_nothing_is_exchanged()
		{
			// Diamond 5 replaces the default 100 and is too few for the 10 the exchange costs, so
			// confirming leads to NeedMoreMoneyPage, whose OK returns to the store with gold and
			// diamonds unchanged.
			GameRun.Click(ToStore(",\"Diamond\":5"), "Scroll/Table/GoldExchange/Items/0");
			UICamera.Notify(Page("ExchangeConfirmPage").GetComponent<ExchangeConfirmPage>().centerButton, "OnClick", null);
			EngineHost.RunFrames(30);
			GameRun.Click(Page("NeedMoreMoneyPage"), "OK");
			Assert.Null(PageController.inst.GetActivePage("NeedMoreMoneyPage"));
			Assert.NotNull(PageController.inst.GetActivePage("StorePage"));
			Assert.Equal(5, UserProfile.inst.Diamond);
			Assert.Equal(1000, UserProfile.inst.Gold);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_diamond_purchase_goes_to_billing_which_fails_it_unpaid_and_nothing_is_granted()
		{
			Transform store = ToStore();
			// After the failed purchase the page's purchaseInProgress flag is cleared, and neither
			// the profile nor the saved record gains diamonds.
			BuyUnpaid(store, "Scroll/Table/Diamond/Items/0");
			Assert.False(store.Find("Scroll/Table/Diamond").GetComponent<DiamondPageLogic>().purchaseInProgress);
			Assert.Equal(100, UserProfile.inst.Diamond);
			Assert.Equal(100L, GameRun.Saved()["Diamond"]);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_paid_diamond_purchase_is_verified_and_gives_the_diamonds_with_the_festival_addition()
		{
			Transform store = ToStore();
			// payNextPurchase makes the next purchase paid; the first diamond pack then yields 61
			// diamonds on top of the 100 held.
			GoogleIAB.payNextPurchase();
			GameRun.Click(store.Find("Scroll/Table/Diamond/Items"), "0");
			Assert.Equal(161, UserProfile.inst.Diamond);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_supply_box_is_bought_and_opened_to_its_random_bonus()
		{
			Transform store = ToStore();
			Assert.Equal("Icon_Gold", GameRun.Sprite(store, "Scroll/Table/SupplyBox/Items/0/Cost/Icon"));
			GameRun.Click(store, "Scroll/Table/SupplyBox/Items/0");
			// The box info lists the blueprints by class, matching the counts checked after
			// opening: A03 2, B08 3, C01 4.
			Assert.Equal("2 class A blueprints\n3 class B blueprints\n4 class C blueprints", GameRun.Text(Page("SupplyPurchasePage"), "BoxInfo"));
			Assert.Equal("Icon_Gold", GameRun.Sprite(Page("SupplyPurchasePage"), "CostVal/Icon"));
			GameRun.Click(Page("SupplyPurchasePage"), "Purchase");
			Transform bonus = Page("SupplyBonusPage");
			Dictionary<string, int> got = new Dictionary<string, int>();
			var grades = new Dictionary<string, string> { { "B08", "Icon_B" }, { "C01", "Icon_C" }, { "A03", "Icon_A" } };
			int i = 0;
			// The bonus items are compared in order with the Bonus children, the i-th item with
			// child i; keys such as Pay-Gold join the main class and the object id.
			foreach (SupplyBoxObject item in SupplyBoxRecMgr.Inst.GetSupplyBoxBonus())
			{
				got[item.mainClass + "-" + item.objectID] = item.amout;
				// A blueprint is marked with its plane's class.
				Transform reveal = bonus.Find("Bonus/" + i++ + "/Reveal");
				Assert.Equal(item.mainClass == SupplyBox_Market_Class.CAD, GameRun.Shown(reveal, "Grade"));
				if (GameRun.Shown(reveal, "Grade")) Assert.Equal(new[] { grades[item.objectID], "BP_" + item.objectID }, new[] { GameRun.Sprite(reveal, "Grade"), GameRun.Sprite(reveal, "CAD") });
			}
			// Gold ends at 900 plus the random gold bonus of 100 to 200, which shows the box cost
			// 100; diamonds gain the Pay-Diammond bonus with nothing taken.
			Assert.Equal(5, bonus.Find("Bonus").childCount);
			Assert.InRange(got["Pay-Gold"], 100, 200);
			Assert.Equal(900 + got["Pay-Gold"], UserProfile.inst.Gold);
			Assert.Equal(100 + got["Pay-Diammond"], UserProfile.inst.Diamond);
			Assert.Equal(3, Singleton<BlueprintRecordMgr>.inst.GetOwnBlueprint("B08"));
			Assert.Equal(4, Singleton<BlueprintRecordMgr>.inst.GetOwnBlueprint("C01"));
			Assert.Equal(2, Singleton<BlueprintRecordMgr>.inst.GetOwnBlueprint("A03"));

			// Close stays hidden until each of the 5 bonus cards has been clicked; only then does
			// Close dismiss SupplyBonusPage.
			Assert.False(bonus.Find("Close").gameObject.activeSelf);
			for (i = 0; i < 5; i++) GameRun.Click(bonus, "Bonus/" + i);
			GameRun.Click(bonus, "Close");
			Assert.Null(PageController.inst.GetActivePage("SupplyBonusPage"));
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_premium_is_bought_from_the_hangar_icon_for_its_price_and_runs()
		{
			// The records give 5 P1, 2 P5 and 1 P6, the 3 OwnParts entries below, plus a map
			// building at position 1 whose res is P1.
			Transform hangar = ToHangar(",\"Parts\":{\"P1\":5,\"P5\":2,\"P6\":1},\"MapBuilding\":{\"pos\":{\"1\":{\"bt\":3,\"code\":\"1_1\",\"state\":2,\"res\":\"P1\"}}}");
			GameRun.Click(hangar, "Premium/Icon");
			Transform page = Page("PremiumPage2");
			// Item 0 costs 2 P1, shown with the small module sprite; item 4 has two prices, 2 and
			// 1 as its confirm page shows.
			Assert.Equal(new[] { "2", "Small_PM1_ECU" }, new[] { GameRun.Text(page, "Items/0/Prices/0"), GameRun.Sprite(page, "Items/0/Prices/0/Icon") });
			Assert.Equal(2, page.Find("Items/4/Prices").childCount);
			Assert.False(GameRun.Shown(page, "Items/0/TimeLeft"));
			Assert.Equal(new[] { "P1", "5", "Small_PM1_ECU" }, new[] { GameRun.Text(page, "OwnParts/0/Type"), GameRun.Text(page, "OwnParts/0/Value"), GameRun.Sprite(page, "OwnParts/0") });
			GameRun.Click(page, "OwnParts/0");
			Transform note = Page("GeneralMsgDialog");
			// The part's note opens as a GeneralMsgDialog placed at the tapped part, within 0.001
			// units, and titled with the P1 module name.
			Assert.True(Vector3.Distance(page.Find("OwnParts/0").position, note.position) < 0.001f, note.position + " " + page.Find("OwnParts/0").position);
			Assert.Equal(LocalizeUtils.GetPrototypeModuleName(CostType.P1), GameRun.Text(note, "Layout1/Bg/Title"));
			Assert.Equal(3, page.Find("OwnParts").childCount);
			GameRun.Click(page, "Items/4/Buy");
			Assert.Equal(new[] { "2", "1" }, new[] { GameRun.Text(Page("PremiumConfirmPage"), "Prices/0"), GameRun.Text(Page("PremiumConfirmPage"), "Prices/1") });
			GameRun.Click(Page("PremiumConfirmPage"), "Close");
			GameRun.Click(page, "Items/0/Buy");
			Transform confirm = Page("PremiumConfirmPage");
			Assert.Equal(1, confirm.Find("Prices").childCount);
			Assert.Equal(new[] { "2", "PM1_ECU" }, new[] { GameRun.Text(confirm, "Prices/0"), GameRun.Sprite(confirm, "Prices/0/Icon") });
			// Paying 2 of the 5 P1 leaves 3 on the page, in CostHelper and in the saved Parts (as
			// a long); the attack premium then has about a day left, 86000 to 86400 seconds.
			GameRun.Click(confirm, "Purchase");
			Assert.Equal("3", GameRun.Text(page, "OwnParts/0/Value"));
			Assert.Equal(3, CostHelper.GetOwnVal(CostType.P1));
			Assert.InRange(PremiumRecordMgr.Inst.GetTimeLeft(PremiumType.Attack), 86000, 86400);
			// Only the bought item's TimeLeft becomes visible; its text is 1d, or 23h 59m once the
			// remaining time has dropped below a full day.
			Assert.Equal(new[] { true, false }, new[] { "Items/0/TimeLeft", "Items/1/TimeLeft" }.Select(i => GameRun.Shown(page, i)));
			Assert.Matches("^(1d|23h 59m)$", GameRun.Text(page, "Items/0/TimeLeft"));
			Assert.Equal(3L, ((Dictionary<string, object>)GameRun.Saved()["Parts"])["P1"]);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_monthly_card_purchase_fails_unpaid()
		{
			// The monthly card is opened from the hangar's Monthly button; the failed purchase
			// must leave no valid monthly data.
			GameRun.Click(ToHangar(), "Monthly");
			BuyUnpaid(Page("MonthlyPage"), "RightBtn");
			Assert.Null(Singleton<MonthlyManager>.inst.GetValidMonthlyData());
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_paid_monthly_card_gives_its_diamonds_once_a_day()
		{
			// Buying the card grants nothing at once (diamonds stay 100) but turns the button into
			// Receive with 29 days left; the first Receive adds 300 (100 to 400) and counts down
			// to 28, and a second one the same day adds nothing and prompts Received today.
			Transform monthly = ToStore().Find("Scroll/Table/Diamond/Monthly");
			Assert.False(GameRun.Shown(monthly, "LeftDays"));
			GoogleIAB.payNextPurchase();
			GameRun.Click(monthly, "");
			Assert.Equal(100, UserProfile.inst.Diamond);
			Assert.Equal("Receive", GameRun.Text(monthly, "Price"));
			Assert.Equal("29", GameRun.Text(monthly, "LeftDays"));
			GameRun.Click(monthly, "");
			Assert.Equal(400, UserProfile.inst.Diamond);
			Assert.Equal("28", GameRun.Text(monthly, "LeftDays"));
			GameRun.Click(monthly, "");
			Assert.Equal(400, UserProfile.inst.Diamond);
			Assert.Equal("Received today", GameRun.Text(Page("PromptMsgPage"), "Text"));
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void The_days_push_pack_is_offered_and_fails_unpaid_and_once_paid_is_granted_and_offered_no_more()
		{
			Transform hangar = ToHangar();
			GameRun.Click(hangar, "IAPPack");
			Transform pack = Page("PushPackPurchasePage");
			// The push pack offers 5000 gold and 10 weapons and expires within 1 to 86400 seconds;
			// the unpaid attempt leaves it purchasable and gold at 1000.
			Assert.Equal("5000", GameRun.Text(pack, "Money/Gold"));
			Assert.Equal("10", GameRun.Text(pack, "Weapons/0/Count"));
			Assert.InRange(Singleton<PushPackManager>.inst.PushPackLeftTime, 1, 86400);
			BuyUnpaid(pack, "Buy");
			Assert.True(Singleton<PushPackManager>.inst.CanBuyPushPack());
			Assert.Equal(1000, UserProfile.inst.Gold);

			// The pack is reopened for a paid attempt, which adds 5000 gold (1000 to 6000) and the
			// B08 plane; after GameRun.Restart the hangar's IAPPack button is hidden.
			GameRun.Click(hangar, "IAPPack");
			GoogleIAB.payNextPurchase();
			GameRun.Click(pack, "Buy");
			Assert.Equal(6000, UserProfile.inst.Gold);
			Assert.Contains("B08", (List<object>)GameRun.Saved()["OwnerPlanes"]);
			Assert.False(GameRun.Restart().Find("IAPPack").gameObject.activeSelf);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void The_store_sells_the_days_push_plane_and_the_running_festivals_plane()
		{
			// Gold 12000 pays for both planes: the day's push plane for 6000 and then the
			// festival's B08, which leaves 1000, so it costs 5000.
			Transform store = ToStore(",\"Gold\":12000");
			Transform push = store.Find("Scroll/Table/PushPlane"), festival = store.Find("Scroll/Table/FestivalPushPlane");
			Assert.True(push.gameObject.activeSelf);
			Assert.Equal("Hawk", GameRun.Text(push, "FullName"));
			Assert.Equal("6000", GameRun.Text(push, "Price"));
			Assert.Equal("20% OFF", GameRun.Text(push, "Discount"));
			Assert.Equal("B08", GameRun.Text(festival, "Name"));

			GameRun.Click(push, "Buy");
			Transform page = Page("PushPlanePurchasePage");
			// Buying the push plane makes A03 the current plane and saves a PushPlane record with
			// its code, buyed set and an empty A list.
			Assert.Equal("A03 Hawk", GameRun.Text(page, "PlaneName"));
			Assert.StartsWith("23", GameRun.Text(page, "ExpireTime"));
			GameRun.Click(page, "Buy");
			Assert.Equal("A03", Han.inst.currentPlaneName);
			var pushed = (Dictionary<string, object>)GameRun.Saved()["PushPlane"];
			Assert.Equal(new object[] { "A03", true, 0 }, new[] { pushed["code"], pushed["buyed"], ((List<object>)pushed["A"]).Count });

			GameRun.Click(festival, "Buy");
			Assert.Equal("B08 Striker", GameRun.Text(Page("PushPlanePurchasePage"), "PlaneName"));
			GameRun.Click(Page("PushPlanePurchasePage"), "Buy");
			Assert.Equal(1000, UserProfile.inst.Gold);
			// OwnerPlanes keeps the order of purchase after the starting C01.
			Assert.Equal(new List<object> { "C01", "A03", "B08" }, GameRun.Saved()["OwnerPlanes"]);
			GameRun.Click(store, "Close");
			GameRun.Click(GameObject.Find("MainPage").transform, "Store");
			// Reopening the store from MainPage hides the push plane once it has been bought.
			Assert.False(Page("StorePage").Find("Scroll/Table/PushPlane").gameObject.activeSelf);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void The_festival_ending_while_the_store_is_open_leaves_its_plane_without_an_error()
		{
			Transform store = ToStore();
			Assert.True(store.Find("Scroll/Table/FestivalPushPlane").gameObject.activeSelf);
			// Server time is moved well past the festival and 120 frames run while the store is
			// open; only the absence of logged errors is checked.
			TimeManager.inst.ServerTime = TimeFormatter.DateTimeStrToSeconds("2099-01-02 00:00:00");
			EngineHost.RunFrames(120);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void Free_diamonds_with_no_ad_ready_say_there_is_no_offer()
		{
			// With no video ad ready, FreeDiamond shows a prompt and does not open
			// FreeDiamondPage.
			GameRun.Click(ToStore(), "Scroll/Table/Diamond/FreeDiamond");
			Assert.Equal("No free offer is available now.", GameRun.Text(Page("PromptMsgPage"), "Text"));
			Assert.Null(PageController.inst.GetActivePage("FreeDiamondPage"));
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void Below_level_2_the_store_is_locked()
		{
			// Zero experience is below level 2, so Store opens GameFuncLockPage and not StorePage.
			GameRun.Click(ToHangar("", 0), "Store");
			Assert.Null(PageController.inst.GetActivePage("StorePage"));
			Assert.NotNull(PageController.inst.GetActivePage("GameFuncLockPage"));
		}
	}
}
