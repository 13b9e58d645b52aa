/*
 * Measures round-trip times to two Photon hosts on two background threads and keeps a running
 * average per host in a shared static array. startPing zeroes the array, sets the worker counter
 * to 2 and launches one thread per host. Each thread runs PingSocketByDomain, which rewrites its
 * own slot after each counted attempt and then decrements the counter. The thread that brings the
 * counter to zero logs the results and sets isPinged. Readers index the array by casting a
 * CloudServerRegion to int, and GetMinPingIndex returns -1 until isPinged is set.
 */
using UnityEngine;
using System.Threading;
using System.Net.Sockets;
using System.Diagnostics;
using ExitGames.Client.Photon;
using MyDebug;

public class MyPingManager
{

	//whether the ping list has been set
	public static bool isPinged = false;


	public static bool IgnoreInitialAttempt = true;
	public static int MaxMilliseconsPerPing = 800;                    // timeout for one ping
	public static int Attempts = 8;
	/// <summary>
	/// Counts worker threads still pinging; startPing sets it to 2 and each worker decrements it
	/// when done.
	/// </summary>
	private static int PingRunning = 0;

	//The last ping 2 customs(China and US)
	private const int photonServerNum = 2;

	/// <summary>
	/// Slot 0 is written by ThreadChina and slot 1 by ThreadUS, in milliseconds capped at
	/// MaxMilliseconsPerPing.
	/// </summary>
	private static int[] pingList = new int[photonServerNum];

	private static double startTime = 0;
	private static double LastPingTime = 0;

    public static int getPing(CloudServerRegion region)
    {
        int num = (int)region;
        return pingList[num];
    }

	public static int getNowRegionPing()
	{
		CloudServerRegion region = ServerSettings.FindRegionOfServerAddress (PhotonDataMgr.inst.ServerAddress);
		int num = (int)region;
		return pingList[num];
	}

    /// <summary>
    /// 获取最小ping的索引值
    /// </summary>
    /// <returns></returns>
	public static int GetMinPingIndex()
	{
		int minPing = int.MaxValue;
		int index = -1;
		// Stays -1 while isPinged is false; because the comparison is strict, a tie keeps the
		// lower index, so {120, 120} gives 0.
		if (isPinged)
		{
			for (int i = 0; i < pingList.Length; i++)
			{
				if (pingList[i] < minPing)
				{
					minPing = pingList[i];
					index = i;
				}
			}
		}
		return index;
	}

	public static void startPing()
	{
		// A nonzero counter means the previous round has not finished, so a second call returns
		// without touching the array.
		if (PingRunning > 0)
		{
			MyDebug.Debug.Log("is running!!!!");
			return;
		}
			
		for (int i = 0; i < pingList.Length; i++)
		{
			pingList[i] = 0;
		}
		startTime = getNowTime();
		PingRunning = 2;
		Loom.StartSingleThread(ThreadChina, System.Threading.ThreadPriority.Highest,true);
		Loom.StartSingleThread(ThreadUS, System.Threading.ThreadPriority.Highest,true);
	}

	private static void ThreadChina()
	{
		PingSocketByDomain(DataMgrSingleton<PhotonParamMgr>.Inst.PhotonChina, pingList, 0);
	}

	private static void ThreadUS()
	{
		PingSocketByDomain(DataMgrSingleton<PhotonParamMgr>.Inst.PhotonAmeriacn, pingList, 1);
	}

	private static double getNowTime()
	{
		System.TimeSpan ts = System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
		double milis = ts.TotalMilliseconds;
		return milis;
	}

	public static void PingSocketByDomain(string domain, int[] pingList, int index)
	{
		// Starting at the timeout value means a host whose first StartPing throws reports the
		// maximum.
		pingList [index] = MaxMilliseconsPerPing;
		bool ignoreThisResult;
		PhotonPing pingtemp;
		float time = 0;
		int num = 0;
		for (int i = 0; i < Attempts; i++)
		{
			double now = getNowTime();
			// Waits until 150 ms have passed since the last attempt, checking every 30 ms;
			// LastPingTime is shared by both threads.
			while ((now - LastPingTime) < 150) {
				Thread.Sleep (30);
				now = getNowTime();
			};
			LastPingTime = now;
			ignoreThisResult = false;

			System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
			sw.Start();

			try
			{
				if (PhotonHandler.PingImplementation == typeof (PingNativeDynamic))
				{
					MyDebug.Debug.Log("Using constructor for new PingNativeDynamic()");
					pingtemp = new PingNativeDynamic ();
				}
				else
				{
					pingtemp = (PhotonPing)System.Activator.CreateInstance (PhotonHandler.PingImplementation);
				}

				pingtemp.StartPing(domain);
			}
			catch (System.Exception e)
			{
				MyDebug.Debug.Log ("catched: " + e);
				//If no network, break for loop
				break;
			}
			// Polls every 5 ms; reaching the timeout marks the attempt as ignored instead of using
			// its reply time.
			while (!pingtemp.Done())
			{
				if (sw.ElapsedMilliseconds >= MaxMilliseconsPerPing)
				{
					ignoreThisResult = true;
					sw.Stop();
					break;
				}
				Thread.Sleep(5);
			}

			int replytime = (int)sw.ElapsedMilliseconds;
			replytime = replytime > MaxMilliseconsPerPing ? MaxMilliseconsPerPing : replytime;

			// With the default settings, attempt 0 only warms up and is never added to the
			// average.
			if (IgnoreInitialAttempt && i == 0)
			{
				// the initial attempt is not counted
			}
			else if (pingtemp.Successful && !ignoreThisResult)
			{
				time += replytime;
				num++;
				if (IgnoreInitialAttempt)
				{
					// The divisor i counts attempts from 1 onward, so replies of 100 and 120 ms at
					// i=1 and i=2 store 100 and then 110.
					pingList[index] = (int)(time / i);
				}
				else
				{
					pingList[index] = (int)(time / (i + 1));
				}
			}
			else if(ignoreThisResult)
			{
				// A timeout counts as a full MaxMilliseconsPerPing, so 100 ms at i=1 followed by a
				// timeout at i=2 stores (100+800)/2 = 450.
				time += MaxMilliseconsPerPing;
				if (IgnoreInitialAttempt)
				{
					pingList[index] = (int)(time / i);
				}
				else
				{
					pingList[index] = (int)(time / (i + 1));
				}
			}
			pingtemp.Dispose();
		}
		PingRunning --;
		
		if (PingRunning == 0)
		{
			MyDebug.Debug.Log("usedtime:" + (getNowTime () - startTime).ToString());

			MyDebug.Debug.Log ("pingList:");
			for (int i = 0; i < pingList.Length; i++)
				MyDebug.Debug.Log (pingList [i]);
			
			isPinged = true;
		}
	}
}
