// Stand-in for Photon PUN's NetworkingPeer and PhotonHandler: one client of the in-process Photon cloud (the rooms
// are shared by all clients in the process). PhotonNetwork acts on the current one; a test may make another and
// switch PhotonNetwork.networkingPeer to it. What reaches a client waits in its queue until the handler runs it
// (while isMessageQueueRunning); callbacks are sent, as PUN sends them, as messages to the GameObjects of
// SendMonoMessageTargets or, when that is null, of all MonoBehaviours that no other client claims.
using System;
using System.Collections.Generic;
using UnityEngine;

public class NetworkingPeer
{
	internal static readonly List<NetworkingPeer> s_Peers = new List<NetworkingPeer>();
	internal static readonly List<Room> s_Rooms = new List<Room>();

	public HashSet<GameObject> SendMonoMessageTargets;
	internal readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
	readonly Queue<Action> m_Incoming = new Queue<Action>();
	internal readonly PhotonPlayer player;
	internal ConnectionState state;
	internal string address, app;
	internal bool insideLobby, offlineMode, queueRunning = true;
	internal Room room;
	internal int lastViewId;

	public NetworkingPeer()
	{
		player = new PhotonPlayer(this);
		s_Peers.Add(this);
	}

	internal bool isMaster { get { return offlineMode || room != null && room.master == player; } }

	public void RegisterPhotonView(PhotonView view)
	{
		view.peer = this;
		views[view.viewID] = view;
	}

	public void RemovePhotonView(PhotonView view)
	{
		PhotonView known;
		if (views.TryGetValue(view.viewID, out known) && known == view) views.Remove(view.viewID);
	}

	internal void Post(Action action)
	{
		m_Incoming.Enqueue(action);
		PhotonHandler.Ensure();
	}

	internal void Post(string callback, object arg = null) { Post(() => SendMonoMessage(callback, arg)); }

	void SendMonoMessage(string method, object arg)
	{
		HashSet<GameObject> done = new HashSet<GameObject>();
		foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
		{
			GameObject go = mb.gameObject;
			if (done.Add(go) && (SendMonoMessageTargets != null ? SendMonoMessageTargets.Contains(go) : !s_Peers.Exists(p => p.SendMonoMessageTargets != null && p.SendMonoMessageTargets.Contains(go))))
			{
				go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	internal void Dispatch()
	{
		while (queueRunning && m_Incoming.Count > 0) m_Incoming.Dequeue()();
	}

	// Sends what the own views' observed components write to the same views of the others in the room.
	internal void Serialize()
	{
		foreach (PhotonView view in new List<PhotonView>(views.Values))
		{
			if (view == null || view.observed == null || view.synchronization == ViewSynchronization.Off || !view.isMine) continue;
			List<object> data = new List<object>();
			view.Serialize(new PhotonStream(true, data));
			if (data.Count == 0) continue;
			int id = view.viewID;
			foreach (PhotonPlayer p in room.players)
			{
				NetworkingPeer to = p.peer;
				if (to == this) continue;
				to.Post(() =>
				{
					PhotonView other;
					if (to.views.TryGetValue(id, out other) && other != null && other.observed != null) other.Serialize(new PhotonStream(false, data));
				});
			}
		}
	}
}

public class PhotonHandler : MonoBehaviour
{
	public static Type PingImplementation = typeof(PingNativeDynamic);
	static PhotonHandler s_Inst;
	float m_NextSerialize;

	internal static void Ensure()
	{
		if (s_Inst != null) return;
		GameObject go = new GameObject("PhotonMono");
		DontDestroyOnLoad(go);
		s_Inst = go.AddComponent<PhotonHandler>();
	}

	void Update()
	{
		NetworkingPeer current = PhotonNetwork.networkingPeer;
		bool serialize = Time.realtimeSinceStartup >= m_NextSerialize;
		if (serialize) m_NextSerialize = Time.realtimeSinceStartup + 0.1f;
		try
		{
			foreach (NetworkingPeer peer in NetworkingPeer.s_Peers.ToArray())
			{
				PhotonNetwork.networkingPeer = peer;
				if (serialize && peer.room != null) peer.Serialize();
				peer.Dispatch();
			}
		}
		finally
		{
			PhotonNetwork.networkingPeer = current;
		}
	}
}
