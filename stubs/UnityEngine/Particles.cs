// Stand-in for the Unity engine's ParticleSystem: its start values, its emission and shape modules,
// Emit, and the live particles, which move, age and die on scaled time. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ParticleSystemEmissionType { Time, Distance }

	public enum ParticleSystemShapeType { Box, Sphere }

	/// <summary>Particles live in world space; the shape is kept but particles start at the system's position.</summary>
	public class ParticleSystem : Component
	{
		/// <summary>constant and constantMax are one value.</summary>
		public struct MinMaxCurve
		{
			float value;

			public float constant { get { return value; } set { this.value = value; } }
			public float constantMax { get { return value; } set { this.value = value; } }
		}

		/// <summary>A handle: writes through any copy reach the system.</summary>
		public struct EmissionModule
		{
			readonly ParticleSystem system;

			internal EmissionModule(ParticleSystem system) { this.system = system; }

			/// <summary>Particles per second of scaled time, or per unit moved.</summary>
			public MinMaxCurve rate { get { return system.rate; } set { system.rate = value; } }
			public ParticleSystemEmissionType type { get { return system.emissionType; } set { system.emissionType = value; } }
		}

		/// <summary>A handle: writes through any copy reach the system.</summary>
		public struct ShapeModule
		{
			readonly ParticleSystem system;

			internal ShapeModule(ParticleSystem system) { this.system = system; }

			public ParticleSystemShapeType shapeType { get { return system.shapeType; } set { system.shapeType = value; } }
			public Vector3 box { get { return system.box; } set { system.box = value; } }
			public float radius { get { return system.radius; } set { system.radius = value; } }
		}

		public struct EmitParams
		{
			public Vector3 position, velocity;
		}

		public struct Particle
		{
			public Vector3 position, velocity;
			/// <summary>Remaining seconds.</summary>
			public float lifetime;
			public Color startColor;
		}

		List<Particle> particles = new List<Particle>();
		MinMaxCurve rate;
		ParticleSystemEmissionType emissionType;
		ParticleSystemShapeType shapeType;
		Vector3 box = Vector3.one;
		float radius = 1;
		double pending;
		bool moved;
		Vector3 lastPosition;

		public float startSize { get; set; } = 1;
		public float startSpeed { get; set; } = 5;
		public Color startColor { get; set; } = Color.white;
		/// <summary>Seconds each emitted particle lives.</summary>
		public float startLifetime { get; set; } = 5;
		public int maxParticles { get; set; } = 1000;

		public EmissionModule emission { get { return new EmissionModule(this); } }
		public ShapeModule shape { get { return new ShapeModule(this); } }

		public int particleCount { get { return particles.Count; } }

		/// <summary>At the system's position, along its forward at startSpeed.</summary>
		public void Emit(int count)
		{
			Add(transform.position, transform.forward * startSpeed, count);
		}

		public void Emit(EmitParams emitParams, int count)
		{
			Add(emitParams.position, emitParams.velocity, count);
		}

		void Add(Vector3 position, Vector3 velocity, int count)
		{
			for (int i = 0; i < count && particles.Count < maxParticles; i++)
				particles.Add(new Particle { position = position, velocity = velocity, lifetime = startLifetime, startColor = startColor });
		}

		/// <summary>Copies up to the buffer's length and returns how many.</summary>
		public int GetParticles(Particle[] buffer)
		{
			int count = System.Math.Min(buffer.Length, particles.Count);
			particles.CopyTo(0, buffer, 0, count);
			return count;
		}

		/// <summary>The first size particles replace the live ones; those without lifetime left are dropped.</summary>
		public void SetParticles(Particle[] buffer, int size)
		{
			particles.Clear();
			for (int i = 0; i < size && i < buffer.Length && particles.Count < maxParticles; i++)
				if (buffer[i].lifetime > 0) particles.Add(buffer[i]);
		}

		/// <summary>Whether it has live particles, or with withChildren any system below it has.</summary>
		public bool IsAlive(bool withChildren)
		{
			if (particles.Count > 0) return true;
			if (!withChildren) return false;
			foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
				if (child.particles.Count > 0) return true;
			return false;
		}

		internal override void EngineTick(float deltaTime, float unscaledDeltaTime)
		{
			for (int i = particles.Count - 1; i >= 0; i--)
			{
				Particle p = particles[i];
				p.position += p.velocity * deltaTime;
				p.lifetime -= deltaTime;
				if (p.lifetime <= 0) particles.RemoveAt(i);
				else particles[i] = p;
			}

			Vector3 position = transform.position;
			float amount = 0;
			if (emissionType == ParticleSystemEmissionType.Time) amount = deltaTime > 0 ? deltaTime : 0;
			else if (moved) amount = (position - lastPosition).magnitude;
			moved = true;
			lastPosition = position;

			if (rate.constantMax > 0) pending += rate.constantMax * (double)amount;
			int count = (int)pending;
			pending -= count;
			Emit(count);
		}

		internal override void AfterCopy()
		{
			particles = new List<Particle>(particles);
			moved = false;
		}
	}
}
