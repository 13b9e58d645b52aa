// The engine stand-in's player loop: scene roots, the MonoBehaviour life cycle in Unity's order,
// coroutines, Invoke, Destroy at the end of the frame, and scene loading through the host's table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> Roots = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> s_DelayedDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<Type, MethodInfo[]> s_LoopMethods = new Dictionary<Type, MethodInfo[]>();
		static int s_NextOrder;
		static float s_FixedAccumulator;

		internal static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();
		static string s_PendingScene;
		static bool s_PendingAdditive;
		static AsyncOperation s_PendingOperation;
		internal static string LoadedScene = "";
		internal static bool QuitRequested;
		internal static bool InFrame;

		class InvokeEntry
		{
			public MonoBehaviour Target;
			public string Method;
			public float Time;
			public float Repeat;
		}

		// ---- roots ----
		internal static void RegisterRoot(GameObject go)
		{
			if (!Roots.Contains(go)) Roots.Add(go);
		}
		internal static void UnregisterRoot(GameObject go) { Roots.Remove(go); }

		internal static IEnumerable<GameObject> EnumerateGameObjects(bool includeInactive)
		{
			foreach (GameObject root in Roots.ToArray())
			{
				foreach (GameObject go in EnumerateTree(root, includeInactive)) yield return go;
			}
		}
		static IEnumerable<GameObject> EnumerateTree(GameObject go, bool includeInactive)
		{
			if (go.m_Destroyed || (!includeInactive && !go.m_ActiveSelf)) yield break;
			yield return go;
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				foreach (GameObject g in EnumerateTree(child.m_GameObject, includeInactive)) yield return g;
			}
		}
		internal static IEnumerable<Object> EnumerateSceneObjects(Type type, bool includeInactive)
		{
			foreach (GameObject go in EnumerateGameObjects(includeInactive))
			{
				if (type.IsInstanceOfType(go)) { yield return go; continue; }
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c.m_Destroyed || !type.IsInstanceOfType(c)) continue;
					Behaviour b = c as Behaviour;
					if (!includeInactive && (object)b != null && !b.m_Enabled) continue;
					yield return c;
				}
			}
		}

		// ---- life cycle ----
		internal static void OnComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb == null || c.m_GameObject.m_IsAsset || !c.m_GameObject.activeInHierarchy) return;
			Awake(mb);
			if (mb.m_Enabled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) Enable(mb);
		}

		static void Awake(MonoBehaviour mb)
		{
			mb.m_Awoken = true;
			mb.m_Order = s_NextOrder++;
			s_Behaviours.Add(mb);
			s_PendingStart.Add(mb);
			CallMessage(mb, "Awake");
		}
		static void Enable(MonoBehaviour mb)
		{
			mb.m_OnEnableCalled = true;
			CallMessage(mb, "OnEnable");
		}
		static void Disable(MonoBehaviour mb)
		{
			mb.m_OnEnableCalled = false;
			CallMessage(mb, "OnDisable");
		}

		static void CallMessage(MonoBehaviour mb, string name)
		{
			MethodInfo m = Messages.FindNoArgs(mb.GetType(), name);
			if (m == null) return;
			object result = Messages.Call(mb, m, null);
			IEnumerator routine = result as IEnumerator;
			// Any message that returns an IEnumerator, Awake and OnEnable included, starts a
			// coroutine here; Unity runs only some messages, such as Start, as coroutines and does
			// not run Awake as one.
			if (routine != null && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) StartCoroutine(mb, routine, name);
		}

		internal static void OnHierarchyActiveChanged(GameObject go, bool nowActive)
		{
			if (go.m_IsAsset) return;
			if (nowActive) ActivateTree(go);
			else DeactivateTree(go);
		}
		static void ActivateTree(GameObject go)
		{
			if (go.m_Destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.m_Destroyed || !go.activeInHierarchy) continue;
				if (!mb.m_Awoken) Awake(mb);
				if (mb.m_Enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && go.activeInHierarchy) Enable(mb);
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				if (child.m_GameObject.m_ActiveSelf) ActivateTree(child.m_GameObject);
			}
		}
		static void DeactivateTree(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.m_Destroyed) continue;
				if (mb.m_OnEnableCalled) Disable(mb);
				StopCoroutines(mb, x => true);
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				if (child.m_GameObject.m_ActiveSelf) DeactivateTree(child.m_GameObject);
			}
		}

		internal static void OnBehaviourEnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if ((object)mb == null || !mb.m_Awoken || mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
			if (mb.m_Enabled && !mb.m_OnEnableCalled) Enable(mb);
			else if (!mb.m_Enabled && mb.m_OnEnableCalled) Disable(mb);
		}

		// ---- destruction ----
		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (delay <= 0f) { if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj); }
			else s_DelayedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			if ((object)go != null) { DestroyGameObject(go); return; }
			Component c = obj as Component;
			if ((object)c != null)
			{
				if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
				DestroyComponent(c);
				return;
			}
			obj.OnDestroyInternal();
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.activeInHierarchy) DeactivateTree(go);
			Transform parent = go.m_Transform.m_Parent;
			DestroyTree(go);
			if ((object)parent != null) parent.m_Children.Remove(go.m_Transform);
			else UnregisterRoot(go);
		}
		static void DestroyTree(GameObject go)
		{
			if (go.m_Destroyed) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && mb.m_Awoken && !mb.m_Destroyed) CallMessage(mb, "OnDestroy");
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray()) DestroyTree(child.m_GameObject);
			foreach (Component c in go.m_Components.ToArray()) KillComponent(c);
			go.OnDestroyInternal();
		}
		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				if (mb.m_OnEnableCalled) Disable(mb);
				if (mb.m_Awoken) CallMessage(mb, "OnDestroy");
			}
			KillComponent(c);
			c.m_GameObject.m_Components.Remove(c);
		}
		static void KillComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				StopCoroutines(mb, x => true);
				CancelInvoke(mb, null);
			}
			c.OnDestroyInternal();
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine();
			c.m_Owner = owner;
			c.m_Root = routine;
			c.m_MethodName = methodName;
			c.m_Stack.Push(routine);
			s_Coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in s_Coroutines)
			{
				if (c.m_Owner == (object)owner && !c.m_Done && match(c)) c.m_Done = true;
			}
		}

		static void Step(Coroutine c)
		{
			c.m_WaitFor = null;
			c.m_ResumeTime = -1f;
			c.m_EndOfFrame = false;
			c.m_Fixed = false;
			while (!c.m_Done)
			{
				if (c.m_Owner.m_Destroyed) { c.m_Done = true; return; }
				IEnumerator top = c.m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					c.m_Done = true;
					return;
				}
				if (!moved)
				{
					c.m_Stack.Pop();
					if (c.m_Stack.Count == 0) c.m_Done = true;
					continue;
				}
				object current = top.Current;
				c.m_ResumeFrame = Time.frameCount + 1;
				if (current == null) return;
				if (current is WaitForSeconds) { c.m_ResumeTime = Time.time + ((WaitForSeconds)current).m_Seconds; c.m_RealTime = false; return; }
				if (current is WaitForEndOfFrame) { c.m_EndOfFrame = true; c.m_ResumeFrame = Time.frameCount; return; }
				if (current is WaitForFixedUpdate) { c.m_Fixed = true; return; }
				if (current is Coroutine || current is AsyncOperation || current is CustomYieldInstruction)
				{
					c.m_WaitFor = current;
					return;
				}
				IEnumerator nested = current as IEnumerator;
				if (nested != null) { c.m_Stack.Push(nested); continue; }
				return;
			}
		}

		static bool Ready(Coroutine c)
		{
			if (Time.frameCount < c.m_ResumeFrame) return false;
			if (c.m_ResumeTime >= 0f && Time.time < c.m_ResumeTime) return false;
			object w = c.m_WaitFor;
			if (w == null) return true;
			if (w is Coroutine) return ((Coroutine)w).m_Done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
			return true;
		}

		static void RunCoroutines(bool endOfFrame, bool fixedStep)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done) continue;
				if (c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.activeInHierarchy) { c.m_Done = true; continue; }
				if (c.m_EndOfFrame != endOfFrame || c.m_Fixed != fixedStep) continue;
				if (Ready(c)) Step(c);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
		{
			s_Invokes.Add(new InvokeEntry { Target = target, Method = method, Time = Time.time + Math.Max(0f, time), Repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			s_Invokes.RemoveAll(e => e.Target == (object)target && (method == null || e.Method == method));
		}
		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			return s_Invokes.Exists(e => e.Target == (object)target && (method == null || e.Method == method));
		}
		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (!s_Invokes.Contains(e)) continue;
				if (e.Target.m_Destroyed) { s_Invokes.Remove(e); continue; }
				if (Time.time < e.Time) continue;
				if (e.Repeat > 0f) e.Time += e.Repeat;
				else s_Invokes.Remove(e);
				MethodInfo m = Messages.FindNoArgs(e.Target.GetType(), e.Method);
				if (m == null) { Debug.LogError("Trying to Invoke method: " + e.Target.GetType().Name + "." + e.Method + " couldn't be called."); continue; }
				object result = Messages.Call(e.Target, m, null);
				IEnumerator routine = result as IEnumerator;
				if (routine != null) StartCoroutine(e.Target, routine, e.Method);
			}
		}

		// ---- the frame ----
		static MethodInfo[] LoopMethods(Type t)
		{
			MethodInfo[] ms;
			if (!s_LoopMethods.TryGetValue(t, out ms))
			{
				ms = new[] { Messages.FindNoArgs(t, "Update"), Messages.FindNoArgs(t, "LateUpdate"), Messages.FindNoArgs(t, "FixedUpdate") };
				s_LoopMethods[t] = ms;
			}
			return ms;
		}

		static void RunStarts()
		{
			if (s_PendingStart.Count == 0) return;
			foreach (MonoBehaviour mb in s_PendingStart.ToArray())
			{
				if (mb.m_Destroyed) { s_PendingStart.Remove(mb); continue; }
				if (!mb.isActiveAndEnabled) continue;
				s_PendingStart.Remove(mb);
				mb.m_Started = true;
				CallMessage(mb, "Start");
			}
		}

		static void CallLoop(int which)
		{
			// Loop messages run in the order the behaviours awoke; Unity's Script Execution Order
			// settings and DefaultExecutionOrder have no effect here.
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (!mb.m_Started || mb.m_Destroyed || !mb.m_Enabled || !mb.m_GameObject.activeInHierarchy) continue;
				MethodInfo m = LoopMethods(mb.GetType())[which];
				if (m != null) Messages.Call(mb, m, null);
			}
		}

		internal static void Frame()
		{
			InFrame = true;
			Time.Advance();
			Input.BeginFrame();
			RunStarts();
			s_FixedAccumulator += Time.deltaTime;
			int steps = 0;
			// At most 5 fixed steps run per frame, and any leftover time stays in the accumulator
			// for later frames; Unity limits the catch-up by Time.maximumDeltaTime, not by a count
			// of steps.
			while (s_FixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f && steps < 5)
			{
				s_FixedAccumulator -= Time.fixedDeltaTime;
				steps++;
				Time.InFixedStep = true;
				CallLoop(2);
				Physics.Step();
				RunCoroutines(false, true);
				Time.InFixedStep = false;
			}
			CallLoop(0);
			RunInvokes();
			RunCoroutines(false, false);
			RunStarts();
			CallLoop(1);
			RunCoroutines(true, false);
			EndOfFrame();
			InFrame = false;
		}

		static void EndOfFrame()
		{
			for (int i = s_DelayedDestroy.Count - 1; i >= 0; i--)
			{
				if (Time.time >= s_DelayedDestroy[i].Value)
				{
					if (!s_DestroyQueue.Contains(s_DelayedDestroy[i].Key)) s_DestroyQueue.Add(s_DelayedDestroy[i].Key);
					s_DelayedDestroy.RemoveAt(i);
				}
			}
			while (s_DestroyQueue.Count > 0)
			{
				Object[] batch = s_DestroyQueue.ToArray();
				s_DestroyQueue.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
			s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
			PlayerPrefs.Flush();
			if (s_PendingScene != null) DoLoadScene();
		}

		// ---- scenes ----
		internal static void RequestLoad(string name, bool additive, AsyncOperation op)
		{
			s_PendingScene = name;
			s_PendingAdditive = additive;
			s_PendingOperation = op;
			// Outside a frame, the scene loads during this call; Unity finishes such a load in a
			// later frame, not during the call.
			if (!InFrame) DoLoadScene();
		}

		internal static Action FindScene(string name)
		{
			foreach (KeyValuePair<string, Action> s in Scenes)
			{
				if (s.Key == name) return s.Value;
			}
			return null;
		}

		static void DoLoadScene()
		{
			string name = s_PendingScene;
			bool additive = s_PendingAdditive;
			AsyncOperation op = s_PendingOperation;
			s_PendingScene = null;
			s_PendingOperation = null;
			Action build = FindScene(name);
			if (build == null)
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				if (op != null) op.m_IsDone = true;
				return;
			}
			if (!additive)
			{
				foreach (GameObject root in Roots.ToArray())
				{
					if (!root.m_DontDestroyOnLoad) DestroyNow(root);
				}
				s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
				LoadedScene = name;
				Time.OnLevelLoaded();
			}
			// The scene is built within this call, so an async load is done at once; in Unity an
			// async load runs over later frames.
			build();
			if (op != null) op.m_IsDone = true;
		}

		internal static void Quit()
		{
			if (QuitRequested) return;
			QuitRequested = true;
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (!mb.m_Destroyed) CallMessage(mb, "OnApplicationQuit");
			}
			PlayerPrefs.Flush();
		}

		internal static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) continue;
				IEnumerator routine = Messages.Invoke(mb, "OnApplicationPause", paused, true) as IEnumerator;
				if (routine != null) StartCoroutine(mb, routine, "OnApplicationPause");
			}
		}

		internal static void Reset()
		{
			// what an OnDestroy makes while the others go (a singleton it finds gone) goes too
			while (Roots.Exists(r => !r.m_Destroyed)) foreach (GameObject root in Roots.ToArray()) DestroyNow(root);
			Roots.Clear();
			s_Behaviours.Clear();
			s_PendingStart.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_DestroyQueue.Clear();
			s_DelayedDestroy.Clear();
			s_PendingScene = null;
			s_PendingOperation = null;
			s_FixedAccumulator = 0f;
			LoadedScene = "";
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			Random.Reset();
			Physics.Reset();
			PlayerPrefs.Reload();
			Resources.ClearCache();
		}
	}
}
