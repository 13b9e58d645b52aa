// Stand-in for iTween: each tween is an iTween component on its GameObject, run by Update (linear); "oncomplete" goes by SendMessage.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// There is only linear easing and the "easetype" argument is never read, so every tween runs
	/// linearly; iTween offers many ease types and applies the one passed.
	/// </summary>
	public enum EaseType { linear }
	public enum LoopType { none, loop }

	string m_Type;
	Hashtable m_Args;
	bool m_Begun, m_Local, m_Realtime;
	float m_Delay, m_Time, m_Elapsed;
	Vector3 m_From, m_To;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, "shake", args); }
	public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, "punch", args); }
	// Fades the alpha of the object's widget (the callers' UIWidget).
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "fade", args); }

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) tween.End();
	}

	// Catmull-Rom curve through the points, its ends extended straight.
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		int n = path.Length, i = Mathf.Min((int)(percent * (n - 1)), n - 2);
		float u = percent * (n - 1) - i;
		Vector3 a = i > 0 ? path[i - 1] : 2f * path[0] - path[1], b = path[i], c = path[i + 1];
		Vector3 d = i + 2 < n ? path[i + 2] : 2f * path[n - 1] - path[n - 2];
		return 0.5f * (2f * b + (c - a) * u + (2f * a - 5f * b + 4f * c - d) * (u * u) + (3f * b - a - 3f * c + d) * (u * u * u));
	}

	static void Launch(GameObject target, string type, Hashtable args)
	{
		foreach (iTween old in target.GetComponents<iTween>()) if (old.m_Type == type) old.End();
		iTween tween = target.AddComponent<iTween>();
		tween.m_Type = type;
		tween.m_Args = args;
		tween.m_Delay = tween.Get("delay", 0f);
		tween.m_Local = args["islocal"] is true;
		tween.m_Realtime = args["ignoretimescale"] is true;
	}

	float Get(string key, float value) { return m_Args.ContainsKey(key) ? System.Convert.ToSingle(m_Args[key]) : value; }

	void End()
	{
		enabled = false;
		Destroy(this);
	}

	void Update()
	{
		float dt = m_Realtime ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!m_Begun)
		{
			if ((m_Delay -= dt) > 0f) return;
			Begin();
		}
		m_Elapsed += dt;
		float p = m_Time > 0f ? Mathf.Clamp01(m_Elapsed / m_Time) : 1f;
		Apply(p);
		if (p < 1f) return;
		if (m_Args["looptype"] is LoopType.loop)
		{
			m_Elapsed = 0f;
			return;
		}
		End();
		// Only the method name is sent, with no argument; iTween also passes the
		// "oncompleteparams" value when one is given.
		if (m_Args["oncomplete"] is string method)
			(m_Args["oncompletetarget"] as GameObject ?? gameObject).SendMessage(method, SendMessageOptions.DontRequireReceiver);
	}

	void Begin()
	{
		m_Begun = true;
		switch (m_Type)
		{
			case "move": m_From = Position; m_To = (Vector3)m_Args["position"]; break;
			case "scale": m_From = transform.localScale; m_To = (Vector3)m_Args["scale"]; break;
			case "shake": m_From = Position; m_To = (Vector3)m_Args["amount"]; break;
			case "punch": m_From = transform.localEulerAngles; m_To = (Vector3)m_Args["amount"]; break;
			case "fade": m_From.x = GetComponent<UIWidget>().alpha; m_To.x = Get("alpha", 0f); break;
		}
		m_Time = m_Args.ContainsKey("speed") ? Vector3.Distance(m_From, m_To) / Get("speed", 1f) : Get("time", 1f);
	}

	Vector3 Position
	{
		get { return m_Local ? transform.localPosition : transform.position; }
		set { if (m_Local) transform.localPosition = value; else transform.position = value; }
	}

	void Apply(float p)
	{
		switch (m_Type)
		{
			case "move": Position = Vector3.Lerp(m_From, m_To, p); break;
			case "scale": transform.localScale = Vector3.Lerp(m_From, m_To, p); break;
			case "shake": Position = m_From + Vector3.Scale(m_To, new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f))) * (1f - p); break;
			case "punch": transform.localEulerAngles = m_From + m_To * (p < 1f ? Mathf.Pow(2f, -10f * p) * Mathf.Sin(p * 6f * Mathf.PI) : 0f); break;
			case "fade": GetComponent<UIWidget>().alpha = Mathf.Lerp(m_From.x, m_To.x, p); break;
		}
	}
}
