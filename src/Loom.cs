/*
 * Runs the action on a newly created dedicated thread with the given priority. Background threads
 * do not keep the process alive when it exits.
 */
using System;
using System.Threading;

// 后台线程
public static class Loom
{
    public static void StartSingleThread(Action action, ThreadPriority priority, bool runInBackground)
    {
        Thread thread = new Thread(() => action());
        thread.Priority = priority;
        thread.IsBackground = runInBackground;
        thread.Start();
    }
}
