// Stand-in for Unity's animation: Animation plays its clips for their length in game time (a blank
// placeholder clip is 0 s long) and moves nothing; Animator keeps its parameters; AnimationCurve
// evaluates for real (Hermite segments, clamped at the ends).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		internal float m_Length = 0f; // placeholder clips are blank
	}

	public class AnimationState
	{
		internal AnimationClip m_Clip;
		internal float m_StartTime;

		public float length { get { return m_Clip.m_Length; } }
		public float normalizedTime { get { return length > 0f ? (Time.time - m_StartTime) / length : 1f; } }
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		AnimationState m_Playing;

		public AnimationClip clip { get; set; }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				return m_States.TryGetValue(name, out s) ? s : null;
			}
		}

		/// <summary>
		/// With no wrap mode, playback counts as over once the clip's length has passed; in Unity a
		/// looping clip keeps isPlaying true.
		/// </summary>
		public bool isPlaying { get { return enabled && m_Playing != null && m_Playing.normalizedTime < 1f; } }

		public void AddClip(AnimationClip clip, string newName) { m_States[newName] = new AnimationState { m_Clip = clip }; }

		public bool Play() { return clip != null && Play(clip.name); }

		public bool Play(string animation)
		{
			if (this[animation] == null)
			{
				if (clip == null || clip.name != animation) return false;
				AddClip(clip, animation);
			}
			m_Playing = this[animation];
			m_Playing.m_StartTime = Time.time;
			return true;
		}

		public void Stop() { m_Playing = null; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) { m_Bools[name] = value; }
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		[SerializeField] Keyframe[] m_Keys;

		public AnimationCurve() { m_Keys = new Keyframe[0]; }
		public AnimationCurve(params Keyframe[] keys) : this()
		{
			foreach (Keyframe k in keys) AddKey(k);
		}

		public int AddKey(Keyframe key)
		{
			int i = 0;
			while (i < m_Keys.Length && m_Keys[i].time < key.time) i++;
			if (i < m_Keys.Length && m_Keys[i].time == key.time) return -1;
			List<Keyframe> keys = new List<Keyframe>(m_Keys);
			keys.Insert(i, key);
			m_Keys = keys.ToArray();
			return i;
		}

		public float Evaluate(float time)
		{
			int n = m_Keys.Length;
			if (n == 0) return 0f;
			if (time <= m_Keys[0].time) return m_Keys[0].value;
			if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
			int i = 1;
			while (m_Keys[i].time < time) i++;
			Keyframe a = m_Keys[i - 1], b = m_Keys[i];
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
			return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * a.outTangent * dt
				+ (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * b.inTangent * dt;
		}
	}
}
