/*
 * Keeps the battle clock as one scene-wide component reached through Inst. Single-player timing
 * runs a once-per-second coroutine that advances gameTime and recomputes displayTime. It counts
 * down when a positive limit is set and counts up otherwise. PvP timing instead takes elapsed
 * seconds from Photon network time, or from local real time when offline or disconnected, and
 * pushes the remaining time to PvpController. Time from finished rounds is added into storedTime,
 * so TotalFightTime can report the whole fight.
 */
using UnityEngine;
using System.Collections;

public class FightTimeMgr : MonoBehaviour
{
    private float gameTime = 0;                 //可以大于limitTime
    private float limitTime = 0;
    private float displayTime = 0;              //倒计时或者正计时
	private bool timing = false;
    //保底用的数据
    private double pvpBeginPhotonTime = 0;
    private float pvpBeginGameTime = -1;        //由本地start或断线重连赋值
    private int roundTime = 0;
    
    private float storedTime = 0f;              //每一局结束时缓存总时间，结算时加上.

    private static FightTimeMgr _instance;
    /// <summary>
    /// Finds an existing FightTimeMgr in the scene and creates a new GameObject with one only if
    /// none is found. Awake also assigns the instance, so the most recently awakened component
    /// replaces any earlier one.
    /// </summary>
    public static FightTimeMgr Inst
	{
		get 
		{
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType(typeof(FightTimeMgr)) as FightTimeMgr;
				if (_instance ==null)
				{
					GameObject go = new GameObject("FightTimeMgr");
					_instance = go.AddComponent<FightTimeMgr>();
				}
			}
			return _instance;
		}
	}

    public float TotalFightTime
    {
        get
        {
            return gameTime + storedTime;
        }
    }

    public float DisplayTime
    {
        get
        {
            // PvpTiming can drive displayTime below zero, so callers of this property see zero
            // instead.
            if (displayTime <= 0)
            {
                return 0;
            }
            return displayTime;
        }
    }

    public bool IsCountDown
    {
        get
        {
            return limitTime > 0;
        }
    }

	void Awake()
	{
		_instance = this;
	}

	void OnDestroy()
	{
		_instance = null;
	}

    public void Timing()
    {
        // A limit of -1 makes IsCountDown false, so the clock counts up from zero.
        Timing(-1);
    }

    public void Timing(float limitTime)          //随时可以重置计时
    {
        timing = true;
        this.limitTime = limitTime;
        gameTime = 0;
        CalcDisplayTime();
        // Stopping the coroutine by name before starting it keeps only one Timing_Ienum loop
        // running, so repeated calls do not make the clock tick faster.
        StopCoroutine("Timing_Ienum");
        StartCoroutine("Timing_Ienum");
    }

    public void ReTiming(float limitTime)        
    {
        if (timing)
        {
            // The new limit is relative to the time already elapsed. For example, gameTime 40 with
            // limitTime 30 gives a limit of 70, so 30 seconds remain. Nothing happens unless
            // timing is active.
            this.limitTime = gameTime + limitTime;
            CalcDisplayTime();
            StopCoroutine("Timing_Ienum");
            StartCoroutine("Timing_Ienum");
        }
    }

    public void SetPvpBeginTime(double photonTime, int gameTime, bool needRestartTiming = true)
    {
        MyDebug.Debug.Log(string.Format("SetPvpBeginTime {0}", photonTime));
        pvpBeginPhotonTime = photonTime;
        // A positive pvpBeginGameTime means a round already began locally. The incoming gameTime
        // (the parameter, not the field) is then reduced by the local seconds elapsed beyond
        // roundTime. Example: 180, with 200 s since the start and roundTime 180, gives 180 - 20 =
        // 160, clamped to the range 1 to 180.
        if (pvpBeginGameTime > 0)       //断线重连时计时不重置
        {
            int newGameTime = gameTime - (int)(Time.realtimeSinceStartup - pvpBeginGameTime - roundTime);
            gameTime = Mathf.Clamp(newGameTime, 1, gameTime);
        }
        else
        {
            pvpBeginGameTime = Time.realtimeSinceStartup;
        }

        if (needRestartTiming)
        {
            StartCoroutine(PvpTiming(gameTime));
        }
        else
        {
            // Without a restart, the round length and display are set directly, so
            // StorePassedFightTimeThisRound still adds this round.
            roundTime = gameTime;
            displayTime = gameTime;
        }
    }

	public void StopTiming()
	{
		// Timing_Ienum checks this flag on each pass and exits once it is false.
		timing = false;
	}

    public void ResumeTiming()
    {
        // Only sets the flag. A loop that has already exited is started again only by Timing or
        // ReTiming.
        timing = true;
    }

    //目前只是显示一下时间
    public bool IsTimeOut()
    {
        // Only a countdown can time out. With limitTime at zero or below this returns false.
        if ((limitTime > 0) && (gameTime >= limitTime))
        {
            return true;
        }
        return false;
    }

    public void StorePassedFightTime(float passedTime)
    {
        storedTime += passedTime; 
    }

    public void StorePassedFightTimeThisRound()
    {
        // Adds the round's full length in seconds, not the seconds actually elapsed.
        StorePassedFightTime(roundTime);
    }

	IEnumerator Timing_Ienum()				//用时间来计时
	{
		while (timing)
		{
            // While BattleManager reports a movie playing, the clock holds still, but the loop
            // keeps waiting one second per pass.
            if (BattleManager.Inst != null)
            {
                if (BattleManager.Inst.isInMovie == false)
                {
                    gameTime += 1;      //time.delta不准确，find lost target并倍速时偏差非常大, 临时解决办法是失败结束本局球.
                }
            }
            else
            {
                gameTime += 1;
            }
            CalcDisplayTime();
			// Each pass adds exactly one second after a one-second wait, so the clock moves in
			// whole seconds.
			yield return Yielders.GetWaitForSeconds(1);
		}
	}

    IEnumerator PvpTiming(int gameTime)
    {
        float lastTime = Time.realtimeSinceStartup;

        roundTime = gameTime;
        displayTime = gameTime;
        while (true)
        {
            // Waits frame by frame until a full real-time second has passed. realtimeSinceStartup
            // ignores Time.timeScale.
            while (Time.realtimeSinceStartup - lastTime < 1)
            {
                yield return null;
            }
            lastTime = Time.realtimeSinceStartup;
            double passedTime = 0;
            // Offline or disconnected play falls back to local real time since the round began on
            // this device.
            if (PhotonNetwork.offlineMode || !PhotonNetwork.connected)
            {
                passedTime = Time.realtimeSinceStartup - pvpBeginGameTime;
            }
            else
            {
                passedTime = PhotonNetwork.time - pvpBeginPhotonTime;
            }
            //保证streamdata没有更新时时间不会停止.
            if (PvpController.Inst.IsFighting)
            {

                // Example: roundTime 180 with 30 seconds passed gives displayTime 150 and gameTime
                // 30. Only gameTime is clamped to the round length.
                displayTime = roundTime - (float)passedTime;
                this.gameTime = Mathf.Clamp((float)passedTime, 0f, roundTime);
                PvpController.Inst.OnUpdateShowTime(displayTime);
            }

            // The coroutine ends when the round clock reaches zero. While PvpController is not
            // fighting, displayTime is not updated and the loop keeps running.
            if (displayTime <= 0)
            {
                yield break;
            }
            yield return null;
        }
    }

    private void CalcDisplayTime()
    {
        if (limitTime > 0)
        {
            // Example: a limit of 60 with 45 elapsed seconds shows 15. Without a limit, the
            // elapsed seconds are shown.
            displayTime = limitTime - gameTime;
        }
        else
        {
            displayTime = gameTime;
        }
        if (displayTime < 0)
        {
            displayTime = 0;
        }
    }
}
