/*
 * Swaps the flag material's _Diffuse texture to textures[i] on the frame that controller i's local
 * y crosses from below zero to zero or above. lastPositions holds each controller's position from
 * the previous frame.
 */
using UnityEngine;

public class SwapFlag : MonoBehaviour {

	public Texture2D[] textures;
	public Transform[] controllers;
	public Material flagMaterial;

	public Vector3[] lastPositions;

	// Use this for initialization
	void Start () {
		lastPositions = new Vector3[controllers.Length];
	}
	
	// Update is called once per frame
	void Update () {
		for (int i = 0; i < controllers.Length; i++) {
			if(controllers[i].localPosition.y >= 0 && lastPositions[i].y < 0){
				flagMaterial.SetTexture("_Diffuse",textures[i]);
			}

			lastPositions[i] = controllers[i].localPosition;

		}
	}
}
