/*
 * Sets each of two tree materials' _MainColor every frame to a weighted sum of four seasonal
 * colours. The SeasonController's per-season amounts serve as the weights.
 */
using UnityEngine;

public class TreeColorController : MonoBehaviour {
	public SeasonController seasonController;

	public Material Tree1;
	public Material Tree2;

	public Color autumnColor;
	public Color summerColor;
	public Color winterColor;
	public Color springColor;

	public Color autumnColor2;
	public Color summerColor2;
	public Color winterColor2;
	public Color springColor2;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// With summerAmount 0.25, autumnAmount 0.75 and the others 0, the result is a quarter
		// summer colour plus three quarters autumn colour. If the weights add up to more than 1,
		// the result is brighter than any input.
		Tree1.SetColor("_MainColor", summerColor*seasonController.summerAmount
		                  + autumnColor*seasonController.autumnAmount 
		                  + winterColor*seasonController.winterAmount 
		                  + springColor*seasonController.springAmount);
		Tree2.SetColor("_MainColor", summerColor2*seasonController.summerAmount 
		                  + autumnColor2*seasonController.autumnAmount 
		                  + winterColor2*seasonController.winterAmount 
		                  + springColor2*seasonController.springAmount);
	}
}
