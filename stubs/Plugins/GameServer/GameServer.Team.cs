// Part of the game's back end stand-in: teams, kept in GameServer.json under "teams" with their members, join requests,
// black list and PvP chest. What changes a team reaches its members as the app server sent it: an UPDATE_GROUP command
// (and a JOIN/LEFT/KICK notice) in the team's chat conversation, whose members the server keeps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AVOS;
using MiniJSON;

public static partial class GameServer
{
	static readonly AVIMClient chat = new AVIMClient { Id = "admin" };

	static Dictionary<string, object> Teams { get { return Table(store, "teams"); } }

	static Dictionary<string, object> ById(int id)
	{
		var player = Table(store, "players").Values.Cast<Dictionary<string, object>>().FirstOrDefault(p => Int(p, "id") == id);
		Allow(player != null);
		return player;
	}

	static Dictionary<string, object> TeamOf(Dictionary<string, object> player)
	{
		var team = Peek(Teams, Int(player, "TeamId").ToString());
		Allow(team.Count > 0);
		return team;
	}

	static Dictionary<string, object> Members(Dictionary<string, object> team)
	{
		return Table(team, "Members");
	}

	static int Title(Dictionary<string, object> team, int id)
	{
		return Int(Peek(Members(team), id.ToString()), "T");
	}

	static int Medal(Dictionary<string, object> player)
	{
		return Int(SeasonMedals(player, Season()["startAt"]) ?? new Dictionary<string, object>(), "T");
	}

	static string ClientId(Dictionary<string, object> player)
	{
		return AVChatManager.GetClientId(Int(player, "id"));
	}

	// The team as the game reads it (TeamManager.ImportTeamInfo, Team.UpdateTeam): lists and tables as JSON text, the members' rows.
	static Dictionary<string, object> TeamInfo(Dictionary<string, object> team, int rank = 0)
	{
		var info = team.Where(kv => !(kv.Value is IDictionary)).ToDictionary(kv => kv.Key, kv => kv.Value);
		foreach (string key in new[] { "PendingList", "BlackList", "PvpBonus" }) info[key] = Json.Serialize(Peek(team, key));
		info["TeamMembers"] = Members(team).Select(m =>
		{
			var player = ById(int.Parse(m.Key));
			var row = Profile(new[] { "id", "UserAlias", "Exp", "MedalRecord", "TeamEtc" }.Where(player.ContainsKey), player);
			row["T"] = Title(team, int.Parse(m.Key));
			row["R"] = Int((Dictionary<string, object>)m.Value, "R");
			return (object)row;
		}).ToList();
		info["TeamMemberCount"] = Members(team).Count;
		info["TeamPoint"] = Members(team).Keys.Sum(id => Medal(ById(int.Parse(id))));
		info["Rank"] = rank;
		return info;
	}

	static List<object> TeamList(IEnumerable<Dictionary<string, object>> teams)
	{
		return teams.Select(t => (object)TeamInfo(t)).ToList();
	}

	static bool Open(Dictionary<string, object> team)
	{
		return Int(team, "Status") == (int)TeamStatusEnum.TeamStatus_Normal && Int(team, "TeamType") == (int)TeamTypeEnum.TeamType_Allow && Members(team).Count < Int(team, "TeamCount");
	}

	static IEnumerable<Dictionary<string, object>> LiveTeams()
	{
		return Teams.Values.Cast<Dictionary<string, object>>().Where(t => Int(t, "Status") == (int)TeamStatusEnum.TeamStatus_Normal);
	}

	static void Say(Dictionary<string, object> team, Dictionary<string, object> attrs)
	{
		attrs["type"] = "Group";
		AVIMClient.As(chat, () => AVBinding.SendTextMessage(team["ConvId"].ToString(), string.Empty, attrs, false));
	}

	static void Notify(Dictionary<string, object> team)
	{
		Say(team, new Dictionary<string, object> { { "cmd", TEAM_CMD.UPDATE_GROUP.ToString() }, { "data", Json.Serialize(TeamInfo(team)) } });
	}

