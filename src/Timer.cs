/*
 * Keeps a game clock anchored to a start time. Setting GameStartTime parses a string, falling back
 * to the local clock. It then records the day, the seconds left in that day and Unity's real-time
 * counter. Now adds the real seconds elapsed since then.
 */
using UnityEngine;
using System;

public class Timer : MonoSingleton<Timer>
{
    const int daySeconds = 86400;
    int todayLeftSeconds;
    DateTime gameStartTime;
    string today;
    public string Today
    {
        get
        {
            return today;
        }

        private set
        {
            today = value;
        }
    }

    public DateTime Now
    {
        get
        {
            // For example, a start of 10:00:00 and 90 real seconds later gives 10:01:30.
            return gameStartTime.AddSeconds(Time.realtimeSinceStartup - realtimeSinceStartup);
        }
    }

    public string GameStartTime
    {
        set
        {
            if (!DateTime.TryParse(value, out gameStartTime))
            {
                gameStartTime = DateTime.Now;
            }
            date = gameStartTime.Date;
            Today = date.ToString("yyyy-MM-dd");
            // For example, a start at 18:00 leaves 86400 − 64800 = 21600 seconds.
            todayLeftSeconds = (int)(daySeconds - gameStartTime.TimeOfDay.TotalSeconds);
            realtimeSinceStartup = Time.realtimeSinceStartup;
            startCountTime = true;
        }
    }

    private DateTime date;
    private bool startCountTime;
    private float realtimeSinceStartup;

    void Awake()
    {
        GameStartTime = System.DateTime.Now.ToString();
    }

    public override void Release()
    {

    }
}
