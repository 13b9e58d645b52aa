/*
 * Drives the running game through its hangar, news, task, achievement and gift-code pages to check
 * that each kind of reward is paid exactly once, and that later server requests and restarts do
 * not pay it again. Most tests start the game from a server record, tap through pages using small
 * lookup helpers, and then compare on-screen text, sprites and visibility with the player's gold
 * and diamonds and with the saved record. The starting 1800 gold and 20 diamonds are the base that
 * the expected sums build on. Many tests finish by checking GameRun.Errors, so any logged error
 * fails them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class RewardTests
	{
		/// <summary>
		/// Inbox fragment spliced into the server record, with one mail per button kind: a reward
		/// request, no button, two gift-code pages and an external link.
		/// </summary>
		const string Mails = "\"Inbox\":[{\"id\":1,\"uid\":1,\"type\":\"Reward\",\"title\":\"Gift\",\"button\":{\"label\":\"Receive\",\"method\":\"ReceiveInboxReward\"},\"reward\":{\"gold\":300}},"
			+ "{\"id\":2,\"uid\":2,\"type\":\"Info\",\"title\":\"Notice\"},{\"id\":3,\"uid\":3,\"type\":\"Info\",\"title\":\"Codes\",\"button\":{\"label\":\"GiftCode\",\"page\":\"GiftCodePage\"}},"
			+ "{\"id\":4,\"uid\":4,\"type\":\"Info\",\"title\":\"Codes8\",\"button\":{\"label\":\"GiftCode\",\"page\":\"ReceiveGiftPage\"}},"
			+ "{\"id\":5,\"uid\":5,\"type\":\"Info\",\"title\":\"Link\",\"button\":{\"label\":\"View\",\"url\":\"http://127.0.0.1:8080/news\"}}]";

		// A map fight started from the hangar by a player with these records, won by the player's hands, up to its result page.
		static Transform WinFight(string record)
		{
			// The fight must finish and its result page must appear within 300 steps, or the
			// assertions stop the test.
			GameRun.ToMapFight(record);
			GameRun.Fight();
			Assert.True(FightStatusDataMgr.inst.IsComplete);
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("MapCommonModeOverPage") != null, 300));
			return Page("MapCommonModeOverPage");
		}

		/// <summary>
		/// Taps Setting on the given hangar page and returns the news table of the settings page.
		/// </summary>
		static Transform News(Transform main)
		{
			GameRun.Click(main, "Setting");
			return GameObject.Find("SettingPage").transform.Find("News(Clone)/ScrollView/Table");
		}

		static Transform Page(string name)
		{
			// If no object has that name, Find returns null and reading transform throws, so a
			// missing page fails the test right here.
			return GameObject.Find(name).transform;
		}

		// Which of these objects show, as 1 or 0 each.
		static string Shown(Transform page, params string[] paths)
		{
			// Builds one digit per path in the given order. For example, Receive shown, Bar hidden
			// and Stars/1 shown gives "101". A missing path throws.
			return string.Concat(paths.Select(p => page.Find(p).gameObject.activeSelf ? 1 : 0));
		}

		// A reward's Receive tapped on its row: two prompts rise from where the row's reward (its kind shown) and score were.
		static void Receive(Transform row, string icon)
		{
			// Both x positions are read before the tap, because the row changes once its reward is
			// received.
			float reward = row.Find("Reward").position.x, score = row.Find("Score").position.x;
			GameRun.Click(row, "Receive");
			Transform prompts = Page("PromptResIconPage");
			// Item1 must carry the reward's icon and Item2 the score icon, in that order, and each
			// prompt must sit at the same x as the element it came from.
			Assert.Equal(new[] { icon, "Icon_MissionPoints_2" }, new[] { "Item1", "Item2" }.Select(i => GameRun.Sprite(prompts, i + "/Icon")));
			Assert.Equal(new[] { reward, score }, new[] { "Item1", "Item2" }.Select(i => prompts.Find(i).position.x));
		}

		static Transform Mail(Transform news, string title)
		{
			// Matches the mail by its displayed title and returns null when none matches, which
			// lets tests check that a received mail has left the list.
			InboxItem mail = news.GetComponentsInChildren<InboxItem>().FirstOrDefault(i => GameRun.Text(i.transform, "Title") == title);
			return mail == null ? null : mail.transform;
		}

		static void Request(string method, params object[] values)
		{
			// Sends a request straight to the server, skipping the UI, and then runs five frames
			// so the reply is handled before the test asserts.
			MonoSingleton<Client>.inst.Request(method, values);
			EngineHost.RunFrames(5);
		}

		[Fact]
		public void Mail_is_read_in_the_news_and_its_reward_received_once()
		{
			// Only the mail with a reward counts toward the badge, so it reads 1.
			Transform news = News(GameRun.ToHangar(Mails));
			Assert.Equal(6, news.GetComponentsInChildren<InboxItem>().Length); // the week's weapon discount among them
			Assert.Equal("Thunder missile and Bolt cannon are 20% off.", GameRun.Text(Mail(news, "Weapons on sale"), "Message"));
			Assert.Equal(1, Singleton<InboxManager>.inst.InboxBadge);
			Assert.False(Mail(news, "Notice").Find("Button").gameObject.activeSelf);
			string opened = null;
			// Catches the logged URL: "Application.OpenURL: " is 21 characters long, so
			// Substring(21) keeps only the address.
			Application.LogCallback log = (message, stack, type) => { if (message.StartsWith("Application.OpenURL: ")) opened = message.Substring(21); };
			Application.logMessageReceived += log;
			GameRun.Click(Mail(news, "Link"), "Button");
			// The handler is removed right after the tap, so later log messages cannot overwrite
			// the captured value.
			Application.logMessageReceived -= log;
			Assert.Equal("http://127.0.0.1:8080/news", opened);

			GameRun.Click(Mail(news, "Gift"), "Button");
			// 1800 starting gold plus the mail's 300 gives 2100. The mail then disappears from the
			// list.
			Assert.Equal(2100, UserProfile.inst.Gold);
			Assert.Null(Mail(news, "Gift"));
			// Asking the server again for mail 1 must pay nothing and must raise an error dialog
			// instead.
			Request("ReceiveInboxReward", 1, "0");
			Assert.Equal(2100, UserProfile.inst.Gold);
			Assert.Equal("Error", GameRun.Text(Page("ConfirmPage"), "Title"));

			// Reloading the local inbox shows that the Notice mail, which has no button, was
			// marked read only because it was shown.
			Singleton<InboxManager>.inst.LoadLocalInbox();
			Assert.Equal(InboxReceiveStatus.Read, Singleton<InboxManager>.inst.allInboxs.Single(m => m.title == "Notice").receiveStatus);
			Assert.Empty(GameRun.Errors);
		}

		// A mail whose button asks the server with no reward in it sends its request (the server refuses it: nothing to receive);
		// a maintenance mail counts down to its end.
		[Fact]
		public void A_mail_without_a_reward_sends_its_request_and_a_maintenance_mail_counts_down()
		{
			// The expiry is one hour past the current time, in seconds since UNIX_START.
			Transform news = News(GameRun.ToHangar("\"Inbox\":[{\"id\":6,\"uid\":6,\"type\":\"Info\",\"title\":\"Poll\",\"button\":{\"label\":\"Receive\",\"method\":\"ReceiveInboxReward\"}},"
				+ "{\"id\":7,\"uid\":7,\"type\":\"Maintain\",\"title\":\"Down\",\"expireAt\":" + ((DateTime.UtcNow - TimeManager.UNIX_START).TotalSeconds + 3600) + "}]"));
			// By the time the mail is drawn a little less than an hour remains, so the countdown
			// starts at 59.
			Assert.StartsWith("59", GameRun.Text(Mail(news, "Down"), "Countdown"));
			GameRun.Click(Mail(news, "Poll"), "Button");
			// The server has nothing to pay for this mail, so it refuses and an error dialog
			// opens. The next line checks that this refusal throws no exception.
			Assert.Equal("Error", GameRun.Text(Page("ConfirmPage"), "Title"));
			Assert.DoesNotContain(GameRun.Errors, e => e.StartsWith("Exception"));
		}

		[Fact]
		public void The_holiday_bonus_is_received_once_a_day()
		{
			// Button2 on the festival item opens the daily holiday bonus.
			Transform news = News(GameRun.ToHangar());
			GameRun.Click(news, "FestivalItem(Clone)/Buttons/Button2");
			Transform page = Page("LoginBonusPage");
			Assert.Equal("Today's holiday reward:", GameRun.Text(page, "Msg"));
			// Drops the two-character prefix of the amount label, the same form as "x 500" on the
			// gift page, and keeps the number. The gold is random within 100 to 199.
			int gold = int.Parse(GameRun.Text(page, "Bonus/0/Amount").Substring(2));
			Assert.InRange(gold, 100, 199);
			Assert.Equal("Texture/11_IAP/Icon_GoldPile_1", GameRun.Sprite(page, "Bonus/0/Icon"));
			Assert.Equal(3, page.Find("Bonus").childCount);

			GameRun.Click(page, "Receive");
			// The gold lands on the 1800 base. When the page is reopened the same day it lists no
			// bonus, and tapping Receive again changes nothing.
			Assert.Equal(1800 + gold, UserProfile.inst.Gold);
			GameRun.Click(news, "FestivalItem(Clone)/Buttons/Button2");
			Assert.Equal(0, page.Find("Bonus").childCount);
			GameRun.Click(page, "Receive");
			Assert.Equal(1800 + gold, UserProfile.inst.Gold);

			// After a restart the day's bonus is still recorded as taken and the gold is kept.
			GameRun.Restart();
			Assert.False(LoginBonusRecordMgr.Inst.HasBonus);
			Assert.Equal(1800 + gold, UserProfile.inst.Gold);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void The_festival_gives_its_gift_once_and_shows_its_info()
		{
			Transform news = News(GameRun.ToHangar());
			Transform festival = news.Find("FestivalItem(Clone)");
			Assert.Equal("Spring Festival", GameRun.Text(festival, "Title"));
			// No label on the festival item may show a bare integer as its text.
			Assert.DoesNotContain(festival.GetComponentsInChildren<UILabel>(), label => int.TryParse(label.text, out _));

			GameRun.Click(festival, "Buttons/Button1");
			Transform gift = Page("FestivalGiftPage");
			// Bonus entries 0 and 1 are gold and diamonds. Entry 2 gives 3 of another item.
			Assert.Equal("x 500", GameRun.Text(gift, "Bonus/0/Amount"));
			Assert.Equal("x 3", GameRun.Text(gift, "Bonus/2/Amount"));
			Assert.Equal(new[] { "Texture/11_IAP/Icon_GoldPile_1", "Texture/11_IAP/Diamond_Big" }, new[] { "0", "1" }.Select(b => GameRun.Sprite(gift, "Bonus/" + b + "/Icon")));
			GameRun.Click(gift, "Receive");
			// 1800 plus 500 gives 2300 gold, and diamonds go from 20 to 30. After that the gift
			// button hides.
			Assert.Equal(2300, UserProfile.inst.Gold);
			Assert.Equal(30, UserProfile.inst.Diamond);
			Assert.False(festival.Find("Buttons/Button1").gameObject.activeSelf);
			// A direct server request for the same gift pays nothing more.
			Request("ReceiveFestivalGift", 1);
			Assert.Equal(2300, UserProfile.inst.Gold);

			GameRun.Click(festival, "Buttons/Button3");
			Assert.Equal("Log in during the festival for gifts every day.", GameRun.Text(Page("FestivalInfoPage"), "Main"));

			// Festival times are the server's zone (UTC+8): the festival ends there at midnight, while it is 17:00 in UTC.
			TimeManager.inst.ServerTime = TimeFormatter.DateTimeStrToSeconds("2049-12-31 17:00:00");
			// Two frames let the festival item react to the new server time and hide itself.
			EngineHost.RunFrames(2);
			Assert.False(festival.gameObject.activeSelf);
			// The summer festival began there an hour ago, so the news shows it.
			TimeManager.inst.ServerTime = TimeFormatter.DateTimeStrToSeconds("2020-06-30 17:00:00");
			// Switching to another tab and back rebuilds the news list, which now holds both the
			// current festival and the summer one.
			GameRun.Click(Page("FestivalInfoPage"), "Close");
			GameRun.Click(Page("SettingPage"), "Tabs/2");
			GameRun.Click(Page("SettingPage"), "Tabs/0");
			Assert.Equal(2, news.GetComponentsInChildren<FestivalItem>().Length);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void The_monthly_card_gives_its_diamonds_once_a_day()
		{
			// The card's expiry is far ahead and its last receipt is an earlier day, so today's
			// diamonds can be claimed.
			Transform main = GameRun.ToHangar("\"Monthly\":{\"8\":{\"expire\":\"2049-01-01 00:00:00\",\"last\":\"2020-01-01 00:00:00\"}}");
			GameRun.Click(main, "Monthly");
			Assert.Equal("300", GameRun.Text(Page("MonthlyPage"), "DiamondCount"));
			GameRun.Click(Page("MonthlyPage"), "RightBtn");
			// 20 plus the card's 300 gives 320. After that the manager reports nothing to receive,
			// and a direct server request adds nothing.
			Assert.Equal(320, UserProfile.inst.Diamond);
			Assert.False(Singleton<MonthlyManager>.inst.CanReceiveMonthly());
			Request("ReceiveMonthlyReward", "8", "0");
			Assert.Equal(320, UserProfile.inst.Diamond);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_finished_daily_task_fills_the_score_chest_and_the_daily_gifts_open_in_turn()
		{
			// "now" is in seconds since UNIX_START. "today" is the date shifted by
			// PRCZoomOffsetSeconds, so the free chests' day matches the server's own day.
			double now = (System.DateTime.UtcNow - TimeManager.UNIX_START).TotalSeconds;
			string today = System.DateTime.UtcNow.AddSeconds(TimeManager.PRCZoomOffsetSeconds).ToString("yyyy-MM-dd");
			// Task s1 is finished (10 of 10) and s2 is not (1 of 2). The score chest stands at 30
			// of 50. The PvP chest restarts every 3600 seconds from now. Chest 2 must wait 3600
			// seconds.
			Transform main = GameRun.ToHangar("\"Exp\":300,\"CommonTask\":{\"s1\":{\"id\":1,\"cur\":10,\"tgt\":10,\"rwd\":\"gold|100\"},\"s2\":{\"id\":2,\"cur\":1,\"tgt\":2,\"rwd\":\"diamond|5\"}},"
				+ "\"ScoreChest\":{\"id\":1,\"score\":50,\"cur\":30,\"rwd\":\"diamond|10\"},\"PvpBonusPkg\":{\"start\":" + now + ",\"itv\":3600,\"achi\":1,\"rcv\":1},"
				+ "\"FreeChest\":{\"day\":\"" + today + "\",\"open\":true,\"start\":" + now + ",\"chests\":[{\"score\":10,\"type\":\"BP-C01\",\"amount\":3,\"wait\":0},"
				+ "{\"score\":10,\"type\":\"gold\",\"amount\":200,\"wait\":0},{\"score\":10,\"type\":\"diamond\",\"amount\":5,\"wait\":3600}]}");
			// The frames let the hangar finish loading the records before the task page is opened.
			EngineHost.RunFrames(40);
			GameRun.Click(main, "TaskCollection");
			EngineHost.RunFrames(30);
			Transform page = Page("TaskCollectionPage");
			Assert.Equal("Shoot down 10 planes.", GameRun.Text(page, "Content/s1/Task/Desc"));
			Assert.Equal("1/2", GameRun.Text(page, "Content/s2/Task/Status"));
			// The unfinished task s2 shows no Receive button.
			Assert.False(page.Find("Content/s2/Task/Receive").gameObject.activeSelf);
			// The task name must be resolved text and not the bare "DTN_" prefix.
			Assert.NotEqual("DTN_", GameRun.Text(page, "Content/s3/TaskName"));
			Assert.Equal("30/50", GameRun.Text(page, "Content/ScoreChest/Progress"));
			Assert.Equal("Tasks and gifts give points; points open the chest.", GameRun.Text(page, "Content/ScoreChest/Tip"));
			Assert.Equal(new[] { "Small_Icon_Gold", "Icon_Diamond" }, new[] { "s1", "s2" }.Select(t => GameRun.Sprite(page, "Content/" + t + "/Task/Reward/Icon")));
			Assert.Equal(new[] { "Icon_Blueprint_Gray", "Icon_Gold", "Icon_Diamond" }, new[] { "0", "1", "2" }.Select(c => GameRun.Sprite(page, "Content/FreeChests/Chests/" + c + "/Reward/Icon")));
			// In the PvP chest, Time is shown while Progress and Receive are hidden, and with the
			// full interval ahead it reads 59m.
			Assert.Equal("100", Shown(page.Find("Content/PvpChest/Open"), "Time", "Progress", "Receive"));
			Assert.Equal("59m", GameRun.Text(page, "Content/PvpChest/Open/Time"));

			Receive(page.Find("Content/s1/Task"), "Small_Icon_Gold");
			// 1800 plus the task's 100 gives 1900. The row then shows its Timing.
			Assert.Equal(1900, UserProfile.inst.Gold);
			Assert.True(page.Find("Content/s1/Timing").gameObject.activeSelf);
			Assert.NotEqual("DTN_", GameRun.Text(page, "Content/s1/TaskName"));
			// s2 is unfinished, so the server refuses it and diamonds stay at 20.
			Request("ReceiveCommonTaskReward", "s2");
			Assert.Equal(20, UserProfile.inst.Diamond);

			// Once the label reads "Open chest" the chest can be opened. Opening it pays 10
			// diamonds (20 to 30), moves on to the silver chest and resets progress to 0 of 50.
			Assert.Equal("Open chest", GameRun.Text(page, "Content/ScoreChest/Receive/Label"));
			GameRun.Click(page, "Content/ScoreChest/Receive");
			Assert.Equal(30, UserProfile.inst.Diamond);
			Assert.Equal("Silver chest", GameRun.Text(page, "Content/ScoreChest/ChestName"));
			Assert.Equal("0/50", GameRun.Text(page, "Content/ScoreChest/Progress"));

			Transform chests = page.Find("Content/FreeChests/Chests");
			// The free chests open in turn. Only chest 0 offers Receive, while chests 1 and 2 show
			// Locked.
			Assert.Equal(new[] { "100", "001", "001" }, new[] { "0", "1", "2" }.Select(c => Shown(chests.Find(c), "Receive", "State/Opened", "State/Locked")));
			GameRun.Click(chests, "0/Receive");
			Transform bp = Page("RewardBlueprintPackgePage");
			// The blueprint progress must end with 3 owned over the needed count.
			Assert.Matches(@"8cd2e0\]3/\d+\[-\]$", GameRun.Text(bp, "Blueprint/0/Progress"));
			Assert.Equal("Icon_C", bp.Find("Blueprint/0/Cat").GetComponent<UISprite>().spriteName);
			// The first Close leaves the page open. Only after tapping the blueprint, which shows
			// its Amount, does Close hide the page.
			GameRun.Click(bp, "Close");
			Assert.True(bp.gameObject.activeSelf);
			GameRun.Click(bp, "Blueprint/0");
			Assert.True(bp.Find("Blueprint/0/Amount").gameObject.activeSelf);
			GameRun.Click(bp, "Close");
			Assert.False(bp.gameObject.activeSelf);
			Assert.Equal(3, Singleton<BlueprintRecordMgr>.inst.GetOwnBlueprint("C01"));
			// The saved record stores integers as long, so the expected value is 3L.
			Assert.Equal(3L, ((System.Collections.Generic.Dictionary<string, object>)GameRun.Saved()["Blueprint"])["C01"]);
			// Chest 0's score of 10 is added to the fresh chest.
			Assert.Equal("10/50", GameRun.Text(page, "Content/ScoreChest/Progress"));
			// 1900 plus chest 1's 200 gives 2100. Chests 0 and 1 now show Opened, and chest 2
			// stays Locked with its hour-long wait shown as 59m.
			Receive(chests.Find("1"), "Small_Icon_Gold");
			Assert.Equal(2100, UserProfile.inst.Gold);
			Assert.Equal(new[] { "010", "010", "001" }, new[] { "0", "1", "2" }.Select(c => Shown(chests.Find(c), "Receive", "State/Opened", "State/Locked")));
			Assert.Equal("59m", GameRun.Text(chests, "2/Timing"));
			// Chest 3 is still waiting, so the server pays nothing and diamonds stay at 30.
			Request("ReceiveFreeChest", 3);
			Assert.Equal(30, UserProfile.inst.Diamond);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_won_fight_counts_its_kills_and_its_victory_toward_the_daily_tasks()
		{
			// s1 counts kills, starting from 2, and s2 counts victories, starting from 0.
			WinFight("\"Exp\":300,\"CommonTask\":{\"s1\":{\"id\":1,\"cur\":2,\"tgt\":10},\"s2\":{\"id\":2,\"cur\":0,\"tgt\":2}}");
			// The frames give the win time to be written into the saved record.
			EngineHost.RunFrames(150);
			var tasks = (System.Collections.Generic.Dictionary<string, object>)GameRun.Saved()["CommonTask"];
			Assert.Equal(2L + FightStatusDataMgr.inst.kills, ((System.Collections.Generic.Dictionary<string, object>)tasks["s1"])["cur"]);
			Assert.Equal(1L, ((System.Collections.Generic.Dictionary<string, object>)tasks["s2"])["cur"]);
		}

		[Fact]
		public void An_achievement_reached_in_battle_pops_up_and_is_received_once()
		{
			// 8 earlier kills plus the kills from this fight reach the first step of 10, so the
			// Hunter achievement pops up on the result page.
			Transform over = WinFight("\"BattleRecord\":{\"GenKillCnt\":8}");
			Assert.Equal("Hunter", GameRun.Text(Page("AchievementPop"), "Sprite/Name"));
			int kills = 8 + FightStatusDataMgr.inst.kills;
			EngineHost.RunFrames(150);
			GameRun.Click(over, "Return");
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("MapUIPage") != null, 300));
			GameRun.Click(Page("MapUIPage"), "Back");

			GameRun.Click(Page("MainPage"), "Achievement");
			Transform list = Page("AchievementPage").Find("List");
			Assert.Equal(kills + "/10", GameRun.Text(list, "0/Progress"));
			// Receive only on the line ready to receive, the progress bar on the others; the stars count the line's steps reached.
			string[] shown = { "Receive", "Bar", "Stars/1", "Stars/2" };
			// Row 0 is ready, so Receive and its first star show. Row 1 shows only its bar.
			Assert.Equal(new[] { "1010", "0100" }, new[] { "0", "1" }.Select(r => Shown(list.Find(r), shown)));
			Assert.Equal("Tab_Bg_1", GameRun.Sprite(list, "0"));

			int diamonds = UserProfile.inst.Diamond;
			GameRun.Click(list, "0/Receive");
			// The step pays 5 diamonds. The row then moves to the next target of 50, showing its
			// bar and first star.
			Assert.Equal("You receive 5 diamonds.", GameRun.Text(Page("ReceiveAwardPage"), "Message"));
			GameRun.Click(Page("ReceiveAwardPage"), "CenterButton(Clone)");
			Assert.Equal(diamonds + 5, UserProfile.inst.Diamond);
			Assert.Equal(kills + "/50", GameRun.Text(list, "0/Progress"));
			Assert.Equal("0110", Shown(list.Find("0"), shown));
			// A direct request for the same step adds nothing to the saved diamonds.
			Request("ReceiveAchievmentReward", "1");
			Assert.Equal(diamonds + 5, System.Convert.ToInt32(GameRun.Saved()["Diamond"]));
			Assert.DoesNotContain(GameRun.Errors, e => e.StartsWith("Exception"));
		}

		// The code typed into the gift code page that the mail opens, and its OK tapped.
		static Transform EnterCode(Transform news, string mail, string code)
		{
			GameRun.Click(Mail(news, mail), "Button");
			// The "Codes" mail opens a page confirmed with RightButton, and the other code mail
			// opens one confirmed with CenterButton.
			Transform page = Page(mail == "Codes" ? "GiftCodePage" : "ReceiveGiftPage");
			page.Find("Input").GetComponent<UIInput>().value = code;
			GameRun.Click(page, mail == "Codes" ? "RightButton(Clone)" : "CenterButton(Clone)");
			return page;
		}

		[Fact]
		public void A_map_bonus_package_a_fight_brings_counts_toward_its_achievement_which_survives_a_restart_and_is_received()
		{
			// The count starts at 9, so one package picked up on the map reaches the step of 10.
			Transform over = WinFight("\"BattleRecord\":{\"FreeBonusPkgCnt\":9}");
			EngineHost.RunFrames(150);
			GameRun.Click(over, "Return");
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("MapUIPage") != null, 300));
			EngineHost.RunFrames(30);
			Transform packages = Page("MapUIPage").Find("MapRoot/Map/BonusPkgs");
			Assert.Equal(1, packages.childCount);
			// An empty path taps the package object itself, which removes it and saves the count
			// as 10.
			GameRun.Click(packages.GetChild(0), "");
			Assert.Equal(0, packages.childCount);
			Assert.Equal(10L, ((System.Collections.Generic.Dictionary<string, object>)GameRun.Saved()["BattleRecord"])["FreeBonusPkgCnt"]);

			// After the restart the count is read back from the saved record and row 2 is ready to
			// receive.
			GameRun.Click(GameRun.Restart(), "Achievement");
			Transform list = Page("AchievementPage").Find("List");
			Assert.Equal("10/10", GameRun.Text(list, "2/Progress"));
			int diamonds = UserProfile.inst.Diamond;
			GameRun.Click(list, "2/Receive");
			GameRun.Click(Page("ReceiveAwardPage"), "CenterButton(Clone)");
			Assert.Equal(diamonds + 5, System.Convert.ToInt32(GameRun.Saved()["Diamond"]));
			Assert.DoesNotContain(GameRun.Errors, e => e.StartsWith("Exception"));
		}

		[Fact]
		public void A_gift_code_of_the_wrong_form_is_refused_and_a_valid_one_gives_its_gift_once()
		{
			Transform news = News(GameRun.ToHangar(Mails));
			string path = Path.Combine(Application.persistentDataPath, "GameServer.json");
			// Inserting at index 1, just after the opening brace, adds a giftCodes entry to the
			// top-level object of the server file.
			File.WriteAllText(path, File.ReadAllText(path).Insert(1, "\"giftCodes\":{\"SPRING2024\":\"A\",\"ABCD1234\":\"B\"},"));
			// A space is not allowed in a code, so the page rejects it and no gold is paid.
			Transform page = EnterCode(news, "Codes", "SPRING 24");
			Assert.Equal("That is not a gift code.", GameRun.Text(page, "Message"));
			Assert.Equal(1800, UserProfile.inst.Gold);

			page.Find("Input").GetComponent<UIInput>().value = "SPRING2024";
			GameRun.Click(page, "RightButton(Clone)");
			Assert.Equal("100", GameRun.Text(Page("ReceiveGiftAwardPage"), "Grid/Gold"));
			// 1800 plus 100 gives 1900.
			Assert.Equal(1900, UserProfile.inst.Gold);
			GameRun.Click(Page("ReceiveGiftAwardPage"), "Close");

			// The eight-letter page checks the length first. Tapping the input replaces that
			// warning with the prompt.
			page = EnterCode(news, "Codes8", "ABCD");
			Assert.Equal("A code has 8 letters.", GameRun.Text(page, "Tip"));
			GameRun.Click(page, "Input");
			Assert.Equal("Enter your 8-letter code.", GameRun.Text(page, "Tip"));
			page.Find("Input").GetComponent<UIInput>().value = "ABCD1234";
			GameRun.Click(page, "CenterButton(Clone)");
			Transform award = Page("ReceiveGiftAwardPage");
			Assert.Equal(new[] { "100", "Bolt cannon", "Cannon_2", "5", "Thunder missile", "Missile_2" }, new[] { GameRun.Text(award, "Grid/Cannon"), GameRun.Text(award, "Grid/Cannon/Name"),
				award.Find("Grid/Cannon/Icon").GetComponent<UISprite>().spriteName, GameRun.Text(award, "Grid/Missile"), GameRun.Text(award, "Grid/Missile/Name"), award.Find("Grid/Missile/Icon").GetComponent<UISprite>().spriteName });
			// Code B raises gold from 1900 to 2400, and its award lists both weapons with their
			// amounts.
			Assert.Equal(2400, UserProfile.inst.Gold);
			GameRun.Click(Page("ReceiveGiftAwardPage"), "Close");

			// Each code already used, and one the server does not know, gets an error dialog. The
			// gold stays at 2400.
			foreach (string[] code in new[] { new[] { "Codes", "SPRING2024" }, new[] { "Codes8", "ABCD1234" }, new[] { "Codes", "SUMMER2024" } })
			{
				EnterCode(news, code[0], code[1]);
				Assert.Equal("Error", GameRun.Text(Page("ConfirmPage"), "Title"));
				GameRun.Click(Page("ConfirmPage"), "CenterButton(Clone)");
			}
			Assert.Equal(2400, UserProfile.inst.Gold);
			GameRun.Click(Mail(news, "Codes8"), "Button");
			GameRun.Click(Page("ReceiveGiftPage"), "Close");
			// Closing the code page leaves no active page of that name.
			Assert.Null(PageController.inst.GetActivePage("ReceiveGiftPage"));
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_battle_that_raises_the_player_level_ends_with_the_level_up_page()
		{
			// 299 experience plus what the win brings lifts the player to level 3. Continue
			// returns to the result page.
			WinFight("\"Exp\":299");
			Transform page = Page("LevelUpPage");
			Assert.Equal("3", GameRun.Text(page, "Level"));
			Assert.Equal("+5", GameRun.Text(page, "Reward"));
			Assert.Equal("Daily tasks unlocked", GameRun.Text(page, "Unlocks/0"));
			GameRun.Click(page, "Continue");
			Assert.Null(GameObject.Find("LevelUpPage"));
			Assert.NotNull(GameObject.Find("MapCommonModeOverPage"));
			Assert.DoesNotContain(GameRun.Errors, e => e.StartsWith("Exception"));
		}

		[Fact]
		public void The_login_announcement_shows_before_the_records_load_and_the_hangar_follows_it()
		{
			// The server file is written into the directory returned by Start before any frame
			// runs, so the first load reads it. The announcement's content is itself a JSON
			// string.
			string dir = GameRun.Start();
			File.WriteAllText(Path.Combine(dir, "GameServer.json"), "{\"LoginAnnouncement\":{\"content\":\"{\\\"title\\\":\\\"Notice\\\",\\\"message\\\":\\\"Servers restart at noon.\\\"}\"},"
				+ "\"Announcement\":{\"1\":\"Old news\",\"2\":\"New season\"}}");
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("ConfirmPage") != null, 300));
			Transform dialog = Page("ConfirmPage");
			Assert.Equal("Notice", GameRun.Text(dialog, "Title"));
			Assert.Equal("Servers restart at noon.", GameRun.Text(dialog, "Message"));
			// The dialog appears while the first scene is still loaded, before the hangar.
			// Confirming it lets loading go on to MainPage.
			Assert.Equal("Level1", EngineHost.CurrentScene);
			GameRun.Click(dialog, "CenterButton(Clone)");
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("MainPage") != null, 300));
			// Announcement 2 comes first in the text and announcement 1 last.
			Assert.StartsWith("New season\n", Singleton<AnnouncementManager>.inst.AnnouncementText);
			Assert.EndsWith("Old news", Singleton<AnnouncementManager>.inst.AnnouncementText.TrimEnd());
		}
	}
}
