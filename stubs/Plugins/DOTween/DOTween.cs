// Stand-in for DOTween: tweens and sequences advanced by a driver on a hidden DontDestroyOnLoad object, by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public enum LogBehaviour { ErrorsOnly }
	public enum Ease { OutQuad, OutCirc }
	public enum LoopType { Yoyo }

	public static class DOTween
	{
		internal static readonly List<Tween> s_Tweens = new List<Tween>();
		static DOTweenDriver s_Driver;

		// Recycling, safe mode and logging change nothing here.
		public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) { }

		public static Sequence Sequence() { return Play(new Sequence()); }

		public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
		{
			return Play(new Tween(duration, relative =>
			{
				float from = getter(), to = relative ? from + endValue : endValue;
				return p => setter(from + (to - from) * p);
			}));
		}

		public static Tween To(Func<int> getter, Action<int> setter, int endValue, float duration)
		{
			return To(() => getter(), v => setter(Mathf.RoundToInt(v)), (float)endValue, duration);
		}

		public static Tween To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
		{
			return Play(new Tween(duration, relative =>
			{
				Vector3 from = getter(), to = relative ? from + endValue : endValue;
				return p => setter(from + (to - from) * p);
			}));
		}

		static T Play<T>(T tween) where T : Tween
		{
			if (s_Driver == null)
			{
				var go = new GameObject("[DOTween]");
				go.hideFlags = HideFlags.HideInHierarchy;
				UnityEngine.Object.DontDestroyOnLoad(go);
				s_Driver = go.AddComponent<DOTweenDriver>();
			}
			s_Tweens.Add(tween);
			return tween;
		}
	}

	class DOTweenDriver : MonoBehaviour
	{
		void Update()
		{
			foreach (Tween tween in DOTween.s_Tweens.ToArray())
			{
				if (tween.Goto(tween.m_Elapsed += Time.deltaTime)) tween.Kill(true);
			}
		}

		void OnDestroy() { DOTween.s_Tweens.Clear(); }
	}

	public class Tween
	{
		internal float m_Duration, m_Delay, m_Elapsed;
		int m_Loops = 1;
		bool m_Relative, m_Started;
		Ease m_Ease;
		readonly Func<bool, Action<float>> m_Startup;
		Action<float> m_Set;
		Action m_OnComplete;

		internal Tween(float duration, Func<bool, Action<float>> startup)
		{
			m_Duration = duration;
			m_Startup = startup;
		}

		public Tween SetEase(Ease ease) { m_Ease = ease; return this; }
		public Tween SetDelay(float delay) { m_Delay = delay; return this; }
		public Tween SetRelative() { m_Relative = true; return this; }
		// Yoyo: every other loop runs backwards.
		public Tween SetLoops(int loops, LoopType loopType) { m_Loops = loops; return this; }
		public Tween OnComplete(Action action) { m_OnComplete = action; return this; }

		public bool IsPlaying() { return DOTween.s_Tweens.Contains(this); }
		public float Duration(bool includeLoops) { return !includeLoops ? m_Duration : m_Loops < 0 ? float.PositiveInfinity : m_Duration * m_Loops; }

		public void Kill(bool complete)
		{
			DOTween.s_Tweens.Remove(this);
			if (complete && Goto(m_Delay + Duration(true))) m_OnComplete?.Invoke();
		}

		// Puts the tween t seconds after its start (delay included); true once it is complete.
		internal bool Goto(float t)
		{
			if (t < m_Delay && !m_Started) return false;
			m_Started = true;
			t = Mathf.Max(t - m_Delay, 0f);
			bool complete = m_Loops >= 0 && t >= m_Duration * m_Loops;
			bool end = complete || m_Duration <= 0f;
			int loop = end ? m_Loops - 1 : (int)(t / m_Duration);
			float p = end ? 1f : t / m_Duration - loop;
			Apply(loop % 2 == 1 ? 1f - p : p);
			return complete;
		}

		internal virtual void Apply(float p)
		{
			if (m_Set == null) m_Set = m_Startup(m_Relative);
			m_Set(m_Ease == Ease.OutCirc ? Mathf.Sqrt(1f - (p - 1f) * (p - 1f)) : p * (2f - p));
		}
	}

	public sealed class Sequence : Tween
	{
		readonly List<Tween> m_Items = new List<Tween>();
		readonly List<float> m_Starts = new List<float>();

		internal Sequence() : base(0f, null) { }

		public Sequence Append(Tween tween) { return Insert(m_Duration, tween); }
		public Sequence Join(Tween tween) { return Insert(m_Starts.Count > 0 ? m_Starts[m_Starts.Count - 1] : 0f, tween); }

		public Sequence Insert(float atPosition, Tween tween)
		{
			DOTween.s_Tweens.Remove(tween);
			m_Items.Add(tween);
			m_Starts.Add(atPosition);
			m_Duration = Mathf.Max(m_Duration, atPosition + tween.m_Delay + tween.Duration(true));
			return this;
		}

		internal override void Apply(float p)
		{
			for (int i = 0; i < m_Items.Count; i++) m_Items[i].Goto(p * m_Duration - m_Starts[i]);
		}
	}

	public static class ShortcutExtensions
	{
		public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.To(() => target.position, v => target.position = v, endValue, duration);
		}

		public static Tween DOMoveX(this Transform target, float endValue, float duration)
		{
			return DOTween.To(() => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration);
		}

		public static Tween DOMoveY(this Transform target, float endValue, float duration)
		{
			return DOTween.To(() => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration);
		}

		public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
		{
			// Each Euler angle moves as a plain number, so going from 350 to 10 turns 340 degrees
			// backwards; DOTween's default fast rotate mode takes the 20-degree way instead.
			return DOTween.To(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
		}

		public static Tween DOScaleY(this Transform target, float endValue, float duration)
		{
			return DOTween.To(() => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z), endValue, duration);
		}
	}
}
