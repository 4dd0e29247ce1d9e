using UnityEngine;

public class RotateY : MonoBehaviour {

	public float speed = 5;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// speed is in degrees per second, scaled by deltaTime, so it follows pause and slow
		// motion.
		transform.Rotate(0, speed*Time.deltaTime, 0);
	}
}
