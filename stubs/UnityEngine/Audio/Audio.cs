// Stand-in for Unity's audio: sources keep their state (clip, volume, pitch, playing) and sound
// nothing; a clip plays for its length (a blank placeholder clip is 0 s long) or loops.
namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

	public class AudioClip : Object
	{
		internal float m_Length = 0f; // placeholder clips are blank
	}

	public class AudioSource : Behaviour
	{
		float m_StartTime = -1f;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public AudioRolloffMode rolloffMode { get; set; }

		public bool isPlaying
		{
			get { return m_StartTime >= 0f && clip != null && (loop || (Time.unscaledTime - m_StartTime) * Mathf.Abs(pitch) < clip.m_Length); }
		}

		public void Play() { m_StartTime = Time.unscaledTime; }
		public void Pause() { m_StartTime = -1f; }
		public void Stop() { m_StartTime = -1f; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
