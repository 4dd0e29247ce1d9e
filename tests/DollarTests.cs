/*
 * Puts a found note, colour sampling and a picture grab together. A hidden background camera
 * renders into a 4×4 texture with known pixels. A sampler on the main camera reads two sample
 * points, and a grabber has four corner transforms. The test checks tinting, the dollar's fade-in,
 * the number colour's change, resampling on Space and the quad built from the corners.
 */
using System.Collections.Generic;
using UnityEngine;
using Vuforia;
using Xunit;

public class DollarTests : EngineTest
{
	[Fact]
	public void FoundNoteTintsAndFadesInTheDollarAndSpaceLaysThePictureOnAQuad()
	{
		TrackableBehaviour target;
		WhiteHouseMarkerBehaviour wh = Marker(out target);
		GameObject cam = Obj("ARCamera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		GameObject bg = Obj("bgCam");
		RenderTexture picture = bg.AddComponent<Camera>().targetTexture = new RenderTexture(4, 4, 0);
		bg.SetActive(false);
		Color green = new Color(0, 1, 0), blue = new Color(0, 0, 1), magenta = new Color(1, 0, 1);
		// the sample points below land on pixels (2, 2) and (0, 2)
		picture.SetPixel(2, 2, green);
		picture.SetPixel(0, 2, magenta);
		CameraColorSampler cs = cam.AddComponent<CameraColorSampler>();
		cs.bgCam = bg; cs.wh = wh;
		cs.samplePoints = new List<Transform> { Obj("a").transform, Obj("b").transform };
		cs.samplePoints[0].position = new Vector3(0, 0, 10);
		cs.samplePoints[1].position = new Vector3(-8, 0, 10);
		MeshRenderer[] tinted = new MeshRenderer[4];
		for (int i = 0; i < 4; i++) (tinted[i] = Add<MeshRenderer>()).sharedMaterial = Mat();
		cs.digitalDollar = tinted[0].gameObject; cs.dollar2 = tinted[1].gameObject;
		cs.cog1 = tinted[2].gameObject; cs.cog2 = tinted[3].gameObject;
		SkinnedMeshRenderer skin = Add<SkinnedMeshRenderer>("dollar", wh.transform);
		skin.sharedMaterial = Mat();
		skin.gameObject.AddComponent<DigitalDollarController>();
		NumberColourer nc = Add<NumberColourer>();
		nc.numberMaterial = Mat(); nc.camSampler = cs; nc.animTimeStart = 1; nc.endColor = blue;
		nc.anim = nc.gameObject.AddComponent<Animation>();
		nc.anim.clip = new AnimationClip { length = 3 };
		CameraTextureGrabber grab = cam.AddComponent<CameraTextureGrabber>();
		grab.bgCam = bg;
		Transform[] corner = { Obj("bl").transform, Obj("br").transform, Obj("tr").transform, Obj("tl").transform };
		// i % 3 == 0 gives x = −1 for i = 0 and 3, and i < 2 gives y = −1 for i = 0 and 1. The
		// corners are therefore (−1,−1), (1,−1), (1,1) and (−1,1), all at z = 10.
		for (int i = 0; i < 4; i++) corner[i].position = new Vector3(i % 3 == 0 ? -1 : 1, i < 2 ? -1 : 1, 10);
		grab.cornerBottomLeft = corner[0]; grab.cornerBottomRight = corner[1];
		grab.cornerTopRight = corner[2]; grab.cornerTopLeft = corner[3];
		Host.Step(Host.FrameTime);

		target.SetStatus(TrackableBehaviour.Status.TRACKED);
		// The dollar starts fully transparent when found and is expected to be opaque after 0.5 s.
		Assert.Equal(0, skin.material.color.a);
		Host.Step(Host.FrameTime);
		foreach (MeshRenderer r in tinted) Assert.Equal(green, r.material.color);
		nc.anim.Play();
		Host.Step(Host.FrameTime);
		Assert.Equal(green, nc.numberMaterial.GetColor("_Color"));
		Host.Run(0.5f);
		Assert.Equal(1, skin.material.color.a);
		Host.Run(2);
		// After the number animation has run on, the number colour is expected to reach endColor
		// blue, no longer the sampled green.
		Assert.Equal(blue, nc.numberMaterial.GetColor("_Color"));

		// Pixel (2, 2) turns red before Space is pressed. After this resampling the expected tint
		// is the magenta from (0, 2).
		picture.SetPixel(2, 2, new Color(1, 0, 0));
		Host.Press(KeyCode.Space);
		Host.Step(Host.FrameTime);
		foreach (MeshRenderer r in tinted) Assert.Equal(magenta, r.material.color);
		// each sampling pass gives back the texture it read the picture into
		Assert.Equal(0, Host.Alive<Texture2D>());
		// The grabbed quad is expected as the only child of the top-right corner, with its
		// vertices on the four corners in order. Calling GrabDollar again must remove it.
		GameObject quad = corner[2].GetChild(0).gameObject;
		Assert.Equal("dollarBillGameobject", quad.name);
		Vector3[] v = quad.GetComponent<MeshFilter>().mesh.vertices;
		for (int i = 0; i < 4; i++) Assert.Equal(corner[i].position, v[i]);
		Assert.Same(picture, quad.GetComponent<MeshRenderer>().material.mainTexture);
		grab.GrabDollar();
		Host.Step(Host.FrameTime);
		Assert.Equal(0, corner[2].childCount);
	}
}
