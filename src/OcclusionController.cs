/*
 * Drives _OcclusionAmount and _DarkMult on the listed materials from the season timeline. After
 * the buildup's end time, occlusion rises and darkness falls at occludeSpeed per second; otherwise
 * both reset to 0 and 1. Marker finds also reset them.
 */
using UnityEngine;
using Vuforia;

public class OcclusionController : MonoBehaviour {

    public Material[] materials;

    public SeasonController seasonController;
    public WhiteHouseBuildup buildUp;

    public float occlusion;
    public float darkMult;

    public float maxOcclusion;

    public float occludeSpeed = 1.0f;

    public WhiteHouseMarkerBehaviour whMarker;
	// Use this for initialization
	void Start () {
        occlusion = 0.0f;
        darkMult = 1.0f;

        whMarker.OnMarkerFound += OnTrackingFound;
    }

    void OnTrackingFound()
    {
        occlusion = 0.0f;
        darkMult = 1.0f;

        for (int i = 0; i < materials.Length; i++)
        {
            materials[i].SetFloat("_OcclusionAmount", occlusion);
            materials[i].SetFloat("_DarkMult", darkMult);
        }
    }
	
	// Update is called once per frame
	void Update () {

        if (seasonController.currentTime > buildUp.endBuildupTime)
        {
            occlusion = Mathf.Clamp01(occlusion + Time.deltaTime * occludeSpeed);
            // darkMult stops at 0.75; with occludeSpeed 1, it goes from 1 to 0.75 in a quarter
            // second while occlusion reaches 0.25.
            darkMult = Mathf.Clamp(darkMult - Time.deltaTime * occludeSpeed, 0.75f, 1f);

            // Materials stop being updated once occlusion reaches maxOcclusion, so they keep the
            // last value below it.
            if (occlusion < maxOcclusion)
            {
                for (int i = 0; i < materials.Length; i++)
                {
                    materials[i].SetFloat("_OcclusionAmount", occlusion);
                    materials[i].SetFloat("_DarkMult", darkMult);
                }
            }
        }
        else
        {
            occlusion = 0.0f;
            darkMult = 1.0f;

            for (int i = 0; i < materials.Length; i++)
            {
                materials[i].SetFloat("_OcclusionAmount", occlusion);
                materials[i].SetFloat("_DarkMult", darkMult);
            }
        }
        
	}
}
