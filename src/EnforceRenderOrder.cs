using UnityEngine;

public class EnforceRenderOrder : MonoBehaviour {

	public Material mat;
	public int renderQueue;
	// Use this for initialization
	void Start () {
		// Sets the shared material asset's render queue, affecting every renderer using it.
		mat.renderQueue = renderQueue;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
