/*
 * Each frame, picks a base and blend texture pair for every listed material from the season curve
 * value, and sets the matching blend amount from the season controller. Whole-number steps of the
 * curve select the pair: below 1 is spring into summer, 1 to 2 is summer into autumn, 2 to 3 is
 * autumn into winter, and 3 or above is winter into spring.
 */
using UnityEngine;

public class MaterialSwitcher : MonoBehaviour {

    public SeasonController seasonController;

    public Material[] materials;
    
    public Texture2D summerTexture;
    public Texture2D autumnTexture;
    public Texture2D winterTexture;
    public Texture2D springTexture;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
        // The curve is sampled at seconds since the level loaded minus the controller's startTime;
        // for example, 10 s after loading with a startTime of 4, the curve is read at 6.
        float timeSeason = seasonController.storyCurve.Evaluate(Time.timeSinceLevelLoad - seasonController.startTime);
        // A startTime at or below 0.01 pins the seasons to full spring, so the textures stay spring.
        if (seasonController.startTime <= 0.01f) timeSeason = 0;
        
        if(timeSeason < 1)
        {
            for(int i =0; i < materials.Length; i++)
            {
                materials[i].SetTexture ("_Diffuse", springTexture);
                materials[i].SetTexture ("_Blend", summerTexture);
                materials[i].SetFloat ("_BlendAmount", seasonController.summerAmount);
            }
        }
        else if(timeSeason >= 1 && timeSeason < 2)
        {
            for(int i =0; i < materials.Length; i++)
            {
                materials[i].SetTexture ("_Diffuse", summerTexture);
                materials[i].SetTexture ("_Blend", autumnTexture);
                materials[i].SetFloat ("_BlendAmount", seasonController.autumnAmount);
            }
        }
        else if(timeSeason >= 2 && timeSeason < 3)
        {
            for(int i =0; i < materials.Length; i++)
            {
                materials[i].SetTexture ("_Diffuse", autumnTexture);
                materials[i].SetTexture ("_Blend", winterTexture);
               materials[i].SetFloat ("_BlendAmount", seasonController.winterAmount);
            }
        }
        else
        {
			// Values of 3 or more, and any value the ranges above do not catch, land here.
			for(int i =0; i < materials.Length; i++)
            {
                materials[i].SetTexture ("_Diffuse", winterTexture);
                materials[i].SetTexture ("_Blend", springTexture);
                materials[i].SetFloat ("_BlendAmount", seasonController.springAmount);
            }
        }

	}
}
