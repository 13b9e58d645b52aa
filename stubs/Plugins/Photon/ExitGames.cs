// Stand-in for Photon's ExitGames.Client.Photon types the game uses: Hashtable and PhotonPing (the in-process cloud answers a ping at once).
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		internal void Merge(Hashtable props)
		{
			if (props == null) return;
			foreach (KeyValuePair<object, object> e in new List<KeyValuePair<object, object>>(props))
			{
				if (e.Value == null) Remove(e.Key); else this[e.Key] = e.Value;
			}
		}
	}

	public class PhotonPing : IDisposable
	{
		public bool Successful;
		public bool StartPing(string ip) { Successful = true; return true; }
		public bool Done() { return true; }
		public void Dispose() { }
	}
}

public class PingNativeDynamic : ExitGames.Client.Photon.PhotonPing { }
