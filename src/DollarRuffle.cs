using UnityEngine;
using Vuforia;

public class DollarRuffle : MonoBehaviour {
	Material dollarMaterial;

	public MeshRenderer dollarRenderer;
	// Use this for initialization
	void Start () {
		// Takes a per-renderer material instance.
		dollarMaterial = dollarRenderer.material;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
