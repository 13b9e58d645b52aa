/*
 * Pauses and resumes the game by setting Unity's Time.timeScale to a near-zero value or to 1. It
 * broadcasts "ManualPauseGame" only when the scale is not already at the target. IsPaused is true
 * only at that exact near-zero scale.
 */
using UnityEngine;
using MyDebug;

public static class TimeEx
{
    private const float PAUSE_SCALE = 0.00001f;
    private const float RESUME_SCALE = 1f;
    
    public static void PauseTime()
    {
        if(Time.timeScale != PAUSE_SCALE)
        {
            Messenger<bool>.Broadcast("ManualPauseGame", true);
        }
        Time.timeScale = PAUSE_SCALE;
    }

    public static void ResumeTime()
    {
        if(Time.timeScale != 1f)
        {
            Messenger<bool>.Broadcast("ManualPauseGame", false);
        }
        Time.timeScale = 1f;
    }

    public static bool IsPaused
    {
        get { return Time.timeScale == PAUSE_SCALE; }
    }
}
