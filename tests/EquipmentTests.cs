/*
 * Tests of the lab (the equipment page opened from the hangar) and of the store and parts pages
 * that lead into it. Each test starts the game from a seeded player record, most of them from
 * LabPlayer, then taps through pages with GameRun.Click and Pop. Each checks some of three layers:
 * page texts and sprites, the record managers in memory, and the saved record, where whole numbers
 * read back as long. Every test also asserts that no error was logged.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class EquipmentTests
	{
		/// <summary>
		/// Exp 2800 opens the lab, while 2100 is refused in The_lab_stays_locked_below_its_level.
		/// The first test spends the materials down to 5 A1, 5 B1 and 0 AX.
		/// </summary>
		const string LabPlayer = "\"Exp\":2800,\"Gold\":1000,\"Diamond\":0,\"RawMat\":{\"A1\":10,\"B1\":10,\"AX\":2}";
		/// <summary>
		/// Path prefixes of the Install tab's first two groups; control names are appended to them.
		/// </summary>
		static readonly string[] Groups = { "Install/ScrollView/Grid/0/", "Install/ScrollView/Grid/1/" };

		static Transform Lab(string record, Transform main = null)
		{
			// When main is given, the hangar already open is reused and record is not read.
			GameRun.Click(main ?? GameRun.ToHangar(record), "Lab");
			return GameObject.Find("EquipmentPage").transform;
		}

		static Transform Pop(string name)
		{
			// Returns the transform of a pop page expected to be open. Tests that expect a page to
			// be absent call GetActivePage directly and check for null.
			return PageController.inst.GetActivePage(name).transform;
		}

		[Fact]
		public void Equipment_is_made_from_parts_installed_strengthened_for_a_while_uninstalled_and_recycled()
		{
			Transform page = Lab(LabPlayer);
			Assert.Equal("EquipmentPage", PageController.inst.CurrentBasePage);
			foreach (string group in new[] { "0", "1" })
			{
				// Group 0 is paid in B1 parts and group 1 in A1. Making one common piece in each
				// takes 10 down to 5 of each.
				Assert.Equal(group == "0" ? "Parts_B_01" : "Parts_A_01", GameRun.Sprite(page, "Create/ScrollView/Grid/" + group + "/Common/Price/Icon"));
				UICamera.Notify(page.Find("Create/ScrollView/Grid/" + group + "/Common").gameObject, "OnClick", null);
				EngineHost.RunFrames(2);
				Transform done = Pop("CreateEquipCompletePage");
				// While the piece is made, neither OK nor Recycle nor Close is there to tap.
				Assert.All(new[] { "OK", "Recycle", "Close" }, b => Assert.False(done.Find(b).gameObject.activeSelf));
				// This taps Recycle while it is hidden. Both pieces still reach the repository,
				// which reads 2/16 below.
				GameRun.Click(done, "Recycle");
				Assert.True(EngineHost.RunUntil(() => done.Find("OK").gameObject.activeSelf, 300));
				Assert.StartsWith(group == "0" ? "Engine Mk I" : "Armour Mk I", GameRun.Text(done, "Name"));
				Assert.Equal("Install it on a plane in the Install tab.", GameRun.Text(done, "Tip"));
				Assert.Equal("Icon_Gold", GameRun.Sprite(done, "Recycle/Value/Icon"));
				GameRun.Click(done, "OK");
				Assert.Null(PageController.inst.GetActivePage("CreateEquipCompletePage"));
			}
			// The two new pieces fill 2 of the repository's 16 slots.
			Assert.Equal("2/16", GameRun.Text(page, "Repository/Status"));
			Assert.Equal(5, RawMatRecordMgr.Inst.GetRawMatNum(CostType.A1));
			Assert.Equal(5, RawMatRecordMgr.Inst.GetRawMatNum(CostType.B1));

			GameRun.Click(page, "Tab2");
			Assert.False(page.Find("Create").gameObject.activeSelf);
			Assert.True(page.Find("Install").gameObject.activeSelf);
			foreach (string group in Groups)
			{
				Assert.False(page.Find(group + "NotOwned").gameObject.activeSelf);
				GameRun.Click(page, group + "Own/0");
				GameRun.Click(Pop("InstallEquipPage"), "Install");
				Assert.Equal("Installed", GameRun.Text(page, group + "Hint"));
				GameRun.Click(page, group + "Strengthen");
				GameRun.Click(Pop("StrengthenEquipPage"), "OK");
				Assert.Equal("Strengthening", GameRun.Text(page, group + "Strengthen/Label"));
				// The strengthening lasts 30 minutes, finished below by moving ServerTime 30 * 60
				// + 1 seconds ahead. Right after starting, the label reads 29m.
				Assert.Equal("29m", GameRun.Text(page, group + "Strengthen/TimeLeft"));
			}
			// With both pieces installed, the repository is empty, two pieces are active on C01,
			// gold has gone from 1000 to 900, and AX from 2 to 0.
			Assert.Equal("0/16", GameRun.Text(page, "Repository/Status"));
			Assert.Equal(2, EquipRecordMgr.Inst.GetAllActiveEquipments("C01").Count);
			Assert.Equal("900", GameRun.Text(page, "Gold"));
			Assert.Equal(0, RawMatRecordMgr.Inst.GetRawMatNum(CostType.AX));

			TimeManager.inst.ServerTime += 30 * 60 + 1;
			// Forty frames let the page see the moved server time and reset its labels.
			EngineHost.RunFrames(40);
			foreach (string group in Groups)
			{
				Assert.Equal("Strengthen", GameRun.Text(page, group + "Strengthen/Label"));
				GameRun.Click(page, group + "Uninstall");
				GameRun.Click(Pop("UninstallEquipPage"), "OK");
				// Uninstalling puts each piece back in the repository, which returns it to 2/16.
				Assert.Equal("None", GameRun.Text(page, group + "Active/Name"));
			}
			Assert.Equal("2/16", GameRun.Text(page, "Repository/Status"));

			GameRun.Click(page, "Tab3");
			for (int i = 0; i < 2; i++)
			{
				// Grid/0 is tapped both times. After the first recycle, the remaining piece is
				// first in the grid, and the repository ends at 0/16.
				GameRun.Click(page, "Repository/Grid/0/Equip");
				GameRun.Click(Pop("RecycleEquipPage"), "OK");
				Assert.Equal("You got Gold", GameRun.Text(Pop("PromptMsgPage"), "Text"));
			}
			Assert.Equal("0/16", GameRun.Text(page, "Repository/Status"));
			// Recycling the two pieces brought gold from 900 to 1060, a gain of 160.
			Assert.Equal("1060", GameRun.Text(page, "Gold"));
			GameRun.Click(page, "Back");

			var saved = GameRun.Saved();
			// MiniJSON parses whole numbers as long, hence the L suffixes.
			Assert.Equal(1060L, saved["Gold"]);
			Assert.Equal(new Dictionary<string, object> { { "A1", 5L }, { "B1", 5L }, { "AX", 0L } }, saved["RawMat"]);
			Assert.Empty((List<object>)saved["SpareSlot"]);
			Assert.Empty((List<object>)((Dictionary<string, object>)saved["ActiveEquipments"])["C01"]);
			// No timed strengthening is left once both pieces have finished.
			Assert.Empty((Dictionary<string, object>)saved["Timing"]);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void The_labs_info_page_and_a_materials_tip_open_by_taps()
		{
			Transform page = Lab(LabPlayer);
			Assert.False(page.Find("Repository").gameObject.activeSelf);
			string[] parts = { "A1", "B1" }, icons = { "Parts_A_01", "Parts_B_01" };
			for (int i = 0; i < parts.Length; i++)
			{
				Assert.Equal(parts[i], GameRun.Text(page, "Create/Parts/" + i + "/Type"));
				Assert.Equal(icons[i], GameRun.Sprite(page, "Create/Parts/" + i + "/Icon"));
				GameRun.Click(page, "Create/Parts/" + i);
				Transform note = Pop("GeneralMsgDialog");
				// The tip dialog is placed on the tapped part, within 0.001 world units.
				Assert.True(Vector3.Distance(page.Find("Create/Parts/" + i).position, note.position) < 0.001f);
				// The texts come from the language keys CostName_ and CostDesc_ followed by the
				// part code.
				Assert.Equal(LanguageManager.inst.GetValue("CostName_" + parts[i]), GameRun.Text(note, "Layout1/Bg/Title"));
				Assert.Equal(LanguageManager.inst.GetValue("CostDesc_" + parts[i]), GameRun.Text(note, "Layout1/Bg/Msg"));
			}
			Transform tip = Pop("GeneralMsgDialog");
			GameRun.Click(page, "Tab3");
			// Switching to tab 3 hides the tip that was left open.
			Assert.False(tip.gameObject.activeSelf);
			Assert.True(page.Find("Repository").gameObject.activeSelf);

			GameRun.Click(page, "Info");
			Transform info = Pop("EquipmentIntroPage");
			Assert.Equal(LanguageManager.inst.GetValue("EquipIntro_Engine"), GameRun.Text(info, "Engine"));
			GameRun.Click(info, "OK");
			Assert.Null(PageController.inst.GetActivePage("EquipmentIntroPage"));
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void Every_item_the_lab_makes_has_its_price_and_an_epic_one_is_made_for_diamonds_with_a_nature()
		{
			Transform page = Lab("\"Exp\":2800,\"Gold\":1000,\"Diamond\":60");
			for (int group = 0; group < 4; group++)
			{
				// Every one of the four groups prices Common, Rare and Epic at 5, 20 and 50. Epic
				// is paid in diamonds.
				Assert.Equal(new[] { "5", "20", "50" }, new[] { "Common", "Rare", "Epic" }.Select(item => GameRun.Text(page, "Create/ScrollView/Grid/" + group + "/" + item + "/Price")));
				Assert.Equal("Icon_Diamond", GameRun.Sprite(page, "Create/ScrollView/Grid/" + group + "/Epic/Price/Icon"));
			}
			// Group 2's epic costs 50 of the 60 diamonds, leaving 10.
			GameRun.Click(page, "Create/ScrollView/Grid/2/Epic");
			EngineHost.RunFrames(30);
			GameRun.Click(Pop("CreateEquipCompletePage"), "OK");
			// Single fails unless exactly one spare piece was saved. DissectToDetail parses that
			// piece's code string.
			var equip = EquipmentRecordIndexDetail.DissectToDetail(((List<object>)GameRun.Saved()["SpareSlot"]).Single().ToString());
			Assert.Equal(new object[] { EquipmentType.radar, 3, true }, new object[] { equip.equipType, equip.level, equip.nature != EquipmentNature.none });
			Assert.Equal(10, UserProfile.inst.Diamond);
			Assert.Equal(10L, GameRun.Saved()["Diamond"]);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_plane_not_owned_is_marked_in_the_install_tab_and_nothing_is_installed_on_it()
		{
			Transform main = GameRun.ToHangar(LabPlayer + ",\"SpareSlot\":[\"E_1_1_1_0\"]");
			// Selecting class B before opening the lab makes the Install tab show a plane the
			// player does not own.
			GameRun.Click(main, "Classes/B");
			Transform page = Lab(null, main);
			GameRun.Click(page, "Tab2");
			Assert.True(page.Find(Groups[0] + "NotOwned").gameObject.activeSelf);
			Assert.False(page.Find(Groups[0] + "Own").gameObject.activeSelf);
			// Tapping the group's first piece opens no install page. The gold, the spare piece and
			// ActiveEquipments stay as seeded.
			GameRun.Click(page, Groups[0] + "Own/0");
			Assert.Null(PageController.inst.GetActivePage("InstallEquipPage"));
			var saved = GameRun.Saved();
			Assert.Equal(1000L, saved["Gold"]);
			Assert.Equal(new List<object> { "E_1_1_1_0" }, saved["SpareSlot"]);
			// ActiveEquipments may be missing entirely. Either way, B08 must have no entry.
			Assert.False(saved.ContainsKey("ActiveEquipments") && ((Dictionary<string, object>)saved["ActiveEquipments"]).ContainsKey("B08"));
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void The_lab_stays_locked_below_its_level()
		{
			// At Exp 2100 the base page stays MainPage and the lock page pops up instead.
			GameRun.Click(GameRun.ToHangar("\"Exp\":2100"), "Lab");
			Assert.Equal("MainPage", PageController.inst.CurrentBasePage);
			Assert.NotNull(PageController.inst.GetActivePage("GameFuncLockPage"));
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_full_repository_refuses_making_and_uninstalling()
		{
			var full = new List<string>();
			// Sixteen spare pieces fill the 16-slot repository. One piece is also active on C01,
			// so there is something to try to uninstall.
			for (int i = 0; i < 16; i++) full.Add("\"A_1_1_1_0\"");
			Transform page = Lab(LabPlayer + ",\"SpareSlot\":[" + string.Join(",", full) + "],\"ActiveEquipments\":{\"C01\":[\"E_1_1_1_0\"]}");
			GameRun.Click(page, "Create/ScrollView/Grid/0/Common");
			Assert.Equal("Cannot create", GameRun.Text(Pop("EquipRepositoryFullPage"), "Title"));
			Assert.Null(PageController.inst.GetActivePage("CreateEquipCompletePage"));
			// B1 stays at 10; group 0 spends B1, but the refused making spends nothing.
			Assert.Equal(10, RawMatRecordMgr.Inst.GetRawMatNum(CostType.B1));
			GameRun.Click(Pop("EquipRepositoryFullPage"), "Close");

			GameRun.Click(page, "Tab2");
			GameRun.Click(page, Groups[0] + "Uninstall");
			Assert.Equal("Cannot uninstall", GameRun.Text(Pop("EquipRepositoryFullPage"), "Title"));
			Assert.Null(PageController.inst.GetActivePage("UninstallEquipPage"));
			GameRun.Click(Pop("EquipRepositoryFullPage"), "Repository");
			Assert.True(page.Find("Repository").gameObject.activeSelf);
			Assert.False(page.Find("Install").gameObject.activeSelf);

			// This request goes straight to the client without the page. It must be refused with a
			// message, and the saved spare pieces and A1 must be unchanged.
			Client.inst.Request("CreateEquipment", "A", 1);
			EngineHost.RunFrames(2);
			Assert.Equal("That cannot be done now.", GameRun.Text(Pop("ConfirmPage"), "Message"));
			Assert.Equal(16, ((List<object>)GameRun.Saved()["SpareSlot"]).Count);
			Assert.Equal(10L, ((Dictionary<string, object>)GameRun.Saved()["RawMat"])["A1"]);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void The_markets_equipment_with_a_full_repository_sends_to_the_labs_repository()
		{
			Transform main = GameRun.ToHangar(LabPlayer + ",\"SpareSlot\":[" + string.Join(",", Enumerable.Repeat("\"A_1_1_1_0\"", 16)) + "]");
			GameRun.Click(main, "Store");
			Transform items = Pop("StorePage").Find("Scroll/Table/Market/Items");
			// The empty path taps the market item itself.
			GameRun.Click(items.Cast<Transform>().First(i => GameRun.Text(i, "Name") == "Armour Mk I"), "");
			Assert.Null(PageController.inst.GetActivePage("MarketEquipConfirmPage"));
			GameRun.Click(Pop("EquipRepositoryFullPage"), "Repository");
			Assert.Equal("EquipmentPage", PageController.inst.CurrentBasePage);
			// The store is closed, and the lab opens on its Repository tab rather than Create.
			Assert.Null(PageController.inst.GetActivePage("StorePage"));
			Transform lab = GameObject.Find("EquipmentPage").transform;
			Assert.True(lab.Find("Repository").gameObject.activeSelf);
			Assert.False(lab.Find("Create").gameObject.activeSelf);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void Parts_are_sold_for_gold()
		{
			// The record starts with no gold, 3 P1 and 2 P2.
			GameRun.ToHangar("\"Gold\":0,\"Parts\":{\"P1\":3,\"P2\":2}");
			foreach (CostType part in new[] { CostType.P1, CostType.P2 })
			{
				TempData.inst.Put("part", (int)part);
				PageController.inst.ShowPopPage("SellPartPage");
				Transform sell = Pop("SellPartPage");
				// One tap on Add makes the amount 2. The status is 2 over the count held before
				// the sale, so it reads 2/3 for P1 and 2/2 for P2.
				GameRun.Click(sell, "Add");
				Assert.Equal("2/" + PartsRecordMgr.Inst.GetPartNum(part), GameRun.Text(sell, "Status"));
				GameRun.Click(sell, "Sell");
			}
			// Selling 2 P1 and 2 P2 brings 500 gold in all, leaving 1 P1 and 0 P2.
			Assert.Equal(500, UserProfile.inst.Gold);
			var saved = GameRun.Saved();
			Assert.Equal(500L, saved["Gold"]);
			Assert.Equal(new Dictionary<string, object> { { "P1", 1L }, { "P2", 0L } }, saved["Parts"]);
			Assert.Empty(GameRun.Errors);
		}
	}
}
