/*
 * Every frame, while both transforms are set, client takes the master's world rotation.
 */
using UnityEngine;

public class SyncRatation : MonoBehaviour {
	
	public Transform master;
	
	public Transform client;
	
	void Update () {
		
		if(client != null && master!=null)
		{
			client.rotation = master.rotation;
		}
		
	}
}
