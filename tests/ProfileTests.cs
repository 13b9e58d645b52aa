/*
 * Starts the game against a local server file and checks the player's profile, renames, settings
 * and language change. It also covers account links by security code, account switching and the
 * leaderboard. Hangar writes GameServer.json into the directory GameRun.Start returns, before any
 * frame runs. The file holds the own player under Identifys.UserId with the tutorial and festival
 * gift marked done, beside other players built by Pilot and an optional teams member. Season
 * values come from the shifted clock in SeasonStart. Tests then click through pages by path and
 * read the server file back as raw text (Saved) or as a dictionary (GameRun.Saved).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ProfileTests
	{
		/// <summary>
		/// Seasons start on the 1st and the 16th of a month at 00:00:00, on the same shifted clock
		/// the game uses. A day of 20 gives the 16th of that month, and a day of 9 gives the 1st.
		/// </summary>
		static readonly string Season = SeasonStart(DateTime.UtcNow.AddSeconds(TimeManager.PRCZoomOffsetSeconds));
		/// <summary>
		/// The day before a season's start falls in the previous season. A start on the 16th gives
		/// the 1st of the same month, and a start on the 1st gives the 16th of the previous month.
		/// </summary>
		static readonly string LastSeason = SeasonStart(DateTime.Parse(Season).AddDays(-1));

		static string SeasonStart(DateTime now)
		{
			return new DateTime(now.Year, now.Month, now.Day < 16 ? 1 : 16).ToString("yyyy-MM-dd HH:mm:ss");
		}

		// The start up to the hangar for a returning player (festival gift received) with these records (JSON members), other players beside.
		static Transform Hangar(string records, string others = "", string teams = "")
		{
			string dir = GameRun.Start();
			// others is spliced in before the own player, so each entry must end with a comma.
			// teams is appended at the root, so it must begin with one.
			File.WriteAllText(Path.Combine(dir, "GameServer.json"), "{\"players\":{" + others + "\"" + Identifys.UserId + "\":{\"id\":10001,\"region\":2,\"UserAlias\":\"Maverick\","
				+ "\"Tutorial\":{\"ChangeName\":1,\"EnterBattlefield\":1},\"FestivalGift\":{\"1\":1700000000}," + records + "}}" + teams + "}");
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("MainPage") != null, 300));
			EngineHost.RunFrames(2);
			return GameObject.Find("MainPage").transform;
		}

		static string Medals(int total)
		{
			// Current, class C and season maximum all get the same total, and startAt is this
			// season's start so the record counts as current.
			return "\"MedalRecord\":{\"cur\":{\"T\":" + total + ",\"C\":" + total + ",\"max\":" + total + ",\"startAt\":\"" + Season + "\"}}";
		}

		static string Pilot(int id, string alias, int medals, int team = 0, string records = "")
		{
			// Every such player has Exp 400 and owns C01 and B08. records, when given, must end
			// with a comma because the medal record follows it.
			return "\"user" + id + "\":{\"id\":" + id + ",\"region\":2,\"UserAlias\":\"" + alias + "\",\"Exp\":400,\"TeamId\":" + team + ",\"OwnerPlanes\":[\"C01\",\"B08\"]," + records + Medals(medals) + "},";
		}

		// What the profile's PlayerInfo shows: each record's caption and value.
		static string[] Records(Transform info)
		{
			// Each entry is the label's text, a space and the value, e.g. "Medals 120".
			return new[] { "Medal", "Planes", "FlyTime", "PVP1/Time", "PVP1/Count", "PVP1/Wins", "PVP2/Time", "PVP2/Count", "PVP2/Wins" }.Select(r => GameRun.Text(info, r + "/Label") + " " + GameRun.Text(info, r)).ToArray();
		}

		// The settings open on what the player has not seen yet (news, customer service) first; then the tab of the sub page asked for.
		static Transform Settings(Transform main, string sub = "Setting")
		{
			GameRun.Click(main, "Setting");
			BasePage pop = GameObject.Find("SettingPage").GetComponent<BasePage>();
			// The tab's index is the sub page's place in News, More, Setting, e.g. "More" gives
			// "Tabs/1".
			string tab = "Tabs/" + Array.IndexOf(new[] { "News", "More", "Setting" }, sub);
			GameRun.Click(pop.transform, tab);
			Assert.Equal(sub, pop.currentSubPageName);
			Assert.True(pop.transform.Find(tab + "/Selected").gameObject.activeSelf);
			// The opened sub page is a clone named after it, such as "Setting(Clone)".
			return pop.transform.Find(sub + "(Clone)");
		}

		static string Saved()
		{
			return File.ReadAllText(Path.Combine(Application.persistentDataPath, "GameServer.json"));
		}

		static Transform Page(string path)
		{
			// The part before the first slash is found with GameObject.Find and the rest under it
			// with Transform.Find. A path with no slash makes Substring(0, -1) throw
			// ArgumentOutOfRangeException.
			int i = path.IndexOf('/');
			return GameObject.Find(path.Substring(0, i)).transform.Find(path.Substring(i + 1));
		}

		[Fact]
		public void The_profile_shows_level_money_planes_and_medals_and_keeps_a_new_avatar()
		{
			Transform main = Hangar("\"UserAvatar\":\"3\",\"Exp\":150,\"Gold\":5000,\"Diamond\":70,\"OwnerPlanes\":[\"C01\",\"B08\"],"
				+ "\"MedalRecord\":{\"cur\":{\"T\":120,\"C\":120,\"max\":130,\"startAt\":\"" + Season + "\"},\"best\":{\"T\":300,\"rank\":7,\"startAt\":\"2020-01-16 00:00:00\"},"
				+ "\"last\":{\"T\":90,\"rank\":150,\"startAt\":\"2020-02-01 00:00:00\"},\"medal\":5,\"open\":1},"
				+ "\"BattleRecord\":{\"TotalTime\":5400,\"PVP1Count\":10,\"PVP1WinCount\":6,\"PVP1TotalTime\":1200,\"PVP2Count\":3,\"PVP2WinCount\":1,\"PVP2TotalTime\":450}");
			// Exp 150 shows level 2, the same as in the switched-account test.
			Assert.Equal("2", GameRun.Text(main, "Level"));
			Assert.Equal("5000", GameRun.Text(main, "Gold"));
			Assert.Equal("70", GameRun.Text(main, "Diamond"));
			MonoSingleton<LocalUserProfileManager>.inst.SetCurrentPlane(PlaneCategory.B, "B08"); // flown last in class B
			GameRun.Click(main, "Avatar");
			Transform profile = Page("ProfilePage/Profile(Clone)");
			Assert.Equal("Maverick", GameRun.Text(profile, "Alias"));
			Assert.Equal("2", GameRun.Text(profile, "Level"));
			Assert.Equal("Lieutenant", GameRun.Text(profile, "Rank"));
			Assert.Equal("120", GameRun.Text(profile, "GeneralMedal(Clone)/Current"));
			Assert.Equal("5", GameRun.Text(profile, "GeneralMedal(Clone)/Medal"));
			Transform medal = profile.Find("GeneralMedal(Clone)");
			Assert.Equal(new[] { "130", "League_2", "Best rank: 7", "League_4", "Season 2020.02 I", "League_1" },
				new[] { GameRun.Text(medal, "Max"), GameRun.Sprite(medal, "MaxLeague"), GameRun.Text(medal, "BestRank"), GameRun.Sprite(medal, "BestLeague"), GameRun.Text(medal, "LastSeason"), GameRun.Sprite(medal, "LastLeague") });
			// The profile opens on its Medal tab and the Info tab must be clicked before the
			// records are read.
			Assert.Equal(new[] { false, false, true }, new[] { "Info", "Plane", "Medal" }.Select(t => GameRun.Shown(profile, "Tabs/" + t + "/Selected")));
			GameRun.Click(profile, "Tabs/Info");
			Assert.Equal(new[] { true, false, false }, new[] { "Info", "Plane", "Medal" }.Select(t => GameRun.Shown(profile, "Tabs/" + t + "/Selected")));
			// Seconds are shown as hours, minutes and seconds: 5400 gives 1h 30m, 1200 gives 20m
			// and 450 gives 7m 30s.
			Assert.Equal(new[] { "Medals 120", "Planes owned 2", "Flight time 1h 30m", "1v1 time 20m", "1v1 battles 10", "1v1 wins 6", "2v2 time 7m 30s", "2v2 battles 3", "2v2 wins 1" },
				Records(profile.Find("PlayerInfo(Clone)")));
			GameRun.Click(profile, "Tabs/Plane");
			Assert.Equal("Striker", GameRun.Text(profile, "CommonPlane(Clone)/Table/0/Name"));
			Assert.False(profile.Find("CommonPlane(Clone)/Table/1").gameObject.activeSelf);

			GameRun.Click(profile, "Avatar");
			Transform avatars = Page("ProfilePage/Avatar(Clone)/ScrollView/Table");
			// The list item is one below the avatar number. Saved avatar "3" marks item 2, and
			// choosing item 4 saves "5".
			Assert.True(avatars.Find("2/Selected").gameObject.activeSelf);
			GameRun.Click(avatars, "4");
			Assert.True(avatars.Find("4/Selected").gameObject.activeSelf);
			Assert.False(avatars.Find("2/Selected").gameObject.activeSelf);
			Assert.Contains("\"UserAvatar\":\"5\"", Saved());
			Assert.Equal(new[] { "Profile", "Avatar" }, new[] { "0", "1" }.Select(i => GameRun.Text(Page("ProfilePage/Tabs"), i + "/Title")));
			GameRun.Click(Page("ProfilePage/Tabs"), "0");
			// Back on the Profile tab, the avatar sprite is the one UIDataUtils gives for avatar
			// 5.
			Assert.Equal(UIDataUtils.GetAvatarSprite(5), profile.Find("Avatar").GetComponent<UISprite>().spriteName);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_new_name_is_kept_and_an_empty_or_filtered_one_is_refused()
		{
			Transform main = Hangar("\"Diamond\":20");
			GameRun.Click(Settings(main), "ChangeName");
			Transform input = GameObject.Find("InputPage").transform;
			// The first rename is free, so no diamond cost is shown.
			Assert.False(input.Find("Diamond").gameObject.activeSelf);
			// An empty name and a filtered one are refused and leave the input page open with the
			// old alias. The third name is kept and closes the page.
			foreach (string name in new[] { "", "ShitHead", "Iceman" })
			{
				Assert.True(input.gameObject.activeSelf);
				Assert.Equal("Maverick", GameRun.Text(main, "Alias"));
				input.Find("Input").GetComponent<UIInput>().value = name;
				GameRun.Click(input, "RightButton(Clone)");
			}
			Assert.False(input.gameObject.activeSelf);
			Assert.Equal("Iceman", GameRun.Text(main, "Alias"));
			Assert.Contains("\"UserAlias\":\"Iceman\"", Saved());
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_second_rename_costs_diamonds_and_without_enough_the_name_stays()
		{
			// With a rename already recorded, each rename costs 200 diamonds. 250 pays for one and
			// leaves 50, which is not enough for the second.
			Transform main = Hangar("\"Diamond\":250,\"UserAliasRecord\":{\"changed\":1}");
			Transform setting = Settings(main);
			foreach (string name in new[] { "Iceman", "Goose" })
			{
				GameRun.Click(setting, "ChangeName");
				Transform input = GameObject.Find("InputPage").transform;
				Assert.True(input.Find("Diamond").gameObject.activeSelf);
				Assert.Equal("200", GameRun.Text(input, "Diamond"));
				input.Find("Input").GetComponent<UIInput>().value = name;
				GameRun.Click(input, "RightButton(Clone)");
			}
			Assert.NotNull(GameObject.Find("NeedMoreMoneyPage"));
			Assert.Equal("Iceman", GameRun.Text(main, "Alias"));
			Assert.Equal("50", GameRun.Text(main, "Diamond"));
			Assert.Contains("\"UserAlias\":\"Iceman\"", Saved());
			Assert.Contains("\"Diamond\":50", Saved());
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void The_settings_switch_sound_and_music_off_and_restart_in_the_chosen_language()
		{
			Transform setting = Settings(Hangar("\"Gold\":0"));
			Assert.Equal("English", GameRun.Text(setting, "Language"));
			GameRun.Click(setting, "Sound");
			GameRun.Click(setting, "Music");
			Assert.Equal("Off", GameRun.Text(setting, "Sound/State"));
			Assert.Equal("Off", GameRun.Text(setting, "Music/State"));
			GameRun.Click(setting, "ChangeLanguage");
			Transform languages = Page("SettingPage/ChooseLanguage(Clone)/ScrollView/Table");
			Assert.Equal("简体中文", languages.Find("1").GetComponent<UILabel>().text);
			Assert.True(languages.Find("0/Selected").gameObject.activeSelf);
			GameRun.Click(languages, "1");
			GameRun.Click(GameObject.Find("ConfirmPage").transform, "RightButton(Clone)");
			// Confirming the language restarts the game, and the wait ends when the main page's
			// plane name appears in the new language.
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("MainPage") != null && GameRun.Text(GameObject.Find("MainPage").transform, "Name") == "教练机", 600));
			setting = Settings(GameObject.Find("MainPage").transform);
			Assert.Equal("简体中文", GameRun.Text(setting, "Language"));
			// Sound and music stay off across the restart, and the language list now marks item 1.
			Assert.Equal("关", GameRun.Text(setting, "Music/State"));
			Assert.False(MonoSingleton<LocalSettingManager>.inst.SoundOn);
			GameRun.Click(setting, "ChangeLanguage");
			languages = Page("SettingPage/ChooseLanguage(Clone)/ScrollView/Table");
			Assert.False(languages.Find("0/Selected").gameObject.activeSelf);
			Assert.True(languages.Find("1/Selected").gameObject.activeSelf);

			Transform more = Settings(GameObject.Find("MainPage").transform, "More");
			Assert.Equal("更多", GameRun.Text(Page("SettingPage/Tabs"), "1/Title"));
			GameRun.Click(more, "Grid/QQ");
			Assert.Equal("QQ群", GameRun.Text(Page("SettingPage/HowTo(Clone)"), "Title"));
			// Back from the help sub page returns to the More sub page, not to the settings.
			GameRun.Click(GameObject.Find("SettingPage").transform, "Back");
			Assert.Equal("More", GameObject.Find("SettingPage").GetComponent<BasePage>().currentSubPageName);
			GameRun.Click(more, "Grid/Weixin");
			Assert.Equal("微信公众号", GameRun.Text(Page("SettingPage/HowTo(Clone)"), "Title"));
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void The_settings_open_customer_service_and_the_credits_and_a_device_link_asks_for_the_sign_in()
		{
			var opened = new List<string>();
			// Opened links are taken from the log. Substring(21) drops the 21-character prefix
			// "Application.OpenURL: ".
			Application.LogCallback log = (message, stack, type) => { if (message.StartsWith("Application.OpenURL: ")) opened.Add(message.Substring(21)); };
			Application.logMessageReceived += log;
			try
			{
				Transform main = Hangar("\"Exp\":100");
				Transform more = Settings(main, "More");
				// The Grid/QQ entry is hidden in English.
				Assert.False(more.Find("Grid/QQ").gameObject.activeSelf);
				GameRun.Click(more, "Grid/Facebook");
				GameRun.Click(more, "Grid/Questionnaire");
				Assert.Equal(new[] { "http://127.0.0.1:8080/service/facebook", "http://127.0.0.1:8080/questionnaire" }, opened);

				Transform setting = Settings(main);
				GameRun.Click(setting, "Credit");
				Transform credit = GameObject.Find("CreditPage").transform;
				Assert.StartsWith("Version 1.5.2", GameRun.Text(credit, "Message"));
				GameRun.Click(credit, "Close");
				Assert.False(credit.gameObject.activeSelf);

				GameRun.Click(setting, "ClickAccount");
				Transform link = Page("SettingPage/DeviceLink(Clone)");
				Assert.Equal("Not signed in", GameRun.Text(link, "Info/Title"));
				GameRun.Click(link, "Info/Button");
				Assert.Equal("Sign-in failed.", GameRun.Text(GameObject.Find("ConfirmPage").transform, "Message"));
				Assert.Empty(GameRun.Errors);
			}
			finally
			{
				// The handler is removed even when an assertion throws, so later tests don't
				// collect links into this list.
				Application.logMessageReceived -= log;
			}
		}

		// The settings' Account, signed in there by its Sign in as this Play Games player.
		static Transform DeviceLink(Transform main, string player)
		{
			GameRun.Click(Settings(main), "ClickAccount");
			Transform link = Page("SettingPage/DeviceLink(Clone)");
			// Queues the player id the next sign-in reports, so the Sign in button signs in as
			// that player.
			Prime31.PlayGameServices.signInNext(player);
			GameRun.Click(link, "Info/Button");
			return link;
		}

		// Device A runs as Maverick, device B as Bee (each device sends its own player's id), on the one game server.
		[Fact]
		public void A_security_code_moves_the_account_to_another_device_once()
		{
			Transform main = Hangar("\"Gold\":5000", "\"bee\":{\"id\":10002,\"region\":2,\"UserAlias\":\"Bee\",\"ADShow\":1,\"Tutorial\":{\"ChangeName\":1,\"EnterBattlefield\":1}},",
				",\"securityCodes\":{\"cee\":{\"code\":\"111122223333\",\"expireAt\":1}}");
			string ace = Identifys.UserId;
			Transform link = DeviceLink(main, "g-ace");
			// The saved social id is the MD5 of the sign-in id.
			Assert.Equal(EncryptionUtils.Md5Sum("g-ace"), GameRun.Saved()["SocialUserId"]);
			GameRun.Click(link, "Device/Old");
			Assert.Equal("Link to an Android device", GameRun.Text(link, "System/Same/Label"));
			GameRun.Click(link, "System/Other");
			string code = GameRun.Text(link, "Code/SecurityCode");
			// The code is 12 digits in three groups of four, with a countdown starting at 10:00 or
			// just below it.
			Assert.Matches(@"^\d{4} \d{4} \d{4}$", code);
			Assert.Matches(@"^(10:00|09:[0-5]\d)$", GameRun.Text(link, "Code/Time"));

			// Identifying as the other player and restarting plays the part of the second device.
			Identifys.UserId = "bee";
			PlayerPrefs.Save();
			link = DeviceLink(GameRun.Restart(), "g-bee");
			UIInput input = link.Find("Input/Code").GetComponent<UIInput>();
			GameRun.Click(link, "Device/New");
			// The inputs are, in order: the real code less one digit (too short), twelve zeros
			// (wrong), the seeded code (refused) and the real code (accepted).
			foreach (string typed in new[] { code.Replace(" ", "").Substring(1), "000000000000", "111122223333", code.Replace(" ", "") })
			{
				input.value = typed;
				// The link button turns orange only at 12 characters and stays gray below that.
				Assert.Equal(typed.Length == 12 ? "H_BTN_Orange_S" : "H_BTN_Gray_S", link.Find("Input/Link").GetComponent<UISprite>().spriteName);
				GameRun.Click(link, "Input/Link");
				if (typed.Length < 12) Assert.True(link.Find("Input").gameObject.activeInHierarchy);
				// A short input just keeps the input shown, and the real code needs no refusal to
				// be closed. Only the two refused codes go on.
				if (typed.Length < 12 || typed == code.Replace(" ", "")) continue;
				Transform refused = GameObject.Find("ConfirmPage").transform;
				Assert.Equal("The code is wrong or has expired.", GameRun.Text(refused, "Message"));
				GameRun.Click(refused, "CenterButton(Clone)");
				// After the refusal is dismissed, Account and then New device are opened again to
				// type the next code.
				GameRun.Click(Page("SettingPage/Setting(Clone)"), "ClickAccount");
				GameRun.Click(link, "Device/New");
			}
			// Once the link is made, the second device runs as the first player's account, with
			// its 5000 gold and its user id, and the save marks it linked.
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("MainPage") != null && GameRun.Text(GameObject.Find("MainPage").transform, "Alias") == "Maverick", 600));
			Assert.Equal("5000", GameRun.Text(GameObject.Find("MainPage").transform, "Gold"));
			Assert.Equal(ace, Identifys.UserId);
			Assert.Equal(1L, GameRun.Saved()["Linked"]);

			link = DeviceLink(GameRun.Restart(), "g-ace");
			GameRun.Click(link, "Device/Old");
			GameRun.Click(link, "System/Other");
			// A second attempt from the first device is refused as already linked, so a code moves
			// an account only once.
			Assert.Equal("Already linked", GameRun.Text(GameObject.Find("ConfirmPage").transform, "Title"));
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void Entering_the_hangar_signed_in_to_another_players_account_offers_to_switch_to_him()
		{
			// The sign-in is queued before start, so entering the hangar finds a signed-in account
			// whose MD5 matches the other player "ace".
			Prime31.PlayGameServices.signInNext("g-ace");
			Hangar("\"Gold\":5000", "\"ace\":{\"id\":10002,\"region\":2,\"UserAlias\":\"Ace\",\"SocialUserId\":\"" + EncryptionUtils.Md5Sum("g-ace") + "\",\"Tutorial\":{\"ChangeName\":1,\"EnterBattlefield\":1}},");
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("ConfirmPage") != null, 30));
			Transform offer = GameObject.Find("ConfirmPage").transform;
			Assert.Equal("Switch account", GameRun.Text(offer, "Title"));
			GameRun.Click(offer, "RightButton(Clone)");
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("MainPage") != null && GameRun.Text(GameObject.Find("MainPage").transform, "Alias") == "Ace", 600));
			Assert.Equal("ace", Identifys.UserId);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void The_leaderboard_shows_my_season_and_rank_among_the_players_and_another_players_profile()
		{
			// This player's medals belong to the last season only, so they appear in the last
			// season's list and not in the current ranking.
			string ghost = "\"user10006\":{\"id\":10006,\"region\":2,\"UserAlias\":\"Ghost\",\"MedalRecord\":{\"cur\":{\"T\":500,\"C\":500,\"startAt\":\"" + LastSeason + "\"}}},";
			Transform main = Hangar(Medals(120), Pilot(10002, "Goose", 300, 1, "\"BattleRecord\":{\"TotalTime\":3000,\"PVP1Count\":8,\"PVP1WinCount\":5,\"PVP1TotalTime\":900,\"PVP2Count\":2,\"PVP2WinCount\":2,\"PVP2TotalTime\":240},") + Pilot(10003, "Iceman", 250) + Pilot(10004, "Viper", 200) + Pilot(10005, "Jester", 50) + ghost,
				",\"teams\":{\"1\":{\"id\":1,\"TeamName\":\"Aces\",\"TeamAvatar\":\"11\",\"Members\":{\"10002\":{\"T\":3}}}}");
			GameRun.Click(main, "Leaderboard");
			Transform board = GameObject.Find("LeaderboardPage").transform;
			Transform season = board.Find("Season(Clone)/MySeason(Clone)");
			Assert.Equal("Lieutenant", GameRun.Text(season, "Rank"));
			Assert.Equal("120", GameRun.Text(season, "Total"));
			Transform tabs = board.Find("Season(Clone)/Tabs");
			Assert.Equal(new[] { true, false, false }, new[] { "MySeason", "Rank", "Info" }.Select(t => GameRun.Shown(tabs, t + "/Selected")));
			// Each medal button opens a note at its own position. C comes last so its ratio
			// message is the one checked afterwards.
			foreach (string medal in new[] { "B", "A", "S", "Total", "C" })
			{
				GameRun.Click(season, medal);
				Transform note = PageController.inst.GetActivePage("GeneralMsgDialog").transform;
				Assert.True(Vector3.Distance(season.Find(medal).position, note.position) < 0.001f, medal);
				Assert.StartsWith(medal == "Total" ? "All the medals" : "Class " + medal + " medals", GameRun.Text(note, "Layout3/Bg/Msg"));
			}
			Assert.Equal(LanguageManager.inst.GetValue("MedalIntroRatio", "C", "50%"), GameRun.Text(GameObject.Find("GeneralMsgDialog").transform, "Layout3/Bg/Msg"));
			GameRun.Click(board, "Season(Clone)/Tabs/Rank");
			Transform ranks = board.Find("Season(Clone)/Rank(Clone)");
			Assert.Equal("Lieutenant", GameRun.Text(ranks, "ScrollView/Table/1/Name"));
			// The own row is tinted with RankPageLogic.myColor.
			Assert.Equal(RankPageLogic.myColor, ranks.Find("ScrollView/Table/1").GetComponent<UISprite>().color);
			Assert.Equal(new[] { false, true, false }, new[] { "MySeason", "Rank", "Info" }.Select(t => GameRun.Shown(tabs, t + "/Selected")));
			Assert.Equal("League_2", GameRun.Sprite(ranks, "ScrollView/Table/1/Insignia"));
			Assert.Equal("x2", GameRun.Text(ranks, "PvpChest"));
			Assert.Equal("x2", GameRun.Text(ranks, "ComChest"));
			// The chest hint opens the chest introduction page, which names the ranks of its first
			// item.
			GameRun.Click(ranks, "ChestHint");
			Transform chests = GameObject.Find("LeagueBpIntroPage").transform;
			Assert.Equal("Cadet, Lieutenant", GameRun.Text(chests, "BigPop/ScrollView/Grid/Item1/Name"));
			GameRun.Click(chests, "Close");
			GameRun.Click(board, "Tabs/1");
			Transform top = board.Find("TopPlayers(Clone)");
			Assert.StartsWith("Season " + Season.Substring(0, 4), GameRun.Text(top, "Season"));
			Transform rows = top.Find("ScrollView/Table");
			string[] names = { "Goose", "Iceman", "Viper", "Maverick", "Jester" };
			// Rows follow medal totals: 300, 250, 200, 120 and 50, so the own player is 4th.
			for (int i = 0; i < names.Length; i++) Assert.Equal(names[i], GameRun.Text(rows, i + "/Name"));
			// Row 5 is hidden and row 6 repeats the own row with rank 4.
			Assert.False(rows.Find("5").gameObject.activeSelf);
			Assert.Equal("Maverick", GameRun.Text(rows, "6/Name"));
			Assert.Equal("4", GameRun.Text(rows, "6/Rank"));
			// Only the own rows, 3 and 6, use the own background sprite.
			Assert.Equal(new[] { false, false, false, true, false, false, true }, rows.Cast<Transform>().Take(7).Select(r => r.GetComponent<UISprite>().spriteName == UIDataUtils.GetMyItemBKGSprite()));
			Assert.Equal("1.Ghost", GameRun.Text(top, "LastSeason/0"));
			Assert.Equal(1, top.Find("LastSeason").childCount);
			Assert.Equal("Medal", GameRun.Sprite(rows, "0/Medal/Icon"));
			GameRun.Click(top, "Categories/C");
			Assert.Equal(new[] { false, true, false, false, false }, new[] { "T", "C", "B", "A", "S" }.Select(c => GameRun.Shown(top, "Categories/" + c + "/Selected")));
			Assert.Equal("Medal_C", GameRun.Sprite(rows, "0/Medal/Icon"));

			// A row's tap opens the player's buttons at the row; another row's tap moves them there.
			Transform popup = null;
			// Row 1 is tapped and then row 0, so the popup must follow the second tap and end on
			// the first player's buttons.
			foreach (string row in new[] { "1", "0" })
			{
				GameRun.Click(rows, row);
				popup = board.Find("PlayerTeamItemPopup(Clone)/Anchor");
				Assert.True(GameRun.Shown(popup, "Buttons"));
				Assert.Equal(GameRun.Text(rows, row + "/Name"), GameRun.Text(popup, "Buttons/Title"));
				Assert.True(Vector2.Distance(rows.Find(row).position, popup.position) < 0.001f, row);
			}
			GameRun.Click(popup, "Buttons/PlayerInfo");
			Transform profile = board.Find("Profile(Clone)");
			Assert.Equal("Goose", GameRun.Text(profile, "Alias"));
			// Exp 400 shows level 3, and the records below come from this player's BattleRecord:
			// 3000 s gives 50m, 900 gives 15m and 240 gives 4m.
			Assert.Equal("3", GameRun.Text(profile, "Level"));
			Assert.Equal(new[] { "Medals 300", "Planes owned 2", "Flight time 50m", "1v1 time 15m", "1v1 battles 8", "1v1 wins 5", "2v2 time 4m", "2v2 battles 2", "2v2 wins 2" },
				Records(profile.Find("PlayerInfo(Clone)")));
			Assert.Equal("Aces", GameRun.Text(profile, "Team/Name"));
			// The team's avatar "11" gives sprite Team_F_1 on the F layer.
			Assert.Equal("Team_F_1", profile.Find("Team/Avatar/F").GetComponent<UISprite>().spriteName);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_new_player_has_a_tag_made_from_the_id()
		{
			// No server file is written, so the player starts new.
			GameRun.Start();
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("MainPage") != null, 300));
			GameRun.Click(GameObject.Find("MainPage").transform, "Avatar");
			string tag = GameRun.Text(Page("ProfilePage/Profile(Clone)"), "PlayerTag");
			// The tag shown decodes back to the player's id, 10001, and the same tag is saved.
			Assert.Equal(10001, PlayerTagManager.Decode(tag));
			Assert.Equal(tag, GameRun.Saved()["PlayerTag"]);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_switched_account_starts_as_a_new_pilot_without_the_old_ones_level()
		{
			Transform main = Hangar("\"Exp\":150,\"Gold\":5000");
			Assert.Equal("2", GameRun.Text(main, "Level"));
			// Switching accounts restarts as a new pilot named after the new id. That pilot shows
			// level 1 and 1800 gold, not the old 150 Exp and 5000 gold.
			CYBEVIO.Utils.SwitchAccount();
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("MainPage") != null && GameRun.Text(GameObject.Find("MainPage").transform, "Alias") == "Pilot10002", 600));
			main = GameObject.Find("MainPage").transform;
			Assert.Equal("1", GameRun.Text(main, "Level"));
			Assert.Equal("1800", GameRun.Text(main, "Gold"));
			Assert.Empty(GameRun.Errors);
		}
	}
}
