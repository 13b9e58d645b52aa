/// <summary>
/// Runs the online PvP match flow over Photon: connecting, matchmaking, joining rooms, filling
/// rooms with robot players, synchronized match start, rematch and game-over handshakes.
/// ConnectToServer stores the area range and plane category that later feed the room properties and
/// the lobby filter. Photon callbacks arrive as Messenger events, and these drive the chain of
/// connect, lobby or random join, create, and join request. The master client admits players
/// through OnRequestJoinRoom, counts ReadyToFight replies and broadcasts Fight with a shared start
/// time. Camp and player lists live in PhotonDataMgr, which every path reads and resets.
/// </summary>
[UnityEngine.RequireComponent(typeof(PhotonView))]
public class PhotonOpMgr : MonoSingleton<PhotonOpMgr> {
	private const string PhotonAppId = "YOUR_PHOTON_APP_ID";

	/// <summary>
	/// Cached by the View property; use View rather than this field, because the field stays null
	/// until View has been read once.
	/// </summary>
	private PhotonView view;
	/// <summary>
	/// Stays None until ConnectToServer sets it from the current plane; it goes into room property
	/// C4 and the random-join filter.
	/// </summary>
	private PlaneCategory curPlaneCategory;
	/// <summary>
	/// Area for this player's medal level. The random-join filter requires a room's C1 &lt;=
	/// curArea &lt;= C2, and robots are built from this area's parameters.
	/// </summary>
	private int curArea;
	/// <summary>
	/// minArea and maxArea become room properties C1 and C2 on creation, and again after a master
	/// switch, so they set which players' areas the room accepts.
	/// </summary>
	private int minArea;
	private int maxArea;
	private string terrainName;
	private int initGameVersion;
	/// <summary>
	/// Raw identity string; its second dash-separated part is parsed into initGameVersion, and the
	/// whole string is the base of roomSuffix.
	/// </summary>
	private string photonIdentity;
	/// <summary>
	/// Appended to every room name and passed as the last argument of ConnectToMaster, so auto-join
	/// and manual sessions use different suffixes and only see rooms carrying their own.
	/// </summary>
	private string roomSuffix;
	/// <summary>
	/// Guards OnRequestJoinRoom on the master while one request is being processed; every exit path
	/// of that method clears it again.
	/// </summary>
	private bool queueToJoinRoom;
	/// <summary>
	/// Count of ReadyToFight calls received on the master; it is reset to 0 whenever membership
	/// changes or a rematch begins.
	/// </summary>
	private int allReady;
	/// <summary>
	/// Start time received from Fight. It is in the same clock that LoadLevel polls, which is
	/// Photon server time online and realtimeSinceStartup offline.
	/// </summary>
	private double gameStartTime;
	private bool isSendRematchConfrim;
	private bool isSendGameOverConfrim;

	public PhotonOpMgr () {
		// The category stays None until ConnectToServer reads it from the current plane.
		curPlaneCategory = PlaneCategory.None;
	}

	private PhotonView View {
		// Lazily fetches the required PhotonView and sets this component as its observed object on
		// first use.
		get {
			if (view == null) {
				view = gameObject.GetComponent<PhotonView>();
				view.observed = this;
			}
			return view;
		}
	}

	public bool AllReady {
		// True only when at least one real player exists and the ready count matches it; zero real
		// players gives false even when allReady is also 0.
		get {
			int realyPlayerCount = PhotonDataMgr.inst.GetRealyPlayerCount();
			return realyPlayerCount != 0 && allReady == realyPlayerCount;
		}
	}

	public PlaneCategory CurPlaneCategory { get { return curPlaneCategory; } }

	public string GetGameVersion () {
		return initGameVersion.ToString();
	}

	/// <summary>
	/// Splits on '-' and parses the second part. For "abc-12-x" initGameVersion becomes 12; a
	/// string without a dash or with a non-numeric second part throws.
	/// </summary>
	public void SetPhotonIdnetity (string photonIdentity) {
		this.photonIdentity = photonIdentity;
		string[] parts = this.photonIdentity.Split('-');
		initGameVersion = int.Parse(parts[1]);
	}

	private void Awake () {
		// Survives scene loads, so the listeners added here stay registered until the object is
		// destroyed.
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
		queueToJoinRoom = false;
		AddListener();
	}

	private void OnDestroy () {
		RemoveListener();
	}

	/// <summary>
	/// Pausing mid-match disconnects only when the OBB data is loaded, the room status is Matching,
	/// no PvpController exists and the game is not in offline mode.
	/// </summary>
	private void OnApplicationPause (bool isPause) {
		if (!ObbManager.ObbLoaded) {
			return;
		}
		if (isPause && PhotonDataMgr.inst.GetRoomStatus() == RoomStatus.Matching && !PvpController.Exist && !PhotonDataMgr.inst.getIsOfflineMode()) {
			PhotonNetwork.Disconnect();
		}
	}

