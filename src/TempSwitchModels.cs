/*
 * Shows only the root at index currentModel and reapplies the active states every frame.
 * SwitchModel advances the index and wraps to 0 past the last root, so three roots cycle 0, 1, 2,
 * 0.
 */
using UnityEngine;

public class TempSwitchModels : MonoBehaviour {

	public Transform[] rootTransforms;
	private int currentModel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		for (int i = 0; i < rootTransforms.Length; i++) {
			if( i == currentModel){
				rootTransforms[i].gameObject.SetActive(true);
			}else{
				rootTransforms[i].gameObject.SetActive(false);
			}
		}
	
	}

	public void SwitchModel(){
		currentModel++;
		if(currentModel >= rootTransforms.Length){
			currentModel = 0;
		}
	}
}
