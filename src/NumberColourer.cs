/*
 * While the animation plays, fades the number material's colour from the sampler's dollarColor to
 * endColor over the first second after animTimeStart in each clip's time; for example,
 * animTimeStart plus 0.5 gives the midpoint.
 */
using UnityEngine;

public class NumberColourer : MonoBehaviour {

    public Material numberMaterial;

    public CameraColorSampler camSampler;

    public float animTimeStart;
    public Animation anim;

    public Color endColor;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
        if(anim.isPlaying)
        {
            foreach(AnimationState animationState in anim)
            {
                float alpha = Mathf.Clamp01(animationState.time - animTimeStart);

                numberMaterial.SetColor("_Color", Color.Lerp(camSampler.dollarColor, endColor, alpha));
            }
        }

    }
}
