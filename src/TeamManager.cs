/*
 * Keeps the local player's team record, imported from server dictionaries, and exposes team values
 * that fall back to defaults whenever the player is not a member of it in their own region. Team
 * battle invitations arrive as group chat messages and are kept in battleDatas, keyed by the
 * sending member's id. They are filtered by membership, game version and age, and they are pruned
 * by delete notices and timeouts. Creating or joining a battle runs a coroutine that waits for
 * Photon to settle, then connects, creates or joins a room, and records currentBattleId on
 * success. Team management calls check the local title and then send a named request through
 * Client. The replies come back through the *Success handlers and ImportTeamInfo, and ResetTeam
 * clears all team and battle state together.
 */
using AVOS;
using MiniJSON;
using Photon;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reached through MonoSingleton&lt;TeamManager&gt;.inst, which the static CanJoin and
/// UpdateTeamScaleSuccess also use.
/// </summary>
public class TeamManager : MonoSingleton<TeamManager>
{
	/// <summary>
	/// TeamAvatar returns the literal "11" rather than this constant, so changing one does not
	/// change the other.
	/// </summary>
	public const string defaultTeamAvatar = "11";
	/// <summary>
	/// UserProfile.inst.TeamId holds 0 when the player belongs to no team, and IsInTeam and TeamId
	/// compare against the literal 0.
	/// </summary>
	public const int TEAMID_NULL = 0;
	public Team myTeam;
	/// <summary>
	/// Newest timestamp accepted by ImportTeamInfo; it starts at 0 and ResetTeam does not clear it,
	/// so after a reset only strictly newer imports are applied.
	/// </summary>
	private long updateTime;
	/// <summary>
	/// One invitation per member at most, keyed by BattleData.id as a string; UpdateBattleData
	/// keeps the one with the latest sentTime.
	/// </summary>
	private Dictionary<string, BattleData> battleDatas = new Dictionary<string, BattleData>();
	/// <summary>
	/// Battle ids announced as deleted; each id stays here until the sweep in UpdateBattleData
	/// finds and removes an entry with that battleId.
	/// </summary>
	private List<string> deleteBattleIds = new List<string>();
	/// <summary>
	/// Set only in the create and join success callbacks; RemoveBattleMsg sets it back to null when
	/// the removed id matches.
	/// </summary>
	public string currentBattleId;
	private string teamSubName = "Team";

