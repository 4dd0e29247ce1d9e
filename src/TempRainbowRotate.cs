/*
 * Rotates this object about z with iTween. Appearing resets the rotation and turns it to 180
 * degrees, and disappearing turns it to 359.9, each over one second after a three-second delay.
 */
using UnityEngine;

public class TempRainbowRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void MakeRainbowAppear(){
		transform.rotation = Quaternion.identity;
		iTween.RotateTo (this.gameObject, iTween.Hash ("z", 180f, "time", 1f,"delay", 3f, "easetype",iTween.EaseType.easeOutCubic));
	}

	public void MakeRainbowDisappear(){
		iTween.RotateTo (this.gameObject, iTween.Hash ("z", 359.9f, "time", 1f,"delay", 3f, "easetype",iTween.EaseType.easeOutCubic));
	}
}