	/// <summary>
	/// Registers the callbacks for connect success and failure, then derives the area range and
	/// plane category from the current plane's season medal. It publishes the loadout as player
	/// properties and connects, returning the bool from PhotonNetwork.ConnectToMaster. An empty
	/// serverAddress falls back to PhotonDataMgr.ServerAddress.
	/// </summary>
	public bool ConnectToServer (string serverAddress = "", global::System.Action success = null, global::System.Action<DisconnectCause> error = null) {
		MonoSingleton<PhotonMsgMgr>.inst.RegisterOnConnectedToMasterEventEvent(success);
		MonoSingleton<PhotonMsgMgr>.inst.RegisterOnFailedToConnectToPhotonEvent(error);
		PhotonDataMgr.inst.ResetMyPlayerInfo();
		PlaneCategory category = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneCategory(Singleton<PlaneRecordMgr>.inst.CurrentPlane);
		PvpRobotParam robotParam = DataMgrSingleton<PvpRobotDataMgr>.Inst.GetRobotParaWithMedal(category, Singleton<MedalRecordMgr>.inst.GetCurSeasonSubClassMedal(category));
		curArea = robotParam.curArea;
		minArea = robotParam.lowArea;
		maxArea = robotParam.highArea;
		curPlaneCategory = category;
		MyDebug.Debug.Log("ConnectToServer : " + initGameVersion);
		PhotonDataMgr.inst.setOfflineMode(false);
		if (string.IsNullOrEmpty(serverAddress)) {
			MyDebug.Debug.Log("ServerAddress : " + PhotonDataMgr.inst.ServerAddress);
		} else {
			MyDebug.Debug.Log("ServerAddress : " + serverAddress);
		}
		// The suffix differs between auto-join and manual mode, so the two modes never list or
		// join each other's rooms.
		if (!PhotonDataMgr.inst.getIsAutoJoinRoom()) {
			roomSuffix = photonIdentity;
		} else {
			roomSuffix = photonIdentity + "autoJoinRoom";
		}
		PhotonPlayer player = PhotonNetwork.player;
		// Short keys keep the player properties compact; the record managers' jsonStr values are
		// sent as they are, without parsing.
		ExitGames.Client.Photon.Hashtable properties = new ExitGames.Client.Photon.Hashtable();
		properties.Add("UserId", UserProfile.inst.id);
		properties.Add("P", Singleton<PlaneRecordMgr>.inst.CurrentPlane);
		properties.Add("C", BaseWeanponRecordMgr<CannonRecordMgr>.Inst.GetActiveWeapon());
		properties.Add("M", BaseWeanponRecordMgr<MissileRecordMgr>.Inst.GetActiveWeapon());
		properties.Add("E", EquipRecordMgr.Inst.jsonStr);
		properties.Add("T", TechRecordMgr.Inst.jsonStr);
		properties.Add("TM", Singleton<TimingMgr>.inst.jsonStr);
		properties.Add("PL", Singleton<PlaneLevelRecordMgr>.inst.jsonStr);
		properties.Add("PE", PremiumRecordMgr.Inst.jsonStr);
		// Only the substring "index" is replaced with "Photon"; a URL without "index" is sent
		// unchanged.
		properties.Add("Url", MonoSingleton<GameConfigManager>.inst.Config.CurrentConfig.URL.Replace("index", "Photon"));
		player.SetCustomProperties(properties);
		string address = string.IsNullOrEmpty(serverAddress) ? PhotonDataMgr.inst.ServerAddress : serverAddress;
		return PhotonNetwork.ConnectToMaster(address, 5055, PhotonAppId, roomSuffix);
	}

	public void Disconnect () {
		PhotonNetwork.Disconnect();
	}

	public ConnectionState GetConnectState () {
		return PhotonNetwork.connectionState;
	}

	public bool IsConnected () {
		return PhotonNetwork.connected;
	}

	public bool IsInsideLobby () {
		return PhotonNetwork.insideLobby;
	}

	public bool IsInRoom () {
		return PhotonNetwork.inRoom;
	}

	/// <summary>
	/// Clears local room state, registers callbacks, then creates an open, visible room in the SQL
	/// lobby "myLobby". The player limit comes from the game mode: 2 for 1v1 and 4 for 2v2, with no
	/// value set for any other mode. Only the keys listed in customRoomPropertiesForLobby can be
	/// matched by JoinRandomRoom's SQL filter or seen in GetRoomList.
	/// </summary>
	public void CreateRoom (string roomName = "", global::System.Action success = null, global::System.Action<object[]> error = null) {
		Reset();
		MonoSingleton<PhotonMsgMgr>.inst.RegisterOnJoinedRoomEvent(success);
		MonoSingleton<PhotonMsgMgr>.inst.RegisterOnPhotonCreateRoomFailedEvent(error);
		GameModes gameMode = MonoSingleton<BeforeGameInfo>.inst.GameMode;
		RoomOptions options = new RoomOptions();
		options.isOpen = true;
		options.isVisible = true;
		if (gameMode == GameModes.PHOTON_VER_1V1) {
			options.maxPlayers = 2;
		} else if (gameMode == GameModes.PHOTON_VER_2V2) {
			options.maxPlayers = 4;
		}
		TerrainNames terrain = DataMgrSingleton<LuaScriptMgr>.Inst.FuncMgr.GetPvpTerrain();
		ExitGames.Client.Photon.Hashtable roomProperties = new ExitGames.Client.Photon.Hashtable();
		roomProperties.Add("C0", (int)gameMode);
		roomProperties.Add("C1", minArea);
		roomProperties.Add("C2", maxArea);
		// Auto-join rooms store initGameVersion + 1, and JoinRandomRoom filters with the same
		// expression. With version 12, auto-join rooms carry C3 = 13 and manual rooms carry 12, so
		// the two kinds never match each other.
		roomProperties.Add("C3", PhotonDataMgr.inst.getIsAutoJoinRoom() ? initGameVersion + 1 : initGameVersion);
		roomProperties.Add("C4", (int)curPlaneCategory);
		roomProperties.Add("terrain", terrain.ToString());
		roomProperties.Add("alias", UserProfile.inst.UserAlias);
		roomProperties.Add("avatar", UserProfile.inst.UserAvatar);
		roomProperties.Add("level", UserProfile.inst.Level.ToString());
		options.customRoomProperties = roomProperties;
		options.customRoomPropertiesForLobby = new string[] { "C0", "C1", "C2", "C3", "C4", "alias", "avatar", "level" };
		TypedLobby lobby = new TypedLobby("myLobby", LobbyType.SqlLobby);
		// Reseeds from the current millisecond (0-999) before drawing a name. An empty name
		// becomes a number from 1000 to 9999998, because the int Range excludes its maximum.
		UnityEngine.Random.seed = global::System.DateTime.Now.Millisecond;
		if (string.IsNullOrEmpty(roomName)) {
			roomName = UnityEngine.Random.Range(1000, 9999999).ToString();
		}
		// With the number 4821 the room name becomes "4821-" followed by roomSuffix; JoinRoom and
		// GetRoomList both rely on this suffix.
		roomName = roomName + "-" + roomSuffix;
		MyDebug.Debug.Log("CreateRoom : " + roomName);
		PhotonNetwork.CreateRoom(roomName, options, lobby);
	}

	public void JoinRoom (string roomName, global::System.Action success = null, global::System.Action<object[]> error = null) {
		Reset();
		MonoSingleton<PhotonMsgMgr>.inst.RegisterOnJoinedRoomEvent(success);
		MonoSingleton<PhotonMsgMgr>.inst.RegisterOnPhotonJoinRoomFailedEvent(error);
		// Accepts either a full room name or its bare prefix; the prefix "4821" becomes "4821-"
		// plus roomSuffix.
		if (!roomName.EndsWith(roomSuffix)) {
			roomName = roomName + "-" + roomSuffix;
		}
		PhotonNetwork.JoinRoom(roomName);
	}

	public void LeftRoom () {
		if (PhotonNetwork.inRoom) {
			PhotonNetwork.LeaveRoom();
		}
	}

	public Room GetMyRoom () {
		return PhotonNetwork.room;
	}

