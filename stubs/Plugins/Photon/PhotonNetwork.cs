// Stand-in for Photon PUN's PhotonNetwork: the static face of the current client (networkingPeer) of the
// in-process cloud. Rooms are found by name within the same app id and game version; the server time is the
// engine's unscaled clock, the same for every client in the process.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonNetwork
{
	public const int MAX_VIEW_IDS = 1000;
	public static NetworkingPeer networkingPeer = new NetworkingPeer();

	public static double time { get { return Time.realtimeSinceStartup; } }
	/// <summary>
	/// This sets only the flag. PUN, on switching offline mode on, also sends OnConnectedToMaster
	/// and then allows rooms without a server. Here no callback comes, and room calls still need
	/// the Connected state from ConnectToMaster.
	/// </summary>
	public static bool offlineMode { get { return networkingPeer.offlineMode; } set { networkingPeer.offlineMode = value; } }
	public static bool isMessageQueueRunning { get { return networkingPeer.queueRunning; } set { networkingPeer.queueRunning = value; } }
	public static ConnectionState connectionState { get { return networkingPeer.state; } }
	public static bool connected { get { return offlineMode || connectionState == ConnectionState.Connected; } }
	public static bool insideLobby { get { return networkingPeer.insideLobby; } }
	public static string ServerAddress { get { return networkingPeer.address; } }
	public static Room room { get { return networkingPeer.room; } }
	public static bool inRoom { get { return room != null; } }
	public static PhotonPlayer player { get { return networkingPeer.player; } }
	public static PhotonPlayer masterClient { get { return room == null ? null : room.master; } }
	public static bool isMasterClient { get { return networkingPeer.isMaster; } }
	public static PhotonPlayer[] playerList { get { return room == null ? new PhotonPlayer[0] : room.players.ToArray(); } }

	public static bool ConnectToMaster(string masterServerAddress, int port, string appID, string gameVersion)
	{
		NetworkingPeer peer = networkingPeer;
		if (peer.state != ConnectionState.Disconnected) return false;
		peer.state = ConnectionState.Connecting;
		peer.address = masterServerAddress;
		peer.app = appID + "/" + gameVersion;
		peer.Post(() =>
		{
			if (peer.state != ConnectionState.Connecting) return;
			bool ok = !string.IsNullOrEmpty(peer.address);
			peer.state = ok ? ConnectionState.Connected : ConnectionState.Disconnected;
			if (ok) peer.Post("OnConnectedToMaster"); else peer.Post("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
		});
		return true;
	}

	public static void Disconnect()
	{
		NetworkingPeer peer = networkingPeer;
		if (peer.state == ConnectionState.Disconnected) return;
		Leave(peer);
		peer.state = ConnectionState.Disconnected;
		peer.insideLobby = false;
		peer.Post("OnDisconnectedFromPhoton");
	}

	public static bool JoinLobby(TypedLobby typedLobby)
	{
		if (!Idle()) return false;
		networkingPeer.insideLobby = true;
		networkingPeer.Post("OnJoinedLobby");
		return true;
	}

	public static RoomInfo[] GetRoomList()
	{
		NetworkingPeer peer = networkingPeer;
		return peer.insideLobby ? NetworkingPeer.s_Rooms.FindAll(r => r.app == peer.app && r.visible).ToArray() : new RoomInfo[0];
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!Idle()) return false;
		NetworkingPeer peer = networkingPeer;
		if (FindRoom(roomName) != null)
		{
			peer.Post("OnPhotonCreateRoomFailed", new object[] { (short)32766, "A game with the specified id already exist." });
			return true;
		}
		Room r = new Room { name = roomName, app = peer.app, open = roomOptions.isOpen, visible = roomOptions.isVisible, maxPlayers = roomOptions.maxPlayers };
		r.customProperties.Merge(roomOptions.customRoomProperties);
		NetworkingPeer.s_Rooms.Add(r);
		peer.Post("OnCreatedRoom");
		Enter(peer, r);
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (!Idle()) return false;
		Room r = FindRoom(roomName);
		if (r != null && CanJoin(r)) Enter(networkingPeer, r);
		else networkingPeer.Post("OnPhotonJoinRoomFailed", r == null ? new object[] { (short)32758, "Game does not exist" } : r.open ? new object[] { (short)32765, "Game full" } : new object[] { (short)32764, "Game closed" });
		return true;
	}

	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType, TypedLobby typedLobby, string sqlLobbyFilter)
	{
		if (!Idle()) return false;
		NetworkingPeer peer = networkingPeer;
		// Both the expected properties and the SQL filter are checked against every custom
		// property of the room. PUN matches only the properties that the room listed in
		// customRoomPropertiesForLobby, which is ignored here.
		Room r = NetworkingPeer.s_Rooms.Find(x => x.app == peer.app && x.visible && CanJoin(x) && (expectedMaxPlayers == 0 || x.maxPlayers == expectedMaxPlayers)
			&& (expectedCustomRoomProperties == null || new List<KeyValuePair<object, object>>(expectedCustomRoomProperties).TrueForAll(e => x.customProperties.ContainsKey(e.Key) && Equals(x.customProperties[e.Key], e.Value)))
			&& Matches(x.customProperties, sqlLobbyFilter));
		if (r != null) Enter(peer, r);
		else peer.Post("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" });
		return true;
	}

	public static bool LeaveRoom()
	{
		NetworkingPeer peer = networkingPeer;
		if (peer.room == null) return false;
		Leave(peer);
		peer.Post("OnLeftRoom");
		peer.Post("OnConnectedToMaster");
		return true;
	}

	public static bool SetMasterClient(PhotonPlayer masterClientPlayer)
	{
		Room r = room;
		if (r == null || !isMasterClient || !r.players.Contains(masterClientPlayer)) return false;
		r.master = masterClientPlayer;
		foreach (PhotonPlayer p in r.players) p.peer.Post("OnMasterClientSwitched", masterClientPlayer);
		return true;
	}

	public static int AllocateViewID() { return AllocateViewID(player.ID); }

	public static int AllocateViewID(int ownerId)
	{
		int id;
		do id = ownerId * MAX_VIEW_IDS + 1 + networkingPeer.lastViewId++ % (MAX_VIEW_IDS - 1); while (networkingPeer.views.ContainsKey(id));
		return id;
	}

	// The in-process cloud has the current time and nothing waits to be sent.
	public static void FetchServerTimestamp() { }
	public static void SendOutgoingCommands() { }

	static bool Idle() { return networkingPeer.state == ConnectionState.Connected && networkingPeer.room == null; }

	static Room FindRoom(string name) { return NetworkingPeer.s_Rooms.Find(r => r.app == networkingPeer.app && r.name == name); }

	static bool CanJoin(Room r) { return r.open && (r.maxPlayers == 0 || r.playerCount < r.maxPlayers); }

	static void Enter(NetworkingPeer peer, Room r)
	{
		peer.insideLobby = false;
		peer.player.ID = ++r.lastActor;
		foreach (PhotonPlayer p in r.players) p.peer.Post("OnPhotonPlayerConnected", peer.player);
		r.players.Add(peer.player);
		if (r.master == null) r.master = peer.player;
		peer.room = r;
		peer.Post("OnJoinedRoom");
	}

	static void Leave(NetworkingPeer peer)
	{
		Room r = peer.room;
		if (r == null) return;
		peer.room = null;
		r.players.Remove(peer.player);
		if (r.players.Count == 0) NetworkingPeer.s_Rooms.Remove(r);
		foreach (PhotonPlayer p in r.players) p.peer.Post("OnPhotonPlayerDisconnected", peer.player);
		if (r.master != peer.player || r.players.Count == 0) return;
		r.master = r.players[0];
		foreach (PhotonPlayer p in r.players) p.peer.Post("OnMasterClientSwitched", r.master);
	}

	// A SQL lobby filter of "key op number" terms joined by AND, as the game writes them.
	static bool Matches(Hashtable props, string filter)
	{
		if (string.IsNullOrEmpty(filter)) return true;
		foreach (string term in filter.Split(new[] { " AND " }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] t = term.Trim().Split(' ');
			object value;
			if (!props.TryGetValue(t[0], out value)) return false;
			int c = Convert.ToDouble(value).CompareTo(double.Parse(t[2]));
			bool ok = t[1] == "=" ? c == 0 : t[1] == "<>" ? c != 0 : t[1] == "<" ? c < 0 : t[1] == "<=" ? c <= 0 : t[1] == ">" ? c > 0 : c >= 0;
			if (!ok) return false;
		}
		return true;
	}
}
