/*
 * Fades a material's _FadeColor from 1 to 0 once this object's local position passes axisValue on
 * the chosen axis, and resets it to 1 whenever the marker is found.
 */
using UnityEngine;
using Vuforia;

public class FadeInTextureController : MonoBehaviour {

	public Material fadeMaterial;
	public Axis axis;
	public WhiteHouseMarkerBehaviour whMarker;
	public float axisValue;
	public float fadeValue;
	// Use this for initialization
	void Start () {
		whMarker.OnMarkerFound += OnTrackingFound;
		fadeValue = 1f;

	}
	void OnTrackingFound()
	{
		fadeMaterial.SetFloat("_FadeColor", 1f);
		fadeValue = 1f;
	}

	// Update is called once per frame
	void Update () {
		if(transform.localPosition[(int)axis] > axisValue && fadeValue > 0)
		{
			// Dropping by deltaTime means a full fade takes one second.
			fadeValue = Mathf.Clamp01(fadeValue - Time.deltaTime);
			fadeMaterial.SetFloat("_FadeColor", fadeValue);
		}
		
	}
	public enum Axis
	{
		X,
		Y,
		Z
	}
}
