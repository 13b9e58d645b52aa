// Part of the chat stand-ins (LeanCloud, RongCloud): the in-process message service. A client logs in with an id;
// a conversation's members are ids (those that joined, read or wrote it, as the app server would have added them);
// what is sent is kept and reaches the other members logged in, each handled with its own client current.
// The bindings act on Current; a test may make another client and switch to it.
using System;
using System.Collections.Generic;

public class ChatClient<C, M> where C : ChatClient<C, M>, new()
{
	static readonly List<C> s_Clients = new List<C>();
	static readonly Dictionary<string, HashSet<string>> s_Members = new Dictionary<string, HashSet<string>>();
	static readonly Dictionary<string, List<M>> s_History = new Dictionary<string, List<M>>();
	public static C Current = new C();
	public string Id;

	protected ChatClient() { s_Clients.Add((C)this); }

	static T Get<T>(Dictionary<string, T> map, string key) where T : new()
	{
		T value;
		if (!map.TryGetValue(key, out value)) map[key] = value = new T();
		return value;
	}

	internal static void AddMember(string conversation, string id) { Get(s_Members, conversation).Add(id); }
	internal static void RemoveMember(string conversation, string id) { Get(s_Members, conversation).Remove(id); }
	internal void Join(string conversation) { AddMember(conversation, Id); }
	internal void Leave(string conversation) { RemoveMember(conversation, Id); }

	internal List<M> History(string conversation)
	{
		Join(conversation);
		return Get(s_History, conversation);
	}

	internal void Send(string conversation, M message, bool keep, Action<C> deliver)
	{
		if (keep) Get(s_History, conversation).Add(message);
		HashSet<string> members = Get(s_Members, conversation);
		foreach (C c in s_Clients.ToArray())
		{
			if (c != this && c.Id != null && members.Contains(c.Id)) As(c, () => deliver(c));
		}
	}

	internal static void Raise<T>(C c, Action<T> handler, T arg)
	{
		if (handler != null) As(c, () => handler(arg));
	}

	internal static void As(C c, Action action)
	{
		if (action == null) return;
		C current = Current;
		Current = c;
		try { action(); } finally { Current = current; }
	}
}