	/// <summary>
	/// All three checks must pass: a nonzero profile TeamId, a loaded myTeam, and the player listed
	/// as a member of a team in the player's own region. A loaded team from another region
	/// therefore reads as no team in every accessor below.
	/// </summary>
	public bool IsInTeam
	{
		get
		{
			if (UserProfile.inst.TeamId == 0)
			{
				return false;
			}
			if (myTeam == null)
			{
				return false;
			}
			if (myTeam.TeamMembers.ContainsKey(UserProfile.inst.id) && myTeam.region == UserProfile.inst.region)
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// TeamId is already 0 outside a team, so this compares against 0 in that case.
	/// </summary>
	public bool IsMyTeam(int teamId, ServerRegion region)
	{
		if (UserProfile.inst.region == region && TeamId == teamId)
		{
			return true;
		}
		return false;
	}

	public int TeamId
	{
		get
		{
			if (!IsInTeam)
			{
				return 0;
			}
			return myTeam.id;
		}
	}

	public string TeamConvId
	{
		get
		{
			if (IsInTeam)
			{
				return myTeam.TeamConvId;
			}
			return string.Empty;
		}
	}

	public int TeamRequire
	{
		get
		{
			if (IsInTeam)
			{
				return myTeam.TeamRequire;
			}
			return 0;
		}
	}

	public string TeamName
	{
		get
		{
			if (IsInTeam)
			{
				return myTeam.TeamName;
			}
			return string.Empty;
		}
	}

	public string TeamTag
	{
		get
		{
			if (IsInTeam)
			{
				return myTeam.TeamTag;
			}
			return string.Empty;
		}
	}

	public string TeamAvatar
	{
		get
		{
			if (IsInTeam)
			{
				return myTeam.TeamAvatar;
			}
			return "11";
		}
	}

	public TeamTypeEnum TeamType
	{
		get
		{
			if (IsInTeam)
			{
				return myTeam.TeamType;
			}
			return TeamTypeEnum.TeamType_Allow;
		}
	}

	public int TeamPoint
	{
		get
		{
			if (IsInTeam)
			{
				return myTeam.TeamPoint;
			}
			return 0;
		}
	}

	/// <summary>
	/// Callers get null, not an empty dictionary, when not in a team.
	/// </summary>
	public Dictionary<int, TeamMember> TeamMembers
	{
		get
		{
			if (IsInTeam)
			{
				return myTeam.TeamMembers;
			}
			return null;
		}
	}

	public int TeamMemberCount
	{
		get
		{
			if (IsInTeam)
			{
				return myTeam.TeamMemberCount;
			}
			return 0;
		}
	}

	public string TeamDesc
	{
		get
		{
			if (IsInTeam)
			{
				return myTeam.TeamDesc;
			}
			return string.Empty;
		}
	}

	/// <summary>
	/// IsInTeam has already confirmed that the player's id is a key, so the indexer finds the
	/// member here.
	/// </summary>
	public TeamTitleEnum TeamTitle
	{
		get
		{
			if (!IsInTeam)
			{
				return TeamTitleEnum.TITLE_NULL;
			}
			return myTeam.TeamMembers[UserProfile.inst.id].TeamTitle;
		}
	}

	public int TeamCount
	{
		get
		{
			if (IsInTeam)
			{
				return myTeam.TeamCount;
			}
			return 0;
		}
	}

	/// <summary>
	/// Reports true outside a team. Inside one it compares capacity with the current member count,
	/// e.g. TeamCount 20 and 20 members gives true.
	/// </summary>
	public bool TeamFull
	{
		get
		{
			if (IsInTeam)
			{
				return myTeam.TeamCount == myTeam.TeamMembers.Count;
			}
			return true;
		}
	}

	/// <summary>
	/// Capacity is compared against the configured MaxTeamMembers; outside a team nothing is
	/// upgradeable.
	/// </summary>
	public bool TeamUpgradeable
	{
		get
		{
			if (IsInTeam)
			{
				return myTeam.TeamCount < DataMgrSingleton<UtilArgs>.Inst.MaxTeamMembers;
			}
			return false;
		}
	}

	/// <summary>
	/// Reward stored on the local player's own member entry, not on the team.
	/// </summary>
	public int SeasonReward
	{
		get
		{
			if (IsInTeam)
			{
				return myTeam.TeamMembers[UserProfile.inst.id].Reward;
			}
			return 0;
		}
	}

	public int SeasonRank
	{
		get
		{
			if (IsInTeam)
			{
				return myTeam.SeasonRank;
			}
			return 0;
		}
	}

	public bool HasSeasonReward
	{
		get
		{
			return SeasonReward > 0;
		}
	}

	/// <summary>
	/// Credits diamonds locally and zeroes the member's Reward, so HasSeasonReward turns false; no
	/// server request is made here. SeasonReward must be read before the reset, or 0 would be
	/// added.
	/// </summary>
	public void ReceiveSeasonReward()
	{
		if (IsInTeam)
		{
			UserProfile.inst.Diamond += SeasonReward;
			myTeam.TeamMembers[UserProfile.inst.id].Reward = 0;
		}
	}

	/// <summary>
	/// Applies a team snapshot only if its timestamp is newer than the last accepted one. It then
	/// loads the PvP bonus field, builds or updates myTeam, syncs the profile TeamId, and refreshes
	/// chat state.
	/// </summary>
	public void ImportTeamInfo(Dictionary<string, object> temp, long updateTime)
	{
		if (temp != null)
		{
			// With 1000 stored, an import stamped 1000 is ignored and 1001 is accepted. The early
			// return also skips the battle pruning and chat refresh below.
			if (updateTime > this.updateTime)
			{
				this.updateTime = updateTime;
			}
			else
			{
				return;
			}
			// The loader is called on every accepted import, with null when the key is absent.
			if (temp.ContainsKey("PvpBonus"))
			{
				Singleton<TeamPvpBonusRecordMgr>.inst.LoadPvpBonusFieldInTeamTable((string)temp["PvpBonus"]);
			}
			else
			{
				Singleton<TeamPvpBonusRecordMgr>.inst.LoadPvpBonusFieldInTeamTable(null);
			}
			MyDebug.Debug.Log("UpdateTeam Realy");
			// Later imports update the existing Team object in place, so any page that was handed
			// myTeam keeps seeing current data.
			if (myTeam == null)
			{
				myTeam = new Team(temp, updateTime);
			}
			else
			{
				myTeam.UpdateTeam(temp, updateTime);
			}
			// If the snapshot no longer lists the player, TeamId becomes 0 and ResetTeam nulls
			// myTeam and cancels any battle. "UpdateTeam" is still broadcast afterwards.
			if (myTeam.TeamMembers.ContainsKey(UserProfile.inst.id))
			{
				UserProfile.inst.TeamId = myTeam.id;
			}
			else
			{
				UserProfile.inst.TeamId = 0;
				ResetTeam();
			}
			Messenger.Broadcast("UpdateTeam");
		}
		else
		{
			MyDebug.Debug.Log("temp is null");
		}
		// Also reached when temp is null, so a null payload still prunes battles and refreshes the
		// chat display.
		if (IsInTeam)
		{
			CheckBattleDatas();
			MonoSingleton<AVChatManager>.inst.GetInitGroupMessages(TeamConvId);
		}
		MonoSingleton<AVChatManager>.inst.RefreshTeamDisplayMsg();
	}

	/// <summary>
	/// Json.Deserialize returns a non-dictionary for non-object JSON; temp is then null and the
	/// other overload logs it without touching updateTime.
	/// </summary>
	public void ImportTeamInfo(string json, long updateTime)
	{
		Dictionary<string, object> temp = Json.Deserialize(json) as Dictionary<string, object>;
		ImportTeamInfo(temp, updateTime);
	}

	/// <summary>
	/// Drops stored invitations whose sender is no longer a member. Keys are gathered first because
	/// removing from a Dictionary during its foreach throws InvalidOperationException. Each key
	/// must parse as an int.
	/// </summary>
	private void CheckBattleDatas()
	{
		List<string> removeKeys = new List<string>();
		foreach (KeyValuePair<string, BattleData> battleData in battleDatas)
		{
			if (!myTeam.TeamMembers.ContainsKey(int.Parse(battleData.Key)))
			{
				removeKeys.Add(battleData.Key);
			}
		}
		for (int i = 0; i < removeKeys.Count; i++)
		{
			battleDatas.Remove(removeKeys[i]);
		}
	}

	/// <summary>
	/// Handles one chat message, which may be null. A BATTLE command is parsed, filtered and
	/// stored, and DELETE_MSG records a battle id. Afterwards every stored entry is swept for
	/// deletion and timeout, even when message is null.
	/// </summary>
	public void UpdateBattleData(AVIMTextMessage message)
	{
		if (message != null)
		{
			// attrs must be a Dictionary holding both "cmd" and "data" strings; otherwise the cast
			// or indexer throws.
			string cmd = (string)((Dictionary<string, object>)message.attrs)["cmd"];
			string data = (string)((Dictionary<string, object>)message.attrs)["data"];
			if (cmd == TEAM_CMD.BATTLE.ToString())
			{
				BattleData battleData = ParseBattleData(data, message.timestamp);
				if (battleData != null)
				{
					// Invitations from non-members are dropped; the id must be present and
					// numeric, or int.Parse throws.
					if (!TeamMembers.ContainsKey(int.Parse(battleData.id)))
					{
						return;
					}
					MyDebug.Debug.Log("UpdateBattleData : " + battleData.gameVersion + " " + MonoSingleton<PhotonOpMgr>.inst.GetGameVersion());
					// Invitations stamped with a different game version than PhotonOpMgr reports
					// are discarded.
					if (battleData.gameVersion != MonoSingleton<PhotonOpMgr>.inst.GetGameVersion())
					{
						return;
					}
					// sentTime is in milliseconds and the interval is in seconds. With
					// ServerTime_MS 1,000,000 and an interval of 60, the cutoff is 940,000, so a
					// sentTime of 939,999 is dropped.
					if (battleData.sentTime < MonoBehaviourSingleton<TimeManager>.inst.ServerTime_MS - DataMgrSingleton<UtilArgs>.Inst.TeamBattleTimeoutInterval * 1000)
					{
						return;
					}
					// The player's own invitation for a battle other than currentBattleId is
					// cancelled to the group and not stored.
					if (battleData.id == UserProfile.inst.id.ToString() && currentBattleId != battleData.battleId)
					{
						MonoSingleton<AVChatManager>.inst.SendCancelBattleMessageToGroup(TeamConvId, battleData.battleId);
						return;
					}
					// Replaces only with a strictly newer sentTime; an equal timestamp keeps the
					// stored entry.
					if (battleDatas.ContainsKey(battleData.id))
					{
						if (battleDatas[battleData.id].sentTime < battleData.sentTime)
						{
							battleDatas[battleData.id] = battleData;
						}
					}
					else
					{
						battleDatas.Add(battleData.id, battleData);
					}
				}
			}
			else if (cmd == TEAM_CMD.DELETE_MSG.ToString() && !deleteBattleIds.Contains(data))
			{
				// The Contains check keeps each deleted id in the list once.
				deleteBattleIds.Add(data);
			}
		}
		// Keys are copied with ToArray so entries can be removed inside the loop. A delete notice
		// that arrives before its invitation stays listed, so when that BATTLE message later
		// arrives it is added and then removed by this same sweep, and the id is consumed.
		string[] keys = battleDatas.Keys.ToArray();
		foreach (string key in keys)
		{
			if (deleteBattleIds.Contains(battleDatas[key].battleId))
			{
				deleteBattleIds.Remove(battleDatas[key].battleId);
				battleDatas.Remove(key);
			}
			else if (battleDatas[key].sentTime < MonoBehaviourSingleton<TimeManager>.inst.ServerTime_MS - DataMgrSingleton<UtilArgs>.Inst.TeamBattleTimeoutInterval * 1000)
			{
				battleDatas.Remove(key);
			}
		}
		MonoSingleton<AVChatManager>.inst.RefreshTeamDisplayMsg();
	}

	/// <summary>
	/// Never returns null. Missing keys leave fields at their defaults, and non-object data yields
	/// an empty BattleData whose id is null. "title" and "sentTime" must be numeric or Parse
	/// throws, and sentTime falls back to the message timestamp.
	/// </summary>
	private BattleData ParseBattleData(string data, long sentTime)
	{
		BattleData battleData = new BattleData();
		Dictionary<string, object> dataDic = Json.Deserialize(data) as Dictionary<string, object>;
		if (dataDic != null)
		{
			if (dataDic.ContainsKey("id"))
			{
				battleData.id = dataDic["id"].ToString();
			}
			if (dataDic.ContainsKey("name"))
			{
				battleData.name = dataDic["name"].ToString();
			}
			if (dataDic.ContainsKey("avatar"))
			{
				battleData.avatar = dataDic["avatar"].ToString();
			}
			if (dataDic.ContainsKey("title"))
			{
				battleData.title = int.Parse(dataDic["title"].ToString());
			}
			if (dataDic.ContainsKey("serverId"))
			{
				battleData.serverId = dataDic["serverId"].ToString();
			}
			if (dataDic.ContainsKey("roomName"))
			{
				battleData.roomName = dataDic["roomName"].ToString();
			}
			if (dataDic.ContainsKey("gameVersion"))
			{
				battleData.gameVersion = dataDic["gameVersion"].ToString();
			}
			if (dataDic.ContainsKey("currentPlane"))
			{
				battleData.currentPlane = dataDic["currentPlane"].ToString();
			}
			if (dataDic.ContainsKey("gameMode"))
			{
				battleData.gameMode = dataDic["gameMode"].ToString();
			}
			if (dataDic.ContainsKey("battleMsg"))
			{
				battleData.battleMsg = dataDic["battleMsg"].ToString();
			}
			if (dataDic.ContainsKey("battleId"))
			{
				battleData.battleId = dataDic["battleId"].ToString();
			}
			if (dataDic.ContainsKey("sentTime"))
			{
				battleData.sentTime = long.Parse(dataDic["sentTime"].ToString());
			}
			else
			{
				battleData.sentTime = sentTime;
			}
		}
		return battleData;
	}

	/// <summary>
	/// battleDatas is cleared before CancelTeamBattle runs, so RemoveBattleMsg finds no entry and
	/// sends no cancel message. It only broadcasts the status and clears currentBattleId, and then
	/// Photon is disconnected and reset.
	/// </summary>
	public void ResetTeam()
	{
		myTeam = null;
		battleDatas.Clear();
		deleteBattleIds.Clear();
		CancelTeamBattle();
		MonoSingleton<AVChatManager>.inst.RefreshTeamDisplayMsg();
	}

	/// <summary>
	/// After confirmation it marks the game as a team battle and creates a 32-hex-digit battle id
	/// with Guid format "N". It picks a room name with Random.Range, whose int upper bound is
	/// exclusive, giving 10000000 to 99999998, and hosts it on the player's current Photon server
	/// address.
	/// </summary>
	public void CreateBattle()
	{
		if (IsInTeam)
		{
			TeamBattleConfirmPageLogic.Show(delegate(string battleMsg, GameModes gameMode)
			{
				MyDebug.Debug.Log("CreateBattle : " + gameMode);
				MonoSingleton<BeforeGameInfo>.inst.IsTeamBattle = true;
				MonoSingleton<BeforeGameInfo>.inst.GameMode = gameMode;
				string serverAddress = PhotonDataMgr.inst.ServerAddress;
				string battleId = Guid.NewGuid().ToString("N");
				string roomName = UnityEngine.Random.Range(10000000, 99999999).ToString();
				StartCoroutine(CreateRoom(gameMode, serverAddress, roomName, battleMsg, battleId));
			});
		}
	}

	/// <summary>
	/// Resets Photon, turns off auto-join, sets the battle status on with cancel disabled, and
	/// blocks ChatAndPVPRoomPage. It then waits one frame at a time while the connection is in a
	/// transitional state. When Disconnected it connects and then creates the room; when Connected
	/// it creates the room directly. In any other state the coroutine ends with those settings left
	/// as they are.
	/// </summary>
	private IEnumerator CreateRoom(GameModes gameMode, string serverAddress, string roomName, string battleMsg, string battleId)
	{
		MonoSingleton<PhotonOpMgr>.inst.Reset();
		PhotonDataMgr.inst.setAutoJoinRoom(false);
		Messenger<bool>.Broadcast("UpdateTeamBattleStatus", true);
		Messenger<bool>.Broadcast("UpdateCancelStatus", false);
		MonoSingleton<PageController>.inst.SetPageOptions("ChatAndPVPRoomPage", PageData.Hash("block", true));
		MyDebug.Debug.Log(MonoSingleton<PhotonOpMgr>.inst.GetConnectState());
		while (MonoSingleton<PhotonOpMgr>.inst.GetConnectState() == ConnectionState.Disconnecting || MonoSingleton<PhotonOpMgr>.inst.GetConnectState() == ConnectionState.Connecting || MonoSingleton<PhotonOpMgr>.inst.GetConnectState() == ConnectionState.InitializingApplication)
		{
			MyDebug.Debug.Log(MonoSingleton<PhotonOpMgr>.inst.GetConnectState());
			yield return null;
		}
		if (MonoSingleton<PhotonOpMgr>.inst.GetConnectState() == ConnectionState.Disconnected)
		{
			// The success and failure handlers each unregister the same pair of connection events,
			// whichever one runs.
			MonoSingleton<PhotonOpMgr>.inst.ConnectToServer(serverAddress, delegate
			{
				MonoSingleton<PhotonMsgMgr>.inst.UnRegisterOnConnectedToMasterEventEvent();
				MonoSingleton<PhotonMsgMgr>.inst.UnRegisterOnFailedToConnectToPhotonEvent();
				MyDebug.Debug.Log("connect to photon success");
				MonoSingleton<PhotonOpMgr>.inst.CreateRoom(roomName, delegate
				{
					MonoSingleton<PhotonMsgMgr>.inst.UnRegisterOnJoinedRoomEvent();
					MonoSingleton<PhotonMsgMgr>.inst.UnRegisterOnPhotonCreateRoomFailedEvent();
					MyDebug.Debug.Log("create room success");
					Messenger<bool>.Broadcast("UpdateCancelStatus", true);
					// currentBattleId is set before the invitation is sent, since UpdateBattleData
					// cancels the player's own invitation when its battleId differs from
					// currentBattleId.
					currentBattleId = battleId;
					MonoSingleton<AVChatManager>.inst.SendTeamVersusMessage(TeamConvId, serverAddress, roomName, MonoSingleton<PhotonOpMgr>.inst.GetGameVersion(), Singleton<PlaneRecordMgr>.inst.CurrentPlane, gameMode, battleMsg, battleId);
				}, delegate(object[] codeAndMsg)
				{
					MonoSingleton<PhotonMsgMgr>.inst.UnRegisterOnJoinedRoomEvent();
					MonoSingleton<PhotonMsgMgr>.inst.UnRegisterOnPhotonCreateRoomFailedEvent();
					MyDebug.Debug.Log("create room failed  :" + codeAndMsg[0] + "\n" + codeAndMsg[1]);
					// On failure the status is turned off and the page is unblocked;
					// currentBattleId is left unchanged.
					Messenger<bool>.Broadcast("UpdateTeamBattleStatus", false);
					MonoSingleton<PageController>.inst.SetPageOptions("ChatAndPVPRoomPage", PageData.Hash("block", false));
				});
			}, delegate(DisconnectCause cause)
			{
				MonoSingleton<PhotonMsgMgr>.inst.UnRegisterOnConnectedToMasterEventEvent();
				MonoSingleton<PhotonMsgMgr>.inst.UnRegisterOnFailedToConnectToPhotonEvent();
				MyDebug.Debug.LogError("connect to photon failed : " + cause);
				Messenger<bool>.Broadcast("UpdateTeamBattleStatus", false);
				MonoSingleton<PageController>.inst.SetPageOptions("ChatAndPVPRoomPage", PageData.Hash("block", false));
			});
		}
		else if (MonoSingleton<PhotonOpMgr>.inst.GetConnectState() == ConnectionState.Connected)
		{
			MonoSingleton<PhotonOpMgr>.inst.CreateRoom(roomName, delegate
			{
				MonoSingleton<PhotonMsgMgr>.inst.UnRegisterOnJoinedRoomEvent();
				MonoSingleton<PhotonMsgMgr>.inst.UnRegisterOnPhotonCreateRoomFailedEvent();
				MyDebug.Debug.Log("create room success");
				Messenger<bool>.Broadcast("UpdateCancelStatus", true);
				currentBattleId = battleId;
				MonoSingleton<AVChatManager>.inst.SendTeamVersusMessage(TeamConvId, serverAddress, roomName, MonoSingleton<PhotonOpMgr>.inst.GetGameVersion(), Singleton<PlaneRecordMgr>.inst.CurrentPlane, gameMode, battleMsg, battleId);
			}, delegate(object[] codeAndMsg)
			{
				MonoSingleton<PhotonMsgMgr>.inst.UnRegisterOnJoinedRoomEvent();
				MonoSingleton<PhotonMsgMgr>.inst.UnRegisterOnPhotonCreateRoomFailedEvent();
				MyDebug.Debug.Log("create room failed  :" + codeAndMsg[0] + "\n" + codeAndMsg[1]);
				Messenger<bool>.Broadcast("UpdateTeamBattleStatus", false);
				MonoSingleton<PageController>.inst.SetPageOptions("ChatAndPVPRoomPage", PageData.Hash("block", false));
			});
		}
	}

	/// <summary>
	/// Only asks for confirmation and then starts JoinRoom; version and age checks happened when
	/// the invitation was stored.
	/// </summary>
	public void JoinTeamBattle(string serverId, string roomName, GameModes gameMode, string battleId)
	{
		if (IsInTeam)
		{
			DialogPage.Show("Info", "JoinTeamBattleMsg", "Cancel", null, "Ok", delegate
			{
				MyDebug.Debug.Log("JoinTeamBattle : " + gameMode);
				MonoSingleton<BeforeGameInfo>.inst.GameMode = gameMode;
				MonoSingleton<BeforeGameInfo>.inst.IsTeamBattle = true;
				StartCoroutine(JoinRoom(serverId, roomName, battleId));
			});
		}
	}

	/// <summary>
	/// Leaves Photon only if this is the battle the player is in. The entry is removed with expire
	/// set, so it is dropped even when another member posted it.
	/// </summary>
	public void TeamBattleExpired(string battleId)
	{
		if (currentBattleId == battleId)
		{
			LeftTeamBattle();
		}
		RemoveBattleMsg(battleId, true);
	}

	/// <summary>
	/// Mirrors CreateRoom, but connects to the inviter's server address and joins instead of
	/// creating. A failed join removes the invitation through RemoveBattleMsg, which also
	/// broadcasts the battle status as off.
	/// </summary>
	private IEnumerator JoinRoom(string serverId, string roomName, string battleId)
	{
		MyDebug.Debug.Log("JoinRoom : " + serverId + "\n" + roomName);
		MonoSingleton<PhotonOpMgr>.inst.Reset();
		PhotonDataMgr.inst.setAutoJoinRoom(false);
		Messenger<bool>.Broadcast("UpdateTeamBattleStatus", true);
		Messenger<bool>.Broadcast("UpdateCancelStatus", false);
		MonoSingleton<PageController>.inst.SetPageOptions("ChatAndPVPRoomPage", PageData.Hash("block", true));
		MyDebug.Debug.Log(MonoSingleton<PhotonOpMgr>.inst.GetConnectState());
		while (MonoSingleton<PhotonOpMgr>.inst.GetConnectState() == ConnectionState.Disconnecting || MonoSingleton<PhotonOpMgr>.inst.GetConnectState() == ConnectionState.Connecting || MonoSingleton<PhotonOpMgr>.inst.GetConnectState() == ConnectionState.InitializingApplication)
		{
			MyDebug.Debug.Log(MonoSingleton<PhotonOpMgr>.inst.GetConnectState());
			yield return null;
		}
		if (MonoSingleton<PhotonOpMgr>.inst.GetConnectState() == ConnectionState.Disconnected)
		{
			MonoSingleton<PhotonOpMgr>.inst.ConnectToServer(serverId, delegate
			{
				MonoSingleton<PhotonMsgMgr>.inst.UnRegisterOnConnectedToMasterEventEvent();
				MonoSingleton<PhotonMsgMgr>.inst.UnRegisterOnFailedToConnectToPhotonEvent();
				MyDebug.Debug.Log("connect to photon success");
				MonoSingleton<PhotonOpMgr>.inst.JoinRoom(roomName, delegate
				{
					MonoSingleton<PhotonMsgMgr>.inst.UnRegisterOnJoinedRoomEvent();
					MonoSingleton<PhotonMsgMgr>.inst.UnRegisterOnPhotonJoinRoomFailedEvent();
					MyDebug.Debug.Log("join room success");
					Messenger<bool>.Broadcast("UpdateCancelStatus", true);
					currentBattleId = battleId;
				}, delegate(object[] codeAndMsg)
				{
					RemoveBattleMsg(battleId, true);
					MonoSingleton<PhotonMsgMgr>.inst.UnRegisterOnJoinedRoomEvent();
					MonoSingleton<PhotonMsgMgr>.inst.UnRegisterOnPhotonJoinRoomFailedEvent();
					MyDebug.Debug.Log("join room failed  :" + codeAndMsg[0] + "\n" + codeAndMsg[1]);
					MonoSingleton<PageController>.inst.SetPageOptions("ChatAndPVPRoomPage", PageData.Hash("block", false));
				});
			}, delegate(DisconnectCause cause)
			{
				MonoSingleton<PhotonMsgMgr>.inst.UnRegisterOnConnectedToMasterEventEvent();
				MonoSingleton<PhotonMsgMgr>.inst.UnRegisterOnFailedToConnectToPhotonEvent();
				MyDebug.Debug.LogError("connect to photon failed : " + cause);
				Messenger<bool>.Broadcast("UpdateTeamBattleStatus", false);
				MonoSingleton<PageController>.inst.SetPageOptions("ChatAndPVPRoomPage", PageData.Hash("block", false));
			});
		}
		else if (MonoSingleton<PhotonOpMgr>.inst.GetConnectState() == ConnectionState.Connected)
		{
			// Connected to a different server: disconnect and start a new run. That run waits out
			// Disconnecting and then takes the Disconnected branch to the inviter's server, while
			// this run simply ends.
			if (serverId == PhotonNetwork.ServerAddress)
			{
				MonoSingleton<PhotonOpMgr>.inst.JoinRoom(roomName, delegate
				{
					MonoSingleton<PhotonMsgMgr>.inst.UnRegisterOnJoinedRoomEvent();
					MonoSingleton<PhotonMsgMgr>.inst.UnRegisterOnPhotonJoinRoomFailedEvent();
					MyDebug.Debug.Log("join room success");
					Messenger<bool>.Broadcast("UpdateCancelStatus", true);
					currentBattleId = battleId;
				}, delegate(object[] codeAndMsg)
				{
					RemoveBattleMsg(battleId, true);
					MonoSingleton<PhotonMsgMgr>.inst.UnRegisterOnJoinedRoomEvent();
					MonoSingleton<PhotonMsgMgr>.inst.UnRegisterOnPhotonJoinRoomFailedEvent();
					MyDebug.Debug.Log("join room failed  :" + codeAndMsg[0] + "\n" + codeAndMsg[1]);
					MonoSingleton<PageController>.inst.SetPageOptions("ChatAndPVPRoomPage", PageData.Hash("block", false));
				});
			}
			else
			{
				MonoSingleton<PhotonOpMgr>.inst.Disconnect();
				StartCoroutine(JoinRoom(serverId, roomName, battleId));
			}
		}
	}

	/// <summary>
	/// Targets whatever battle the player is currently in; a null currentBattleId only broadcasts
	/// the status.
	/// </summary>
	public void RemoveBattleMsg()
	{
		RemoveBattleMsg(currentBattleId);
	}

	/// <summary>
	/// Always broadcasts the battle status as off, even for a null or empty id. Only the first
	/// entry with this battleId is handled. The player's own entry is cancelled to the group and
	/// removed, while another member's entry is removed only when expire is true.
	/// </summary>
	public void RemoveBattleMsg(string battleId, bool expire = false)
	{
		Messenger<bool>.Broadcast("UpdateTeamBattleStatus", false);
		if (!string.IsNullOrEmpty(battleId))
		{
			string removeKey = string.Empty;
			foreach (KeyValuePair<string, BattleData> battleData in battleDatas)
			{
				if (battleData.Value.battleId == battleId)
				{
					if (battleData.Key == UserProfile.inst.id.ToString())
					{
						MonoSingleton<AVChatManager>.inst.SendCancelBattleMessageToGroup(TeamConvId, battleId);
						removeKey = battleData.Key;
					}
					if (expire)
					{
						removeKey = battleData.Key;
					}
					break;
				}
			}
			if (!string.IsNullOrEmpty(removeKey))
			{
				battleDatas.Remove(removeKey);
				MonoSingleton<AVChatManager>.inst.RefreshTeamDisplayMsg();
			}
			if (currentBattleId == battleId)
			{
				currentBattleId = null;
			}
		}
	}

	/// <summary>
	/// RemoveBattleMsg must run first, because it reads currentBattleId before clearing it.
	/// </summary>
	public void CancelTeamBattle()
	{
		RemoveBattleMsg(currentBattleId);
		LeftTeamBattle();
	}

	/// <summary>
	/// Does not touch currentBattleId; callers clear it through RemoveBattleMsg.
	/// </summary>
	private void LeftTeamBattle()
	{
		MyDebug.Debug.Log("Left Team Battle");
		MonoSingleton<PageController>.inst.SetPageOptions("ChatAndPVPRoomPage", PageData.Hash("block", false));
		MonoSingleton<PhotonOpMgr>.inst.Disconnect();
		MonoSingleton<PhotonOpMgr>.inst.Reset();
	}

	/// <summary>
	/// Strips one leading '#', so "##Ace" becomes "#Ace". Only the request is sent here; the team
	/// arrives later through ImportTeamInfo.
	/// </summary>
	public void CreateTeam(string teamName, string teamAvatar, TeamTypeEnum teamType, int teamRequire, string teamDesc)
	{
		if (!IsInTeam)
		{
			if (teamName.StartsWith("#"))
			{
				teamName = teamName.Substring(1);
			}
			MonoSingleton<Client>.inst.Request("CreateTeam", teamName, teamAvatar, (int)teamType, teamRequire, teamDesc);
		}
		else
		{
			MyDebug.Debug.LogError("you are in a team");
		}
	}

	/// <summary>
	/// Allowed only for a commander or deputy, as decided by CanEditTeam.
	/// </summary>
	public void EditTeam(string teamAvatar, TeamTypeEnum teamType, int teamRequire, string teamDesc)
	{
		if (IsInTeam && CanEditTeam())
		{
			MonoSingleton<Client>.inst.Request("EditTeam", teamAvatar, (int)teamType, teamRequire, teamDesc);
		}
		else
		{
			MyDebug.Debug.LogError("you are not in a team or not commander");
		}
	}

	public void UpdateTeamScale()
	{
		if (IsInTeam && CanEditTeam())
		{
			MonoSingleton<Client>.inst.Request("UpdateTeamScale");
		}
		else
		{
			MyDebug.Debug.LogError("you are not in a team or not commander");
		}
	}

	/// <summary>
	/// Checks only that a team is loaded, not IsInTeam, so it also answers for a loaded team in
	/// another region.
	/// </summary>
	public TeamTitleEnum GetTeamTitle(int id)
	{
		if (myTeam == null)
		{
			return TeamTitleEnum.TITLE_NULL;
		}
		if (myTeam.TeamMembers.ContainsKey(id))
		{
			return myTeam.TeamMembers[id].TeamTitle;
		}
		return TeamTitleEnum.TITLE_NULL;
	}

	/// <summary>
	/// A matching region is required before membership is checked.
	/// </summary>
	public bool IsInMyTeam(int id, ServerRegion region)
	{
		if (myTeam == null)
		{
			return false;
		}
		if (myTeam.region == region)
		{
			return myTeam.TeamMembers.ContainsKey(id);
		}
		return false;
	}

	public TeamMember GetMyTeamMember(int memberId)
	{
		if (myTeam == null)
		{
			return null;
		}
		if (myTeam.TeamMembers == null)
		{
			return null;
		}
		TeamMember teamMember;
		return myTeam.TeamMembers.TryGetValue(memberId, out teamMember) ? teamMember : null;
	}

	public bool IsInPendingList(int id)
	{
		if (myTeam == null)
		{
			return false;
		}
		if (myTeam.PendingList != null)
		{
			return myTeam.PendingList.ContainsKey(id);
		}
		return false;
	}

	/// <summary>
	/// Returns a new list each call, and an empty one when no team is loaded.
	/// </summary>
	public List<PendingData> GetPendingData()
	{
		if (myTeam == null)
		{
			return new List<PendingData>();
		}
		return myTeam.PendingList.Values.ToList();
	}

	/// <summary>
	/// Gated on myTeam rather than IsInTeam; returns a copy of the stored invitations.
	/// </summary>
	public List<BattleData> GetBattleData()
	{
		if (myTeam == null)
		{
			return new List<BattleData>();
		}
		return battleDatas.Values.ToList();
	}

	/// <summary>
	/// The stored value is a ban expiry in ServerTime units; an entry whose expiry has passed
	/// counts as not listed.
	/// </summary>
	public bool IsInBlackList(int id)
	{
		if (myTeam == null)
		{
			return false;
		}
		if (myTeam.BlackList != null)
		{
			return myTeam.BlackList.ContainsKey(id) && myTeam.BlackList[id] > MonoBehaviourSingleton<TimeManager>.inst.ServerTime;
		}
		return false;
	}

	/// <summary>
	/// The sender's title must be at least the receiver's by enum value. A commander may assign
	/// values up to 3, and a deputy values below 2, so a deputy assigning 2 logs "no permission"
	/// and sends nothing.
	/// </summary>
	public void ChangeTitle(int receiverId, int teamTitle)
	{
		MyDebug.Debug.Log(teamTitle);
		if (IsInTeam)
		{
			TeamTitleEnum receiverTitle = GetTeamTitle(receiverId);
			if ((int)TeamTitle >= (int)receiverTitle)
			{
				if (TeamTitle == TeamTitleEnum.TITLE_COMMANDER && teamTitle <= 3)
				{
					MonoSingleton<Client>.inst.Request("ChangeTeamMemberTitle", receiverId, teamTitle);
					return;
				}
				if (TeamTitle == TeamTitleEnum.TITLE_DEPUTYCOMMANDER && teamTitle < 2)
				{
					MonoSingleton<Client>.inst.Request("ChangeTeamMemberTitle", receiverId, teamTitle);
					return;
				}
			}
			MyDebug.Debug.LogError("no permission");
		}
		else
		{
			MyDebug.Debug.LogError("you are not in a team or not commander");
		}
	}

	public void ChangeTitle(int receiverId, TeamTitleEnum teamTitle)
	{
		ChangeTitle(receiverId, (int)teamTitle);
	}

	public void RequestJoinTeam(int teamId, string requestMsg)
	{
		if (!IsInTeam)
		{
			MonoSingleton<Client>.inst.Request("RequestJoinTeam", teamId, requestMsg);
		}
		else
		{
			MyDebug.Debug.LogError("you are in a team");
		}
	}

	/// <summary>
	/// The agree flag is sent as 1 or 0.
	/// </summary>
	public void HandleRequestJoinTeam(bool agree, int requestJoinId, string requestJoinAlias)
	{
		if (IsInTeam && (TeamTitle == TeamTitleEnum.TITLE_COMMANDER || TeamTitle == TeamTitleEnum.TITLE_DEPUTYCOMMANDER))
		{
			MonoSingleton<Client>.inst.Request("HandleRequestJoinTeam", agree ? 1 : 0, requestJoinId, requestJoinAlias);
		}
		else
		{
			MyDebug.Debug.LogError("no permission");
		}
	}

	public void LeftTeam()
	{
		if (IsInTeam)
		{
			MonoSingleton<Client>.inst.Request("LeftTeam");
		}
		else
		{
			MyDebug.Debug.LogError("you are not in a team");
		}
	}

	/// <summary>
	/// Only the sender's title is checked, not the receiver's; only receiverId goes into the
	/// request.
	/// </summary>
	public void KickoutPlayer(int receiverId, string receiverAlias)
	{
		if (IsInTeam)
		{
			if (TeamTitle == TeamTitleEnum.TITLE_COMMANDER || TeamTitle == TeamTitleEnum.TITLE_DEPUTYCOMMANDER)
			{
				MonoSingleton<Client>.inst.Request("KickoutTeamPlayer", receiverId);
				return;
			}
		}
		MyDebug.Debug.LogError("no permission");
	}

	/// <summary>
	/// The page opens only if ImportTeamInfo has already made the player a member; otherwise
	/// nothing is shown.
	/// </summary>
	public void CreateTeamSuccess()
	{
		if (IsInTeam)
		{
			MonoSingleton<PageController>.inst.ShowPopPage("TeamPage", PageData.Hash("SubPage", teamSubName, "Team", myTeam));
		}
	}

	public void EditTeamSuccess()
	{
		if (IsInTeam)
		{
		}
	}

	/// <summary>
	/// The prompt is formatted with the new capacity from TeamCount and lasts 3 seconds.
	/// </summary>
	public void UpdateTeamScaleSuccess()
	{
		if (IsInTeam)
		{
			MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash("text", MonoBehaviourSingleton<LanguageManager>.inst.GetValue("TeamExpanded", MonoSingleton<TeamManager>.inst.TeamCount), "color", UIDataUtils.GREEN_TXT_COLOR, "keepDepthIfExist", false, "sustain", 3f));
		}
	}

	public void RequestJoinTeamSuccess()
	{
		DialogPage.Show("Info", "RequestJoinTeamSuccessMsg", "OK");
	}

	public void JoinTeamSuccess()
	{
		if (IsInTeam)
		{
			DialogPage.Show("Info", MonoBehaviourSingleton<LanguageManager>.inst.GetValue("JoinedInTeam"), "OK", null, PageData.Hash("subMessage", TeamName, "layout", ConfirmDialogPage.Layout.Layout2));
		}
	}

	public void RefuseJoinTeamSuccess(object response)
	{
		Dictionary<string, object> responseDic = response as Dictionary<string, object>;
		string requestJoinAlias = responseDic["RequestJoinAlias"].ToString();
	}

	public void AgreeJoinTeamSuccess(object response)
	{
		Dictionary<string, object> responseDic = response as Dictionary<string, object>;
		string requestJoinId = responseDic["RequestJoinId"].ToString();
		string requestJoinAlias = responseDic["RequestJoinAlias"].ToString();
	}

	public void AgreeJoinTeamFailed(object obj)
	{
	}

	public void ChangeTeamMemberTitleSuccess(object response)
	{
		Dictionary<string, object> responseDic = response as Dictionary<string, object>;
		if (responseDic.ContainsKey("Demotion"))
		{
			Dictionary<string, object> demotion = responseDic["Demotion"] as Dictionary<string, object>;
			Dictionary<string, object> demotionPassive = demotion["passive"] as Dictionary<string, object>;
		}
		if (responseDic.ContainsKey("Promotion"))
		{
			Dictionary<string, object> promotion = responseDic["Promotion"] as Dictionary<string, object>;
			Dictionary<string, object> promotionPassive = promotion["passive"] as Dictionary<string, object>;
		}
	}

	/// <summary>
	/// State is reset before "LeftTeam" is broadcast, so listeners read the cleared team.
	/// </summary>
	public void DismissTeamSuccess(object obj)
	{
		ResetTeam();
		Messenger.Broadcast("LeftTeam");
	}

	public void LeftTeamAndChangeCommanderSuccess(object obj)
	{
		ResetTeam();
		Messenger.Broadcast("LeftTeam");
	}

	public void LeftTeamSuccess(object obj)
	{
		ResetTeam();
		Messenger.Broadcast("LeftTeam");
	}

	public void KickoutTeamPlayerSuccess(object response)
	{
		Dictionary<string, object> responseDic = response as Dictionary<string, object>;
		string beKickoutId = responseDic["BeKickoutId"].ToString();
		string beKickoutAlias = responseDic["BeKickoutIdAlias"].ToString();
	}

	/// <summary>
	/// Checks run in order and the first failure sets reason: 6 already in a team, 2 wrong region
	/// or closed team, 1 dismissed, 3 full, 4 blacklisted, 5 requirement above vspoint. days
	/// truncates the remaining ban: 200000 seconds divided by 86400 is 2.31, which gives 2, so a
	/// ban of less than a day reports 0.
	/// </summary>
	public static bool CanJoin(int id, ServerRegion region, int vspoint, Team team, out int reason, out int days)
	{
		reason = 0;
		days = 0;
		if (MonoSingleton<TeamManager>.inst.IsInTeam)
		{
			reason = 6;
			return false;
		}
		if (team.region != region)
		{
			reason = 2;
			return false;
		}
		if (team.Status == TeamStatusEnum.TeamStatus_Dismissed)
		{
			reason = 1;
			return false;
		}
		if (team.TeamType == TeamTypeEnum.TeamType_Closed)
		{
			reason = 2;
			return false;
		}
		if (team.IsFull)
		{
			reason = 3;
			return false;
		}
		if (team.BlackList.ContainsKey(id) && team.BlackList[id] > MonoBehaviourSingleton<TimeManager>.inst.ServerTime)
		{
			days = (int)((team.BlackList[id] - MonoBehaviourSingleton<TimeManager>.inst.ServerTime) / 86400.0);
			reason = 4;
			return false;
		}
		if (team.TeamRequire > vspoint)
		{
			reason = 5;
			return false;
		}
		return true;
	}

	/// <summary>
	/// TeamTitle is TITLE_NULL outside a team, so this returns false there.
	/// </summary>
	public bool CanEditTeam()
	{
		return TeamTitle == TeamTitleEnum.TITLE_COMMANDER || TeamTitle == TeamTitleEnum.TITLE_DEPUTYCOMMANDER;
	}

	public override void Release()
	{
	}
}
