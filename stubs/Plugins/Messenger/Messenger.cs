// Stand-in for the Messenger event bus: listeners by message name; Broadcast calls those registered at that moment.
using System;
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);
public delegate void Callback<T, U, V, W>(T arg1, U arg2, V arg3, W arg4);
public delegate void Callback<T, U, V, W, X, Y>(T arg1, U arg2, V arg3, W arg4, X arg5, Y arg6);

// A message nobody listens to is dropped; a listener or broadcast of another signature than the
// message's listeners throws (Delegate.Combine, cast).
static class MessengerTable
{
	static readonly Dictionary<string, Delegate> s_Listeners = new Dictionary<string, Delegate>();

	public static void Add(string eventType, Delegate handler)
	{
		s_Listeners.TryGetValue(eventType, out Delegate d);
		s_Listeners[eventType] = Delegate.Combine(d, handler);
	}

	public static void Remove(string eventType, Delegate handler)
	{
		if (s_Listeners.TryGetValue(eventType, out Delegate d) && (d = Delegate.Remove(d, handler)) != null) s_Listeners[eventType] = d;
		else s_Listeners.Remove(eventType);
	}

	public static T Get<T>(string eventType) where T : Delegate
	{
		s_Listeners.TryGetValue(eventType, out Delegate d);
		return (T)d;
	}
}

public static class Messenger
{
	public static void AddListener(string eventType, Callback handler) { MessengerTable.Add(eventType, handler); }
	public static void RemoveListener(string eventType, Callback handler) { MessengerTable.Remove(eventType, handler); }
	public static void Broadcast(string eventType) { MessengerTable.Get<Callback>(eventType)?.Invoke(); }
}

public static class Messenger<T>
{
	public static void AddListener(string eventType, Callback<T> handler) { MessengerTable.Add(eventType, handler); }
	public static void RemoveListener(string eventType, Callback<T> handler) { MessengerTable.Remove(eventType, handler); }
	public static void Broadcast(string eventType, T arg1) { MessengerTable.Get<Callback<T>>(eventType)?.Invoke(arg1); }
}

public static class Messenger<T, U>
{
	public static void AddListener(string eventType, Callback<T, U> handler) { MessengerTable.Add(eventType, handler); }
	public static void RemoveListener(string eventType, Callback<T, U> handler) { MessengerTable.Remove(eventType, handler); }
	public static void Broadcast(string eventType, T arg1, U arg2) { MessengerTable.Get<Callback<T, U>>(eventType)?.Invoke(arg1, arg2); }
}

public static class Messenger<T, U, V>
{
	public static void AddListener(string eventType, Callback<T, U, V> handler) { MessengerTable.Add(eventType, handler); }
	public static void RemoveListener(string eventType, Callback<T, U, V> handler) { MessengerTable.Remove(eventType, handler); }
	public static void Broadcast(string eventType, T arg1, U arg2, V arg3) { MessengerTable.Get<Callback<T, U, V>>(eventType)?.Invoke(arg1, arg2, arg3); }
}

public static class Messenger<T, U, V, W>
{
	public static void AddListener(string eventType, Callback<T, U, V, W> handler) { MessengerTable.Add(eventType, handler); }
	public static void RemoveListener(string eventType, Callback<T, U, V, W> handler) { MessengerTable.Remove(eventType, handler); }
	public static void Broadcast(string eventType, T arg1, U arg2, V arg3, W arg4) { MessengerTable.Get<Callback<T, U, V, W>>(eventType)?.Invoke(arg1, arg2, arg3, arg4); }
}

public static class Messenger<T, U, V, W, X, Y>
{
	public static void AddListener(string eventType, Callback<T, U, V, W, X, Y> handler) { MessengerTable.Add(eventType, handler); }
	public static void RemoveListener(string eventType, Callback<T, U, V, W, X, Y> handler) { MessengerTable.Remove(eventType, handler); }
	public static void Broadcast(string eventType, T arg1, U arg2, V arg3, W arg4, X arg5, Y arg6) { MessengerTable.Get<Callback<T, U, V, W, X, Y>>(eventType)?.Invoke(arg1, arg2, arg3, arg4, arg5, arg6); }
}
