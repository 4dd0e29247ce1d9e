using UnityEngine;

public class PlayAudioOnTap : MonoBehaviour {

	public AudioSource audioSource;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Needs a Collider on this object to get mouse or tap events.
	/// </summary>
	void OnMouseDown () {
		if (audioSource.isPlaying) {
			audioSource.Stop ();
		} else {
			audioSource.Play ();
		}
	}
}
