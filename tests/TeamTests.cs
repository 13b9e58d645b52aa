/*
 * Runs the team and chat features against a local game server whose state is the GameServer.json
 * file written at start, with a second chat client acting as player Bee. Hangar writes the players
 * and, when asked, two teams with a pending PvP chest, waits for the main page, logs Bee in
 * through Rpc and connects his chat client; each test starts with it. Bee's server calls go out as
 * JSON-RPC posts through RpcAs, his chat sends through BeeSays under As, and whatever his client
 * receives collects in beeGot, from which BeeSeesTeam reads the latest team update.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AVOS;
using MiniJSON;
using UnityEngine;
using Xunit;

namespace Tests
{
	// The player runs the game; the second player (Bee, 10002) is a second chat client and his requests go to the server as its own.
	public class TeamTests
	{
		/// <summary>
		/// Bee's key in GameServer.json and the default user of Rpc.
		/// </summary>
		const string Bee = "bee";
		/// <summary>
		/// Each text message Bee's chat client receives, in arrival order; xUnit creates a new
		/// instance per test, so each test starts with it empty.
		/// </summary>
		readonly List<AVIMTextMessage> beeGot = new List<AVIMTextMessage>();
		/// <summary>
		/// Set by Hangar, so BeeSays needs Hangar to have run first.
		/// </summary>
		AVIMClient bee;

		/// <summary>
		/// The current season's start in the server's zone, from UTC shifted by
		/// PRCZoomOffsetSeconds, computed once when the class is first used.
		/// </summary>
		static readonly string Season = SeasonStart(DateTime.UtcNow.AddSeconds(TimeManager.PRCZoomOffsetSeconds));

		static string SeasonStart(DateTime day)
		{
			// Seasons start on the 1st and the 16th: a day of the 20th gives the 16th at 00:00:00,
			// a day of the 10th gives the 1st.
			return new DateTime(day.Year, day.Month, day.Day < 16 ? 1 : 16).ToString("yyyy-MM-dd HH:mm:ss");
		}

		// A player with medals of this season (id % 100 * 10) or the ones given (of the season that started then), and his TeamEtc.
		static string Player(int id, string alias, int team = 0, int exp = 600, int gold = 5000, int medals = 0, string start = null, string etc = "{\"jt\":0}")
		{
			// Without start the medal count is id % 100 * 10 in the current season, e.g. 10001
			// gets 10, 10002 gets 20 and 10099 gets 990; with start the given medals belong to
			// that season. Each player owns C01 and has the name change and battlefield tutorials
			// done.
			return "{\"id\":" + id + ",\"region\":2,\"UserAlias\":\"" + alias + "\",\"UserAvatar\":\"2\",\"Exp\":" + exp + ",\"Gold\":" + gold + ",\"Diamond\":100,\"TeamId\":" + team
				+ ",\"TeamEtc\":" + etc + ",\"MedalRecord\":{\"cur\":{\"T\":" + (start == null ? id % 100 * 10 : medals) + ",\"startAt\":\"" + (start ?? Season) + "\"}},\"OwnerPlanes\":[\"C01\"],\"Tutorial\":{\"ChangeName\":1,\"EnterBattlefield\":1}}";
		}

		// Ace (commander, a season reward of 50) and Bee (2000 medals last season) in Aces, whose chest of last week (12 and 3 kills) is not opened yet; Cee alone in Cees.
		const string TwoTeams = ",\"teams\":{\"1\":{\"id\":1,\"TeamName\":\"Aces\",\"TeamTag\":\"1\",\"TeamAvatar\":\"11\",\"TeamType\":0,\"TeamCount\":10,\"region\":2,\"ConvId\":\"{0}\",\"SeasonRank\":2,"
			+ "\"Members\":{\"10001\":{\"T\":3,\"R\":50},\"10002\":{\"T\":1}},\"PvpBonus\":{2}},"
			+ "\"2\":{\"id\":2,\"TeamName\":\"Cees\",\"TeamTag\":\"2\",\"TeamAvatar\":\"12\",\"TeamType\":0,\"TeamCount\":10,\"region\":2,\"ConvId\":\"{1}\",\"Members\":{\"10099\":{\"T\":3}}}}";

		/// <summary>
		/// Records tag 2, a bonus of 300 gold and each member's kills, 12 + 3 = 15 in all.
		/// </summary>
		const string LastWeeksChest = "{\"tag\":2,\"bId\":1,\"bonus\":\"gold:300\",\"players\":{\"10001\":12,\"10002\":3}}";

		// The start with a fresh chat client of the game (the last one logged out), then Bee's game logged in to the server and his chat client
		// (reading his team's chat, as his game does); etc: Ace's TeamEtc, chest: the PvpBonus of Aces.
		Transform Hangar(bool teams = false, int exp = 600, int gold = 5000, string etc = "{\"jt\":0}", string chest = LastWeeksChest)
		{
			// GameRun.Start returns the data directory, where the server file is written under
			// Identifys.UserId for the player, bee and, with teams, cee. With teams Bee's 2000
			// medals belong to the season before (the day before Season falls in it), so he has
			// none this season; {0}, {1} and {2} are filled by Replace with fresh conversation ids
			// and the chest, since string.Format would choke on the JSON braces.
			string dir = GameRun.Start();
			File.WriteAllText(Path.Combine(dir, "GameServer.json"), "{\"players\":{\"" + Identifys.UserId + "\":" + Player(10001, "Ace", teams ? 1 : 0, exp, gold, etc: etc) + ",\"" + Bee + "\":"
				+ Player(10002, "Bee", teams ? 1 : 0, medals: 2000, start: teams ? SeasonStart(DateTime.Parse(Season).AddDays(-1)) : null)
				+ (teams ? ",\"cee\":" + Player(10099, "Cee", 2) + "}" + TwoTeams.Replace("{0}", Guid.NewGuid().ToString()).Replace("{1}", Guid.NewGuid().ToString()).Replace("{2}", chest) : "}") + "}");
			// The main page must appear within the limit of 300; two more frames let it finish
			// setting up.
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("MainPage") != null, 300));
			EngineHost.RunFrames(2);
			// Logs Bee's game in on the server so his later requests act on his stored player.
			Rpc("Login");
			bee = new AVIMClient();
			// Bee's client feeds received events into beeGot and logs in with the chat id for
			// 10002.
			As(bee, () =>
			{
				AVManager.onReceivedEvent += beeGot.Add;
				AVBinding.Login(AVChatManager.GetClientId(10002));
				if (teams) AVBinding.GetHistoryMessages(TeamManager.inst.TeamConvId, 20);
			});
			return GameObject.Find("MainPage").transform;
		}

		static void As(AVIMClient client, Action action)
		{
			// AVIMClient.Current is swapped for the action and restored in finally, so the
			// player's own client comes back even when the action throws.
			AVIMClient me = AVIMClient.Current;
			AVIMClient.Current = client;
			try { action(); } finally { AVIMClient.Current = me; }
		}

		// Bee's request (or another user's) as the server takes it; its replies.
		static string Rpc(string method, params object[] values)
		{
			return RpcAs(Bee, method, values);
		}

		static string RpcAs(string user, string method, params object[] values)
		{
			// A JSON-RPC 2.0 request whose params are the values, the user, an empty string and 0;
			// it is serialized, wrapped as a string in a one-element list and serialized again for
			// GameServer.Post.
			var req = new Dictionary<string, object> { { "jsonrpc", "2.0" }, { "method", method }, { "params", new List<object> { values, user, "", 0 } } };
			return GameServer.Post(Json.Serialize(new List<object> { Json.Serialize(req) }));
		}

		// Bee's chat client sends as his game does (or as another player's, by extra).
		void BeeSays(string conversation, string type, string text, Dictionary<string, object> extra = null)
		{
			// The default extra marks the sender as Bee (10002, avatar 2); it is serialized into
			// the extra attribute beside the type, Group for the team conversation and ChatRoom
			// for world chat.
			extra = extra ?? new Dictionary<string, object> { { "id", "10002" }, { "name", "Bee" }, { "avatar", "2" } };
			As(bee, () => AVBinding.SendTextMessage(conversation, text, new Dictionary<string, object> { { "type", type }, { "extra", Json.Serialize(extra) } }, false));
		}

		// The team as the last UPDATE_GROUP Bee got shows it.
		Dictionary<string, object> BeeSeesTeam()
		{
			// Last throws when Bee has received no UPDATE_GROUP yet; the team arrives as a JSON
			// string in the data attribute.
			AVIMTextMessage m = beeGot.Last(g => g.attrs.ContainsKey("cmd") && (string)g.attrs["cmd"] == "UPDATE_GROUP");
			return (Dictionary<string, object>)Json.Deserialize((string)m.attrs["data"]);
		}

		static Transform Page(string name)
		{
			// GameObject.Find finds only active objects, so a hidden page fails here with a
			// NullReferenceException.
			return GameObject.Find(name).transform;
		}

		static Transform Sub(string page, string sub)
		{
			// Subpages are instantiated under their page, hence the (Clone) suffix on their names.
			return Page(page).Find(sub + "(Clone)");
		}

		// The team page as a player in no team opens it from the chat room (on Create team).
		static Transform TeamPage(Transform main)
		{
			GameRun.Click(main, "Chat");
			// Without a team the chat page opens on NotInTeam, whose Team button leads to
			// TeamPage.
			Assert.Equal("NotInTeam", Page("ChatAndPVPRoomPage").GetComponent<BasePage>().currentSubPageName);
			GameRun.Click(Sub("ChatAndPVPRoomPage", "NotInTeam"), "Team");
			return Page("TeamPage");
		}

		// The tabs of a page, each title with a * where it is selected.
		static string[] Tabs(string page)
		{
			return Page(page).Find("Tabs").Cast<Transform>().Select(t => GameRun.Text(t, "Title") + (t.Find("Selected").gameObject.activeSelf ? "*" : "")).ToArray();
		}

		// The chat room's tab marked as open.
		static string ChatTab()
		{
			// Single throws unless exactly one of the two tabs is marked.
			return new[] { "Team", "Global" }.Single(t => Page("ChatAndPVPRoomPage").Find(t + "/Selected").gameObject.activeSelf);
		}

		static List<string> Shown(Transform chatPage)
		{
			// The messages in the order of the scroll table's children, each as sender alias and
			// text; the player's own show as You.
			return chatPage.Find("Scroll/Table").GetComponentsInChildren<UIChatMsgItem>().Select(i => i.SenderAlias + ": " + i.Msg).ToList();
		}

		static void Confirm()
		{
			// The right button accepts the confirm dialog.
			GameRun.Click(Page("ConfirmPage"), "RightButton(Clone)");
		}

		// Taps each in turn: the popup's anchor (under root) goes where it was tapped and shows its buttons; the last one again hides them.
		static void PopupsBy(Transform root, string anchor, params Transform[] tapped)
		{
			// Needs at least two taps at different positions, so the anchor's moves can be told
			// apart; the tapped point's z is set to 0 before comparing.
			foreach (Transform t in tapped)
			{
				GameRun.Click(t, "");
				Assert.True(root.Find(anchor + "/Buttons").gameObject.activeSelf, t.name);
				Assert.True(Vector3.Distance(new Vector3(t.position.x, t.position.y, 0), root.Find(anchor).position) < 0.001f, t.name);
			}
			Assert.NotEqual(tapped[0].position, tapped[1].position);
			// Tapping the last one again hides the buttons.
			GameRun.Click(tapped[tapped.Length - 1], "");
			Assert.False(root.Find(anchor + "/Buttons").gameObject.activeSelf);
		}

		// Cee (990 medals) leaves his Cees and asks to join Aces, where Bee (2000 medals, none this season) speaks; the player (10 medals) has the gold for 20 members.
		[Fact]
		public void Each_players_popup_opens_by_his_avatar_or_row_the_members_show_their_places_and_leagues_and_the_expansions_their_currency()
		{
			// Gold 10000 pays exactly the first expansion; Cee's join request and Bee's message
			// give the team chat two rows with avatars.
			GameRun.Click(Hangar(true, gold: 10000), "Chat");
			RpcAs("cee", "LeftTeam");
			RpcAs("cee", "RequestJoinTeam", 1, "");
			BeeSays(TeamManager.inst.TeamConvId, "Group", "hi Ace");
			EngineHost.RunFrames(2);
			Transform room = Page("ChatAndPVPRoomPage"), chat = Sub("ChatAndPVPRoomPage", "TeamChat");
			Assert.Equal("Team", ChatTab());
			Transform bee = chat.GetComponentsInChildren<UIChatMsgItem>().First(i => i.Msg == "hi Ace").transform.Find("Avatar");
			// The join request shows as row -1000000, so its avatar and Bee's message avatar are
			// the two taps.
			PopupsBy(room, "PlayerTeamItemPopup(Clone)/Anchor", bee, chat.Find("Scroll/Table/-1000000/Avatar"));
			// The chest intro opens a GeneralMsgDialog centred on the ChestIntro button, showing
			// the TeamPvpChestIntro text.
			GameRun.Click(chat, "ChestIntro");
			Transform note = PageController.inst.GetActivePage("GeneralMsgDialog").transform;
			Assert.True(Vector3.Distance(chat.Find("ChestIntro").position, note.position) < 0.001f);
			Assert.Equal(LanguageManager.inst.GetValue("TeamPvpChestIntro"), GameRun.Text(note, "Layout3/Bg/Msg"));

			// Agreeing lets Cee in, so the team page lists three members.
			GameRun.Click(chat, "Scroll/Table/-1000000/Agree");
			GameRun.Click(chat, "Team");
			Transform team = Sub("TeamPage", "Team");
			// Each row reads as name, rank, the rank sprite when shown and the league sprite: Bee
			// first, then Cee, then Ace.
			Assert.Equal(new[] { "Bee No.1 League_0", "Cee No.2 League_10", "Ace No.3 League_1" }, new[] { "0", "1", "2" }.Select(i => team.Find("Scroll/Table/" + i)).Select(r => GameRun.Text(r, "Name") + GameRun.Text(r, "Rank") + " "
				+ (r.Find("RankSprite").gameObject.activeSelf ? r.Find("RankSprite").GetComponent<UISprite>().spriteName : "") + " " + r.Find("League").GetComponent<UISprite>().spriteName));
			PopupsBy(team, "Popup", team.Find("Scroll/Table/0"), team.Find("Scroll/Table/1"));

			// The first expansion costs 10000 gold, taking gold to 0 and the team to 20; the next
			// is priced 500 diamonds, more than the 100 held, and the count stays at 20.
			foreach (string cost in new[] { "10000 Icon_Gold", "500 Icon_Diamond" })
			{
				GameRun.Click(team, "Upgrade");
				Transform upgrade = Page("UpgradeTeamConfirmPage");
				Assert.Equal(cost, GameRun.Text(upgrade, "Cost") + " " + upgrade.Find("Cost/Icon").GetComponent<UISprite>().spriteName);
				GameRun.Click(upgrade, "RightButton(Clone)");
			}
			Assert.Equal(20, TeamManager.inst.TeamCount);
			Assert.Equal(0, UserProfile.inst.Gold);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void Two_players_form_a_team_chat_in_it_and_its_commander_edits_and_leaves_it()
		{
			// Create turns green only for a valid name: Aces is one, while an empty name and an
			// emoji followed by a newline are not; 10 frames let each input change reach the
			// button.
			TeamPage(Hangar());
			Assert.Equal(new[] { "Create team*", "Search" }, Tabs("TeamPage"));
			Transform edit = Sub("TeamPage", "EditTeam");
			foreach (string name in new[] { "Aces", "", "\uD83D\uDE00\n" })
			{
				edit.Find("Name").GetComponent<UIInput>().value = name;
				EngineHost.RunFrames(10);
				Assert.Equal(name == "Aces" ? "H_BTN_Green_S" : "H_BTN_Gray_S", edit.Find("Create").GetComponent<UISprite>().spriteName);
			}
			// The last name set is the invalid one, so Create asks for a name and no gold is
			// spent.
			GameRun.Click(edit, "Create");
			Assert.Equal("Enter a team name.", GameRun.Text(Page("ConfirmPage"), "Message"));
			GameRun.Click(Page("ConfirmPage"), "CenterButton(Clone)");
			Assert.Equal(5000, UserProfile.inst.Gold);
			edit.Find("Name").GetComponent<UIInput>().value = "Aces";
			// Creating the team costs 1000 gold (5000 to 4000) and adds the Team chest tab.
			GameRun.Click(edit, "Create");
			Assert.True(TeamManager.inst.IsInTeam);
			Assert.Equal(4000, UserProfile.inst.Gold);
			Assert.Equal(new[] { "Team*", "Search", "Team chest" }, Tabs("TeamPage"));
			Assert.Equal("Aces", GameRun.Text(Sub("TeamPage", "Team"), "TeamName"));
			Assert.Equal("Commander", GameRun.Text(Sub("TeamPage", "Team"), "Scroll/Table/0/Title"));
			// Back now leads to the team chat rather than NotInTeam.
			GameRun.Click(Page("TeamPage"), "Back");
			Assert.Equal("TeamChat", Page("ChatAndPVPRoomPage").GetComponent<BasePage>().currentSubPageName);

			// Bee asks to join the new team; two frames later his request shows as row -1000000.
			Rpc("RequestJoinTeam", TeamManager.inst.TeamId, "");
			EngineHost.RunFrames(2);
			Transform chat = Sub("ChatAndPVPRoomPage", "TeamChat");
			Assert.Equal("Bee", GameRun.Text(chat, "Scroll/Table/-1000000/Name"));
			GameRun.Click(chat, "Scroll/Table/-1000000/Agree");
			Assert.Equal(2, TeamManager.inst.TeamMemberCount);
			// Bee's client receives the update of the team he joined, and the chat shows the join
			// notice under his name.
			Assert.Equal(TeamManager.inst.TeamId, Convert.ToInt32(BeeSeesTeam()["id"]));
			Assert.Contains("Bee: Bee joined the team.", Shown(chat));

			// The player's message reaches Bee's client; Bee's reply then shows first, above the
			// player's own.
			chat.Find("Input").GetComponent<UIInput>().value = "hello Bee";
			GameRun.Click(chat, "Send");
			Assert.Equal("hello Bee", beeGot.Last().text);
			BeeSays(TeamManager.inst.TeamConvId, "Group", "hi Ace");
			EngineHost.RunFrames(2);
			Assert.Equal(new[] { "Bee: hi Ace", "You: hello Bee" }, Shown(chat).Take(2));

			GameRun.Click(chat, "Team");
			// Left opens the edit subpage for the existing team, where the name is fixed text and
			// no longer an input.
			GameRun.Click(Sub("TeamPage", "Team"), "Left");
			Assert.False(edit.Find("Name").gameObject.activeSelf);
			Assert.Equal("Aces", GameRun.Text(edit, "FixedName"));
			// ForeNext changes the avatar and a description is set; Save asks for confirmation
			// with no center button, and after confirming Bee's update carries the new description
			// and avatar 12.
			GameRun.Click(edit, "Avatar/Edit");
			GameRun.Click(Sub("TeamPage", "TeamAvatar"), "ForeNext");
			GameRun.Click(Sub("TeamPage", "TeamAvatar"), "Ok");
			edit.Find("Desc").GetComponent<UIInput>().value = "Top guns";
			GameRun.Click(edit, "Save");
			Assert.False(Page("ConfirmPage").Find("CenterButton(Clone)").gameObject.activeSelf);
			Confirm();
			Assert.Equal("Team", Page("TeamPage").GetComponent<BasePage>().currentSubPageName);
			Assert.Equal("Top guns", GameRun.Text(Sub("TeamPage", "Team"), "TeamDesc"));
			Assert.Equal("Top guns", BeeSeesTeam()["TeamDesc"]);
			Assert.Equal("12", BeeSeesTeam()["TeamAvatar"]);

			// Right leaves after confirmation: TeamPage falls back to EditTeam, the chat to
			// NotInTeam, and Bee's update lists him alone with title value 3, the value TwoTeams
			// gives the commander.
			GameRun.Click(Sub("TeamPage", "Team"), "Right");
			Confirm();
			Assert.False(TeamManager.inst.IsInTeam);
			Assert.Equal(0, UserProfile.inst.TeamId);
			Assert.Equal("EditTeam", Page("TeamPage").GetComponent<BasePage>().currentSubPageName);
			Assert.Equal("NotInTeam", Page("ChatAndPVPRoomPage").GetComponent<BasePage>().currentSubPageName);
			var left = (List<object>)BeeSeesTeam()["TeamMembers"];
			Assert.Equal(3, Convert.ToInt32(((Dictionary<string, object>)left.Single())["T"]));
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_team_is_refused_without_the_gold_for_it()
		{
			// With 500 gold, below the 1000 creating costs, Create opens NeedMoreMoneyPage and the
			// server file gets no teams entry.
			TeamPage(Hangar(gold: 500));
			Sub("TeamPage", "EditTeam").Find("Name").GetComponent<UIInput>().value = "Aces";
			GameRun.Click(Sub("TeamPage", "EditTeam"), "Create");
			Assert.True(Page("NeedMoreMoneyPage").gameObject.activeSelf);
			Assert.False(TeamManager.inst.IsInTeam);
			Assert.Equal(500, UserProfile.inst.Gold);
			Assert.DoesNotContain("teams", File.ReadAllText(Path.Combine(Application.persistentDataPath, "GameServer.json")));
		}

		[Fact]
		public void A_player_finds_a_team_asks_to_join_it_and_is_let_in()
		{
			Transform main = Hangar();
			// Bee creates Bee Squad with avatar 23, type 0, no medal requirement and description
			// Bees; it is the first team on this server, so its id is 1.
			Rpc("CreateTeam", "Bee Squad", "23", 0, 0, "Bees");
			GameRun.Click(TeamPage(main), "Tabs/1");
			Assert.Equal(new[] { "Create team", "Search*" }, Tabs("TeamPage"));
			// Lowercase squad finds Bee Squad, so the search matches part of the name regardless
			// of case.
			Sub("TeamPage", "SearchTeam").Find("Input").GetComponent<UIInput>().value = "squad";
			GameRun.Click(Sub("TeamPage", "SearchTeam"), "Search");
			Assert.Equal("Bee Squad", GameRun.Text(Sub("TeamPage", "SearchTeam"), "Scroll/Grid/0/Name"));
			GameRun.Click(Sub("TeamPage", "SearchTeam"), "Scroll/Grid/0");
			Assert.Equal("Bees", GameRun.Text(Sub("TeamPage", "Team"), "TeamDesc"));
			Assert.Equal("Join", GameRun.Text(Sub("TeamPage", "Team"), "Right/Label"));
			// Join asks for confirmation; the request then appears in the pending list Bee's
			// client receives.
			GameRun.Click(Sub("TeamPage", "Team"), "Right");
			Confirm();
			Assert.Equal("Your request was sent.", GameRun.Text(Page("ConfirmPage"), "Message"));
			Assert.Contains("10001", (string)BeeSeesTeam()["PendingList"]);

			// Bee, as commander, accepts 10001; two frames later the player is a teammate with 2
			// of 10 members and a Leave button.
			Rpc("HandleRequestJoinTeam", 1, 10001, "Ace");
			EngineHost.RunFrames(2);
			Assert.True(TeamManager.inst.IsInTeam);
			Assert.Equal("Bee Squad", TeamManager.inst.TeamName);
			Assert.Equal(TeamTitleEnum.TITLE_TEAMMATE, TeamManager.inst.TeamTitle);
			Assert.Equal("Leave", GameRun.Text(Sub("TeamPage", "Team"), "Right/Label"));
			Assert.Equal("2/10", GameRun.Text(Sub("TeamPage", "Team"), "MemberCount"));
			// Logged errors that begin with the given text are let through; any other error fails
			// the test.
			Assert.Empty(GameRun.Errors.Where(e => !e.StartsWith("消息接收者不再此群组,但是")));
		}

		[Fact]
		public void World_chat_reaches_the_other_player_and_a_blocked_players_messages_are_hidden()
		{
			// World chat uses an empty conversation and the ChatRoom type, and lists the newest
			// message first.
			GameRun.Click(Hangar(), "Chat");
			GameRun.Click(Page("ChatAndPVPRoomPage"), "Global");
			Transform chat = Sub("ChatAndPVPRoomPage", "GlobalChat");
			BeeSays(string.Empty, "ChatRoom", "hello world");
			EngineHost.RunFrames(2);
			Assert.Equal("Bee: hello world", Shown(chat).First());
			chat.Find("Input").GetComponent<UIInput>().value = "hi all";
			GameRun.Click(chat, "Send");
			Assert.Equal("hi all", beeGot.Last().text);
			Assert.Equal(new[] { "You: hi all", "Bee: hello world" }, Shown(chat).Take(2));
			Assert.Equal("Global", ChatTab());
			// Bee's client sends with Cee's extra, so the message shows as Cee's and the popup is
			// tried on two senders' avatars.
			BeeSays(string.Empty, "ChatRoom", "hi from Cee", new Dictionary<string, object> { { "id", "10099" }, { "name", "Cee" }, { "avatar", "3" } });
			EngineHost.RunFrames(2);
			PopupsBy(Page("ChatAndPVPRoomPage"), "PlayerTeamItemPopup(Clone)/Anchor", new[] { "hello world", "hi from Cee" }.Select(m => chat.GetComponentsInChildren<UIChatMsgItem>().First(i => i.Msg == m).transform.Find("Avatar")).ToArray());

			// PlayerInfo opens the sender's profile, whose tag decodes back to Bee's id 10002.
			UIChatMsgItem item = chat.GetComponentsInChildren<UIChatMsgItem>().First(i => i.Msg == "hello world");
			GameRun.Click(chat, "Scroll/Table/" + item.name + "/Avatar");
			GameRun.Click(Page("ChatAndPVPRoomPage"), "PlayerTeamItemPopup(Clone)/Anchor/Buttons/PlayerInfo");
			Assert.Equal(10002, PlayerTagManager.Decode(GameRun.Text(Sub("PopPage", "Profile"), "PlayerTag")));
			GameRun.Click(Page("PopPage"), "Back");
			GameRun.Click(chat, "Scroll/Table/" + item.name + "/Avatar");
			// Blocking Bee hides his new message and removes his earlier one, leaving only Cee's
			// and the player's.
			GameRun.Click(Page("ChatAndPVPRoomPage"), "PlayerTeamItemPopup(Clone)/Anchor/Buttons/Block");
			Confirm();
			BeeSays(string.Empty, "ChatRoom", "still here");
			EngineHost.RunFrames(2);
			Assert.Equal(new[] { "Cee: hi from Cee", "You: hi all" }, Shown(chat));
			Assert.Empty(GameRun.Errors);
		}

		// The chat button's hint counts a join request and each team message once; a message of one the player blocks leaves the team chat.
		[Fact]
		public void The_team_chats_hint_counts_each_request_and_message_once_and_a_blocked_players_message_leaves_it()
		{
			// Cee's join request lifts the hint to 1 and Bee's two messages to 3; the 70 frames
			// give the hint time to update.
			Transform main = Hangar(true);
			RpcAs("cee", "LeftTeam");
			RpcAs("cee", "RequestJoinTeam", 1, "");
			EngineHost.RunFrames(70);
			Assert.Equal("1", GameRun.Text(main, "Chat/Hint"));
			foreach (string text in new[] { "hi", "ho" })
			{
				BeeSays(TeamManager.inst.TeamConvId, "Group", text);
				EngineHost.RunFrames(2);
			}
			EngineHost.RunFrames(70);
			Assert.Equal("3", GameRun.Text(main, "Chat/Hint"));

			GameRun.Click(main, "Chat");
			Transform chat = Sub("ChatAndPVPRoomPage", "TeamChat");
			// Cee's extra makes the block target Cee, so Bee's own messages such as ho stay.
			BeeSays(TeamManager.inst.TeamConvId, "Group", "hi from Cee", new Dictionary<string, object> { { "id", "10099" }, { "name", "Cee" }, { "avatar", "3" } });
			EngineHost.RunFrames(2);
			UIChatMsgItem item = chat.GetComponentsInChildren<UIChatMsgItem>().First(i => i.Msg == "hi from Cee");
			GameRun.Click(chat, "Scroll/Table/" + item.name + "/Avatar");
			GameRun.Click(Page("ChatAndPVPRoomPage"), "PlayerTeamItemPopup(Clone)/Anchor/Buttons/Block");
			Confirm();
			Assert.DoesNotContain("Cee: hi from Cee", Shown(chat));
			Assert.Contains("Bee: ho", Shown(chat));
			Assert.Empty(GameRun.Errors);
		}

		static Dictionary<string, object> Stored(string user)
		{
			// Reads a player straight from the server file, where integers come back as long,
			// hence the Convert.ToInt32 calls.
			var store = (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(Path.Combine(Application.persistentDataPath, "GameServer.json")));
			return (Dictionary<string, object>)((Dictionary<string, object>)store["players"])[user];
		}

		[Fact]
		public void The_team_leaderboard_ranks_the_teams_by_this_seasons_medals_and_the_season_reward_and_the_pvp_chest_are_received_once()
		{
			// Cees ranks first with Cee's 990 medals; Aces has 10, Ace's medals this season,
			// because Bee's 2000 belong to the season before.
			Hangar(true);
			Assert.Equal("Aces", TeamManager.inst.TeamName);
			GameRun.Click(GameObject.Find("MainPage").transform, "Leaderboard");
			GameRun.Click(Page("LeaderboardPage"), "Tabs/2");
			Assert.Equal(new[] { "Season", "Top players", "Teams*" }, Tabs("LeaderboardPage"));
			Transform board = Sub("LeaderboardPage", "TeamLeaderboard");
			Assert.Equal(new[] { "Cees", "Aces" }, new[] { GameRun.Text(board, "Scroll/Grid/0/Name"), GameRun.Text(board, "Scroll/Grid/1/Name") });
			Assert.Equal(new[] { "990", "10" }, new[] { "0", "1" }.Select(i => GameRun.Text(board, "Scroll/Grid/" + i + "/Point")));
			// Ace's season reward R of 50 is received once: 100 to 150 diamonds in the profile and
			// the stored record, and Reward then hides.
			GameRun.Click(board, "Reward");
			Assert.Equal("50 Icon_Diamond", GameRun.Text(Page("ReceiveTeamAwardPage"), "Award") + " " + Page("ReceiveTeamAwardPage").Find("Award/Icon").GetComponent<UISprite>().spriteName);
			GameRun.Click(Page("ReceiveTeamAwardPage"), "OK");
			Assert.Equal(150, UserProfile.inst.Diamond);
			Assert.Equal(150, Convert.ToInt32(Stored(Identifys.UserId)["Diamond"]));
			Assert.False(board.Find("Reward").gameObject.activeSelf);
			GameRun.Click(Page("LeaderboardPage"), "Back");

			GameRun.Click(GameObject.Find("MainPage").transform, "Chat");
			GameRun.Click(Sub("ChatAndPVPRoomPage", "TeamChat"), "Team");
			GameRun.Click(Page("TeamPage"), "Tabs/2");
			Transform chest = Sub("TeamPage", "TeamBounds");
			// The chest tab shows last week's chest: 12 + 3 = 15 kills, stage 2 of 2, and each
			// member's kills.
			Assert.Equal("15", GameRun.Text(chest, "Kills"));
			Assert.Equal("2/2", GameRun.Text(chest, "Stage"));
			Assert.Equal(new[] { "Ace 12", "Bee 3" }, new[] { "0", "1" }.Select(i => GameRun.Text(chest, "Table/In/" + i + "/Name") + " " + GameRun.Text(chest, "Table/In/" + i + "/Kills")));
			GameRun.Click(Page("TeamPage"), "Back");
			GameRun.Click(GameObject.Find("MainPage").transform, "Chat");
			Transform chat = Sub("ChatAndPVPRoomPage", "TeamChat");
			// The team chat shows the chest as ready; receiving it adds its 300 gold (5000 to
			// 5300).
			Assert.Equal(new[] { true, false, false }, new[] { "Chest/Ready", "Chest/Stage", "Chest/TimeLeft" }.Select(c => GameRun.Shown(chat, c)));
			GameRun.Click(chat, "Chest/Ready");
			Assert.Equal("2", GameRun.Text(Page("TeamPvpBonusPage"), "Level"));
			GameRun.Click(Page("TeamPvpBonusPage"), "Receive");
			Assert.Equal(5300, UserProfile.inst.Gold);
			Assert.Equal(5300, Convert.ToInt32(Stored(Identifys.UserId)["Gold"]));
			Assert.False(GameRun.Shown(chat, "Chest/Ready"));
			// Bee's own first claim returns an empty result and gives him 300 too, while his
			// second is refused with -32002.
			Assert.Equal("[]", Rpc("ReceiveTeamPvpBonus"));
			Assert.Contains("-32002", Rpc("ReceiveTeamPvpBonus"));
			Assert.Equal(5300, Convert.ToInt32(Stored(Bee)["Gold"]));
			Assert.Empty(GameRun.Errors);
		}

		// This week's chest (Ace 48 kills, all today, of the day's 50; Bee 3) takes two of the fight's kills; the first kills of the week (after
		// another day's 49) start a new chest in place of last week's.
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void A_members_pvp_kills_fill_the_weeks_team_chest_up_to_the_days_limit(bool thisWeek)
		{
			// Server-zone today; thisWeek stores 48 kills on today's date (md as MMdd) and a chest
			// dated at this week's first day, otherwise 49 kills on yesterday and last week's
			// chest.
			DateTime now = DateTime.UtcNow.AddSeconds(TimeManager.PRCZoomOffsetSeconds);
			Transform main = Hangar(true, 2800, etc: "{\"jt\":0,\"md\":\"" + now.AddDays(thisWeek ? 0 : -1).ToString("MMdd") + "\",\"ks\":" + (thisWeek ? 48 : 49) + "}",
				chest: thisWeek ? "{\"dateFlag\":\"" + TimeManager.GetWeekFirstDay(now).ToString("yyyy-MM-dd") + "\",\"tag\":1,\"bId\":1,\"players\":{\"10001\":48,\"10002\":3}}" : LastWeeksChest);
			EngineHost.SetAcceleration(GameRun.Held);
			GameRun.Click(main, "Pvp");
			GameRun.Click(Page("ChoosePvpPage"), "Pvp1");
			Assert.True(EngineHost.RunUntil(() => GameInfo.inst.Player != null, 1500));
			GameRun.Fight();
			// With 48 counted today and 50 a day, only 2 more count: 5 kills give ace 50 and team
			// 53 with Bee's 3. Otherwise yesterday's 49 no longer count and the new chest replaces
			// last week's, so 5 kills give ace 5 and team 5.
			int kills = FightStatusDataMgr.inst.kills, ace = thisWeek ? 48 + Math.Min(kills, 2) : kills, team = ace + (thisWeek ? 3 : 0);
			Transform over = GameRun.OverPage("PVPGameOverPage");
			// The game-over grid must show the fight's kills next to the star icon.
			Assert.Contains(over.Find("Grid").Cast<Transform>(), t => t.Find("Icon").GetComponent<UISprite>().spriteName == "Icon_Star" && GameRun.Text(t, "Num") == kills.ToString());
			// The stored chest is back at the opening tag with kills summing to the team count,
			// and the player's TeamEtc ks holds his kills counted today.
			var saved = (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(Path.Combine(Application.persistentDataPath, "GameServer.json")));
			var chest = (Dictionary<string, object>)((Dictionary<string, object>)((Dictionary<string, object>)saved["teams"])["1"])["PvpBonus"];
			Assert.Equal(TeamPvpBonusRecordMgr.TEAM_PVP_BONUS_TAG_OPENING, Convert.ToInt32(chest["tag"]));
			Assert.Equal(team, ((Dictionary<string, object>)chest["players"]).Values.Sum(Convert.ToInt32));
			Assert.Equal(ace, Convert.ToInt32(((Dictionary<string, object>)Stored(Identifys.UserId)["TeamEtc"])["ks"]));

			GameRun.Click(over, "Menu");
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("MainPage") != null, 300));
			GameRun.Click(GameObject.Find("MainPage").transform, "Chat");
			Transform chat = Sub("ChatAndPVPRoomPage", "TeamChat");
			// The chat's chest shows stage, progress and time left but not Ready: this week's
			// chest stands at 2/2 and maximum level, a new one at 0/2 with progress team/5.
			Assert.Null(chat.Find("Chest/State"));
			Assert.Equal(new[] { true, true, true, false }, new[] { "Chest/Stage", "Chest/Progress", "Chest/TimeLeft", "Chest/Ready" }.Select(c => GameRun.Shown(chat, c)));
			Assert.Equal(thisWeek ? "2/2" : "0/2", GameRun.Text(chat, "Chest/Stage"));
			Assert.Equal(thisWeek ? LanguageManager.inst.GetValue("MaxLevel") : team + "/5", GameRun.Text(chat, "Chest/Progress/Status"));
			GameRun.Click(chat, "Team");
			GameRun.Click(Page("TeamPage"), "Tabs/2");
			Transform tab = Sub("TeamPage", "TeamBounds");
			// The chest tab shows the team total, the player first with his counted kills, and the
			// daily limit with today's count.
			Assert.Equal("Team kills " + team, GameRun.Text(tab, "KillsHint") + " " + GameRun.Text(tab, "Kills"));
			Assert.Equal("Ends in", GameRun.Text(tab, "TimeLeftHint"));
			Assert.Equal("Ace " + ace, GameRun.Text(tab, "Table/In/0/Name") + " " + GameRun.Text(tab, "Table/In/0/Kills"));
			Assert.Equal("Your PvP kills count up to 50 a day (today: " + ace + ").", GameRun.Text(tab, "Limit"));
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_team_battle_is_offered_in_the_team_chat_and_called_off()
		{
			Hangar(true);
			GameRun.Click(GameObject.Find("MainPage").transform, "Chat");
			Transform chat = Sub("ChatAndPVPRoomPage", "TeamChat");
			Assert.Equal("Team_B_1", chat.Find("Avatar/B").GetComponent<UISprite>().spriteName);
			// Battle opens a confirm page with a default message; the left button sends the offer,
			// which shows the room panel at once but its Cancel only once the room is joined.
			GameRun.Click(chat, "Battle");
			Assert.Equal("Battle with me!", Page("TeamBattleConfirmPage").Find("Input").GetComponent<UIInput>().value);
			UICamera.Notify(Page("TeamBattleConfirmPage").Find("LeftButton(Clone)").gameObject, "OnClick", null);
			Assert.True(chat.Find("Room").gameObject.activeSelf);
			Assert.False(chat.Find("Room/Cancel").gameObject.activeSelf);
			// Joining the network room must happen within the limit of 60.
			Assert.True(EngineHost.RunUntil(() => PhotonNetwork.inRoom, 60));
			EngineHost.RunFrames(2);
			Assert.True(chat.Find("Room/Cancel").gameObject.activeSelf);
			Assert.Equal("1/2", GameRun.Text(chat, "Room/Count"));
			// Bee's client gets a BATTLE command whose data names the room (the room's name begins
			// with it and a dash), the 1v1 mode and the player's tag, which decodes to 10001 once
			// its first character is dropped.
			AVIMTextMessage offer = beeGot.Last();
			Assert.Equal("BATTLE", offer.attrs["cmd"]);
			var battle = (Dictionary<string, object>)Json.Deserialize((string)offer.attrs["data"]);
			Assert.StartsWith(battle["roomName"] + "-", PhotonNetwork.room.name);
			Assert.Equal(GameModes.PHOTON_VER_1V1.ToString(), battle["gameMode"]);
			Assert.Equal(10001, PlayerTagManager.Decode(((string)battle["tag"]).Substring(1)));
			// The offer is also the first team chat row, with no Start button for the player who
			// offered it.
			Assert.Equal("Battle with me!", GameRun.Text(chat, "Scroll/Table/0/Msg"));
			Assert.False(chat.Find("Scroll/Table/0/Start").gameObject.activeSelf);

			// Cancel sends Bee a DELETE_MSG carrying the offer's battleId, leaves the room and
			// hides the offer row.
			GameRun.Click(chat, "Room/Cancel");
			Assert.Equal("DELETE_MSG", beeGot.Last().attrs["cmd"]);
			Assert.Equal(battle["battleId"], beeGot.Last().attrs["data"]);
			Assert.False(PhotonNetwork.inRoom);
			Assert.False(chat.Find("Scroll/Table/0").gameObject.activeSelf);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void The_profile_shows_the_team_and_its_rank_tag_and_team_open_their_notes()
		{
			// Rank and PlayerTag each open a ConfirmPage note that the center button closes; Team
			// opens InTeamConfirmPage naming Aces.
			GameRun.Click(Hangar(true), "Avatar");
			Transform profile = Sub("ProfilePage", "Profile");
			Assert.Equal("Aces", GameRun.Text(profile, "Team/Name"));
			Assert.Equal("Team_F_1", profile.Find("Team/Avatar/F").GetComponent<UISprite>().spriteName);
			GameRun.Click(profile, "Rank");
			Assert.Equal("Win medals in PvP to rise in rank.", GameRun.Text(Page("ConfirmPage"), "Message"));
			GameRun.Click(Page("ConfirmPage"), "CenterButton(Clone)");
			GameRun.Click(profile, "PlayerTag");
			Assert.Equal("Other pilots find you by this tag.", GameRun.Text(Page("ConfirmPage"), "Message"));
			GameRun.Click(Page("ConfirmPage"), "CenterButton(Clone)");
			GameRun.Click(profile, "Team");
			Assert.Equal(new[] { "Your team", "Aces" }, new[] { "Message", "TeamName" }.Select(p => GameRun.Text(Page("InTeamConfirmPage"), p)));
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void Below_the_team_level_the_chat_page_shows_the_team_lock()
		{
			// 300 experience is below player level 4, so Chat opens the TeamLock subpage.
			GameRun.Click(Hangar(false, 300), "Chat");
			Assert.Equal("TeamLock", Page("ChatAndPVPRoomPage").GetComponent<BasePage>().currentSubPageName);
			Assert.Equal("Teams unlock at player level 4.", GameRun.Text(Sub("ChatAndPVPRoomPage", "TeamLock"), "Title"));
		}

		[Fact]
		public void Only_the_commander_or_a_deputy_handles_members_and_one_kicked_out_may_not_ask_again()
		{
			// Bee is a plain member (T 1) of Aces, so his handling of a join request is refused
			// with -32002.
			GameRun.Click(Hangar(true), "Chat");
			Assert.Contains("-32002", Rpc("HandleRequestJoinTeam", 1, 10099, "Cee"));
			GameRun.Click(Sub("ChatAndPVPRoomPage", "TeamChat"), "Team");
			Transform team = Sub("TeamPage", "Team");
			// Bee is the first row; his popup has no Demote before he is promoted, and Promote
			// makes him Deputy.
			Assert.Equal("Bee", GameRun.Text(team, "Scroll/Table/0/Name"));
			GameRun.Click(team, "Scroll/Table/0");
			Assert.False(team.Find("Popup/Buttons/Demote").gameObject.activeSelf);
			GameRun.Click(team, "Popup/Buttons/Promote");
			Confirm();
			Assert.Equal("Deputy", GameRun.Text(team, "Scroll/Table/0/Title"));
			Assert.Equal(TeamTitleEnum.TITLE_DEPUTYCOMMANDER, TeamManager.inst.GetTeamTitle(10002));

			// Kicking Bee out leaves 1 of 10 members, his client sees a single member, and his new
			// request to join team 1 is refused.
			GameRun.Click(team, "Scroll/Table/0");
			GameRun.Click(team, "Popup/Buttons/Kickout");
			Confirm();
			Assert.Equal("1/10", GameRun.Text(team, "MemberCount"));
			Assert.Single((List<object>)BeeSeesTeam()["TeamMembers"]);
			Assert.Contains("-32002", Rpc("RequestJoinTeam", 1, ""));
			Assert.Empty(GameRun.Errors);
		}

		// Dees (Bee's, 23) asks 500 medals, more than the player's 10: found only with "only teams I can join" off; 20 medals and 1 member.
		[Fact]
		public void The_search_options_find_a_team_the_player_cannot_join_yet_and_its_ranges_narrow_the_results()
		{
			Transform main = Hangar();
			// Dees asks 500 medals and the player has 10, so the default search, which keeps only
			// teams the player can join, finds nothing.
			Rpc("CreateTeam", "Dees", "23", 0, 500, "Bees");
			GameRun.Click(TeamPage(main), "Tabs/1");
			Transform search = Sub("TeamPage", "SearchTeam");
			search.Find("Input").GetComponent<UIInput>().value = "ees";
			GameRun.Click(search, "Search");
			Assert.True(search.Find("NoResult").gameObject.activeSelf);
			// The default options are no medal limit, 1 to 30 members and open teams only;
			// switching to All teams and searching closes the options and lists Dees with emblem
			// sprites Team_B_2 and Team_F_3.
			GameRun.Click(search, "Options");
			Assert.Equal(new[] { "None", "1", "30", "Open teams only" }, new[] { "Medal", "MemberMin", "MemberMax", "CanJoinOnly/Label" }.Select(p => GameRun.Text(search, "Advanced/" + p)));
			GameRun.Click(search, "Advanced/CanJoinOnly");
			Assert.Equal("All teams", GameRun.Text(search, "Advanced/CanJoinOnly/Label"));
			Assert.False(search.Find("Advanced/CanJoinOnly/On").gameObject.activeSelf);
			GameRun.Click(search, "Search");
			Assert.False(search.Find("Advanced").gameObject.activeSelf);
			Assert.Equal("Dees", GameRun.Text(search, "Scroll/Grid/0/Name"));
			Assert.Equal("Team_B_2 Team_F_3", string.Join(" ", new[] { "B", "F" }.Select(l => search.Find("Scroll/Grid/0/Avatar/" + l).GetComponent<UISprite>().spriteName)));

			// For each range one step right, to 100 medals or 2 members, excludes Dees with its 20
			// medals and 1 member; one step left restores the default and Dees is found again.
			foreach (string range in new[] { "Medal", "MemberMin" })
			{
				GameRun.Click(search, "Options");
				GameRun.Click(search, "Advanced/" + range + "/Right");
				Assert.Equal(range == "Medal" ? "100" : "2", GameRun.Text(search, "Advanced/" + range));
				GameRun.Click(search, "Search");
				Assert.True(search.Find("NoResult").gameObject.activeSelf);
				Assert.False(search.Find("Scroll/Grid/0").gameObject.activeSelf);
				GameRun.Click(search, "Options");
				GameRun.Click(search, "Advanced/" + range + "/Left");
				GameRun.Click(search, "Search");
				Assert.True(search.Find("Scroll/Grid/0").gameObject.activeSelf);
			}
			Assert.Empty(GameRun.Errors);
		}

		// Bee leaves Aces for his own closed Dees: Cees (990 medals), Aces (the player's, 10), Dees (none this season).
		[Fact]
		public void The_team_board_shows_the_top_three_the_players_team_and_each_teams_emblem_and_type_and_world_chat_the_senders_emblem()
		{
			Transform main = Hangar(true);
			// Bee leaves Aces and creates the closed (type 1) Dees, the third team.
			Rpc("LeftTeam");
			Rpc("CreateTeam", "Dees", "23", 1, 500, "Bees");
			GameRun.Click(main, "Leaderboard");
			GameRun.Click(Page("LeaderboardPage"), "Tabs/2");
			Transform board = Sub("LeaderboardPage", "TeamLeaderboard");
			// Each row reads as name, rank, the rank sprite when shown, the emblem sprites without
			// their Team_ prefix, open or closed, and the row background, which marks the player's
			// team as ClickableItem_Me.
			Assert.Equal(new[] { "Cees No.1 B_1 F_2 Open ClickableItem2", "Aces No.2 B_1 F_1 Open ClickableItem_Me", "Dees No.3 B_2 F_3 Closed ClickableItem2" },
				new[] { "0", "1", "2" }.Select(i => board.Find("Scroll/Grid/" + i)).Select(r => GameRun.Text(r, "Name") + GameRun.Text(r, "Rank") + " "
					+ (r.Find("RankSprite").gameObject.activeSelf ? r.Find("RankSprite").GetComponent<UISprite>().spriteName : "") + " "
					+ r.Find("Avatar/B").GetComponent<UISprite>().spriteName.Substring(5) + " " + r.Find("Avatar/F").GetComponent<UISprite>().spriteName.Substring(5) + " "
					+ GameRun.Text(r, "Type") + " " + r.GetComponent<UISprite>().spriteName));
			GameRun.Click(Page("LeaderboardPage"), "Back");

			// Bee's world chat message as his game sends it, with his team.
			GameRun.Click(main, "Chat");
			GameRun.Click(Page("ChatAndPVPRoomPage"), "Global");
			// With teamId, teamName and teamAvatar in the extra, the world chat row shows Bee's
			// team name and emblem.
			var extra = new Dictionary<string, object> { { "id", "10002" }, { "name", "Bee" }, { "avatar", "2" }, { "teamId", "3" }, { "teamName", "Dees" }, { "teamAvatar", "23" } };
			BeeSays(string.Empty, "ChatRoom", "Dees here", extra);
			EngineHost.RunFrames(2);
			Transform team = Sub("ChatAndPVPRoomPage", "GlobalChat").GetComponentsInChildren<UIChatMsgItem>().First(i => i.Msg == "Dees here").transform.Find("Team");
			Assert.Equal("Dees Team_B_2 Team_F_3", GameRun.Text(team, "") + " " + team.Find("Avatar/B").GetComponent<UISprite>().spriteName + " " + team.Find("Avatar/F").GetComponent<UISprite>().spriteName);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void The_last_one_out_dismisses_the_team_and_it_is_no_longer_found()
		{
			Transform main = Hangar();
			// Bee is the only member of Bee Squad, so leaving dismisses it.
			Rpc("CreateTeam", "Bee Squad", "23", 0, 0, "Bees");
			Assert.Contains("DismissTeamSuccess", Rpc("LeftTeam"));
			GameRun.Click(TeamPage(main), "Tabs/1");
			Transform search = Sub("TeamPage", "SearchTeam");
			search.Find("Input").GetComponent<UIInput>().value = "squad";
			// The dismissed team is no longer found, and a request to join id 1 is refused with
			// -32002.
			GameRun.Click(search, "Search");
			Assert.True(search.Find("NoResult").gameObject.activeSelf);
			Assert.Contains("-32002", Rpc("RequestJoinTeam", 1, ""));
		}
	}
}
