/*
 * Plays each audio source while the season controller's clock is in a one-second window starting
 * at the matching audioTimes entry, and seeks it to its audioOffsets entry; all three arrays are
 * matched by index.
 */
using UnityEngine;

public class PlayAudioWithSetTime : MonoBehaviour {
	public SeasonController seasonController;

	public AudioSource[] audioSources;
	public float[] audioTimes;
	public float[] audioOffsets;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		for (int i = 0; i < audioTimes.Length; i++) {
			if (seasonController.currentTime >= audioTimes [i] && seasonController.currentTime < audioTimes [i] + 1 && !audioSources[i].isPlaying) {
				audioSources [i].Play ();
				// The seek runs after Play on the triggering frame; the isPlaying check keeps it
				// from restarting later in the window.
				audioSources [i].time = audioOffsets [i];
			}
		}
	}
}
