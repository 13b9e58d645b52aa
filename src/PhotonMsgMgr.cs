/*
 * Receives Photon's Mono callbacks and passes them on to the game. Awake keeps this object across
 * scene loads and makes its GameObject the only entry in the networking peer's
 * SendMonoMessageTargets; OnDestroy sets that set back to null. Each callback first broadcasts a
 * Messenger event. Five of them then also invoke a single handler, if the current operation
 * registered one. Register methods overwrite the handler rather than add to it, so only the most
 * recent caller is notified, and UnRegister sets it to null. The remaining callbacks only
 * broadcast.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Photon 回调的唯一接收者: 转给当前操作登记的回调, 并经 Messenger 广播给游戏的监听者
public class PhotonMsgMgr : MonoSingleton<PhotonMsgMgr>
{
	private Action onConnectedToMaster;
	private Action<DisconnectCause> onFailedToConnectToPhoton;
	private Action onJoinedRoom;
	private Action<object[]> onPhotonCreateRoomFailed;
	private Action<object[]> onPhotonJoinRoomFailed;

	private void Awake () {
		DontDestroyOnLoad(gameObject);
		PhotonNetwork.networkingPeer.SendMonoMessageTargets = new HashSet<GameObject> { gameObject };
	}

	private void OnDestroy () {
		PhotonNetwork.networkingPeer.SendMonoMessageTargets = null;
	}

	/// <summary>
	/// Only one handler is kept per callback. Registering a second one silently drops the first.
	/// </summary>
	public void RegisterOnConnectedToMasterEventEvent (Action handler) { onConnectedToMaster = handler; }

	public void UnRegisterOnConnectedToMasterEventEvent () { onConnectedToMaster = null; }

	public void RegisterOnFailedToConnectToPhotonEvent (Action<DisconnectCause> handler) { onFailedToConnectToPhoton = handler; }

	public void UnRegisterOnFailedToConnectToPhotonEvent () { onFailedToConnectToPhoton = null; }

	public void RegisterOnJoinedRoomEvent (Action handler) { onJoinedRoom = handler; }

	public void UnRegisterOnJoinedRoomEvent () { onJoinedRoom = null; }

	public void RegisterOnPhotonCreateRoomFailedEvent (Action<object[]> handler) { onPhotonCreateRoomFailed = handler; }

	public void UnRegisterOnPhotonCreateRoomFailedEvent () { onPhotonCreateRoomFailed = null; }

	public void RegisterOnPhotonJoinRoomFailedEvent (Action<object[]> handler) { onPhotonJoinRoomFailed = handler; }

	public void UnRegisterOnPhotonJoinRoomFailedEvent () { onPhotonJoinRoomFailed = null; }

	private void OnConnectedToMaster () {
		Messenger.Broadcast("OnConnectedToMaster");
		if (onConnectedToMaster != null) onConnectedToMaster();
	}

	private void OnFailedToConnectToPhoton (DisconnectCause cause) {
		Messenger<DisconnectCause>.Broadcast("OnFailedToConnectToPhoton", cause);
		if (onFailedToConnectToPhoton != null) onFailedToConnectToPhoton(cause);
	}

	private void OnCreatedRoom () { Messenger.Broadcast("OnCreatedRoom"); }

	private void OnJoinedRoom () {
		Messenger.Broadcast("OnJoinedRoom");
		if (onJoinedRoom != null) onJoinedRoom();
	}

	private void OnPhotonCreateRoomFailed (object[] codeAndMsg) {
		// The broadcast carries no arguments. Only the registered handler receives codeAndMsg, and
		// the same holds for the join failure below.
		Messenger.Broadcast("OnPhotonCreateRoomFailed");
		if (onPhotonCreateRoomFailed != null) onPhotonCreateRoomFailed(codeAndMsg);
	}

	private void OnPhotonJoinRoomFailed (object[] codeAndMsg) {
		Messenger.Broadcast("OnPhotonJoinRoomFailed");
		if (onPhotonJoinRoomFailed != null) onPhotonJoinRoomFailed(codeAndMsg);
	}

	private void OnPhotonRandomJoinFailed () { Messenger.Broadcast("OnPhotonRandomJoinFailed"); }

	private void OnLeftRoom () { Messenger.Broadcast("OnLeftRoom"); }

	/// <summary>
	/// The event name here is "MasterSwitched", not the Photon callback name, so listeners must
	/// subscribe under that name.
	/// </summary>
	private void OnMasterClientSwitched (PhotonPlayer newMasterClient) { Messenger<PhotonPlayer>.Broadcast("MasterSwitched", newMasterClient); }

	/// <summary>
	/// Listeners get the player's ID as a string under "RemotePlayerDisconnect", not the
	/// PhotonPlayer itself.
	/// </summary>
	private void OnPhotonPlayerDisconnected (PhotonPlayer player) { Messenger<string>.Broadcast("RemotePlayerDisconnect", player.ID.ToString()); }

	private void OnDisconnectedFromPhoton () { Messenger.Broadcast("OnDisconnectedFromPhoton"); }

	public override void Release () {
	}
}
