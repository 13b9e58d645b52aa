// Stand-in for Unity's particle systems (Shuriken and the legacy emitter, animator and renderer):
// they keep their settings and playing state and emit nothing.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		internal bool m_Playing;

		public bool enableEmission { get; set; } = true;
		public float startLifetime { get; set; } = 5f;

		public void Play() { m_Playing = true; }
		public void Stop() { m_Playing = false; }
		public void Clear() { }
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		public float minSize { get; set; } = 0.1f;
		public float maxSize { get; set; } = 0.1f;
		public Vector3 localVelocity { get; set; }
		public Vector3 rndVelocity { get; set; }

		public void ClearParticles() { }
	}

	public class ParticleAnimator : Component
	{
		public Color[] colorAnimation { get; set; } = new Color[5];
	}

	public class ParticleRenderer : Renderer { }
}
