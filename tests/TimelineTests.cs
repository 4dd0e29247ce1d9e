/*
 * Clock-driven components are built in one scene, with currentTime set directly to 15, then 25,
 * then 1 after a loop. The trees, the character, the grass scale, occlusion, the fade, the flag
 * texture and the letter pop are checked at each point.
 */
using UnityEngine;
using Xunit;

public class TimelineTests : EngineTest
{
	[Fact]
	public void ObjectsShowHideScaleFadeAndSwapOnTheClock()
	{
		SeasonController sc = Add<SeasonController>();
		TreeSwapper ts = Add<TreeSwapper>();
		ts.seasonController = sc;
		GameObject[] t = new GameObject[6];
		for (int i = 0; i < 6; i++) { t[i] = Obj("tree" + i); t[i].SetActive(false); }
		ts.summerTree = t[0]; ts.autumnTree = t[1]; ts.autumnLeaves = t[2]; ts.winterTree = t[3]; ts.springTree = t[4]; ts.springLeaves = t[5];
		ts.summerTime = 2; ts.autumnTime = 10; ts.winterTime = 20; ts.springTime = 30;
		// One digit each, in order: summer tree, autumn tree, autumn leaves, winter tree, spring
		// tree, spring leaves.
		System.Func<string> trees = () => { string s = ""; foreach (GameObject g in t) s += g.activeSelf ? 1 : 0; return s; };
		CharacterController cc = Add<CharacterController>();
		cc.seasonController = sc;
		cc.seasonalObjects = new[] { Obj("character") };
		// The character is shown between 5 and 20: hidden at the start and at 25, shown at 15.
		cc.seasonalObjectTimes = new[] { new Vector2(5, 20) };
		ScaleGrassBackInPlace grass = Add<ScaleGrassBackInPlace>();
		// The grass goes from 3 to 1 between 10 and 20, so it reaches 2 at 15 and 1 at 25.
		grass.seasonController = sc; grass.startTime = 10; grass.duration = 10;
		grass.transform.localScale = Vector3.one * 3;
		OcclusionController oc = Add<OcclusionController>();
		oc.seasonController = sc; oc.materials = new[] { Mat() }; oc.maxOcclusion = 1;
		oc.whMarker = Add<Vuforia.WhiteHouseMarkerBehaviour>();
		oc.buildUp = Add<WhiteHouseBuildup>();
		oc.buildUp.enabled = false;
		// By 25 the occlusion is expected at 0.75 dark and close to its maximum of 1.
		oc.buildUp.endBuildupTime = 20;
		FadeInTextureController fade = Add<FadeInTextureController>();
		fade.fadeMaterial = Mat(); fade.axis = FadeInTextureController.Axis.Y; fade.whMarker = oc.whMarker;
		// The fade object starts below its Y axis and is raised at 15, and half a second later the
		// fade colour reaches 0.5.
		fade.transform.localPosition = -Vector3.up;
		SwapFlag flag = Add<SwapFlag>();
		flag.flagMaterial = Mat();
		flag.textures = new Texture2D[2];
		flag.controllers = new Transform[2];
		for (int i = 0; i < 2; i++)
		{
			flag.textures[i] = new Texture2D(1, 1, TextureFormat.RGB24, false);
			(flag.controllers[i] = Obj("c").transform).localPosition = -Vector3.up;
		}
		CharacterPop pop = Add<CharacterPop>();
		// The letter starts at (4, 1, 0); by the looped check its scale is zero and it is back at
		// the pop's position, up.
		pop.transform.position = Vector3.up; pop.startTime = 1; pop.popLength = 1;
		Transform letter = Obj("letter").transform;
		letter.position = new Vector3(4, 1, 0);
		pop.transforms = new[] { letter };

		Host.Step(Host.FrameTime);
		Assert.Equal("100000", trees());
		Assert.False(cc.seasonalObjects[0].activeSelf);

		sc.currentTime = 15;
		flag.controllers[1].localPosition = Vector3.up;
		fade.transform.localPosition = Vector3.up;
		Host.Run(0.5f);
		Assert.Equal("011000", trees());
		Assert.True(cc.seasonalObjects[0].activeSelf);
		Assert.Equal(new Vector3(2, 2, 2), grass.transform.localScale);
		Assert.Equal(0.5f, fade.fadeMaterial.GetFloat("_FadeColor"), 3);
		Assert.Same(flag.textures[1], flag.flagMaterial.GetTexture("_Diffuse"));

		sc.currentTime = 25;
		flag.controllers[0].localPosition = Vector3.up;
		Host.Run(1);
		Assert.Equal("000100", trees());
		Assert.False(cc.seasonalObjects[0].activeSelf);
		Assert.Equal(Vector3.one, grass.transform.localScale);
		Assert.Equal(0.75f, oc.materials[0].GetFloat("_DarkMult"));
		Assert.InRange(oc.materials[0].GetFloat("_OcclusionAmount"), 0.9f, 1);
		Assert.Same(flag.textures[0], flag.flagMaterial.GetTexture("_Diffuse"));
		Assert.InRange(letter.localScale.x, 0.4f, 0.6f);

		// hasLooped with time 1 stands for the second pass, where only the spring tree shows.
		sc.hasLooped = true;
		sc.currentTime = 1;
		Host.Run(1);
		Assert.Equal("000010", trees());
		Assert.Equal(Vector3.zero, letter.localScale);
		Assert.Equal(Vector3.up, letter.position);
	}
}
