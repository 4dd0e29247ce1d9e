/*
 * A scene of small per-frame helpers is built and run for one second, and each result is then
 * checked. Finally the video background change is announced, so the projection fix runs on the eye
 * camera.
 */
using UnityEngine;
using Vuforia;
using Xunit;

public class HelperTests : EngineTest
{
	[Fact]
	public void HelpersSpinFaceSitFollowOrderDepthAndFixTheProjection()
	{
		RotateY spin = Add<RotateY>();
		// At 90 degrees a second for one second, forward turns from +z to +x.
		spin.speed = 90;
		Transform cam = Obj("camera").transform;
		cam.position = Vector3.up;
		OrientFlagToCamera flag = Add<OrientFlagToCamera>();
		flag.camTransform = cam;
		Collider ground = Add<Collider>("ground");
		ground.transform.localScale = new Vector3(10, 0.2f, 10);
		Collider roof = Add<Collider>("roof");
		roof.transform.position = new Vector3(0, 0.3f, 0);
		roof.transform.localScale = new Vector3(1, 0.1f, 1);
		// Layer 9 is outside mask 1, so the shadow must ignore the roof at 0.3.
		roof.gameObject.layer = 9;
		Collider wall = Add<Collider>("wall");
		wall.transform.position = new Vector3(0, 1, 5);
		Transform tree = Obj("tree").transform;
		tree.position = new Vector3(0, 0.5f, 0);
		ShadowPositioner shadow = Add<ShadowPositioner>("shadow", tree);
		// The expected lossy scale of 0.45 is half of the 0.9 local scale set here.
		shadow.transform.localScale = Vector3.one * 0.9f;
		// The focus sits on the camera at (0, 1, 0), and the wall at (0, 1, 5) is on layer 0,
		// inside mask 1, so the focus is expected to stop at (0, 1, 4.5).
		CameraFocus focus = Add<CameraFocus>("focus", cam);
		shadow.mask = focus.mask = 1;
		EnforceRenderOrder order = Add<EnforceRenderOrder>();
		order.mat = Mat();
		order.renderQueue = 3100;
		EnableCameraDepthInForward depth = Add<EnableCameraDepthInForward>();
		Camera eye = Add<Camera>("eye", Add<VuforiaBehaviour>().transform);
		Matrix4x4 m = eye.projectionMatrix;
		// These small off-centre terms should be zeroed by the fix, while [3, 2] should stay at
		// -1.
		m[0, 2] = 1e-7f;
		m[1, 2] = -5e-7f;
		eye.projectionMatrix = m;
		Add<FixProjectionMatrix>();

		Host.Run(1);
		Assert.Equal(1, spin.transform.forward.x, 4);
		Assert.Equal(-1, flag.transform.forward.x, 4);
		Assert.Equal(0.11f, shadow.transform.position.y, 4);
		Assert.Equal(0.45f, shadow.transform.lossyScale.x, 4);
		Assert.Equal(new Vector3(0, 1, 4.5f), focus.transform.position);
		Assert.Equal(3100, order.mat.renderQueue);
		Assert.Equal(DepthTextureMode.Depth, depth.GetComponent<Camera>().depthTextureMode);

		VuforiaBehaviour.Instance.AnnounceVideoBackgroundChanged();
		Assert.Equal(0, eye.projectionMatrix[0, 2]);
		Assert.Equal(0, eye.projectionMatrix[1, 2]);
		Assert.Equal(-1, eye.projectionMatrix[3, 2]);
	}
}
