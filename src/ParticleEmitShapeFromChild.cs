/*
 * Runs a two-stage burst effect. When the attached particle system goes from no live particles to
 * some, it lays them out on a circle facing the camera, stops them and gives each a countdown
 * taken from particleTimes. When a particle's countdown ends, the child system emits one particle
 * per vertex of emissionMesh around that particle's last recorded position, after setting both
 * child systems' start colour from particleColors. A second identical burst follows
 * secondBurstTime later. Parallel per-index flag and timer arrays, sized numSubEmitterParticles,
 * track which bursts have fired, so particleTimes and particleColors need at least that many
 * entries.
 */
using UnityEngine;

public class ParticleEmitShapeFromChild : MonoBehaviour 
{
	ParticleSystem particleSystem;
	public ParticleSystem childParticleSystem;
	public ParticleSystem blobParticleSystem;
	public Mesh emissionMesh;
	Vector3[] vertices;
	ParticleSystem.EmitParams emitParams;
	ParticleSystem.Particle[] m_Particles;
	Vector3[] particlePositions;
	bool[] particleAlive;
	bool[] particleEmit1;
	public int numSubEmitterParticles;
	bool[] particleEmit2;
	float[] particleEmit2Timer;
	public float secondBurstTime;
	public float startPositionScale;
	public float speed;

	public ParticleSystem.Particle[] childParticles;

	bool alive;
	bool lastAlive;

	public float[] particleTimes;
	public float[] particleTimers;

	public Color[] particleColors;

	public Transform camTransform;

	// Use this for initialization
	void Start () {
		particleSystem = gameObject.GetComponent<ParticleSystem>();
		vertices = emissionMesh.vertices;
		// GetParticles fills at most this many slots, so only the first numSubEmitterParticles
		// particles of the main system are tracked.
		m_Particles = new ParticleSystem.Particle[numSubEmitterParticles];
		particleAlive = new bool[numSubEmitterParticles];
		particleEmit1 = new bool[numSubEmitterParticles];
		particleEmit2 = new bool[numSubEmitterParticles];
		particleEmit2Timer = new float[numSubEmitterParticles];
		// The second burst starts out unarmed; only a first burst arms it.
		for (int i = 0; i < numSubEmitterParticles; i++) {
			particleEmit2 [i] = true;
		}
		particlePositions = new Vector3[numSubEmitterParticles];
		childParticles = new ParticleSystem.Particle[childParticleSystem.maxParticles];
		particleTimers = new float[numSubEmitterParticles];
	}
	
	// Update is called once per frame
	void Update () {
		// Passing false checks only this system and not its children; comparing with lastAlive
		// detects the frame on which particles first appear.
		alive = particleSystem.IsAlive (false);

		int numParticlesAlive = particleSystem.GetParticles(m_Particles);

		// If the particles have just been spawned from nothing, set their initial positions and lifetimes
		if (alive == true && lastAlive == false) {
			// Get the center position of the burst
			Vector3 centerPosition = m_Particles [0].position;
			// The angle uses integer division, i * 360 / numParticlesAlive, so 3 particles get 0,
			// 120 and 240 degrees. Each sits startSpeed units from the first particle's position
			// in the camera's view plane. Multiplying by the inverse of this object's rotation
			// cancels that rotation out.
			Quaternion camRotation = Quaternion.LookRotation (camTransform.forward, Vector3.up);
			for (int i = 0; i < numParticlesAlive; i++) {
				// Put all positions on a circle around the start
				m_Particles [i].position = centerPosition + Quaternion.Inverse(this.transform.rotation) * camRotation * Quaternion.Euler(0, 0, i * 360 / numParticlesAlive) * new Vector3 (0, particleSystem.startSpeed, 0);

				// Zero the velocity
				m_Particles [i].velocity = Vector3.zero;

				// Set up the target time
				m_Particles [i].lifetime = particleTimes[i];

				// This mirrors the lifetime in a separate countdown that the loop below
				// decrements; the first burst fires when it reaches zero.
				particleTimers [i] = particleTimes [i];

				particleAlive [i] = true;
			}

			// Writing the array back is what applies the new positions, zero velocities and
			// lifetimes to the live particles.
			particleSystem.SetParticles (m_Particles, numParticlesAlive);
		}


		// Every index is decremented each frame, including dead ones, so spent timers keep going
		// further below zero.
		for (int i = 0; i < numSubEmitterParticles; i++) {
			particleTimers [i] -= Time.deltaTime;
			if (particleAlive [i] && particleTimers [i] > 0) {
				// The position is recorded while the countdown runs, so the burst can still be
				// placed after the particle itself has died.
				particlePositions [i] = m_Particles [i].position;
			} else if (particleAlive [i] && particleTimers [i] <= 0 && !particleEmit1 [i]) {
				Quaternion camRotation2 = Quaternion.LookRotation (camTransform.forward, Vector3.up);
				// The second burst sets no colour, so it reuses whatever start colour the child
				// system holds at that moment.
				childParticleSystem.startColor = particleColors [i];
				blobParticleSystem.startColor = particleColors [i];
				for (int j = 0; j < vertices.Length; j++) {
					// Each mesh vertex is scaled by startPositionScale for the spawn offset and by
					// speed for the velocity, so the emitted particles expand outward in the
					// mesh's shape.
					emitParams.position = Quaternion.Inverse(this.transform.rotation) * camRotation2 * vertices [j] * startPositionScale + particlePositions [i];
					emitParams.velocity = Quaternion.Inverse(this.transform.rotation) * camRotation2 * vertices [j] * speed;
					childParticleSystem.Emit (emitParams, 1);
				}

				// Clearing particleAlive stops this branch from firing again, and setting
				// particleEmit2 to false arms the delayed second burst.
				particleEmit1 [i] = true;
				particleEmit2Timer [i] = secondBurstTime;
				particleEmit2[i] = false;
				particleAlive [i] = false;
			}

			particleEmit2Timer [i] -= Time.deltaTime;
			// This fires at most once per arming, because particleEmit2 is set back to true right
			// after emitting.
			if (particleEmit2Timer [i] < 0 && !particleEmit2 [i]) {
				Quaternion camRotation3 = Quaternion.LookRotation (camTransform.forward, Vector3.up);
				for (int j = 0; j < vertices.Length; j++) {
					emitParams.position = Quaternion.Inverse(this.transform.rotation) * camRotation3 * vertices [j] * startPositionScale + particlePositions [i];
					emitParams.velocity = Quaternion.Inverse(this.transform.rotation) * camRotation3 * vertices [j] * speed;
					childParticleSystem.Emit (emitParams, 1);
				}

				particleEmit2 [i] = true;
			}
		}

		// Reset our sub emitter particles emission state when the main particles are all gone 
		if (numParticlesAlive == 0) {
			for (int i = 0; i < numSubEmitterParticles; i++) {
				particleEmit1 [i] = false;
			}
		}

		// Keeping this value is what lets the next frame tell a fresh spawn from an ongoing one.
		lastAlive = alive;
	}
}
