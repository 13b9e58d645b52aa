/*
 * Starts the shared ping measurement unless one has already run.
 */
using UnityEngine;
using MyDebug;

public class PVPPingTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (!MyPingManager.isPinged)
        {
            MyPingManager.startPing();
        }
	}
}
