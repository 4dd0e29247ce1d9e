using UnityEngine;

/// <summary>
/// RequireComponent ensures the GetComponent&lt;Camera&gt;() calls below find a camera.
/// </summary>
[RequireComponent (typeof(Camera))]
public class EnableCameraDepthInForward : MonoBehaviour {
	//Holt sich our main cameras depth texture attribute and if it is set to "none" it replaces it with "Depth", effectively switching it on.
	void Start()
	{Set();}

	void Set()
	{
		if (GetComponent<Camera>().depthTextureMode == DepthTextureMode.None)
		{
			GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
		}
	}
}
