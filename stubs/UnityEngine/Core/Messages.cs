// Part of the engine stand-in: finds and calls the "magic" methods of MonoBehaviours by name
// (Awake, Update, SendMessage targets, Invoke targets), as Unity does, whatever their access.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();

		internal static MethodInfo[] Find(Type type, string name)
		{
			MethodInfo[] result;
			if (s_Cache.TryGetValue((type, name), out result)) return result;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
					bool overridden = false;
					foreach (MethodInfo seen in list)
					{
						if (seen.GetBaseDefinition() == m.GetBaseDefinition() || SameSignature(seen, m)) { overridden = true; break; }
					}
					if (!overridden) list.Add(m);
				}
			}
			result = list.ToArray();
			s_Cache[(type, name)] = result;
			return result;
		}

		static bool SameSignature(MethodInfo a, MethodInfo b)
		{
			ParameterInfo[] pa = a.GetParameters(), pb = b.GetParameters();
			if (pa.Length != pb.Length) return false;
			for (int i = 0; i < pa.Length; i++)
			{
				if (pa[i].ParameterType != pb[i].ParameterType) return false;
			}
			return true;
		}

		internal static MethodInfo FindNoArgs(Type type, string name)
		{
			foreach (MethodInfo m in Find(type, name))
			{
				if (m.GetParameters().Length == 0) return m;
			}
			return null;
		}

		/// <summary>Calls the method; the one-argument overload when an argument fits, else the
		/// one without. Returns the method's result; exceptions are logged as Unity logs them.</summary>
		internal static object Invoke(Component target, string name, object arg, bool hasArg)
		{
			MethodInfo chosen = Choose(target.GetType(), name, arg, hasArg);
			if (chosen == null) return null;
			return Call(target, chosen, arg);
		}

		static MethodInfo Choose(Type type, string name, object arg, bool hasArg)
		{
			MethodInfo noArgs = null;
			foreach (MethodInfo m in Find(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { noArgs = m; continue; }
				if (hasArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg) || ps[0].ParameterType.IsPrimitive && arg.GetType().IsPrimitive)) return m;
				if (!hasArg && ps[0].IsOptional) return m;
			}
			if (noArgs != null) return noArgs;
			foreach (MethodInfo m in Find(type, name))
			{
				if (m.GetParameters().Length == 1 && !hasArg) return m;
			}
			return null;
		}

		internal static object Call(object target, MethodInfo m, object arg)
		{
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		/// <summary>SendMessage on one GameObject: every MonoBehaviour that has the method.</summary>
		internal static bool Send(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.m_Destroyed) continue;
				MethodInfo m = Choose(mb.GetType(), name, value, true);
				if (m == null) continue;
				received = true;
				object result = Call(mb, m, value);
				IEnumerator routine = result as IEnumerator;
				if (routine != null && go.activeInHierarchy) Engine.StartCoroutine(mb, routine, name);
			}
			return received;
		}
	}
}
