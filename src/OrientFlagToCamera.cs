using UnityEngine;

public class OrientFlagToCamera : MonoBehaviour {

    public Transform camTransform;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
        // This is a horizontal axis across the view. It is zero if the camera looks straight up or
        // down.
        Vector3 crossProd = Vector3.Cross(camTransform.forward, Vector3.up);

		transform.rotation = Quaternion.LookRotation(crossProd, Vector3.up);

	}
}
