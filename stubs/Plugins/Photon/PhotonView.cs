// Stand-in for Photon PUN's PhotonView and Photon.MonoBehaviour: a view belongs to the client that registered it
// (on setting viewID, or on Awake when a scene or prefab gave it viewIdField); an RPC runs the [RPC] methods of the
// same view (same viewID) on the target clients, at once on the sender's own; as in PUN, a view no client registered
// (a scene view left with ID 0) is looked up among the objects.
using System;
using System.Reflection;
using UnityEngine;

public class PhotonView : MonoBehaviour
{
	public Component observed;
	public ViewSynchronization synchronization;
	public OnSerializeTransform onSerializeTransformOption;
	[SerializeField] int viewIdField;
	internal NetworkingPeer peer;

	NetworkingPeer Peer { get { return peer ?? PhotonNetwork.networkingPeer; } }

	public int viewID
	{
		get { return viewIdField; }
		set
		{
			Peer.RemovePhotonView(this);
			viewIdField = value;
			PhotonNetwork.networkingPeer.RegisterPhotonView(this);
		}
	}

	void Awake()
	{
		if (viewIdField != 0) PhotonNetwork.networkingPeer.RegisterPhotonView(this);
	}

	public int ownerId { get { return viewIdField / PhotonNetwork.MAX_VIEW_IDS; } }
	public bool isSceneView { get { return ownerId == 0; } }
	public bool isMine { get { return ownerId == Peer.player.ID || isSceneView && Peer.isMaster; } }

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		Room room = Peer.room;
		if (room == null) return;
		foreach (PhotonPlayer p in room.players.ToArray())
		{
			if (target == PhotonTargets.Others ? p != Peer.player : target == PhotonTargets.All || p == room.master) RPC(methodName, p, parameters);
		}
	}

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		object[] args = parameters ?? new object[0];
		if (targetPlayer == null || Peer.room == null || targetPlayer.peer.room != Peer.room) return;
		if (targetPlayer.peer == Peer)
		{
			Execute(methodName, args);
			return;
		}
		int id = viewIdField;
		NetworkingPeer to = targetPlayer.peer;
		to.Post(() =>
		{
			PhotonView view;
			if (to.views.TryGetValue(id, out view) || (view = Array.Find(FindObjectsOfType<PhotonView>(), v => v.viewIdField == id && v.peer == null)) != null) view.Execute(methodName, args);
			else Debug.LogWarning("Received RPC " + methodName + " for view ID " + id + " but this PhotonView does not exist");
		});
	}

	void Execute(string methodName, object[] args)
	{
		foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
		{
			MethodInfo m = FindRpc(mb.GetType(), methodName, args.Length);
			if (m != null) m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	static MethodInfo FindRpc(Type type, string name, int argCount)
	{
		for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name == name && m.GetParameters().Length == argCount && m.IsDefined(typeof(UnityEngine.RPC), true)) return m;
			}
		}
		return null;
	}

	internal void Serialize(PhotonStream stream)
	{
		MethodInfo m = observed.GetType().GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (m != null) m.Invoke(observed, BindingFlags.DoNotWrapExceptions, null, new object[] { stream, new PhotonMessageInfo() }, null);
	}

	void OnDestroy()
	{
		if (peer != null) peer.RemovePhotonView(this);
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}
