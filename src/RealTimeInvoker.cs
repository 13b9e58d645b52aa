/*
 * Keeps pairs of action and due time, measured on Time.realtimeSinceStartup, and in Update runs
 * each call whose due time has passed. Calls due in the same frame run in list order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 按真实时间(不受timeScale影响)延迟调用
public class RealTimeInvoker : MonoSingleton<RealTimeInvoker>
{
    private readonly List<KeyValuePair<Action, float>> calls = new List<KeyValuePair<Action, float>>();

    public static void InvokeDelay(Action action, float delay)
    {
        inst.calls.Add(new KeyValuePair<Action, float>(action, Time.realtimeSinceStartup + delay));
    }

    public static void CancelInvoke(Action action)
    {
        // Matches by delegate equality, so the same delegate that was scheduled must be passed.
        // Every pending copy of it is removed.
        inst.calls.RemoveAll(call => call.Key == action);
    }

    void Update()
    {
        for (int i = 0; i < calls.Count; )
        {
            if (calls[i].Value <= Time.realtimeSinceStartup)
            {
                Action action = calls[i].Key;
                // The call is removed before it is invoked, so an action that throws is not run
                // again. The index is not advanced, so the next entry is checked at the same
                // position.
                calls.RemoveAt(i);
                action();
            }
            else
            {
                i++;
            }
        }
    }

    public override void Release()
    {
    }
}
