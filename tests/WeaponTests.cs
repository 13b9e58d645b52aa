/*
 * Buys discounted weapons in the weapon shop and checks the gold, the ammo, the active weapon and
 * the saved record. Each test opens the shop from a hangar whose server record carries the given
 * gold and diamonds. Buy goes through the confirm page and returns the ammo that page shows after
 * Purchase. The tests then check the shop rows, the hangar and the saved record, and sometimes a
 * fresh start of the program, to see that the purchase persists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class WeaponTests
	{
		// The start to the hangar for a returning player whose server record also holds the given fields.
		static Transform Shop(string record, string button)
		{
			GameRun.Click(GameRun.ToHangar(record), button);
			// If the shop page never opened, Find returns null and the test fails here.
			return GameObject.Find("WeaponPage").transform;
		}

		// Buys through the item's confirm page and closes it; returns the ammo it shows.
		static string Buy(Transform page, string item)
		{
			GameRun.Click(page, "ScrollView/" + item + "/Buy");
			Transform confirm = GameObject.Find("WeaponConfirmPage").transform;
			GameRun.Click(confirm, "Purchase");
			// The ammo is read after Purchase and before Close, while the confirm page still
			// exists.
			string ammo = GameRun.Text(confirm, "Ammo");
			GameRun.Click(confirm, "Close");
			return ammo;
		}

		[Fact]
		public void The_weeks_discounted_cannon_and_missile_are_bought_made_active_and_kept()
		{
			// 1000 gold. The Bolt cannon costs 200, and 20% off gives 160.
			Transform page = Shop("\"Gold\":1000", "Cannon");
			Assert.Equal("WeaponPage", PageController.inst.CurrentBasePage);
			Assert.False(page.Find("ScrollView/Missile").gameObject.activeSelf);
			Assert.Equal("Bolt cannon", GameRun.Text(page, "ScrollView/Cannon/1/Name"));
			Assert.Equal("20% OFF", GameRun.Text(page, "ScrollView/Cannon/1/Discount"));
			Assert.Equal("160", GameRun.Text(page, "ScrollView/Cannon/1/Price"));
			// The free weapon shows the basic stats, a bought one those raised by its own.
			Assert.Equal("Damage: 20[-]\nRange: 800[-]", GameRun.Text(page, "ScrollView/Cannon/0/Attr"));
			Assert.Equal("Damage: 25[-]\nRange: 900[-]", GameRun.Text(page, "ScrollView/Cannon/1/Attr"));
			Assert.False(page.Find("ScrollView/Cannon/1/Equip").gameObject.activeSelf);
			Assert.False(page.Find("ScrollView/Cannon/1/Active").gameObject.activeSelf);
			Assert.True(page.Find("ScrollView/Cannon/0/Active").gameObject.activeSelf);

			Assert.Equal("500", Buy(page, "Cannon/1"));
			// 1000 minus 160 leaves 840. The bought cannon gets 500 ammo and becomes the current
			// weapon.
			Assert.Equal("840", GameRun.Text(page, "Gold"));
			Assert.Equal("AMMO:500", GameRun.Text(page, "ScrollView/Cannon/1/Ammo"));
			Assert.Equal("Active", GameRun.Text(page, "ScrollView/Cannon/1/Equip/State"));
			Assert.Equal("CN2", LocalUserProfileManager.inst.GetCurrentWeapon("Cannon", null));

			GameRun.Click(page, "Tab2");
			Assert.True(page.Find("ScrollView/Missile").gameObject.activeSelf);
			Assert.Equal("20% OFF", GameRun.Text(page, "ScrollView/Missile/1/Discount"));
			// The missile costs 300, and 20% off gives 240. 840 minus 240 leaves 600, and the
			// missile brings 10 ammo.
			Assert.Equal("240", GameRun.Text(page, "ScrollView/Missile/1/Price"));
			Assert.StartsWith("Damage: 200[-]", GameRun.Text(page, "ScrollView/Missile/0/Attr"));
			Assert.StartsWith("Guidance: 1000[-]\nDamage: 250[-]", GameRun.Text(page, "ScrollView/Missile/1/Attr"));
			Assert.Equal("10", Buy(page, "Missile/1"));
			Assert.Equal("600", GameRun.Text(page, "Gold"));
			Assert.Equal("AMMO:10", GameRun.Text(page, "ScrollView/Missile/1/Ammo"));
			Assert.Equal("MS2", LocalUserProfileManager.inst.GetCurrentWeapon("Missile", null));

			GameRun.Click(page, "Tab1");
			// Activating the free cannon again moves the bought one back to "Equip".
			GameRun.Click(page, "ScrollView/Cannon/0/Active");
			Assert.Equal("Active", GameRun.Text(page, "ScrollView/Cannon/0/Active/State"));
			Assert.Equal("Equip", GameRun.Text(page, "ScrollView/Cannon/1/Equip/State"));
			GameRun.Click(page, "Back");
			Assert.Equal("MainPage", PageController.inst.CurrentBasePage);
			Transform main = GameObject.Find("MainPage").transform;
			Assert.Equal("Machine gun", GameRun.Text(main, "Weapons/Cannon/Name"));
			// The free machine gun shows no amount on the hangar, while the missile shows its 10.
			Assert.False(main.Find("Weapons/Cannon/Amount").gameObject.activeSelf);
			Assert.Equal("10", GameRun.Text(main, "Weapons/Missile/Amount"));
			Assert.True(main.Find("Weapons/Missile/Amount").gameObject.activeSelf);

			var saved = GameRun.Saved();
			// The saved record stores integers as long.
			Assert.Equal(600, (long)saved["Gold"]);
			var weapon = (Dictionary<string, object>)saved["Weapon"];
			Assert.Equal(500L, weapon["CN2"]);
			Assert.Equal(10L, weapon["MS2"]);

			// A fresh start reads the saved record: the free cannon stays active, the missile
			// stays MS2, and CN2 keeps its 500 ammo.
			EngineHost.Reset();
			Host.Program.Start();
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("MainPage") != null, 300));
			Assert.Equal("CN1", CannonRecordMgr.Inst.GetActiveWeapon());
			Assert.Equal("MS2", MissileRecordMgr.Inst.GetActiveWeapon());
			Assert.Equal(500, CannonRecordMgr.Inst.GetAmountLeft("CN2"));
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void Too_little_gold_is_refused_and_nothing_is_bought()
		{
			Transform page = Shop("\"Gold\":100,\"Diamond\":0", "Cannon");
			// 100 gold is less than 160, so the shop asks for money, and the gold, the ammo and
			// the saved weapons stay unchanged.
			Buy(page, "Cannon/1");
			Assert.NotNull(PageController.inst.GetActivePage("NeedMoreMoneyPage"));
			Assert.Equal("100", GameRun.Text(page, "Gold"));
			Assert.Equal("", GameRun.Text(page, "ScrollView/Cannon/1/Ammo"));
			Assert.Equal("CN1", CannonRecordMgr.Inst.GetActiveWeapon());
			Assert.False(((Dictionary<string, object>)GameRun.Saved()["Weapon"]).ContainsKey("CN2"));
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void Prices_and_what_is_missing_show_their_currency()
		{
			Transform page = Shop("\"Gold\":180,\"Diamond\":0", "Cannon");
			Assert.Equal("Icon_Gold", GameRun.Sprite(page, "ScrollView/Cannon/1/Price/Icon"));
			// Cannon 2 costs 10 diamonds and the player has none, so its price is red and the
			// missing amount lists 10 with the diamond icon.
			Assert.Equal("10", GameRun.Text(page, "ScrollView/Cannon/2/Price"));
			// 180 gold pays the discounted 160 (of 200), so only the diamond price shows red.
			Assert.Equal(Color.white, page.Find("ScrollView/Cannon/1/Price").GetComponent<UILabel>().color);
			Assert.Equal(UIDataUtils.RED_TXT_COLOR, page.Find("ScrollView/Cannon/2/Price").GetComponent<UILabel>().color);
			GameRun.Click(page, "ScrollView/Cannon/1/Buy");
			Assert.Equal(Color.white, GameObject.Find("WeaponConfirmPage").transform.Find("Price").GetComponent<UILabel>().color);
			GameRun.Click(GameObject.Find("WeaponConfirmPage").transform, "Close");
			Assert.Equal("Icon_Diamond", GameRun.Sprite(page, "ScrollView/Cannon/2/Price/Icon"));
			GameRun.Click(page, "ScrollView/Cannon/2/Buy");
			Transform confirm = GameObject.Find("WeaponConfirmPage").transform;
			Assert.Equal("Icon_Diamond", GameRun.Sprite(confirm, "Price/Icon"));
			GameRun.Click(confirm, "Purchase");
			Transform need = PageController.inst.GetActivePage("NeedMoreMoneyPage").transform;
			Assert.Equal("10", GameRun.Text(need, "Missing/0"));
			Assert.Equal("Icon_Diamond", GameRun.Sprite(need, "Missing/0/Icon"));
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void The_discount_holds_for_the_configured_number_of_purchases_on_both_sides_and_again_in_a_new_week()
		{
			Transform page = Shop("\"Gold\":2000", "Missile");
			// Three purchases at 240 come to 720, which leaves 1280. The discount then ends and
			// the price returns to 300.
			for (int i = 0; i < 3; i++) Buy(page, "Missile/1");
			Assert.Equal("300", GameRun.Text(page, "ScrollView/Missile/1/Price"));
			Assert.False(page.Find("ScrollView/Missile/1/Discount").gameObject.activeSelf);
			Buy(page, "Missile/1");
			// The fourth purchase at 300 leaves 980. Four purchases at 10 ammo each give 40.
			Assert.Equal("980", GameRun.Text(page, "Gold"));
			// Two frames let the save complete before the saved record is read.
			EngineHost.RunFrames(2);
			Assert.Equal(980L, GameRun.Saved()["Gold"]);
			Assert.Equal(40L, ((Dictionary<string, object>)GameRun.Saved()["Weapon"])["MS2"]);

			string path = Path.Combine(Application.persistentDataPath, "GameServer.json");
			// Replaces the current week's first day, taken in the server's zone, with an earlier
			// one in the server file. After a restart the discount count starts over and the
			// missile costs 240 again.
			File.WriteAllText(path, File.ReadAllText(path).Replace(TimeManager.GetWeekFirstDay(DateTime.UtcNow.AddSeconds(TimeManager.PRCZoomOffsetSeconds)).ToString("yyyy-MM-dd"), "2000-01-03"));
			GameRun.Click(GameRun.Restart(), "Missile");
			page = GameObject.Find("WeaponPage").transform;
			Assert.Equal("240", GameRun.Text(page, "ScrollView/Missile/1/Price"));
			Assert.True(page.Find("ScrollView/Missile/1/Discount").gameObject.activeSelf);
			Assert.Empty(GameRun.Errors);
		}
	}
}
