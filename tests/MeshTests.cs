/*
 * The rolling carpet stays hidden until its time and then rolls out along the Z and Y curves. The
 * replacement grass comes on later, and the carpet turns off at clock 11. The window sheen moves
 * up and skews its quad's vertices as the camera turns.
 */
using UnityEngine;
using Xunit;

public class MeshTests : EngineTest
{
	[Fact]
	public void CarpetRollsOutAndHandsOverAndSheenSlidesAndSkewsWithTheCamera()
	{
		SeasonController sc = Add<SeasonController>();
		MeshRenderer carpet = Add<MeshRenderer>("carpet");
		carpet.gameObject.AddComponent<MeshFilter>();
		RollingCarpet rc = carpet.gameObject.AddComponent<RollingCarpet>();
		// The start mesh spans 0 to (1, 0.1, 1) and is cut into 10 divisions.
		rc.startMesh = new Mesh { vertices = new[] { Vector3.zero, new Vector3(1, 0.1f, 1) } };
		rc.divisions = 10; rc.seasonController = sc;
		// Z runs linearly from 0 to 1 over the first time unit, and Y stays at 0.1.
		rc.controllerZ = Curve(0, 0, 1, 1); rc.controllerY = Curve(0, 0.1f);
		rc.buildUp = Add<WhiteHouseBuildup>();
		// The build-up is disabled but reports tracking as active.
		rc.buildUp.enabled = false;
		rc.buildUp.trackingActive = true;
		rc.replacementGrass = Add<MeshRenderer>("grass");
		WindowSheen ws = Add<WindowSheen>("sheen");
		ws.maxY = 2; ws.mat = Mat();
		ws.cameraTransform = Obj("camera").transform;
		ws.cameraTransform.rotation = Quaternion.Euler(0, 30, 0);
		MeshFilter quad = Add<MeshFilter>("quad", ws.transform);
		quad.mesh = new Mesh { vertices = new Vector3[4] };

		Host.Step(Host.FrameTime);
		Assert.False(carpet.enabled);
		Assert.False(rc.replacementGrass.enabled);
		Mesh mesh = carpet.GetComponent<MeshFilter>().mesh;
		Vector3[] rest = mesh.vertices;
		// With the camera at 30 degrees yaw, the sheen is expected at 1.5 of maxY 2 with alpha
		// 0.5.
		Assert.Equal(1.5f, ws.transform.localPosition.y, 4);
		Vector3[] v = quad.mesh.vertices;
		Assert.Equal(0.25f, v[0].y, 4);
		Assert.Equal(1.25f, v[3].y, 4);
		Assert.Equal(0.5f, ws.mat.GetColor("_Color").a, 4);

		// the roll (radius 0.1) stands at z 0.1 pi: slice 0 has gone half round, to its top
		sc.currentTime = 0.2f + Mathf.PI * 0.2f;
		ws.cameraTransform.rotation = Quaternion.identity;
		Host.Step(Host.FrameTime);
		Assert.True(carpet.enabled);
		Vector3[] now = mesh.vertices;
		Assert.NotEqual(rest[0], now[0]);
		Assert.Equal(0.2f, now[0].y, 4);
		Assert.Equal(Mathf.PI * 0.1f, now[0].z, 4);
		// Vertex 79 is not yet reached by the roll, so it keeps its rest position.
		Assert.Equal(rest[79], now[79]);
		// With the camera straight ahead, the sheen reaches maxY and vertex 3 drops to 0.
		Assert.Equal(2, ws.transform.localPosition.y, 4);
		Assert.Equal(0, quad.mesh.vertices[3].y, 4);

		// At 3 the grass is on and the carpet is still shown, and by 11 the carpet is off.
		sc.currentTime = 3;
		Host.Step(Host.FrameTime);
		Assert.True(rc.replacementGrass.enabled);
		Assert.True(carpet.enabled);
		sc.currentTime = 11;
		Host.Step(Host.FrameTime);
		Assert.False(carpet.enabled);
	}
}
