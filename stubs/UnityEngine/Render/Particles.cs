// Stand-in for the Unity engine: particle systems and legacy emitters (they hold the particles they are given; nothing is simulated).
namespace UnityEngine
{
	public struct Particle
	{
		public Vector3 position;
	}

	public sealed class ParticleEmitter : Component
	{
		Particle[] live = new Particle[0];

		public bool emit = true;
		public float minEmission = 50f;
		public float maxEmission = 50f;
		public Vector3 localVelocity;

		public Particle[] particles
		{
			get { return (Particle[])live.Clone(); }
			set { live = value == null ? new Particle[0] : (Particle[])value.Clone(); }
		}
	}

	public sealed class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
		}

		Particle[] live = new Particle[0];

		public int particleCount
		{
			get { return live.Length; }
		}

		public int GetParticles(Particle[] particles)
		{
			int n = System.Math.Min(particles.Length, live.Length);
			System.Array.Copy(live, particles, n);
			return n;
		}

		public void SetParticles(Particle[] particles, int size)
		{
			live = new Particle[System.Math.Min(size, particles.Length)];
			System.Array.Copy(particles, live, live.Length);
		}
	}
}
