/*
 * Over duration seconds of the season clock, starting at startTime, blends the local scale from
 * its value at Start toward one and the local position toward zero.
 */
using UnityEngine;

public class ScaleGrassBackInPlace : MonoBehaviour {

	public SeasonController seasonController;

	public float startTime;
	public float duration;

	private Vector3 startScale;
	private Vector3 startPosition;

	// Use this for initialization
	void Start () {
		startScale = transform.localScale;
		startPosition = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
	
		// With startTime 10, duration 2 and the clock at 11, the blend is 0.5; before startTime it
		// clamps to 0, and after the duration to 1.
		float percentage = Mathf.Clamp01((seasonController.currentTime - startTime) / duration);
		transform.localScale = Vector3.Lerp (startScale, Vector3.one, percentage);
		transform.localPosition = Vector3.Lerp (startPosition, Vector3.zero, percentage);
	}
}
