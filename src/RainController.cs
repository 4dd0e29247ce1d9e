/*
 * Drives rain emission from the season controller. Before startSecond the rate is zero and the
 * rain timer is reset. After it, the rate is emissionRate scaled by rainRate, sampled at the
 * elapsed rain time, and by how far autumnAmount exceeds 0.5.
 */
using UnityEngine;

public class RainController : MonoBehaviour {
	public SeasonController seasonController;
	public float emissionRate;
	public ParticleSystem pSystem;

	private ParticleSystem.EmissionModule emission;
	private ParticleSystem.MinMaxCurve rate;

	public float startSecond;
	public float rainTimer;

	public AnimationCurve rainRate;

	// Use this for initialization
	void Start () {
		emission = pSystem.emission;
		rate = new ParticleSystem.MinMaxCurve();
		rate.constantMax = 0;
		// The rate curve is a struct copy, so it must be reassigned to the emission module after
		// every change to take effect.
		emission.rate = rate;
	}
	
	// Update is called once per frame
	void Update () {
		if (seasonController.currentTime > startSecond) {
			rainTimer += Time.deltaTime;
			// An autumnAmount of 0.75 gives (0.25 * 2) = 0.5, so half the rate; 0.5 or below gives
			// zero, and 1 gives the full rate.
			rate.constantMax = Mathf.Clamp01((seasonController.autumnAmount - 0.5f)*2) * emissionRate * rainRate.Evaluate(rainTimer);

			emission.rate = rate;
		} else {
			rainTimer = 0;
			rate.constantMax = 0;

			emission.rate = rate;
		}
	}
}
