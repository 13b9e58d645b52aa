/*
 * Extensions for parsing a vector string, merging dictionaries, and waiting out an Animation clip
 * inside a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 游戏里用到的扩展方法
public static class ExtensionMethods
{
    public static Vector3 StringToVector3(this string text)
    {
        return DataUtil.ParseVector3(text);
    }

    //! 把 other 的键值并入(同键覆盖)
    public static void Merge<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, Dictionary<TKey, TValue> other)
    {
        foreach (KeyValuePair<TKey, TValue> pair in other)
        {
            dictionary[pair.Key] = pair.Value;
        }
    }

    //! 播放动画直到结束再回调(协程); useTimeScale 为 false 时按真实时间
    public static IEnumerator Play(this Animation animation, string clipName, bool useTimeScale, Action onComplete)
    {
        animation.Play(clipName);
        float length = animation[clipName].length;
        // The loop counts time itself instead of asking the animation. A zero-length clip calls
        // back at once without yielding, and with useTimeScale true at time scale 0, deltaTime
        // stays 0 and it never completes.
        for (float t = 0f; t < length; t += useTimeScale ? Time.deltaTime : Time.unscaledDeltaTime)
        {
            yield return null;
        }
        if (onComplete != null)
        {
            onComplete();
        }
    }
}
