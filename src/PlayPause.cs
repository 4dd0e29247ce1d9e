/*
 * Handles a pause button. A tap toggles the global time scale and the pitch of the listed audio
 * sources between normal and stopped. While the button is held, Update slows both to a tenth every
 * frame until release.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayPause : MonoBehaviour {
	public Image imageComponent;
	public Sprite pauseSprite;
	public Sprite playSprite;
	public bool isPaused;
	public bool isHeld;

	public AudioSource[] audioSources; 

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (isHeld) {
			// This is reapplied every frame while held, which also overrides a time scale of 0 set
			// by an earlier pause.
			Time.timeScale = 0.1f;

			foreach (AudioSource audioSource in audioSources) {
				audioSource.pitch = 0.1f;
			}
		}
	}

	/// <summary>
	/// Unlike PlayPauseUp, this toggle leaves the button sprite unchanged.
	/// </summary>
	public void PlayPauseToggle()
	{
		if (isPaused) {
			Time.timeScale = 1;

			foreach (AudioSource audioSource in audioSources) {
				audioSource.pitch = 1f;
			}
		} else {
			Time.timeScale = 0;

			foreach (AudioSource audioSource in audioSources) {
				audioSource.pitch = 0;
			}
		}

		isPaused = !isPaused;
	}

	public void PlayPauseDown()
	{
		isHeld = true;
	}

	public void PlayPauseUp()
	{
		isHeld = false;

		// Release also flips the pause state and sets the sprite, so each press-and-release pair
		// toggles pause once.
		if (isPaused) {
			Time.timeScale = 1;

			foreach (AudioSource audioSource in audioSources) {
				audioSource.pitch = 1f;
			}

			imageComponent.sprite = pauseSprite;
		} else {
			Time.timeScale = 0;

			foreach (AudioSource audioSource in audioSources) {
				audioSource.pitch = 0;
			}

			imageComponent.sprite = playSprite;
		}

		isPaused = !isPaused;
	}
}
