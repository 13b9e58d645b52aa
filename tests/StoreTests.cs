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
			return GameRun.ToHangar("\"Exp\":" + exp + ",\"Gold\":1000,\"Diamond\":100" + records);
		}

		static Transform ToStore(string records = "")
		{
			GameRun.Click(ToHangar(records), "Store");
			return Page("StorePage");
		}

		static Transform Page(string name)
		{
			return PageController.inst.GetActivePage(name).transform;
		}

		// A purchase that goes to billing: it starts and fails unpaid.
		static void BuyUnpaid(Transform page, string path)
		{
			var states = new List<IAPPurchaseState>();
			Callback<IAPPurchaseState> watch = states.Add;
			Messenger<IAPPurchaseState>.AddListener(IAPManager.MSG_IAPPurchaseState, watch);
			GameRun.Click(page, path);
			Messenger<IAPPurchaseState>.RemoveListener(IAPManager.MSG_IAPPurchaseState, watch);
			Assert.Equal(new[] { IAPPurchaseState.PurchaseStarted, IAPPurchaseState.PurchaseFailed }, states);
		}

		[Fact]
		public void Market_items_are_bought_at_a_rising_price_and_a_sold_out_one_says_it_cannot_be()
		{
			Transform store = ToStore(",\"MarketID\":\"4102444800\",\"Market\":{\"Missile-MS2\":{\"stock\":3,\"amout\":10,\"costType\":\"gold\",\"cost\":250,\"rec\":0},"
				+ "\"CAD-B08\":{\"stock\":2,\"amout\":1,\"costType\":\"diamond\",\"cost\":5,\"rec\":1},\"P-P1\":{\"stock\":5,\"amout\":1,\"costType\":\"gold\",\"cost\":200,\"rec\":5}}");
			Transform items = store.Find("Scroll/Table/Market/Items");
			Assert.Equal(LocalizeUtils.GetWeaponName("MS2"), GameRun.Text(items, "0/Name"));
			Assert.Equal("3", GameRun.Text(items, "0/Stock"));
			int missiles = WeaponRecordHelper.GetAmountLeft("MS2");

			GameRun.Click(items, "0");
			GameRun.Click(Page("MarketConfirmPage"), "Purchase");
			Assert.Equal(750, UserProfile.inst.Gold);
			Assert.Equal(missiles + 10, WeaponRecordHelper.GetAmountLeft("MS2"));
			Assert.Equal("2", GameRun.Text(items, "0/Stock"));
			Assert.Equal("500", GameRun.Text(items, "0/Cost"));
			GameRun.Click(Page("MarketConfirmPage"), "Close");

			GameRun.Click(items, "1");
			Assert.Equal("10", GameRun.Text(Page("MarketBluePrintConfirmPage"), "CostVal"));
			GameRun.Click(Page("MarketBluePrintConfirmPage"), "Purchase");
			Assert.Equal(90, UserProfile.inst.Diamond);
			Assert.Equal(1, Singleton<BlueprintRecordMgr>.inst.GetOwnBlueprint("B08"));
			Assert.Equal("0", GameRun.Text(items, "1/Stock"));

			GameRun.Click(items, "2");
			Assert.Null(PageController.inst.GetActivePage("MarketConfirmPage"));
			Assert.Equal("This item is sold out.", GameRun.Text(Page("ConfirmPage"), "Message"));
			Assert.Equal(750, UserProfile.inst.Gold);
			Assert.Equal(0, CostHelper.GetOwnVal(CostType.P1));
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_new_day_brings_a_market_of_the_data_items_in_full_stock()
		{
			Transform items = ToStore().Find("Scroll/Table/Market/Items");
			List<MarketRecItem> market = MarketRecordMgr.inst.getRecItemList();
			Assert.Equal(4, market.Count);
			Assert.Equal(4, items.childCount);
			Assert.All(market, item => Assert.Equal(0, item.rec));
			Assert.True(MarketRecordMgr.inst.MarketCurID > TimeManager.inst.ServerTimeZoomNow - 86400);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void Diamonds_are_exchanged_for_gold_with_the_festival_addition()
		{
			Transform store = ToStore();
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
			GoogleIAB.payNextPurchase();
			GameRun.Click(store.Find("Scroll/Table/Diamond/Items"), "0");
			Assert.Equal(161, UserProfile.inst.Diamond);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_supply_box_is_bought_and_opened_to_its_random_bonus()
		{
			Transform store = ToStore();
			GameRun.Click(store, "Scroll/Table/SupplyBox/Items/0");
			GameRun.Click(Page("SupplyPurchasePage"), "Purchase");
			Transform bonus = Page("SupplyBonusPage");
			Dictionary<string, int> got = new Dictionary<string, int>();
			foreach (SupplyBoxObject item in SupplyBoxRecMgr.Inst.GetSupplyBoxBonus()) got[item.mainClass + "-" + item.objectID] = item.amout;
			Assert.Equal(4, bonus.Find("Bonus").childCount);
			Assert.InRange(got["Pay-Gold"], 100, 200);
			Assert.Equal(900 + got["Pay-Gold"], UserProfile.inst.Gold);
			Assert.Equal(100 + got["Pay-Diammond"], UserProfile.inst.Diamond);
			Assert.Equal(3, Singleton<BlueprintRecordMgr>.inst.GetOwnBlueprint("B08"));
			Assert.Equal(4, Singleton<BlueprintRecordMgr>.inst.GetOwnBlueprint("C01"));

			Assert.False(bonus.Find("Close").gameObject.activeSelf);
			for (int i = 0; i < 4; i++) GameRun.Click(bonus, "Bonus/" + i);
			GameRun.Click(bonus, "Close");
			Assert.Null(PageController.inst.GetActivePage("SupplyBonusPage"));
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_premium_is_bought_from_the_hangar_icon_for_its_price_and_runs()
		{
			Transform hangar = ToHangar(",\"Parts\":{\"P1\":5},\"MapBuilding\":{\"pos\":{\"1\":{\"bt\":3,\"code\":\"1_1\",\"state\":2,\"res\":\"P1\"}}}");
			GameRun.Click(hangar, "Premium/Icon");
			GameRun.Click(Page("PremiumPage2"), "Items/0/Buy");
			GameRun.Click(Page("PremiumConfirmPage"), "Purchase");
			Assert.Equal(3, CostHelper.GetOwnVal(CostType.P1));
			Assert.InRange(PremiumRecordMgr.Inst.GetTimeLeft(PremiumType.Attack), 86000, 86400);
			Assert.Equal(3L, ((Dictionary<string, object>)GameRun.Saved()["Parts"])["P1"]);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_monthly_card_purchase_fails_unpaid()
		{
			GameRun.Click(ToHangar(), "Monthly");
			BuyUnpaid(Page("MonthlyPage"), "RightBtn");
			Assert.Null(Singleton<MonthlyManager>.inst.GetValidMonthlyData());
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_paid_monthly_card_gives_its_diamonds_once_a_day()
		{
			Transform monthly = ToStore().Find("Scroll/Table/Diamond/Monthly");
			GoogleIAB.payNextPurchase();
			GameRun.Click(monthly, "");
			Assert.Equal(100, UserProfile.inst.Diamond);
			Assert.Equal("Receive", GameRun.Text(monthly, "Price"));
			GameRun.Click(monthly, "");
			Assert.Equal(400, UserProfile.inst.Diamond);
			GameRun.Click(monthly, "");
			Assert.Equal(400, UserProfile.inst.Diamond);
			Assert.Equal("Received today", GameRun.Text(Page("PromptMsgPage"), "Text"));
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void An_offered_push_pack_is_shown_and_its_purchase_fails_unpaid()
		{
			Transform hangar = ToHangar(",\"PushPackOffer\":{\"id\":\"7\",\"expireAt\":4102444800}");
			GameRun.Click(hangar, "IAPPack");
			Transform pack = Page("PushPackPurchasePage");
			Assert.Equal("5000", GameRun.Text(pack, "Money/Gold"));
			Assert.Equal("10", GameRun.Text(pack, "Weapons/0/Count"));
			BuyUnpaid(pack, "Buy");
			Assert.True(Singleton<PushPackManager>.inst.CanBuyPushPack());
			Assert.Equal(1000, UserProfile.inst.Gold);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void The_days_push_plane_and_the_festival_plane_are_shown_in_the_store_and_bought_on_the_purchase_page()
		{
			double now = (System.DateTime.UtcNow - TimeManager.UNIX_START).TotalSeconds + TimeManager.PRCZoomOffsetSeconds;
			Transform main = ToHangar(",\"Gold\":6000,\"PushPlane\":{\"code\":\"B08\",\"time\":" + now + ",\"buyed\":false,\"C\":[],\"B\":[\"B08\"],\"A\":[],\"S\":[]}");
			GameRun.Click(main, "Store");
			Transform store = Page("StorePage");
			Transform push = store.Find("Scroll/Table/PushPlane"), festival = store.Find("Scroll/Table/FestivalPushPlane");
			Assert.True(push.gameObject.activeSelf);
			Assert.Equal(new[] { "B08", "Striker", "5000", "20% OFF" }, new[] { "PlaneName", "PlaneName2", "Price", "Discount" }.Select(p => GameRun.Text(push, p)));
			Assert.StartsWith(LanguageManager.inst.GetValue("SupplyBoxLeftTime") + "23", GameRun.Text(push, "LeftTime"));
			Assert.True(festival.gameObject.activeSelf);
			Assert.Equal("A festival plane, for a short time only.", GameRun.Text(festival, "FestivalMsg"));
			Assert.Equal("B08", GameRun.Text(festival, "PlaneName"));

			GameRun.Click(festival, "Buy");
			Transform page = Page("PushPlanePurchasePage");
			Assert.Equal("B08 Striker", GameRun.Text(page, "PlaneName"));
			Assert.NotEmpty(GameRun.Text(page, "ExpireTime"));
			GameRun.Click(page, "Close");

			GameRun.Click(push, "Buy");
			Assert.StartsWith("23", GameRun.Text(page, "ExpireTime"));
			GameRun.Click(page, "Buy");
			Assert.Equal("B08", Han.inst.currentPlaneName);
			Assert.Equal(((int)PlaneState.Owner).ToString(), GameRun.Text(main, "State"));
			Assert.Equal(1000, UserProfile.inst.Gold);
			Assert.False(festival.gameObject.activeSelf);
			var saved = GameRun.Saved();
			var offer = (Dictionary<string, object>)saved["PushPlane"];
			Assert.Equal(new object[] { true, 0 }, new[] { offer["buyed"], ((List<object>)offer["B"]).Count });
			Assert.Contains("B08", (List<object>)saved["OwnerPlanes"]);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void Free_diamonds_with_no_ad_ready_say_there_is_no_offer()
		{
			GameRun.Click(ToStore(), "Scroll/Table/Diamond/FreeDiamond");
			Assert.Equal("No free offer is available now.", GameRun.Text(Page("PromptMsgPage"), "Text"));
			Assert.Null(PageController.inst.GetActivePage("FreeDiamondPage"));
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void Below_level_2_the_store_is_locked()
		{
			GameRun.Click(ToHangar("", 0), "Store");
			Assert.Null(PageController.inst.GetActivePage("StorePage"));
			Assert.NotNull(PageController.inst.GetActivePage("GameFuncLockPage"));
		}
	}
}
