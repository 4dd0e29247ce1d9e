/*
 * Offers a static spawner that instantiates one of two leaf particle prefabs, unrotated, at a
 * given position and destroys the copy 10 seconds later.
 */
using UnityEngine;

public class ParticleFactory : MonoBehaviour {

	public static ParticleFactory instance;

	public GameObject greenLeavesPS;
	public GameObject autumnLeavesPS;

	void Awake()
	{
		// If several instances exist, the last one to run Awake becomes the shared instance.
		instance = this;
	}

	public void SpawnGreenLeavesParticleSystem(Vector3 position)
	{
		GameObject leaves = Instantiate (greenLeavesPS, position, Quaternion.identity) as GameObject;
		Destroy (leaves, 10);
	}

	public void SpawnAutumnLeavesParticleSystem(Vector3 position)
	{
		GameObject leaves = Instantiate (autumnLeavesPS, position, Quaternion.identity) as GameObject;
		Destroy (leaves, 10);
	}
}