	/// <summary>
	/// Keeps only rooms that are open and visible, expose both C0 and level, and whose name
	/// contains roomSuffix, so rooms from the other mode or identity are dropped.
	/// </summary>
	public global::System.Collections.Generic.List<RoomInfo> GetRoomList () {
		global::System.Collections.Generic.List<RoomInfo> result = new global::System.Collections.Generic.List<RoomInfo>();
		RoomInfo[] rooms = PhotonNetwork.GetRoomList();
		// The list has just been created, so this Clear has no effect.
		result.Clear();
		foreach (RoomInfo room in rooms) {
			if (room.open && room.visible) {
				ExitGames.Client.Photon.Hashtable properties = room.customProperties;
				if (properties.ContainsKey("C0") && properties.ContainsKey("level") && room.name.Contains(roomSuffix)) {
					result.Add(room);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Returns the first four characters, or the whole name when it is shorter: "4821-abc" gives
	/// "4821", "ab" gives "ab", and null gives an empty string.
	/// </summary>
	public string RoomNameToShorName (string roomName) {
		string shortName = string.Empty;
		if (roomName != null) {
			if (roomName.Length >= 4) {
				shortName = roomName.Substring(0, 4);
			} else {
				shortName = roomName;
			}
		}
		return shortName;
	}

	public double getServerTime () {
		return PhotonNetwork.time;
	}

	public void SynServerTime () {
		PhotonNetwork.FetchServerTimestamp();
	}

	public void StopDispatchMsg () {
		PhotonNetwork.isMessageQueueRunning = false;
	}

	public void ResumeDispatchMsg () {
		PhotonNetwork.isMessageQueueRunning = true;
	}

	/// <summary>
	/// Robot view IDs are allocated with owner ID 0 instead of the local player, so they are not
	/// tied to this client's player.
	/// </summary>
	public int AllocateViewID (bool isVirtualPlayer) {
		if (isVirtualPlayer) {
			return PhotonNetwork.AllocateViewID(0);
		}
		return PhotonNetwork.AllocateViewID();
	}

	public PhotonPlayer FindPlayer (int photonID) {
		return PhotonPlayer.Find(photonID);
	}

	/// <summary>
	/// A non-master caller only gets an error logged; the SetMasterClient request is still sent.
	/// </summary>
	public void SwitchMaster (int photonID) {
		if (!IsMasterClient()) {
			MyDebug.Debug.LogError("SwitchMaster err. because the operator isnt master");
		}
		PhotonPlayer player = FindPlayer(photonID);
		PhotonNetwork.SetMasterClient(player);
	}

	public void ServerKickOutPlayer (int kickPlayerID) {
		// Sent to every other client; each compares the ID with its own in KickOutBySever and
		// leaves only on a match.
		View.RPC("KickOutBySever", PhotonTargets.Others, kickPlayerID);
	}

	public bool IsMasterClient () {
		return PhotonNetwork.isMasterClient;
	}

	public bool IsMasterClient (PhotonPlayer player) {
		if (player == null) {
			MyDebug.Debug.LogError("the player is null!");
			return false;
		}
		return player.isMasterClient;
	}

	public int GetMyPhotonID () {
		return PhotonNetwork.player.ID;
	}

	/// <summary>
	/// Matches the ID string only among players who hold a camp, so a player still in the Photon
	/// room but without a camp gives null.
	/// </summary>
	public PhotonPlayer GetPhotonPlayer (string photonID) {
		PhotonPlayer result = null;
		foreach (PhotonPlayer player in PhotonNetwork.playerList) {
			if (PhotonDataMgr.inst.IsAllCampsMember(player.ID.ToString())) {
				if (player.ID.ToString().Equals(photonID)) {
					result = player;
				}
			}
		}
		return result;
	}

	public void SendOutBufferCommands () {
		PhotonNetwork.SendOutgoingCommands();
	}

	/// <summary>
	/// Sets the start six seconds ahead and sends it to all camp members, then flushes at once so
	/// that clients get the same target time without waiting for the next send tick. With server
	/// time 1000.2, every client's LoadLevel waits until its clock reads 1006.2.
	/// </summary>
	public void StartGame () {
		double startTime = 0d;
		if (PhotonDataMgr.inst.getIsOfflineMode()) {
			startTime = UnityEngine.Time.realtimeSinceStartup + 6f;
		} else {
			startTime = PhotonNetwork.time + 6d;
		}
		RPCToAll("Fight", startTime);
		PhotonNetwork.SendOutgoingCommands();
	}

	/// <summary>
	/// Full reset for a new room: this clears camps, real and virtual player lists, disconnect
	/// records and rematch states, and sets the status to Waiting.
	/// </summary>
	public void Reset () {
		MyDebug.Debug.Log("Reset");
		PhotonNetwork.offlineMode = false;
		PhotonDataMgr.inst.SetRoomStatus(RoomStatus.Waiting);
		queueToJoinRoom = false;
		allReady = 0;
		PhotonDataMgr.inst.ResetAllCamps();
		PhotonDataMgr.inst.ResetRealyPlayerInfos();
		PhotonDataMgr.inst.ResetVirtualPlayerInfos();
		PhotonDataMgr.inst.ResetDisconnectPlayerCamps();
		PhotonDataMgr.inst.ClearRematchStates();
	}

	/// <summary>
	/// Unlike Reset, keeps the real players and their camps. It drops virtual players, records this
	/// client's rematch choice and time, which StartRematch measures timeouts from, and broadcasts
	/// its refreshed info.
	/// </summary>
	public void RematchInit () {
		queueToJoinRoom = false;
		allReady = 0;
		PhotonDataMgr.inst.ResetDisconnectPlayerCamps();
		PhotonDataMgr.inst.MyRematchState = true;
		PhotonDataMgr.inst.MyRematchTime = UnityEngine.Time.realtimeSinceStartup;
		PhotonDataMgr.inst.KickOutAllVirtualPlayer();
		PhotonDataMgr.inst.UpdateMyPlayerInfoBeforeRematch();
		PhotonDataMgr.inst.SetRoomStatus(RoomStatus.ReMatching);
		RPCToAll("Rematch", GetMyPhotonID(), PhotonDataMgr.inst.GetMyPlayerInfoString());
	}

	/// <summary>
	/// Broadcasts and flushes before any master handoff, so the message leaves while this client is
	/// still master.
	/// </summary>
	public void PostGameOverMsg () {
		RPCToAll("GameOver", GetMyPhotonID());
		SendOutBufferCommands();
		if (IsMasterClient() && PhotonDataMgr.inst.IsNeedSwitchMaster()) {
			string newMasterID = PhotonDataMgr.inst.GetSuitableMasterToSwitch();
			// An empty ID means PhotonDataMgr found no suitable player, and master stays here.
			if (newMasterID != string.Empty) {
				SwitchMaster(int.Parse(newMasterID));
			}
		}
	}

	public bool DelayFlyControl () {
		if (MonoSingleton<BeforeGameInfo>.inst.PvpMode && PvpController.Inst != null && PvpController.Inst.IsNeedDelay()) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Outside PvP this always returns true; in PvP it returns false only while PvpController
	/// reports a delay.
	/// </summary>
	public bool LocalNetWorkUnblock () {
		if (MonoSingleton<BeforeGameInfo>.inst.PvpMode) {
			if (PvpController.Inst.IsNeedDelay()) {
				return false;
			}
			return true;
		}
		return true;
	}

	/// <summary>
	/// Offline, the camp count must equal exactly 2 for 1v1 or 4 for 2v2. Online, it is compared
	/// with the room's maxPlayers, and with no current room the result is false.
	/// </summary>
	public bool IsRoomFull () {
		int campsCount = PhotonDataMgr.inst.getAllCampsCount();
		if (PhotonNetwork.offlineMode) {
			if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_1V1) {
				if (campsCount == 2) {
					return true;
				}
			} else if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_2V2 && campsCount == 4) {
				return true;
			}
		} else if (PhotonNetwork.room != null && campsCount >= PhotonNetwork.room.maxPlayers) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Builds an SQL-lobby filter from the same values CreateRoom stores. With curArea 3, version
	/// 12 and auto-join on, it reads "C0 = &lt;mode&gt; AND C1 &lt;= 3 AND C2 &gt;= 3 AND C3 = 13
	/// AND C4 = &lt;category&gt;". FillRoom prefers the fullest matching room.
	/// </summary>
	private void JoinRandomRoom () {
		MyDebug.Debug.Log("JoinRandomRoom");
		Reset();
		TypedLobby lobby = new TypedLobby("myLobby", LobbyType.SqlLobby);
		string filter = string.Format("C0 = {0} AND C1 <= {1} AND C2 >= {1} AND C3 = {2} AND C4 = {3}", (int)MonoSingleton<BeforeGameInfo>.inst.GameMode, curArea, PhotonDataMgr.inst.getIsAutoJoinRoom() ? initGameVersion + 1 : initGameVersion, (int)curPlaneCategory);
		MyDebug.Debug.Log(filter);
		PhotonNetwork.JoinRandomRoom(null, 0, MatchmakingMode.FillRoom, lobby, filter);
	}

	/// <summary>
	/// Only the master in a room can change these flags; on other clients the call does nothing.
	/// Closing also hides the room from GetRoomList and random joins.
	/// </summary>
	private void SetRoomAvailable (bool isAvailable) {
		if (PhotonNetwork.isMasterClient && PhotonNetwork.room != null) {
			MyDebug.Debug.Log("SetRoomAvailable:" + isAvailable);
			PhotonNetwork.room.open = isAvailable;
			PhotonNetwork.room.visible = isAvailable;
		}
	}

	/// <summary>
	/// Joins are accepted only while the status is Waiting and the room has space; during a match
	/// or a rematch every request is refused.
	/// </summary>
	private bool JudgeCanJoin () {
		bool canJoin = false;
		if (PhotonDataMgr.inst.GetRoomStatus() == RoomStatus.Waiting) {
			canJoin = !IsRoomFull();
		}
		return canJoin;
	}

	/// <summary>
	/// After a master switch this rewrites the area range and the host's alias, avatar and level
	/// from the new master, so lobby listings and filters reflect the new host. The other keys keep
	/// their existing values.
	/// </summary>
	private void RefreshCustomPropertiesAfterMasterClientSwitched () {
		ExitGames.Client.Photon.Hashtable properties = PhotonNetwork.room.customProperties;
		properties["C1"] = minArea;
		properties["C2"] = maxArea;
		properties["alias"] = UserProfile.inst.UserAlias;
		properties["avatar"] = UserProfile.inst.UserAvatar;
		properties["level"] = UserProfile.inst.Level.ToString();
		PhotonNetwork.room.SetCustomProperties(properties);
	}

	/// <summary>
	/// Offline mode stops here. Online, auto-join goes straight to JoinRandomRoom; manual mode
	/// enters the SQL lobby so that GetRoomList has rooms to show.
	/// </summary>
	private void OnConnectedToMaster () {
		PhotonDataMgr.inst.ResetMyPlayerInfo();
		queueToJoinRoom = false;
		if (PhotonNetwork.offlineMode) {
			return;
		}
		MyDebug.Debug.Log("OnConnectedToMaster");
		PhotonDataMgr.inst.SetRoomStatus(RoomStatus.Waiting);
		if (PhotonDataMgr.inst.getIsAutoJoinRoom()) {
			JoinRandomRoom();
		} else {
			TypedLobby lobby = new TypedLobby("myLobby", LobbyType.SqlLobby);
			PhotonNetwork.JoinLobby(lobby);
		}
	}

	private void OnFailedToConnectToPhoton (DisconnectCause cause) {
		// Marks offline mode and offers a retry that reconnects to the default address without
		// callbacks.
		PhotonDataMgr.inst.setOfflineMode(true);
		DialogPage.Show("Tip", "ConnectFailedMsg", "Retry", new global::System.Action(() => {
			MonoSingleton<PhotonOpMgr>.inst.ConnectToServer(string.Empty, null, null);
		}), (PageData)null);
	}

	/// <summary>
	/// In auto-join mode a failed random join falls back to creating a room, and a failed creation
	/// retries the random join, so the two keep alternating until one succeeds.
	/// </summary>
	private void OnPhotonRandomJoinFailed () {
		MyDebug.Debug.Log("OnPhotonRandomJoinFailed");
		if (PhotonDataMgr.inst.getIsAutoJoinRoom()) {
			CreateRoom(string.Empty, null, null);
		}
	}

	private void OnPhotonCreateRoomFailed () {
		MyDebug.Debug.Log("OnPhotonCreateRoomFailed");
		if (PhotonDataMgr.inst.getIsAutoJoinRoom()) {
			JoinRandomRoom();
		}
	}

	/// <summary>
	/// The room creator is master, so SetRoomAvailable can open and show the new room.
	/// </summary>
	private void OnCreatedRoom () {
		SetRoomAvailable(true);
	}

	/// <summary>
	/// Records this client's IDs and takes the game mode and terrain from the room, then sends a
	/// join request to the master. When this client is the master, the RPC reaches its own
	/// OnRequestJoinRoom. The room must carry C0 and a terrain that names a TerrainNames value, or
	/// parsing throws.
	/// </summary>
	private void OnJoinedRoom () {
		MyDebug.Debug.Log("OnJoinedRoom");
		PhotonNetwork.player.name = UserProfile.inst.UserAlias;
		PhotonDataMgr.inst.SetMyPlayerPhotonID(PhotonNetwork.player.ID.ToString());
		PhotonDataMgr.inst.SetMyPlayerViewID(AllocateViewID(false));
		if (PhotonNetwork.room != null) {
			MyDebug.Debug.Log(PhotonNetwork.room.name);
			MonoSingleton<BeforeGameInfo>.inst.GameMode = (GameModes)int.Parse(PhotonNetwork.room.customProperties["C0"].ToString());
			terrainName = PhotonNetwork.room.customProperties["terrain"].ToString();
			MyDebug.Debug.Log("terrainName:" + terrainName);
			MonoSingleton<BeforeGameInfo>.inst.TerrainName = (TerrainNames)global::System.Enum.Parse(typeof(TerrainNames), terrainName);
		}
		View.RPC("OnRequestJoinRoom", PhotonTargets.MasterClient, PhotonNetwork.player, PhotonDataMgr.inst.GetMyPlayerInfoString(), false);
		MyDebug.Debug.Log(PhotonNetwork.isMasterClient + "<<<<isMasterClient");
		if (PhotonNetwork.isMasterClient && PhotonDataMgr.inst.getIsAutoJoinRoom()) {
			// Only an auto-join master fills the room with robots; OnMasterClientSwitched and
			// StartRematch start the same coroutine.
			StartCoroutine(AutoAddVirtualPlayers());
		}
	}

	private void OnPhotonPlayerDisconnected (string photonID) {
		MyDebug.Debug.Log("OnPhotonPlayerDisconnected : " + photonID);
		// A disconnect that PhotonDataMgr has not handled, while the room is still waiting, resets
		// the ready count and reopens the room for a replacement.
		bool handled = PhotonDataMgr.inst.HandleDisconnectedPlayer(photonID);
		if (PhotonDataMgr.inst.GetRoomStatus() == RoomStatus.Waiting && !handled) {
			allReady = 0;
			SetRoomAvailable(true);
			Messenger.Broadcast("PlayerInfoUpdate");
		} else if (PhotonDataMgr.inst.GetRoomStatus() == RoomStatus.ReMatching) {
			Messenger.Broadcast("RematchPlayerInfoUpdate");
		}
	}

	private void OnLeftRoom () {
	}

	/// <summary>
	/// While waiting, a client with no real-player entry has not had its join request answered, so
	/// it sends the request again to the new master. After that, a new master reacts by status: it
	/// refreshes properties in Waiting or ReMatching, and in Matching it broadcasts BecameMaster,
	/// or passes master on if its own game is already over.
	/// </summary>
	private void OnMasterClientSwitched (PhotonPlayer newMasterClient) {
		RoomStatus roomStatus = PhotonDataMgr.inst.GetRoomStatus();
		if (roomStatus == RoomStatus.Waiting) {
			if (PhotonDataMgr.inst.GetRealyPlayerInfo(PhotonNetwork.player.ID.ToString()) == null) {
				OnJoinedRoom();
			}
		}
		if (newMasterClient == PhotonNetwork.player) {
			if (roomStatus == RoomStatus.Waiting) {
				allReady = 0;
				RefreshCustomPropertiesAfterMasterClientSwitched();
				if (PhotonDataMgr.inst.getIsAutoJoinRoom()) {
					StartCoroutine(AutoAddVirtualPlayers());
				}
			} else if (roomStatus == RoomStatus.Matching) {
				if (PhotonDataMgr.inst.MySelfGameOver) {
					if (PhotonDataMgr.inst.IsNeedSwitchMaster()) {
						string newMasterID = PhotonDataMgr.inst.GetSuitableMasterToSwitch();
						if (newMasterID != string.Empty) {
							SwitchMaster(int.Parse(newMasterID));
						}
					}
				} else {
					Messenger.Broadcast("BecameMaster");
				}
			} else if (roomStatus == RoomStatus.ReMatching) {
				RefreshCustomPropertiesAfterMasterClientSwitched();
			}
		}
	}

	/// <summary>
	/// Subscribes the handlers for the Photon callback events; RemoveListener in OnDestroy must
	/// list the same pairs.
	/// </summary>
	private void AddListener () {
		Messenger<PhotonPlayer>.AddListener("MasterSwitched", new Callback<PhotonPlayer>(OnMasterClientSwitched));
		Messenger.AddListener("OnPhotonCreateRoomFailed", new Callback(OnPhotonCreateRoomFailed));
		Messenger.AddListener("OnCreatedRoom", new Callback(OnCreatedRoom));
		Messenger<DisconnectCause>.AddListener("OnFailedToConnectToPhoton", new Callback<DisconnectCause>(OnFailedToConnectToPhoton));
		Messenger.AddListener("OnJoinedRoom", new Callback(OnJoinedRoom));
		Messenger<string>.AddListener("RemotePlayerDisconnect", new Callback<string>(OnPhotonPlayerDisconnected));
		Messenger.AddListener("OnPhotonRandomJoinFailed", new Callback(OnPhotonRandomJoinFailed));
		Messenger.AddListener("OnConnectedToMaster", new Callback(OnConnectedToMaster));
		Messenger.AddListener("OnLeftRoom", new Callback(OnLeftRoom));
	}

	private void RemoveListener () {
		// New delegates still match the registered ones, because C# delegate equality compares
		// target and method.
		Messenger<PhotonPlayer>.RemoveListener("MasterSwitched", new Callback<PhotonPlayer>(OnMasterClientSwitched));
		Messenger.RemoveListener("OnPhotonCreateRoomFailed", new Callback(OnPhotonCreateRoomFailed));
		Messenger.RemoveListener("OnCreatedRoom", new Callback(OnCreatedRoom));
		Messenger<DisconnectCause>.RemoveListener("OnFailedToConnectToPhoton", new Callback<DisconnectCause>(OnFailedToConnectToPhoton));
		Messenger.RemoveListener("OnJoinedRoom", new Callback(OnJoinedRoom));
		Messenger<string>.RemoveListener("RemotePlayerDisconnect", new Callback<string>(OnPhotonPlayerDisconnected));
		Messenger.RemoveListener("OnPhotonRandomJoinFailed", new Callback(OnPhotonRandomJoinFailed));
		Messenger.RemoveListener("OnConnectedToMaster", new Callback(OnConnectedToMaster));
		Messenger.RemoveListener("OnLeftRoom", new Callback(OnLeftRoom));
	}

	/// <summary>
	/// Online, this sends to each camp member one by one, so players without a camp, such as a
	/// rejected or kicked player, receive nothing. Offline, it calls the method on this object
	/// through reflection. Because only non-public instance methods are searched, every RPC target
	/// named here must stay a private instance method.
	/// </summary>
	private void RPCToAll (string methodName, params object[] parameters) {
		if (!PhotonNetwork.offlineMode) {
			foreach (PhotonPlayer player in PhotonNetwork.playerList) {
				if (PhotonDataMgr.inst.IsAllCampsMember(player.ID.ToString())) {
					View.RPC(methodName, player, parameters);
				}
			}
		} else {
			global::System.Reflection.MethodInfo method = GetType().GetMethod(methodName, global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic);
			MyDebug.Debug.Log("Invoke theMethod: " + method);
			method.Invoke(this, parameters);
		}
	}

	[UnityEngine.RPC]
	private void OnRequestJoinRoom (PhotonPlayer photonPlayer, string json, bool isRobot) {
		// A request that arrives while another is being processed is refused outright instead of
		// waiting.
		if (queueToJoinRoom) {
			if (!isRobot) {
				ServerKickOutPlayer(photonPlayer.ID);
			}
			return;
		}
		queueToJoinRoom = true;
		if (!JudgeCanJoin()) {
			queueToJoinRoom = false;
			if (!isRobot) {
				ServerKickOutPlayer(photonPlayer.ID);
			}
			return;
		}
		PlayerInfo playerInfo = new PlayerInfo(json);
		// Camps.NULL means PhotonDataMgr has no free camp; the player is refused the same way as
		// for a full room.
		playerInfo.camp = PhotonDataMgr.inst.AllocateCamp(playerInfo.photonId);
		if (playerInfo.camp == Camps.NULL) {
			queueToJoinRoom = false;
			if (!isRobot) {
				ServerKickOutPlayer(photonPlayer.ID);
			}
			return;
		}
		if (!isRobot) {
			PhotonDataMgr.inst.AddRealyPlayerInfo(playerInfo);
			RPCToAll("OnAllowPlayerJoinRoom", photonPlayer, PhotonDataMgr.inst.GetAllRealyPlayerInfoString(), PhotonDataMgr.inst.GetAllCampsString(), PhotonDataMgr.inst.GetAllVirtualPlayerInfoString());
		} else {
			MyDebug.Debug.Log("OnVirtualRequestJoinRoom");
			PhotonDataMgr.inst.AddVirtualPlayerInfo(playerInfo);
			RPCToAll("OnAllowVirtualPlayerJoinRoom", PhotonDataMgr.inst.GetAllVirtualPlayerInfoString(), PhotonDataMgr.inst.GetAllCampsString());
		}
		queueToJoinRoom = false;
		// The request that fills the last slot closes the room and asks every camp member to
		// report ready.
		if (IsRoomFull()) {
			MyDebug.Debug.Log("Room is Full");
			SetRoomAvailable(false);
			RPCToAll("IsReadyToFight");
		}
	}

	[UnityEngine.RPC]
	private void OnAllowPlayerJoinRoom (PhotonPlayer photonPlayer, string realyPlayInfos_json, string allCamp_json, string virtualPlayInfos_json) {
		if (photonPlayer == null) {
			MyDebug.Debug.LogError("photonPlayer is null, Something must wrong");
			return;
		}
		MyDebug.Debug.Log("OnAllowMeJoinRoom :" + photonPlayer.ID);
		PhotonDataMgr.inst.SetCamps(allCamp_json);
		PhotonDataMgr.inst.SetRealyPlayerInfos(realyPlayInfos_json);
		PhotonDataMgr.inst.SetVirtualPlayerInfos(virtualPlayInfos_json);
		if (photonPlayer.ID == PhotonNetwork.player.ID) {
			PhotonDataMgr.inst.RefreshMyPlayerInfo();
		}
		Messenger.Broadcast("PlayerInfoUpdate");
	}

	[UnityEngine.RPC]
	private void OnAllowVirtualPlayerJoinRoom (string virtualPlayInfos_json, string allCamp_json) {
		MyDebug.Debug.Log("OnAllowVirtualPlayerJoinRoom :" + virtualPlayInfos_json);
		PhotonDataMgr.inst.SetCamps(allCamp_json);
		PhotonDataMgr.inst.SetVirtualPlayerInfos(virtualPlayInfos_json);
		Messenger.Broadcast("PlayerInfoUpdate");
	}

	[UnityEngine.RPC]
	private void KickOutBySever (int PhotonId) {
		MyDebug.Debug.Log("PhotonId:" + PhotonId + "  PhotonNetwork.player.ID:" + PhotonNetwork.player.ID);
		if (PhotonNetwork.inRoom && PhotonNetwork.player.ID == PhotonId) {
			MyDebug.Debug.Log("be kickout");
			LeftRoom();
		}
	}

	[UnityEngine.RPC]
	private void IsReadyToFight () {
		MyDebug.Debug.Log("IsReadyToFight");
		if (!PhotonNetwork.offlineMode) {
			View.RPC("ReadyToFight", PhotonTargets.MasterClient, PhotonNetwork.player);
		} else {
			ReadyToFight(PhotonNetwork.player);
		}
	}

	[UnityEngine.RPC]
	private void ReadyToFight (PhotonPlayer photonPlayer) {
		MyDebug.Debug.Log(string.Format("{0} ReadyToFight", photonPlayer));
		allReady++;
		if (allReady == PhotonDataMgr.inst.GetRealyPlayerCount()) {
			if (PhotonDataMgr.inst.getIsAutoJoinRoom()) {
				StartGame();
			} else {
				StartGame();
			}
		}
	}

	[UnityEngine.RPC]
	private void Fight (double starttime) {
		MyDebug.Debug.Log("Fight");
		gameStartTime = starttime;
		SetRoomAvailable(false);
		PhotonDataMgr.inst.SetRoomStatus(RoomStatus.Matching);
		PhotonDataMgr.inst.ClearRematchStates();
		StartCoroutine(LoadLevel());
	}

	[UnityEngine.RPC]
	private void Rematch (int photonID, string playerInfoJson) {
		PhotonDataMgr.inst.FreshRealyPlayInfoBeforeRematch(photonID.ToString(), playerInfoJson);
		PhotonDataMgr.inst.UpdateRematchState(photonID, true);
		MyDebug.Debug.Log("RematchPlayerInfoUpdate:" + photonID);
		Messenger.Broadcast("RematchPlayerInfoUpdate");
	}

	[UnityEngine.RPC]
	private void RematchConfirm () {
		if (PhotonDataMgr.inst.MyRematchState) {
			RPCToAll("Rematch", GetMyPhotonID(), PhotonDataMgr.inst.GetMyPlayerInfoString());
		} else {
			Disconnect();
		}
	}

	[UnityEngine.RPC]
	private void GameOver (int photonID) {
		PhotonDataMgr.inst.UpdateGameOverInfo(photonID.ToString());
		MyDebug.Debug.Log("GameOver:" + photonID);
		if (photonID != GetMyPhotonID()) {
			Messenger<string>.Broadcast("RemotePlayerSurrender", photonID.ToString());
		}
	}

	[UnityEngine.RPC]
	private void GameOverConfirm () {
		if (PhotonDataMgr.inst.MySelfGameOver) {
			RPCToAll("GameOver", GetMyPhotonID());
		} else {
			Disconnect();
		}
	}

	private double getNowTime (bool isOfflineMode) {
		double now = 0d;
		if (isOfflineMode) {
			now = UnityEngine.Time.realtimeSinceStartup;
		} else {
			now = PhotonNetwork.time;
		}
		return now;
	}

	/// <summary>
	/// Polls each frame until the clock reaches gameStartTime. A clock reading of zero is taken as
	/// unsynchronized server time and ends with LoadGameError, as does losing the connection while
	/// online. If the start time has already passed, the level loads at once.
	/// </summary>
	private global::System.Collections.IEnumerator LoadLevel () {
		double now = 0d;
		bool isOfflineMode = PhotonDataMgr.inst.getIsOfflineMode();
		now = getNowTime(isOfflineMode);
		bool loadError = false;
		while (now < gameStartTime) {
			if (global::System.Math.Abs(now) <= double.Epsilon) {
				loadError = true;
				break;
			}
			yield return null;
			now = getNowTime(isOfflineMode);
			if (!isOfflineMode && !PhotonNetwork.connected) {
				loadError = true;
				break;
			}
		}
		if (loadError) {
			Messenger.Broadcast("LoadGameError");
		} else {
			UserProfile.inst.TakeSnapshot();
			CYBEVIO.Utils.LoadLevel("Level4");
		}
	}

	/// <summary>
	/// Stops every coroutine on this component, including LoadLevel or StartRematch if they were
	/// started here.
	/// </summary>
	public void StopAutoAddVirtualPlayers () {
		StopAllCoroutines();
	}

	/// <summary>
	/// Runs on the master while the room is waiting, checking elapsed whole seconds every frame. In
	/// 1v1 a robot joins at robotTime1 and again every 5 seconds after it. With robotTime1 = 7,
	/// tries happen at 7, 12, 17 and so on. Within a matching second the call can repeat over
	/// several frames, and AddVirtualPlayer's full check stops surplus robots.
	/// </summary>
	private global::System.Collections.IEnumerator AutoAddVirtualPlayers () {
		float startTime = UnityEngine.Time.realtimeSinceStartup;
		float elapsed = 0f;
		int elapsedSeconds = 0;
		int robotTime1 = -1;
		int robotTime2 = -1;
		int robotTime3 = -1;
		bool robot1Added = false;
		bool robot2Added = false;
		bool robot3Added = false;
		if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_1V1) {
			CalcRobotEnterDelay_1v1(ref robotTime1);
		} else if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_2V2) {
			CalcRobotEnterDelay_2v2(ref robotTime1, ref robotTime2, ref robotTime3);
		}
		MyDebug.Debug.Log(string.Format("Will add robot after {0}, {1},{2} seconds", robotTime1, robotTime2, robotTime3));
		// A robot-only setting overrides the random delays with 1, 2 and 3 seconds.
		if (DataMgrSingleton<EtcParam>.Inst.pvpRobotOnly) {
			robotTime1 = 1;
			robotTime2 = 2;
			robotTime3 = 3;
		}
		while (PhotonNetwork.isMasterClient && PhotonDataMgr.inst.GetRoomStatus() == RoomStatus.Waiting) {
			elapsed = UnityEngine.Time.realtimeSinceStartup - startTime;
			elapsedSeconds = (int)elapsed;
			if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_1V1) {
				if (elapsedSeconds == robotTime1) {
					AddVirtualPlayer();
				} else if (elapsedSeconds > robotTime1) {
					int overTime = elapsedSeconds - robotTime1;
					if (overTime / 5 > 0 && overTime % 5 == 0) {
						AddVirtualPlayer();
					}
				}
			} else if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_2V2) {
				// In 2v2 the flags make each of the three scheduled robots join once; after
				// robotTime3, extra tries run every 5 seconds.
				if (elapsedSeconds == robotTime1 && !robot1Added) {
					robot1Added = true;
					AddVirtualPlayer();
				}
				if (elapsedSeconds == robotTime2 && !robot2Added) {
					robot2Added = true;
					AddVirtualPlayer();
				}
				if (elapsedSeconds == robotTime3 && !robot3Added) {
					robot3Added = true;
					AddVirtualPlayer();
				} else if (elapsedSeconds > robotTime3) {
					int overTime = elapsedSeconds - robotTime3;
					if (overTime / 5 > 0 && overTime % 5 == 0) {
						AddVirtualPlayer();
					}
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Picks a pair from the index 0, 2 or 4, then a delay within it; the upper bound is exclusive,
	/// so the result is 5-9, 15-19 or 25-29 seconds.
	/// </summary>
	private void CalcRobotEnterDelay_1v1 (ref int robotTime1) {
		int[] ranges = new int[] { 5, 10, 15, 20, 25, 30 };
		int index = UnityEngine.Random.Range(0, 3);
		index *= 2;
		robotTime1 = UnityEngine.Random.Range(ranges[index], ranges[index + 1]);
	}

	/// <summary>
	/// The first robot comes after 5-9 or 11-14 seconds, and each later one 1-4 or 6-9 seconds
	/// after the previous robot. For example, 7, then 7 + 3 = 10, then 10 + 8 = 18.
	/// </summary>
	private void CalcRobotEnterDelay_2v2 (ref int robotTime1, ref int robotTime2, ref int robotTime3) {
		int[] firstRanges = new int[] { 5, 10, 11, 15 };
		int[] nextRanges = new int[] { 1, 5, 6, 10 };
		int index = UnityEngine.Random.Range(0, 2);
		index *= 2;
		int delay = UnityEngine.Random.Range(firstRanges[index], firstRanges[index + 1]);
		robotTime1 = delay;
		index = UnityEngine.Random.Range(0, 2);
		index *= 2;
		delay = UnityEngine.Random.Range(nextRanges[index], nextRanges[index + 1]);
		robotTime2 = robotTime1 + delay;
		index = UnityEngine.Random.Range(0, 2);
		index *= 2;
		delay = UnityEngine.Random.Range(nextRanges[index], nextRanges[index + 1]);
		robotTime3 = robotTime2 + delay;
	}

	private string GetRobotTag () {
		// Encodes a random number from 90000000 to 99999998.
		return PlayerTagManager.Encode(UnityEngine.Random.Range(90000000, 99999999));
	}

	/// <summary>
	/// Builds a robot from the robot parameters of this player's area. Each "+ 1" makes the
	/// inclusive upper bounds of the cannon, missile, level and medal ranges reachable with int
	/// Random.Range. The robot is admitted through the same local OnRequestJoinRoom path as a real
	/// player, with no Photon player attached.
	/// </summary>
	private void AddVirtualPlayer () {
		if (IsRoomFull()) {
			return;
		}
		MyDebug.Debug.Log(string.Format("minArea,maxArea[{0},{1}] current Area : {2}", minArea, maxArea, curArea));
		int area = curArea;
		PvpRobotParam robotParam = DataMgrSingleton<PvpRobotDataMgr>.Inst.GetRobotParam(curPlaneCategory, area.ToString());
		AIPlaneAttr planeAttr = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetAttr(robotParam.robotLv);
		global::System.Collections.Generic.List<string> planeCodes = planeAttr.GetPlaneCodeList();
		int planeIndex = UnityEngine.Random.Range(0, planeCodes.Count);
		int cannonLevel = UnityEngine.Random.Range(robotParam.lowCannon, robotParam.highCannon + 1);
		int missileLevel = UnityEngine.Random.Range(robotParam.lowMissile, robotParam.highMissile + 1);
		// The time in seconds gives each robot a distinct ID; it is passed as both of the first
		// two PlayerInfo arguments.
		string robotId = "Robot_" + UnityEngine.Time.realtimeSinceStartup.ToString();
		PlayerInfo playerInfo = new PlayerInfo(robotId, robotId, DataMgrSingleton<PvpRobotDataMgr>.Inst.GetRandomRobotName(), GetRobotTag(), DataMgrSingleton<PvpRobotDataMgr>.Inst.GetRandomRobotAvatar(), planeCodes[planeIndex], DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponCode(WeaponType.Cannon, cannonLevel), DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponCode(WeaponType.Missile, missileLevel), UnityEngine.Random.Range(robotParam.lowLv, robotParam.highLv + 1), UnityEngine.Random.Range(robotParam.lowRobotMedal, robotParam.highRobotMedal + 1), area, string.Empty, string.Empty, 1);
		playerInfo.viewID = AllocateViewID(true);
		MyDebug.Debug.Log(playerInfo.photonId);
		OnRequestJoinRoom(null, playerInfo.ToString(), true);
	}

	/// <summary>
	/// Every 6 frames the master checks who has accepted. Between 25 and 28 seconds after this
	/// client's own rematch time, it sends RematchConfirm once to laggers, and from 28 seconds it
	/// kicks them on every pass. When all have accepted, the room goes back to Waiting: a full room
	/// starts the ready check, and otherwise it reopens and refills with robots.
	/// </summary>
	public global::System.Collections.IEnumerator StartRematch () {
		isSendRematchConfrim = false;
		while (!PhotonDataMgr.inst.AllReadyRematch()) {
			float now = UnityEngine.Time.realtimeSinceStartup;
			float elapsed = now - PhotonDataMgr.inst.MyRematchTime;
			if (elapsed >= 25f && elapsed < 28f && IsMasterClient() && !isSendRematchConfrim) {
				isSendRematchConfrim = true;
				foreach (PlayerInfo playerInfo in PhotonDataMgr.inst.GetOthers()) {
					if (!PhotonDataMgr.inst.GetRematchState(playerInfo.photonId)) {
						PhotonPlayer player = GetPhotonPlayer(playerInfo.photonId);
						if (player != null) {
							view.RPC("RematchConfirm", player, null);
						}
					}
				}
			}
			if (elapsed >= 28f && IsMasterClient()) {
				foreach (PlayerInfo playerInfo in PhotonDataMgr.inst.GetOthers()) {
					if (!PhotonDataMgr.inst.GetRematchState(playerInfo.photonId)) {
						ServerKickOutPlayer(int.Parse(playerInfo.photonId));
					}
				}
			}
			for (int frame = 0; frame < 6; frame++) {
				yield return null;
			}
		}
		if (PhotonDataMgr.inst.AllReadyRematch()) {
			PhotonDataMgr.inst.SetRoomStatus(RoomStatus.Waiting);
			if (IsRoomFull()) {
				if (IsMasterClient()) {
					SetRoomAvailable(false);
					RPCToAll("IsReadyToFight");
				}
			} else if (IsMasterClient()) {
				SetRoomAvailable(true);
				if (PhotonDataMgr.inst.getIsAutoJoinRoom()) {
					StartCoroutine(AutoAddVirtualPlayers());
				}
			}
		}
	}

	/// <summary>
	/// Runs like StartRematch but measured from NormalGameOverTime: it sends GameOverConfirm once
	/// between 20 and 23 seconds, then kicks unfinished real players. The loop ends when every
	/// rematch player is over or the connection is lost.
	/// </summary>
	public global::System.Collections.IEnumerator CheckAllRematchPlayerGameOver () {
		isSendGameOverConfrim = false;
		while (IsConnected() && !PhotonDataMgr.inst.AllRematchPlayerGameOver()) {
			float now = UnityEngine.Time.realtimeSinceStartup;
			float elapsed = now - PhotonDataMgr.inst.NormalGameOverTime;
			if (elapsed >= 20f && elapsed < 23f && IsMasterClient() && !isSendGameOverConfrim) {
				isSendGameOverConfrim = true;
				foreach (PlayerInfo playerInfo in PhotonDataMgr.inst.GetOtherRealyPlayers()) {
					if (PhotonDataMgr.inst.IsRematchPlayer(playerInfo.photonId) && !PhotonDataMgr.inst.IsGameOver(playerInfo.photonId)) {
						PhotonPlayer player = GetPhotonPlayer(playerInfo.photonId);
						if (player != null) {
							view.RPC("GameOverConfirm", player, null);
						}
					}
				}
			}
			if (elapsed >= 23f && IsMasterClient()) {
				foreach (PlayerInfo playerInfo in PhotonDataMgr.inst.GetOtherRealyPlayers()) {
					if (!PhotonDataMgr.inst.IsGameOver(playerInfo.photonId)) {
						ServerKickOutPlayer(int.Parse(playerInfo.photonId));
					}
				}
			}
			for (int frame = 0; frame < 6; frame++) {
				yield return null;
			}
		}
	}

	/// <summary>
	/// Overridden to do nothing when the singleton is released.
	/// </summary>
	public override void Release () {
	}
}
