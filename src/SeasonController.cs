/*
 * Turns elapsed time into four season weights that other components read each frame, and handles
 * time-scale hotkeys. Once startTime has passed, a curve maps the time since start to a season
 * position. Each frame one season's weight fades out while the next one's fades in. When the run
 * reaches resetTime, the buildup object is looped and startTime is moved back.
 */
using UnityEngine;

public class SeasonController : MonoBehaviour {
    public AnimationCurve storyCurve;

    public AnimationCurve seasonCurve;
    public bool debugMode = false;

    public float summerAmount;
    public float autumnAmount;
    public float winterAmount;
    public float springAmount;

    public float startTime;
    public float currentTime;
    public float resetTime;
    public WhiteHouseBuildup buildUp;
    public bool hasLooped = false;


    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        if (Input.GetKeyDown(KeyCode.F)) {
            Time.timeScale = 6f;
        }
        if (Input.GetKeyDown(KeyCode.T)) {
            Time.timeScale = 15f;
        }
        if (Input.GetKeyDown(KeyCode.G)) {
            Time.timeScale = 1f;
        }

        if (Input.GetKeyDown(KeyCode.H)) {
            Time.timeScale = 0.1f;
        }
        if (Input.GetKeyDown(KeyCode.J)) {
            Time.timeScale = 0.0f;
        }
        if (Input.GetKeyDown(KeyCode.K)) {
            Time.timeScale = -0.1f;
        }

        // A startTime at or below 0.01 switches the cycle off and holds the weights at full
        // spring.
        if (startTime <= 0.01f) {
            springAmount = 1;
            summerAmount = 0;
            autumnAmount = 0;
            winterAmount = 0;
            return;
        }

        if (Time.timeSinceLevelLoad > startTime) {
            currentTime = Time.timeSinceLevelLoad - startTime;
            float time;
            if (debugMode) {
                time = seasonCurve.Evaluate(currentTime);
            } else {
                time = storyCurve.Evaluate(currentTime);
            }

            // Each branch gives one season 1 - f and the next season f, so the four weights always
            // add up to 1; for example, time 1.25 gives summer 0.75 and autumn 0.25, and time 3.5
            // gives winter 0.5 and spring 0.5.
            if (time <= 1) {
                springAmount = 1 - Mathf.Clamp(time, 0, 1);
                summerAmount = Mathf.Clamp(time, 0, 1);

                autumnAmount = 0;
                winterAmount = 0;
            } else if (time > 1 && time <= 2) {
                springAmount = 0;
                summerAmount = 1 - Mathf.Clamp(time - 1, 0, 1);
                autumnAmount = Mathf.Clamp(time - 1, 0, 1);

                winterAmount = 0;
            } else if (time > 2 && time <= 3) {
                springAmount = 0;
                summerAmount = 0;
                autumnAmount = 1 - Mathf.Clamp(time - 2, 0, 1);
                winterAmount = Mathf.Clamp(time - 2, 0, 1);
            } else if (time > 3) {
                springAmount = Mathf.Clamp(time - 3, 0, 1);
                summerAmount = 0;
                autumnAmount = 0;
                winterAmount = 1 - Mathf.Clamp(time - 3, 0, 1);
            }

            if (currentTime >= resetTime) {
                buildUp.endBuildupTime = 10f;
                buildUp.Loop();
                // Setting startTime this way makes currentTime start again at 10 seconds, matching
                // endBuildupTime, instead of at zero.
                startTime = Time.timeSinceLevelLoad - buildUp.endBuildupTime;
                hasLooped = true;
            }
        } else {
            springAmount = 1;
            summerAmount = 0;
            autumnAmount = 0;
            winterAmount = 0;
        }
    }
}