	static void Notice(Dictionary<string, object> team, TEAM_OPERATION op, Dictionary<string, object> player)
	{
		Say(team, new Dictionary<string, object> { { "action", op.ToString() }, { "params", Json.Serialize(new List<object> { player["UserAlias"] }) },
			{ "extra", Json.Serialize(new Dictionary<string, object> { { "id", player["id"] }, { "name", player["UserAlias"] }, { "avatar", player["UserAvatar"] } }) } });
	}

	static void Join(Dictionary<string, object> team, Dictionary<string, object> player, int title)
	{
		Members(team)[player["id"].ToString()] = new Dictionary<string, object> { { "T", title }, { "R", 0 } };
		player["TeamId"] = team["id"];
		Table(player, "TeamEtc")["jt"] = Now;
		AVIMClient.AddMember(team["ConvId"].ToString(), ClientId(player));
	}

	// The member leaves the team and, once told, its conversation.
	static void Drop(Dictionary<string, object> team, Dictionary<string, object> player, TEAM_OPERATION op)
	{
		Members(team).Remove(player["id"].ToString());
		player["TeamId"] = 0;
		Notify(team);
		AVIMClient.RemoveMember(team["ConvId"].ToString(), ClientId(player));
		Notice(team, op, player);
	}

	static void AllowEdit(Dictionary<string, object> team)
	{
		Allow(Title(team, Int(caller, "id")) >= (int)TeamTitleEnum.TITLE_DEPUTYCOMMANDER);
	}

	// A member's PvP kills fill the chest of the week while it is open, if he was in the team before the week began, up to the day's
	// limit (his TeamEtc counts the day's kills, as TeamPvpBonusRecordMgr does); the first kills of a new week start its chest anew.
	static void TeamKills(int kills)
	{
		var chest = DataMgrSingleton<TeamPvpBonusDataMgr>.Inst;
		DateTime week = TimeManager.GetWeekFirstDay(ZoomNow);
		if (kills <= 0 || Int(caller, "TeamId") == 0 || !chest.IsOpening() || Convert.ToDouble(Peek(caller, "TeamEtc").GetValueOrDefault("jt", 0)) > (week - TimeManager.UNIX_START).TotalSeconds) return;
		var etc = Rec("TeamEtc");
		var team = TeamOf(caller);
		var bonus = Peek(team, "PvpBonus");
		if (!week.ToString("yyyy-MM-dd").Equals(bonus.GetValueOrDefault("dateFlag")))
			team["PvpBonus"] = bonus = new Dictionary<string, object> { { "dateFlag", week.ToString("yyyy-MM-dd") }, { "tag", TeamPvpBonusRecordMgr.TEAM_PVP_BONUS_TAG_OPENING }, { "bId", Int(bonus, "bId") } };
		if (!ZoomNow.ToString("MMdd").Equals(etc.GetValueOrDefault("md"))) etc["ks"] = 0;
		etc["md"] = ZoomNow.ToString("MMdd");
		int n = Math.Min(kills, chest.KillsLimitPerDay - Int(etc, "ks"));
		if (n <= 0) return;
		Add(etc, "ks", n);
		Add(Table(bonus, "players"), caller["id"].ToString(), n);
		Notify(team);
	}

	static partial class Requests
	{
		static void CreateTeam(List<object> a)
		{
			Allow(Int(caller, "TeamId") == 0 && S(a, 0).Trim().Length > 0);
			Pay(new Cost(CostType.gold, DataMgrSingleton<UtilArgs>.Inst.CreateTeamGold));
			int id = Teams.Count + 1;
			var team = new Dictionary<string, object> { { "id", id }, { "TeamName", S(a, 0) }, { "TeamTag", id.ToString() }, { "TeamAvatar", S(a, 1) },
				{ "TeamType", I(a, 2) }, { "TeamRequire", I(a, 3) }, { "TeamDesc", S(a, 4) }, { "TeamCount", 10 },
				{ "region", Int(caller, "region") }, { "ConvId", Guid.NewGuid().ToString("N") } };
			Teams[id.ToString()] = team;
			Join(team, caller, (int)TeamTitleEnum.TITLE_COMMANDER);
			Echo("TeamId", "TeamEtc");
			Reply("UpdateTeam", TeamInfo(team));
			Reply("CreateTeamSuccess", null);
		}

