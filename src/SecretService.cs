/*
 * On a mouse click, shows an object and plays its animator state from the start, then hides it
 * after the length of the controller's first clip; alreadyPlaying ignores further clicks until
 * then.
 */
using UnityEngine;

public class SecretService : MonoBehaviour {
    public GameObject secretService;
    bool alreadyPlaying = false;
    float animLength;

    void OnMouseDown() {
        if (!alreadyPlaying) {
            alreadyPlaying = true;
            secretService.SetActive(true);
            Animator anim = secretService.GetComponent<Animator>();
            anim.Play("Take 001", -1, 0f);
            AnimationClip[] clips = anim.runtimeAnimatorController.animationClips;
            Invoke("TurnOff", clips[0].length);
        }
    }

    void TurnOff() {
        alreadyPlaying = false;
        secretService.SetActive(false);
    }
}
