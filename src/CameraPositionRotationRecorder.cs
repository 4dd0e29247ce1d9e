/*
 * Records the AR camera's local pose against the season timeline and replays it. R and T toggle
 * recording and playback; Update appends one sample per frame while recording, and LateUpdate
 * drives the pose from the recording during playback. The three lists are parallel, holding one
 * entry each per sample.
 */
using UnityEngine;
using System.Collections.Generic;
using Vuforia;

public class CameraPositionRotationRecorder : MonoBehaviour {

	public GameObject vuforiaCam;
	public GameObject playBackCam;
	public SeasonController seasonController;
	public List<float> times;
	public List<Vector3> positions;
	public List<Quaternion> rotations;
	public bool recording;
	public bool playingBack;

	// Use this for initialization
	void Start () {
		times = new List<float>();
		positions = new List<Vector3>();
		rotations = new List<Quaternion>();
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Input.GetKeyDown(KeyCode.R))
		{
			// Starting a new recording appends to the existing lists; nothing here clears them.
			recording = !recording;

			if(recording)
			{
				vuforiaCam.GetComponent<SmoothCamera>().enabled = false;
			}
			playingBack = false;
		}

		if(Input.GetKeyDown(KeyCode.T))
		{
			recording = false;
			playingBack = !playingBack;

			if(playingBack)
			{
				vuforiaCam.GetComponent<SmoothCamera>().enabled = false;
				vuforiaCam.GetComponent<WebCamBehaviour>().enabled = false;
				vuforiaCam.GetComponent<DigitalEyewearBehaviour>().enabled = false;
			}
		}

		Record();

	}

	void LateUpdate()
	{
		PlayBack();
	}

	void Record()
	{
		if(!recording)
		{
			return;
		}

		// Sampling stops once the timeline has looped.
		if(seasonController.hasLooped)
		{
			return;
		}

		times.Add(seasonController.currentTime);
		positions.Add(vuforiaCam.transform.localPosition);
		rotations.Add(vuforiaCam.transform.localRotation);
	}

	void PlayBack()
	{
		if(!playingBack)
		{
			return;
		}

		if(recording)
		{
			return;
		}

		for(int i = 0; i < times.Count -1; i++)
		{
			// Uses the segment where times[i] <= t < times[i+1]; with times 2.0 and 2.5 and t 2.1,
			// lerp is 0.2. Outside the recorded span nothing matches and the pose is left as it
			// is.
			if(times[i]<= seasonController.currentTime && times[i+1] > seasonController.currentTime)
			{
				float lerp = (seasonController.currentTime - times[i])/(times[i+1]-times[i]);
				vuforiaCam.transform.localPosition = Vector3.Lerp(positions[i], positions[i+1], lerp);
				vuforiaCam.transform.localRotation = Quaternion.Slerp(rotations[i], rotations[i+1], lerp);
			}
		}
	}
}