		static void EditTeam(List<object> a)
		{
			var team = TeamOf(caller);
			AllowEdit(team);
			team["TeamAvatar"] = S(a, 0);
			team["TeamType"] = I(a, 1);
			team["TeamRequire"] = I(a, 2);
			team["TeamDesc"] = S(a, 3);
			Notify(team);
			Reply("EditTeamSuccess", null);
		}

		// As TeamModel.ClickUpgradeButton: 10 to 20 members for gold, 20 to 30 for diamonds.
		static void UpdateTeamScale(List<object> a)
		{
			var team = TeamOf(caller);
			var args = DataMgrSingleton<UtilArgs>.Inst;
			int count = Int(team, "TeamCount");
			AllowEdit(team);
			Allow(count < args.MaxTeamMembers);
			Pay(count == 10 ? new Cost(CostType.gold, args.UpgradeTeamGold) : new Cost(CostType.diamond, args.UpgradeTeamDiamond));
			team["TeamCount"] = count + 10;
			Notify(team);
			Reply("UpdateTeamScaleSuccess", null);
		}

		// The commander names any title (naming another commander makes him deputy); a deputy names a teammate.
		static void ChangeTeamMemberTitle(List<object> a)
		{
			var team = TeamOf(caller);
			int me = Title(team, Int(caller, "id")), his = Title(team, I(a, 0)), title = I(a, 1);
			Allow(his > 0 && me >= his && title >= 1 && (me == (int)TeamTitleEnum.TITLE_COMMANDER ? title <= me : title < me));
			Table(Members(team), S(a, 0))["T"] = title;
			if (title == (int)TeamTitleEnum.TITLE_COMMANDER) Table(Members(team), caller["id"].ToString())["T"] = (int)TeamTitleEnum.TITLE_DEPUTYCOMMANDER;
			Notify(team);
			Reply("ChangeTeamMemberTitleSuccess", new Dictionary<string, object>());
		}

		static void RequestJoinTeam(List<object> a)
		{
			var team = Peek(Teams, S(a, 0));
			var black = Peek(team, "BlackList");
			Allow(Int(caller, "TeamId") == 0 && team.Count > 0 && Open(team) && Int(team, "region") == Int(caller, "region") && Medal(caller) >= Int(team, "TeamRequire")
				&& (!black.ContainsKey(caller["id"].ToString()) || Convert.ToDouble(black[caller["id"].ToString()]) < Now));
			Table(team, "PendingList")[caller["id"].ToString()] = new Dictionary<string, object> { { "name", caller["UserAlias"] }, { "time", (long)(Now * 1000) }, { "medal", Medal(caller) }, { "avatar", caller["UserAvatar"] } };
			Notify(team);
			Reply("RequestJoinTeamSuccess", null);
		}

		static void HandleRequestJoinTeam(List<object> a)
		{
			var team = TeamOf(caller);
			AllowEdit(team);
			Allow(Table(team, "PendingList").Remove(S(a, 1)));
			var player = ById(I(a, 1));
			var result = new Dictionary<string, object> { { "RequestJoinId", a[1] }, { "RequestJoinAlias", a[2] } };
			if (I(a, 0) == 0 || Int(player, "TeamId") != 0 || Members(team).Count >= Int(team, "TeamCount"))
			{
				Notify(team);
				Reply(I(a, 0) == 0 ? "RefuseJoinTeamSuccess" : "AgreeJoinTeamFailed", result);
				return;
			}
			Join(team, player, (int)TeamTitleEnum.TITLE_TEAMMATE);
			Notify(team);
			Notice(team, TEAM_OPERATION.JOIN, player);
			Reply("AgreeJoinTeamSuccess", result);
		}

