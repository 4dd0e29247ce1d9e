/*
 * Checks that the camera pose recorder samples the AR camera against the season clock and plays
 * the samples back. The constructor builds a season controller, a recorder and an AR camera with
 * its three rig behaviours, then steps a frame. Record presses R, sets one clock value and pose
 * per frame (x = t², yaw 10·t), then presses T to start playback.
 */
using UnityEngine;
using Vuforia;
using Xunit;

public class CameraPathTests : EngineTest
{
	SeasonController sc;
	Transform cam;

	public CameraPathTests()
	{
		sc = Add<SeasonController>();
		CameraPositionRotationRecorder rec = Add<CameraPositionRotationRecorder>();
		rec.seasonController = sc;
		rec.vuforiaCam = Obj("ARCamera");
		rec.vuforiaCam.AddComponent<SmoothCamera>();
		rec.vuforiaCam.AddComponent<WebCamBehaviour>();
		rec.vuforiaCam.AddComponent<DigitalEyewearBehaviour>();
		cam = rec.vuforiaCam.transform;
		Host.Step(Host.FrameTime);
	}

	void Record(params float[] times)
	{
		Host.Press(KeyCode.R);
		foreach (float t in times)
		{
			sc.currentTime = t;
			cam.localPosition = new Vector3(t * t, 0, 0);
			cam.localRotation = Quaternion.Euler(0, 10 * t, 0);
			Host.Step(Host.FrameTime);
		}
		Host.Press(KeyCode.T);
		Host.Step(Host.FrameTime);
	}

	[Fact]
	public void RecordsThePoseAgainstTheClockAndPlaysItBackWithTheRigOff()
	{
		Record(0, 1, 2);
		Assert.False(cam.GetComponent<SmoothCamera>().enabled);
		Assert.False(cam.GetComponent<WebCamBehaviour>().enabled);
		Assert.False(cam.GetComponent<DigitalEyewearBehaviour>().enabled);
		sc.currentTime = 1;
		Host.Step(Host.FrameTime);
		// The sample at t = 1 holds x = 1² = 1.
		Assert.Equal(Vector3.right, cam.localPosition);
	}

	[Fact]
	public void PlaybackBetweenTwoSamplesLerpsByTheirTimes()
	{
		Record(0, 1, 3);
		sc.currentTime = 1.5f;
		Host.Step(Host.FrameTime);
		// 1.5 lies a quarter of the way from sample 1 to sample 3: x goes 1 + 0.25 × (9 − 1) = 3,
		// and yaw goes 10 + 0.25 × 20 = 15.
		Assert.Equal(3, cam.localPosition.x, 5);
		Assert.Equal(15, cam.localRotation.eulerAngles.y, 3);
		// Past the last sample, playback is expected to leave a pose set by hand unchanged.
		sc.currentTime = 4;
		cam.localPosition = Vector3.zero;
		Host.Step(Host.FrameTime);
		Assert.Equal(Vector3.zero, cam.localPosition);
	}
}
