/*
 * Blurs the main camera while the enclosing UI page is active and fades the blur out when the page
 * deactivates. Each fade takes 15 steps of a fifteenth of blurAmount, about 33 ms apart in real
 * time, so it lasts roughly half a second regardless of time scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BelsaTec;
using UnityStandardAssets.ImageEffects;

public class CameraFocusController : MonoBehaviour {
    private BlurOptimized cameraBlur;

    private UIPage parentPage;

    public float blurAmount = 3f;
    private int maxBlurIterations = 4;

    void Awake() {
        cameraBlur = Camera.main.GetComponent<BlurOptimized>();
        // Without the blur component no page events are subscribed, so no other method here runs.
        if (cameraBlur == null) return;

        parentPage = UIPage.FindParentPage(transform);

        cameraBlur.blurSize = blurAmount;

        parentPage.OnUIPageDeactivated += DeFocusCamera;
        parentPage.OnUIPageActivated += FocusCamera;
    }

    private void DeFocusCamera() {
        StartCoroutine(DeFocus());
    }

    private IEnumerator DeFocus() {
        float t = blurAmount;
        // Repeated float subtraction can end just below zero or take one extra step, and the
        // iteration clamp absorbs the negative value.
        while (t > 0) {
            t -= blurAmount / 15f;
            ChangeBlur(t);

            yield return new WaitForSecondsRealtime(0.0333f);
        }
        cameraBlur.enabled = false;
    }

    private void FocusCamera() {
        // A defocus still running would turn the blur off after this turned it on.
        StopAllCoroutines();
        StartCoroutine(Focus());
    }

    private IEnumerator Focus() {
        cameraBlur.enabled = true;

        float t = 0;

        while (t < blurAmount) {
            t += blurAmount / 15f;
            ChangeBlur(t);

            yield return new WaitForSecondsRealtime(0.0333f);
        }
    }

    public void ChangeBlur(float newValue) {
        cameraBlur.blurSize = newValue;
        // Iterations are the truncated size clamped to 0..4, so with blurAmount 3 a size of 2.8
        // gives 2 iterations.
        cameraBlur.blurIterations = Mathf.Clamp((int)(newValue), 0, maxBlurIterations);
    }

    private void DeactivateBlur() {
        cameraBlur.enabled = false;
    }
}
