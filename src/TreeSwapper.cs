/*
 * Keeps one seasonal tree model active at a time, along with its leaf objects, by comparing
 * SeasonController.currentTime with the summer, autumn, winter and spring thresholds. Each branch
 * runs only while its tree is inactive, so the SetActive calls happen once per transition rather
 * than every frame.
 */
using UnityEngine;

public class TreeSwapper : MonoBehaviour {
	public SeasonController seasonController;

	public GameObject summerTree;
	public float summerTime;
	public GameObject autumnTree;
	public GameObject autumnLeaves;
	public float autumnTime;
	public GameObject winterTree;
	public float winterTime;
	public GameObject springTree;
	public float springTime;
	public GameObject springLeaves;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Spring shows only for times before summerTime after the controller has looped. On the
		// first pass, early times fall through to the summer branch instead.
		if(seasonController.currentTime < summerTime && !springTree.activeSelf && seasonController.hasLooped){
			summerTree.SetActive(false);
			autumnTree.SetActive(false);
			autumnLeaves.SetActive(false);
			winterTree.SetActive(false);
			springTree.SetActive(true);
			springLeaves.SetActive(false);
		}
		// Before the first loop, any time below autumnTime shows the summer tree.
		if (seasonController.currentTime >= summerTime || !seasonController.hasLooped) {
			if (seasonController.currentTime<autumnTime && !summerTree.activeSelf) {
				summerTree.SetActive(true);
				autumnTree.SetActive(false);
				autumnLeaves.SetActive(false);
				winterTree.SetActive(false);
				springTree.SetActive(false);
				springLeaves.SetActive(false);
			}
		}
		if (seasonController.currentTime >= autumnTime && seasonController.currentTime < winterTime && !autumnTree.activeSelf) {
			summerTree.SetActive(false);
			autumnTree.SetActive(true);
			autumnLeaves.SetActive(true);
			winterTree.SetActive(false);
			springTree.SetActive(false);
			springLeaves.SetActive(false);
		}
		// With the thresholds in ascending order, a time at or past springTime matches no branch,
		// and the current tree stays active.
		if(seasonController.currentTime >= winterTime && seasonController.currentTime < springTime && !winterTree.activeSelf){
			summerTree.SetActive(false);
			autumnTree.SetActive(false);
			autumnLeaves.SetActive(false);
			winterTree.SetActive(true);
			springTree.SetActive(false);
			springLeaves.SetActive(false);
		}
	}
}
