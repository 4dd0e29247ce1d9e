/*
 * Tints the ground's first two materials by blending four season colours, weighted by the season
 * controller's amounts.
 */
using UnityEngine;

public class GroundColorController : MonoBehaviour {

	public SeasonController seasonController;
	public MeshRenderer meshRenderer;
	public Color autumnColor;
	public Color autumnColor2;
	public Color summerColor;
	public Color summerColor2;
	public Color winterColor;
	public Color winterColor2;
	public Color springColor;
	public Color springColor2;
	Material[] materialInstances;
	// Use this for initialization
	void Start () {

		// sharedMaterials returns the shared assets, so these colour changes reach every renderer
		// that uses the same materials.
		materialInstances = meshRenderer.sharedMaterials;
	}
	
	// Update is called once per frame
	void Update () {
		// The weights are used as given; with summerAmount 0.25 and autumnAmount 0.75, the colour
		// is a quarter summer and three quarters autumn.
		materialInstances[0].SetColor("_MainColor", (summerColor * seasonController.summerAmount) +  (autumnColor * seasonController.autumnAmount) +  (winterColor* seasonController.winterAmount) +  (springColor* seasonController.springAmount));
		materialInstances[1].SetColor("_MainColor", (summerColor2 * seasonController.summerAmount) +  (autumnColor2 * seasonController.autumnAmount) +  (winterColor2* seasonController.winterAmount) +  (springColor2* seasonController.springAmount));
	}
}
