/*
 * Loads the WhiteHouse scene in the background from Start, holding it unactivated while a slider
 * shows progress, and switches between the about and default panels. The start button unlocks once
 * loading reaches the 0.9 ready point while minTime is positive. LoadAway sets minTime negative,
 * so the running coroutine activates the scene on its next pass.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

public class LoadSceneAdditivelyAfterSomeSeconds : MonoBehaviour {
	
	public Slider slider;
	public float minTime;
	public GameObject about;

	public GameObject defaultObj;

	public Button startButton;

	void Start () {
		startButton.interactable 	= false;

		StartCoroutine(AsynchronousLoad("WhiteHouse"));
	}

	void Update(){
	}

	public void About(){
		about.SetActive(true);
		defaultObj.SetActive(false);
	}

	public void Default(){
		about.SetActive(false);
		defaultObj.SetActive(true);
	}

	public void LoadAway () {
		minTime = -1;

		startButton.interactable 	= false;
	}

	IEnumerator AsynchronousLoad(string scene) {
        yield return null;
 
        AsyncOperation ao = SceneManager.LoadSceneAsync(scene);
        ao.allowSceneActivation = false;
 
        while (! ao.isDone) {
            // [0, 0.9] > [0, 1]
            float progress = Mathf.Clamp01(ao.progress / 0.9f);
            // Progress is divided by 0.9 to fill the slider, so 0.45 shows as 0.5 and 0.9 as full.
            slider.value = progress;
 
            // Loading completed
			if (ao.progress == 0.9f && minTime > 0) {
				startButton.interactable = true;
			}
            if (ao.progress == 0.9f && minTime < 0) {
				ao.allowSceneActivation = true;
			}
 
            yield return null;
        }
    }
}
