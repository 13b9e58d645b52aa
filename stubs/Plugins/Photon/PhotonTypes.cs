// Stand-in for Photon PUN's players, rooms, stream and enums: plain data of the in-process cloud (NetworkingPeer).
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class PhotonPlayer
{
	public int ID { get; internal set; } = -1;
	public string name = string.Empty;
	public readonly Hashtable customProperties = new Hashtable();
	internal readonly NetworkingPeer peer;

	internal PhotonPlayer(NetworkingPeer peer) { this.peer = peer; }

	public bool isMasterClient { get { return peer.room != null && peer.room.master == this; } }

	/// <summary>
	/// This only merges into the shared player object; PUN also sends
	/// OnPhotonPlayerPropertiesChanged, which never comes here.
	/// </summary>
	public void SetCustomProperties(Hashtable propertiesToSet) { customProperties.Merge(propertiesToSet); }

	public static PhotonPlayer Find(int ID)
	{
		Room room = PhotonNetwork.room;
		return room == null ? null : room.players.Find(p => p.ID == ID);
	}
}

public class RoomInfo
{
	public string name;
	public bool open, visible;
	public byte maxPlayers;
	public Hashtable customProperties = new Hashtable();
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();

	public int playerCount { get { return players.Count; } }
}

public class Room : RoomInfo
{
	internal string app;
	internal PhotonPlayer master;
	internal int lastActor;

	/// <summary>
	/// No OnPhotonCustomRoomPropertiesChanged follows, unlike in PUN.
	/// </summary>
	public void SetCustomProperties(Hashtable propertiesToSet) { customProperties.Merge(propertiesToSet); }
}

public class RoomOptions
{
	public bool isOpen = true, isVisible = true;
	public byte maxPlayers;
	public Hashtable customRoomProperties;
	public string[] customRoomPropertiesForLobby;
}

public class TypedLobby
{
	public TypedLobby(string name, LobbyType type) { }
}

public class PhotonStream
{
	internal readonly List<object> data;
	int m_Read;
	public readonly bool isWriting;

	internal PhotonStream(bool write, List<object> data) { isWriting = write; this.data = data; }

	public bool isReading { get { return !isWriting; } }
	public void SendNext(object obj) { data.Add(obj); }
	public object ReceiveNext() { return data[m_Read++]; }
}

public struct PhotonMessageInfo { }

public class ServerSettings
{
	// The in-process cloud is in no cloud region; PUN answers EU for such an address.
	public static CloudServerRegion FindRegionOfServerAddress(string address) { return CloudServerRegion.EU; }
}

public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting, InitializingApplication }
public enum DisconnectCause { ExceptionOnConnect }
public enum CloudServerRegion { EU, US }
public enum PhotonTargets { All, Others, MasterClient }
public enum ViewSynchronization { Off, ReliableDeltaCompressed, Unreliable }
public enum OnSerializeTransform { PositionAndRotation }
public enum LobbyType { SqlLobby }
public enum MatchmakingMode { FillRoom }
