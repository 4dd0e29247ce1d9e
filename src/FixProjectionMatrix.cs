using UnityEngine;
using Vuforia;
using System;

/// <summary>
/// Zeroes tiny projection matrix entries on every Vuforia camera whenever the video background
/// configuration changes.
/// </summary>
public class FixProjectionMatrix : MonoBehaviour, IVideoBackgroundEventHandler{

	private Camera[] mCameras;

	// Use this for initialization
	void Start () {
		mCameras = VuforiaBehaviour.Instance.GetComponentsInChildren<Camera>();
		VuforiaBehaviour.Instance.RegisterVideoBgEventHandler(this);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnVideoBackgroundConfigChanged()
	{
		foreach(Camera cam in mCameras)
		{
			Matrix4x4 proj = cam.projectionMatrix;
			
			
			
			// Reset values that are too small because OpenGL ES doesn't cope
			// well with denormalised values
			for (int i = 0; i < 16; ++i)
			{
				// Entries under 1e-6 in magnitude are set to exactly zero.
				if (Math.Abs(proj[i]) < 1e-6)
				{
					proj[i] = 0.0f;
				}
			}
			
			cam.projectionMatrix = proj;
		}
	}

}
