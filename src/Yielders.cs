/*
 * Hands out shared coroutine yield objects: a single end-of-frame object, and one WaitForSeconds
 * for each distinct duration, made on first request and kept in a static dictionary for reuse.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 协程等待对象缓存, 避免每次new
/// </summary>
public static class Yielders
{
    public static readonly WaitForEndOfFrame EndOfFrame = new WaitForEndOfFrame();

    private static readonly Dictionary<float, WaitForSeconds> waitForSecondsCache = new Dictionary<float, WaitForSeconds>();

    public static WaitForSeconds GetWaitForSeconds(float seconds)
    {
        WaitForSeconds wait;
        // Keys are exact floats, so 0.5f and 0.50001f get separate entries, and entries are never
        // removed.
        if (!waitForSecondsCache.TryGetValue(seconds, out wait))
        {
            wait = new WaitForSeconds(seconds);
            waitForSecondsCache[seconds] = wait;
        }
        return wait;
    }
}