		// A leaving commander hands the team to the highest title left; the last one out dismisses it.
		static void LeftTeam(List<object> a)
		{
			var team = TeamOf(caller);
			var others = Members(team).Where(m => m.Key != caller["id"].ToString()).Select(m => (Dictionary<string, object>)m.Value).ToList();
			bool commander = Title(team, Int(caller, "id")) == (int)TeamTitleEnum.TITLE_COMMANDER;
			if (others.Count == 0) team["Status"] = (int)TeamStatusEnum.TeamStatus_Dismissed;
			else if (commander) others.OrderByDescending(m => Int(m, "T")).First()["T"] = (int)TeamTitleEnum.TITLE_COMMANDER;
			Drop(team, caller, TEAM_OPERATION.LEFT);
			Echo("TeamId");
			Reply(others.Count == 0 ? "DismissTeamSuccess" : commander ? "LeftTeamAndChangeCommanderSuccess" : "LeftTeamSuccess", null);
		}

		// The one kicked out may not ask again for a day.
		static void KickoutTeamPlayer(List<object> a)
		{
			var team = TeamOf(caller);
			var player = ById(I(a, 0));
			AllowEdit(team);
			Allow(Int(player, "TeamId") == Int(team, "id") && Title(team, I(a, 0)) < Title(team, Int(caller, "id")));
			Table(team, "BlackList")[S(a, 0)] = Now + Day;
			Drop(team, player, TEAM_OPERATION.KICK);
			Reply("KickoutTeamPlayerSuccess", new Dictionary<string, object> { { "BeKickoutId", a[0] }, { "BeKickoutIdAlias", player["UserAlias"] } });
		}

		// The requester's own team comes back as his team's update.
		static void GetTeamInfo_Region(List<object> a)
		{
			var team = Peek(Teams, S(a, 0));
			Allow(team.Count > 0);
			Reply(Int(caller, "TeamId") == Int(team, "id") ? "UpdateTeam" : "UpdateTeamInfo", TeamInfo(team));
		}

		// By name (a part of it) or tag; at least the medals asked, members within the range, open ones only if asked.
		static void SearchTeam(List<object> a)
		{
			var found = LiveTeams().Where(t => (S(a, 0) == "Tag" ? t["TeamTag"].ToString() == S(a, 1) : t["TeamName"].ToString().IndexOf(S(a, 1), StringComparison.OrdinalIgnoreCase) >= 0)
				&& (int)TeamInfo(t)["TeamPoint"] >= I(a, 2) && Members(t).Count >= I(a, 3) && Members(t).Count <= I(a, 4) && (I(a, 5) == 0 || Open(t)));
			Reply("UpdateSearchTeamResult", new Dictionary<string, object> { { "Teams", TeamList(found) } });
		}

		static void GetCanJoinedTeams(List<object> a)
		{
			var open = LiveTeams().Where(t => Open(t) && Int(t, "region") == Int(caller, "region") && Int(t, "TeamRequire") <= Medal(caller));
			Reply("UpdateCanJoinedTeamsResult", new Dictionary<string, object> { { "Teams", TeamList(open) } });
		}

		static void GetTopTeamsLeaderboard(List<object> a)
		{
			var top = LiveTeams().OrderByDescending(t => (int)TeamInfo(t)["TeamPoint"]).Select((t, i) => (object)TeamInfo(t, i + 1)).ToList();
			Reply("UpdateTeamLeaderboard", new Dictionary<string, object> { { "TopTeams", top } });
		}

		static void ReceiveTeamSeasonReward(List<object> a)
		{
			var member = Table(Members(TeamOf(caller)), caller["id"].ToString());
			Allow(Int(member, "R") > 0);
			Give(CostType.diamond, Int(member, "R"));
			member["R"] = 0;
		}

		// The chest of the last closed week, once, to a member who took part and killed.
		static void ReceiveTeamPvpBonus(List<object> a)
		{
			var bonus = Peek(TeamOf(caller), "PvpBonus");
			var etc = Rec("TeamEtc");
			Allow(Int(bonus, "tag") == TeamPvpBonusRecordMgr.TEAM_PVP_BONUS_TAG_CLOSING && Int(etc, "bId") < Int(bonus, "bId") && Int(Peek(bonus, "players"), caller["id"].ToString()) > 0);
			foreach (Cost c in DataUtil.ParseCostList(bonus["bonus"].ToString(), ',', ':')) Give(c.CostType, c.CostValue);
			etc["bId"] = bonus["bId"];
		}
	}
}
