/*
 * Starts the clip once the season controller's clock passes its reading at enable plus delay, but
 * only within the first three quarters of the clip's length after that point.
 */
using UnityEngine;

public class PlayAudioDelayed : MonoBehaviour {
	public SeasonController seasonController;

	public AudioSource audioSource;
	public float delay;
	private float startTime;

	// Use this for initialization
	void Start () {
	
	}

	void OnEnable () {
		startTime = seasonController.currentTime + delay;
	}

	// Update is called once per frame
	void Update () {
		if (seasonController.currentTime > startTime && !audioSource.isPlaying
			&& seasonController.currentTime < startTime + audioSource.clip.length *0.75f) {
			audioSource.Play ();
		}
	}
}
