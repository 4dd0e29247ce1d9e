/*
 * Drives falling snow, snow cover and winter material tweaks from a SeasonController each frame.
 * Start caches the particle emission and shape modules and the snow model's start position, and
 * sets emission to zero. Update sets the Lux snow amount and a grass procedural value from
 * winterAmount. While the timeline value lies between 2 and 4, it runs snowTimer through snowCurve
 * and scales particle emission by the result. Once winterAmount passes 0.5, it slides and tints
 * the snow model.
 */
using UnityEngine;

public class SnowController : MonoBehaviour {

	public float winterAmount;
	public SeasonController seasonController;
	public AnimationCurve timeLine;
	public ParticleSystem snowParticles;
	public float emmissionCount;

	public SetupLux_2_0 luxSetup;
	public Transform snowModel;
	public Material snowMaterial;

	public Vector3 snowStart;
	public Color startColor;
	public Color endColor;
	public Color currentColor;

	private ParticleSystem.EmissionModule emission;
	private ParticleSystem.MinMaxCurve rate;

	public Transform windObject;
	Quaternion windStartRotation = Quaternion.Euler (-89,0,0);
	Quaternion windEndRotation = Quaternion.Euler (89,0,0);
	float windTimer;

	ParticleSystem.ShapeModule emissionShape;
	Vector3 startBox;
	Vector3 startPosition;
	public float snowAmount;
	public float snowTimer;
	public AnimationCurve snowCurve;

	public ProceduralMaterial grassMaterial1;
	public Material grassMaterial2;

	// Use this for initialization
	void Start () {
		emission = snowParticles.emission;
		 
		rate = new ParticleSystem.MinMaxCurve();
		rate.constantMax = 0f;
		// Emission starts at a zero rate, so no snow falls until Update raises it.
		emission.rate = rate;

		// The snow model slides from this offset to the local origin as winter deepens.
		snowStart = snowModel.localPosition;

		emissionShape = snowParticles.shape;

		startBox = emissionShape.box;
		startPosition = snowParticles.GetComponent<Transform>().localPosition;

		windTimer = 0f;
	}

	// Update is called once per frame
	void Update () {

		if (seasonController.winterAmount > 0.001f) {
			luxSetup.Lux_SnowAmount = 0.6f;
			// No new value is pushed while the procedural material is still regenerating. A
			// winterAmount of 0.25 gives RandomMask 0.5, and 0.5 or more clamps to 1.
			if(!grassMaterial1.isProcessing){
				grassMaterial1.SetProceduralFloat("RandomMask", Mathf.Clamp01(seasonController.winterAmount*2f));
				grassMaterial1.RebuildTextures();
			}

		} else {
			luxSetup.Lux_SnowAmount = 0f;
		}

		float timeLineValue;

		if (seasonController.debugMode) {
			//some global timewarp
			timeLineValue = seasonController.seasonCurve.Evaluate (Time.timeSinceLevelLoad - seasonController.startTime);
		} else {
			//another global timewarp for story
			timeLineValue = seasonController.storyCurve.Evaluate (Time.timeSinceLevelLoad - seasonController.startTime);
		}
		// A startTime at or below 0.01 pins the seasons to full spring, so the timeline stays at its start.
		if (seasonController.startTime <= 0.01f) timeLineValue = 0;

		// Reset every frame so that emission drops to zero whenever the timeline leaves the snow
		// window.
		snowAmount = 0f;
		     
		// Values in (2,3] advance snowTimer and windTimer. Values in (3,4) keep sampling snowCurve
		// as the timer runs on. Any other value rewinds both timers, so the next snowfall starts
		// the curve from 0 again.
		if (timeLineValue>2 && timeLineValue <= 3f){
			//snow falling...
			grassMaterial1.SetFloat ("_AOMapInfluence", .0f);
			grassMaterial2.SetFloat ("_AOMapInfluence", .0f);
			snowTimer += Time.deltaTime;
			snowAmount = snowCurve.Evaluate (snowTimer);
			windTimer += Time.deltaTime * 0.2f;

		} else if (timeLineValue>3 && timeLineValue<4f){
			grassMaterial1.SetFloat ("_AOMapInfluence", .0f);
			grassMaterial2.SetFloat ("_AOMapInfluence", .0f);
			//snow ending
			snowAmount = snowCurve.Evaluate (snowTimer);
			snowTimer += Time.deltaTime;

		} else {
			windTimer = 0;
			snowTimer = 0;
		}

		// The rate is the curve value times emmissionCount; for example, 0.5 × 200 gives 100
		// particles.
		rate.constantMax = snowAmount * emmissionCount;
		emission.rate = rate;

		if (seasonController.winterAmount > 0.5f) {
			snowModel.gameObject.SetActive (true);
			// A winterAmount of 0.5 to 1 maps to t from 0 to 1, so at 0.75 the model sits halfway
			// between snowStart and the origin.
			snowModel.localPosition = Vector3.Lerp (snowStart, Vector3.zero, (seasonController.winterAmount - 0.5f) * 2f);

			currentColor = Color.Lerp (startColor, endColor, (seasonController.winterAmount - 0.5f) * 2);
			// Alpha stays 0 until winterAmount reaches 0.8 and reaches 1 at 1.0, because
			// Mathf.Lerp clamps t. A value of 0.9 gives t 0.5 and alpha 0.5.
			currentColor.a = Mathf.Lerp (0, 1, (seasonController.winterAmount - 0.8f) * 5);
			snowMaterial.SetColor ("_Color", currentColor);
		} else {
			snowModel.gameObject.SetActive (false);
		}
	}
}
