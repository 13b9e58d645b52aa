/*
 * Drives the hangar's plane screens through their buttons and checks the labels shown, the profile
 * in memory and the saved record. The screens covered are attributes, close-up and sharing, buying
 * the class B plane, blueprint upgrades and techs. Each test seeds a player with GameRun.ToHangar
 * and then clicks buttons by path. BuySecondPlane chains the class B tab, a buy button and the
 * purchase page's Buy. Page finds a page object by name. Tests end by asserting GameRun.Errors is
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class PlaneTests
	{
		// Such a player's hangar, where the second plane's purchase page is opened with the button and its Buy is tapped.
		static Transform BuySecondPlane(string fields, string button)
		{
			// The order matters: the class B tab must be selected before its buy button shows, and
			// the purchase page only exists after that button is clicked.
			Transform main = GameRun.ToHangar(fields);
			GameRun.Click(main, "Classes/B");
			GameRun.Click(main, button);
			GameRun.Click(Page("PlanePurchasePage"), "Buy");
			return main;
		}

		static Transform Page(string name)
		{
			// GameObject.Find sees only active objects, so a closed or missing page gives a
			// NullReferenceException here.
			return GameObject.Find(name).transform;
		}

		[Fact]
		public void The_close_up_lists_the_planes_attributes_and_a_capture_is_offered_for_sharing_but_nothing_is_shared()
		{
			Transform main = GameRun.ToHangar();
			// Agility 65 against the base 60 is a bonus of 5/60, about 8.3%. The sliders place 65
			// and 60 on 50~100 as (65-50)/50 = 0.3 and (60-50)/50 = 0.2.
			Assert.Equal("+8.3%", GameRun.Text(main, "Attrs/List/0/Value"));
			Assert.Equal(new[] { 0.3f, 0.2f }, new[] { main.Find("Attrs/List/0").GetComponent<UISlider>().value, main.Find("Attrs/List/0/Basic").GetComponent<UISlider>().value }); // agility 65 over the base 60, on 50~100
			GameRun.Click(main, "CloseUp");
			Transform close = Page("CloseUpPage");
			GameRun.Click(close, "ShowDetail");
			Assert.Equal("[4c4c4c]Agility: [-][323232]65[-]", GameRun.Text(close, "Detail/DetailAttr/0"));
			Assert.Equal("[4c4c4c]Armor: [-][323232]1000[-]", GameRun.Text(close, "Detail/DetailAttr/1"));
			GameRun.Click(close, "Capture");
			GameRun.Click(Page("SharePage"), "Share");
			// Posting fails, so SharedPlane stays 0 and the saved diamonds stay at 20: a failed
			// share pays nothing.
			Assert.Equal("Posting failed.", GameRun.Text(Page("ConfirmPage"), "Message"));
			Assert.Equal(0, UserProfile.inst.SharedPlane);
			Assert.Equal(20L, GameRun.Saved()["Diamond"]);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_player_with_enough_gold_buys_the_second_plane_and_then_owns_it()
		{
			Transform main = GameRun.ToHangar("\"Gold\":6000,\"Exp\":100");
			// Before class B is opened its hint shows 1, and selecting the tab hides that hint.
			Assert.Equal("1", GameRun.Text(main, "Classes/B/Hint"));
			GameRun.Click(main, "Classes/B");
			Assert.False(main.Find("Classes/B/Hint").gameObject.activeSelf);
			Assert.True(GameRun.Shown(main, "BuyPlane"));
			GameRun.Click(main, "BuyPlane");
			// 6000 gold covers the price of 5000, leaving 1000 in both the profile and the saved
			// record.
			Assert.Equal("5000", GameRun.Text(Page("PlanePurchasePage"), "Price"));
			GameRun.Click(Page("PlanePurchasePage"), "Buy");
			Assert.True(GameRun.Shown(main, "Upgrade"));
			Assert.Equal(1000, UserProfile.inst.Gold);
			var saved = GameRun.Saved();
			Assert.Contains("B08", (List<object>)saved["OwnerPlanes"]);
			Assert.Equal(1000L, saved["Gold"]);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_purchase_without_enough_money_is_refused_by_the_games_check_and_nothing_is_bought()
		{
			// 1800 gold and 20 diamonds fall short, so the need-more-money page asks for 64
			// diamonds.
			Transform main = BuySecondPlane("\"Gold\":1800,\"Diamond\":20,\"Exp\":100", "BuyPlane");
			Transform need = Page("NeedMoreMoneyPage");
			Assert.Equal("64", GameRun.Text(need, "NeedDiamond"));
			GameRun.Click(need, "OK");
			// Confirming without enough diamonds turns the page into the not-enough-diamonds
			// notice, and nothing changes: gold stays 1800 and only C01 is owned.
			Assert.Equal("Not enough diamonds", GameRun.Text(need, "Title"));
			Assert.True(GameRun.Shown(main, "BuyPlane"));
			Assert.Equal(1800, UserProfile.inst.Gold);
			Assert.Equal(new List<object> { "C01" }, GameRun.Saved()["OwnerPlanes"]);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void Missing_gold_is_paid_in_diamonds_and_an_early_purchase_pays_the_early_price()
		{
			// The gold of 4000 is spent to 0 and the missing part costs 30-10 = 20 diamonds.
			BuySecondPlane("\"Gold\":4000,\"Diamond\":30,\"Exp\":100", "BuyPlane");
			GameRun.Click(Page("NeedMoreMoneyPage"), "OK");
			Assert.Equal(new[] { 0, 10 }, new[] { UserProfile.inst.Gold, UserProfile.inst.Diamond });
			var saved = GameRun.Saved();
			Assert.Equal(new object[] { 0L, 10L }, new[] { saved["Gold"], saved["Diamond"] });

			// With no Exp the early buy button is offered. 1800 gold stays untouched and 60-10 =
			// 50 diamonds are paid.
			Transform main = BuySecondPlane("\"Gold\":1800,\"Diamond\":60,\"Exp\":0", "BuyEarly");
			Assert.True(GameRun.Shown(main, "Upgrade"));
			saved = GameRun.Saved();
			Assert.Equal(new object[] { 1800L, 10L }, new[] { saved["Gold"], saved["Diamond"] });
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void Blueprints_and_gold_raise_the_planes_level_and_its_armor_shown()
		{
			Transform main = GameRun.ToHangar("\"Gold\":1800,\"Blueprint\":{\"C01\":5}");
			// Before the upgrade a single attribute is listed. After it a second row appears with
			// the armor bonus of +5%.
			Assert.Equal(1, main.Find("Attrs/List").childCount);
			GameRun.Click(main, "Blueprint");
			Transform bp = Page("BlueprintPage");
			// 5 of the 5 blueprints needed are held.
			Assert.Equal("[ffffff]5/5[-]", GameRun.Text(bp, "ScrollView/Table/Grid_OwnedPlane/0/Progress"));
			GameRun.Click(bp, "ScrollView/Table/Grid_OwnedPlane/0/Tap");
			Transform up = Page("UpgradePlanePage");
			Assert.Equal("500", GameRun.Text(up, "NeedGold"));
			GameRun.Click(up, "Upgrade");
			Assert.Equal("Lv.2", GameRun.Text(up, "LevelFrom"));
			// The upgrade spends the 5 blueprints, and the next level needs 10.
			Assert.Equal("[8cd2e0]0/10[-]", GameRun.Text(bp, "ScrollView/Table/Grid_OwnedPlane/0/Progress"));
			Assert.Equal("+5%", GameRun.Text(main, "Attrs/List/1/Value"));
			GameRun.Click(up, "Upgrade");
			// With 0 of 10 blueprints the second tap is refused, so the level stays 2 and gold
			// stays at 1800-500 = 1300.
			Assert.Equal("Not enough blueprints.", GameRun.Text(Page("PromptMsgPage"), "Text"));
			Assert.Equal("Lv.2", GameRun.Text(up, "LevelFrom"));
			Assert.Equal(1300, UserProfile.inst.Gold);
			var saved = GameRun.Saved();
			Assert.Equal(new object[] { 2L, 0L, 1300L }, new[] { ((Dictionary<string, object>)saved["PlaneLevel"])["C01"], ((Dictionary<string, object>)saved["Blueprint"])["C01"], saved["Gold"] });
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void At_the_max_level_the_upgrade_page_shows_no_cost_and_no_upgrade()
		{
			// Level 3 is treated as the top.
			Transform main = GameRun.ToHangar("\"PlaneLevel\":{\"C01\":3}");
			GameRun.Click(main, "UpgradePlane");
			Transform up = Page("UpgradePlanePage");
			Assert.Equal("Lv.3", GameRun.Text(up, "LevelFrom"));
			Assert.Equal("Max level", GameRun.Text(up, "MaxLevel"));
			// Each of these must be hidden, and the path is passed as the assertion message to
			// tell which one is not.
			foreach (string path in new[] { "NeedGold", "Blueprint", "Upgrade", "LevelTo" }) Assert.False(up.Find(path).gameObject.activeSelf, path);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_tech_of_the_current_plane_is_upgraded_and_its_agility_shown_rises()
		{
			Transform main = GameRun.ToHangar();
			GameRun.Click(main, "Upgrade");
			Transform tech = Page("TechPage");
			Assert.Equal("C01 Trainer", GameRun.Text(tech, "PlaneName"));
			Assert.Equal("Lv.0/2", GameRun.Text(tech, "Techs/0/Level"));
			Assert.False(tech.Find("Techs/0/Locked").gameObject.activeSelf);
			Assert.True(tech.Find("Techs/1/Locked").gameObject.activeSelf);
			// Tech 1 is locked, so its tap must change nothing. Only tech 0's tap counts, and that
			// saves key "1" under C01 as level 1.
			GameRun.Click(tech, "Techs/1/Upgrade");
			GameRun.Click(tech, "Techs/0/Upgrade");
			Assert.Equal("Lv.1/2", GameRun.Text(tech, "Techs/0/Level"));
			Assert.Equal("Agility +5%", GameRun.Text(tech, "Techs/0/Effect"));
			Assert.Equal("200", GameRun.Text(tech, "Techs/0/Costs/0"));
			// One of the techs' levels gives 25% progress, e.g. one level out of four in total.
			Assert.Equal("25%", GameRun.Text(tech, "TechProgress"));
			GameRun.Click(tech, "Back");
			// The bonus shown grows from +8.3% to +13.3%, five more percentage points of the base.
			Assert.Equal("+13.3%", GameRun.Text(main, "Attrs/List/0/Value"));
			Assert.Equal(1700, UserProfile.inst.Gold);
			var saved = GameRun.Saved();
			Assert.Equal(new object[] { 1L, 1700L }, new[] { ((Dictionary<string, object>)((Dictionary<string, object>)saved["Technology"])["C01"])["1"], saved["Gold"] });
			Assert.Empty(GameRun.Errors);
		}
	}
}
