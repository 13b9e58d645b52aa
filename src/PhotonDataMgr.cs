/*
 * Holds one client's view of a versus room: its own PlayerInfo, lists of real and virtual players,
 * a map from photonId to camp, and sets of players who finished or are ready to rematch. Player
 * lists and camps move as JSON strings through the Get...String and Set... pairs, which replace
 * local copies. Friend and enemy queries compare against GetMyPlayerCamp, so AllocateCamp or
 * SetCamps must have stored this player's photonId first, or its camp reads as NULL. Disconnects
 * and rematches prune these structures.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

// 对战房间数据: 自己与房间内真实/虚拟玩家的信息、阵营、掉线、结束与重赛状态
public class PhotonDataMgr : Singleton<PhotonDataMgr>
{
	public bool MyRematchState;
	public float MyRematchTime;
	public bool CanRematch;
	public bool MySelfGameOver;
	public float NormalGameOverTime;

	private bool isOfflineMode;
	private bool isAutoJoinRoom;
	private RoomStatus roomStatus = RoomStatus.Waiting;
	private PlayerInfo myPlayerInfo = new PlayerInfo(null, Vector3.zero, Quaternion.identity) { photonId = string.Empty };
	private List<PlayerInfo> realyPlayerInfos = new List<PlayerInfo>();
	private List<PlayerInfo> virtualPlayerInfos = new List<PlayerInfo>();
	private List<PlayerInfo> disconnectedPlayers = new List<PlayerInfo>();
	/// <summary>
	/// Camp per photonId. Virtual players may hold entries too, which KickOutAllVirtualPlayer
	/// removes.
	/// </summary>
	private Dictionary<string, Camps> camps = new Dictionary<string, Camps>();
	/// <summary>
	/// Snapshot taken by SnapRematchPlayer. AllRematchPlayerGameOver checks this snapshot, not the
	/// live list.
	/// </summary>
	private List<string> rematchPlayers = new List<string>();
	/// <summary>
	/// Keys are decimal strings built from the int given to UpdateRematchState.
	/// </summary>
	private HashSet<string> readyRematch = new HashSet<string>();
	private HashSet<string> gameOverPlayers = new HashSet<string>();

	// 调试命令 ChangeServer 写入的地址优先, 否则取延迟较低的一个 Photon 服务器
	public string ServerAddress {
		get {
			PhotonParamMgr param = DataMgrSingleton<PhotonParamMgr>.Inst;
			// A stored PlayerPrefs value wins. Otherwise, ping index 1 selects PhotonAmeriacn and
			// any other index selects PhotonChina.
			return PlayerPrefs.GetString("ServerAddress", MyPingManager.GetMinPingIndex() == 1 ? param.PhotonAmeriacn : param.PhotonChina);
		}
	}

	public void setOfflineMode (bool isOffline) {
		isOfflineMode = isOffline;
		// Also sets PhotonNetwork.offlineMode, so the flag and the network layer stay in step.
		PhotonNetwork.offlineMode = isOffline;
	}

	public bool getIsOfflineMode () { return isOfflineMode; }

	public void setAutoJoinRoom (bool isAuto) { isAutoJoinRoom = isAuto; }

	public bool getIsAutoJoinRoom () { return isAutoJoinRoom; }

	public RoomStatus GetRoomStatus () { return roomStatus; }

	public void SetRoomStatus (RoomStatus status) { roomStatus = status; }

	public void ResetMyPlayerInfo () {
		UserProfile user = UserProfile.inst;
		string plane = Singleton<PlaneRecordMgr>.inst.CurrentPlane;
		PlaneCategory category = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneCategory(plane);
		// Region number and user id form the id: region 2 and id 345 give "user_2_345". The
		// PlayerInfo is new, so values set on the old one are dropped unless the caller restores
		// them.
		myPlayerInfo = new PlayerInfo(string.Format("user_{0}_{1}", (int)user.region, user.id), string.Empty, user.UserAlias, user.PlayerTag, user.UserAvatar, plane,
			BaseWeanponRecordMgr<CannonRecordMgr>.Inst.GetActiveWeapon(), BaseWeanponRecordMgr<MissileRecordMgr>.Inst.GetActiveWeapon(), user.Level,
			Singleton<MedalRecordMgr>.inst.GetCurSeasonSubClassMedal(category), 0, MonoSingleton<TeamManager>.inst.TeamName, MonoSingleton<TeamManager>.inst.TeamAvatar, 0);
	}

	public void UpdateMyPlayerInfoBeforeRematch () {
		// Rebuilds profile data and then copies photonId, viewID and camp back from the old
		// object.
		PlayerInfo old = myPlayerInfo;
		ResetMyPlayerInfo();
		myPlayerInfo.photonId = old.photonId;
		myPlayerInfo.viewID = old.viewID;
		myPlayerInfo.camp = old.camp;
	}

	public void SetMyPlayerPhotonID (string photonId) { myPlayerInfo.photonId = photonId; }

	public void SetMyPlayerViewID (int viewID) { myPlayerInfo.viewID = viewID; }

	public string GetMyPlayerInfoString () { return myPlayerInfo.ToString(); }

	public void RefreshMyPlayerInfo () { myPlayerInfo.camp = GetMyPlayerCamp(); }

	public Camps GetMyPlayerCamp () {
		Camps camp;
		// Without a map entry for this player's photonId, the result is Camps.NULL.
		return camps.TryGetValue(myPlayerInfo.photonId, out camp) ? camp : Camps.NULL;
	}

	public void AddRealyPlayerInfo (PlayerInfo info) { realyPlayerInfos.Add(info); }

	public void AddVirtualPlayerInfo (PlayerInfo info) { virtualPlayerInfos.Add(info); }

	public string GetAllRealyPlayerInfoString () { return ToJson(realyPlayerInfos); }

	public string GetAllVirtualPlayerInfoString () { return ToJson(virtualPlayerInfos); }

	public void SetRealyPlayerInfos (string json) { realyPlayerInfos = FromJson(json); }

	public void SetVirtualPlayerInfos (string json) { virtualPlayerInfos = FromJson(json); }

	public void ResetRealyPlayerInfos () { realyPlayerInfos.Clear(); }

	public void ResetVirtualPlayerInfos () { virtualPlayerInfos.Clear(); }

	public void KickOutAllVirtualPlayer () {
		foreach (PlayerInfo info in virtualPlayerInfos) {
			// Camp entries are removed while the list still holds the ids, because the list is
			// cleared next.
			camps.Remove(info.photonId);
		}
		virtualPlayerInfos.Clear();
	}

	public void FreshRealyPlayInfoBeforeRematch (string photonId, string json) {
		// Removes any entry with that photonId before adding the one parsed from json.
		realyPlayerInfos.RemoveAll(p => p.photonId == photonId);
		realyPlayerInfos.Add(new PlayerInfo(json));
	}

	public PlayerInfo GetRealyPlayerInfo (string photonId) { return realyPlayerInfos.Find(p => p.photonId == photonId); }

	public int GetRealyPlayerCount () { return realyPlayerInfos.Count; }

	public List<PlayerInfo> GetAllPlayer () {
		List<PlayerInfo> all = new List<PlayerInfo>(realyPlayerInfos);
		all.AddRange(virtualPlayerInfos);
		return all;
	}

	public List<PlayerInfo> GetOthers () { return GetAllPlayer().FindAll(p => p.photonId != myPlayerInfo.photonId); }

	public List<PlayerInfo> GetOtherRealyPlayers () { return realyPlayerInfos.FindAll(p => p.photonId != myPlayerInfo.photonId); }

	/// <summary>
	/// Compares each PlayerInfo's own camp field with the map lookup for this player, so those
	/// fields must be current. Returns null when no player matches.
	/// </summary>
	public PlayerInfo GetFriend () { return GetOthers().Find(p => p.camp == GetMyPlayerCamp()); }

	/// <summary>
	/// Every other player whose camp field differs, including players whose camp is NULL.
	/// </summary>
	public List<PlayerInfo> GetEnemys () { return GetOthers().FindAll(p => p.camp != GetMyPlayerCamp()); }

	public Camps AllocateCamp (string photonId) {
		Camps camp;
		// A player already in the map keeps its camp, so repeated calls return the same result.
		if (camps.TryGetValue(photonId, out camp)) {
			return camp;
		}
		// Fills the smaller side, with ties going to Red. The cap is 2 per camp in PHOTON_VER_2V2
		// and 1 otherwise. In 2V2 with Red 2 and Blue 1, Blue is chosen. With 2 on each side, Red
		// is chosen but full, so NULL is returned and nothing is stored.
		camp = getRedCampsCount() <= getBlueCampsCount() ? Camps.Red : Camps.Blue;
		if (CampCount(camp) >= (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_2V2 ? 2 : 1)) {
			return Camps.NULL;
		}
		camps[photonId] = camp;
		return camp;
	}

	public string GetAllCampsString () { return Json.Serialize(camps); }

	public void SetCamps (string json) {
		camps.Clear();
		foreach (KeyValuePair<string, object> e in (Dictionary<string, object>)Json.Deserialize(json)) {
			// Each value's text must be a Camps name or number, or Enum.Parse throws.
			camps[e.Key] = (Camps)Enum.Parse(typeof(Camps), e.Value.ToString());
		}
	}

	public void ResetAllCamps () { camps.Clear(); }

	public int getAllCampsCount () { return camps.Count; }

	public int getRedCampsCount () { return CampCount(Camps.Red); }

	public int getBlueCampsCount () { return CampCount(Camps.Blue); }

	public bool IsAllCampsMember (string photonId) { return camps.ContainsKey(photonId); }

	// 掉线的真实玩家移出房间; 返回 false 表示等待中的房间少了一名成员
	public bool HandleDisconnectedPlayer (string photonId) {
		PlayerInfo info = GetRealyPlayerInfo(photonId);
		// Unknown ids, including virtual players, change nothing and return true.
		if (info == null) {
			return true;
		}
		realyPlayerInfos.Remove(info);
		camps.Remove(photonId);
		rematchPlayers.Remove(photonId);
		readyRematch.Remove(photonId);
		// In a waiting room the player is dropped completely. In any other status the info is
		// kept, so IsDisconnectedPlayer can still match it by photonId or id.
		if (roomStatus == RoomStatus.Waiting) {
			return false;
		}
		disconnectedPlayers.Add(info);
		return true;
	}

	public bool IsDisconnectedPlayer (string id) { return disconnectedPlayers.Exists(p => p.photonId == id || p.id == id); }

	public void ResetDisconnectPlayerCamps () { disconnectedPlayers.Clear(); }

	public void UpdateGameOverInfo (string photonId) { gameOverPlayers.Add(photonId); }

	public bool IsGameOver (string photonId) { return gameOverPlayers.Contains(photonId); }

	public void SnapRematchPlayer () { rematchPlayers = realyPlayerInfos.ConvertAll(p => p.photonId); }

	public bool IsRematchPlayer (string photonId) { return rematchPlayers.Contains(photonId); }

	/// <summary>
	/// TrueForAll on an empty snapshot returns true.
	/// </summary>
	public bool AllRematchPlayerGameOver () { return rematchPlayers.TrueForAll(IsGameOver); }

	public void UpdateRematchState (int photonID, bool ready) {
		if (ready) {
			// 7 is stored as "7", so it matches the string photonIds checked by GetRematchState.
			readyRematch.Add(photonID.ToString());
		} else {
			readyRematch.Remove(photonID.ToString());
		}
	}

	public bool GetRematchState (string photonId) { return readyRematch.Contains(photonId); }

	public int GetReadyRematchNum () { return readyRematch.Count; }

	/// <summary>
	/// Checks every current real player, and is true when there are none.
	/// </summary>
	public bool AllReadyRematch () { return realyPlayerInfos.TrueForAll(p => GetRematchState(p.photonId)); }

	// 新一局开始或重置时清空上一局的结束与重赛状态
	public void ClearRematchStates () {
		// rematchPlayers and camps are kept; only the ready and finished sets and this client's
		// own flags reset.
		readyRematch.Clear();
		gameOverPlayers.Clear();
		MyRematchState = false;
		MySelfGameOver = false;
	}

	public string GetSuitableMasterToSwitch () {
		// Picks the first other real player, in list order, who has not finished. An empty string
		// means there is no candidate, and IsNeedSwitchMaster relies on this.
		PlayerInfo info = GetOtherRealyPlayers().Find(p => !IsGameOver(p.photonId));
		return info == null ? string.Empty : info.photonId;
	}

	public bool IsNeedSwitchMaster () { return GetSuitableMasterToSwitch() != string.Empty; }

	private int CampCount (Camps camp) {
		int count = 0;
		foreach (Camps c in camps.Values) {
			if (c == camp) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Each PlayerInfo is stored as its ToString text inside a JSON array. FromJson reverses this
	/// with the string constructor, so the two must stay in step.
	/// </summary>
	private static string ToJson (List<PlayerInfo> infos) { return Json.Serialize(infos.ConvertAll(p => p.ToString())); }

	private static List<PlayerInfo> FromJson (string json) { return ((List<object>)Json.Deserialize(json)).ConvertAll(o => new PlayerInfo((string)o)); }
}
