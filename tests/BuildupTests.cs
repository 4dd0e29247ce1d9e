/*
 * Builds a marker-driven build-up scene and checks how it plays out on the host clock.
 * BuildAndTrack wires a UI page, a season controller, a cylinder marker and a WhiteHouseBuildup
 * whose part fields are filled by reflection, steps one frame and reports the marker TRACKED. Each
 * test then advances scaled time with Host.Run and asserts which parts are active, playing or
 * scaled at set moments. The tests also cover what losing and finding the marker does before and
 * after the hand-over to the finished scene.
 */
using BelsaTec;
using UnityEngine;
using Vuforia;
using Xunit;

public class BuildupTests : EngineTest
{
	CylinderTargetBehaviour target;
	SeasonController season;
	WhiteHouseBuildup b;
	Animation[] animations;
	Animator[] animators;
	MeshRenderer facade;

	/// <summary>
	/// Creates the object under parent, inactive unless asked, and stores it in the
	/// WhiteHouseBuildup field named by field. That name must be a public instance field that takes
	/// a GameObject: GetField gives null otherwise and SetValue then throws. Because it writes into
	/// b, it may only run after b is assigned.
	/// </summary>
	GameObject Part(string field, Transform parent, bool active = false)
	{
		GameObject go = Obj(field, parent);
		go.SetActive(active);
		typeof(WhiteHouseBuildup).GetField(field).SetValue(b, go);
		return go;
	}

	void BuildAndTrack(float resetTime = 100)
	{
		UIPage page = Add<UIPage>("page");
		page.gameObject.AddComponent<CanvasGroup>();
		UIManager ui = Add<UIManager>("ui");
		ui.pages = new[] { page };
		ui.startingPage = page;
		season = Add<SeasonController>("season");
		// The season's reset time stays 100 whatever is passed in; only the marker gets the
		// resetTime argument.
		season.resetTime = 100;
		GameObject root = Obj("marker");
		target = root.AddComponent<CylinderTargetBehaviour>();
		WhiteHouseMarkerBehaviour marker = root.AddComponent<WhiteHouseMarkerBehaviour>();
		marker.localGlobal = Obj("localGlobal", root.transform);
		marker.resetTime = resetTime;
		marker.buildUp = b = Add<WhiteHouseBuildup>("buildUp", root.transform);
		b.seasonController = season;
		season.buildUp = b;
		// Twelve parts, each given a 60 s clip on the next line, so none of them ends during a
		// test.
		animations = System.Array.ConvertAll(new[] { "boxVersion", "centralBuilding", "wingsDetail", "grass", "grassCubes",
			"outerFrame", "cogs", "boxSwitch", "newOnes", "roof", "treesAndFlowers", "switches" }, n => Part(n, b.transform).AddComponent<Animation>());
		foreach (Animation a in animations) a.clip = new AnimationClip { length = 60 };
		animators = System.Array.ConvertAll(new[] { "flag", "wingsWindows", "centralBuildingWindows" }, n => Part(n, b.transform).AddComponent<Animator>());
		facade = Part("regularMaster", root.transform).AddComponent<MeshRenderer>();
		Obj("character", Part("summerCharacters", root.transform).transform);
		Part("bankNote", root.transform, true);
		Part("bankNoteRuffled", root.transform);
		b.voiceOver = Audio(60, root.transform);
		b.atmosphereSounds = new[] { Audio(60, root.transform) };
		b.startTime = 0.5f;
		b.endBuildupTime = 2;
		b.atmosphereOffset = 5;
		b.scaleUp = true;
		b.endScale = new Vector3(3, 3, 3);
		b.scaleUpCurve = Curve(0, 0, 0.2f, 0.5f);
		// One frame runs before the status change, so the new behaviours have been through a frame
		// before the marker is first reported.
		Host.Step(Host.FrameTime);
		target.SetStatus(TrackableBehaviour.Status.TRACKED);
	}

	[Fact]
	public void TrackedBuildUpPlaysItsPartsThenHandsOverToTheFinishedScene()
	{
		BuildAndTrack();
		// startTime is 0.5, so at 0.4 s the parts are still hidden, and at 0.6 s every part must
		// be active and playing.
		Host.Run(0.4f);
		Assert.False(animations[0].gameObject.activeSelf);
		Host.Run(0.2f);
		Assert.All(animations, a => Assert.True(a.gameObject.activeSelf && a.isPlaying));
		Assert.All(animators, a => Assert.Equal("Take 001", a.currentStateName));
		// The atmosphere sound starts at atmosphereOffset 5 plus the roughly 0.1 s since the
		// start, hence 5 to 5.2.
		Assert.InRange(b.atmosphereSounds[0].time, 5f, 5.2f);
		Assert.InRange(season.startTime, 0.5f, 0.7f);
		Assert.True(season.currentTime > 0);

		Host.Run(0.5f);
		// curve holds 0.5 past 0.2 s: halfway from 1 to 3
		Assert.Equal(new Vector3(2, 2, 2), b.transform.localScale);
		Assert.Equal(new Vector3(2, 2, 2), b.regularMaster.transform.localScale);
		Assert.Equal(new Vector3(2, 2, 2), b.summerCharacters.transform.localScale);
		Assert.False(b.regularMaster.activeSelf);
		// At 2.7 s the build-up is past endBuildupTime 2 and has handed over: the facade is shown,
		// the voice-over plays, and the build-up and bank note are hidden.
		Host.Run(1.6f);
		Assert.True(b.regularMaster.activeSelf);
		Assert.True(b.voiceOver.isPlaying);
		Assert.False(b.gameObject.activeSelf);
		Assert.False(b.bankNote.activeSelf);

		// With endBuildupTime raised to 10, Loop must place the atmosphere sound at 10 + offset 5
		// = 15.
		b.endBuildupTime = 10;
		b.Loop();
		Assert.Equal((true, 15f), (b.atmosphereSounds[0].isPlaying, b.atmosphereSounds[0].time));
		b.Reset();
		Assert.False(b.regularMaster.activeSelf);
		Assert.True(b.gameObject.activeSelf);
		Assert.True(b.bankNoteRuffled.activeSelf);
		Assert.False(b.voiceOver.isPlaying || b.atmosphereSounds[0].isPlaying || animations[0].isPlaying);
		// Reset is expected to bring endBuildupTime back from 10 to the 2 set in BuildAndTrack.
		Assert.Equal(2f, b.endBuildupTime);
	}

	[Fact]
	public void FoundAgainBeforeTheHandOverRunsFreshAndAfterItCarriesOn()
	{
		BuildAndTrack();
		// At 1 s the marker is lost before the hand-over, and the parts are expected to go at
		// once. When it is found again, nothing plays until startTime has passed anew.
		Host.Run(1f);
		target.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
		Assert.False(animations[0].gameObject.activeSelf);
		target.SetStatus(TrackableBehaviour.Status.TRACKED);
		Assert.False(animations[0].isPlaying || b.atmosphereSounds[0].isPlaying);
		Host.Run(0.4f);
		Assert.False(animations[0].gameObject.activeSelf);
		Host.Run(0.2f);
		Assert.True(animations[0].isPlaying);

		// At about 3.6 s the hand-over is done. Losing the marker now only turns the facade
		// renderer off, and finding it keeps the finished state.
		Host.Run(2.2f);
		Assert.True(b.regularMaster.activeSelf);
		target.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
		Assert.False(facade.enabled);
		target.SetStatus(TrackableBehaviour.Status.TRACKED);
		Assert.True(facade.enabled);
		Assert.True(b.regularMaster.activeSelf);
		Assert.False(b.gameObject.activeSelf);
		Assert.True(b.voiceOver.isPlaying);
	}

	[Fact]
	public void MarkerLostLongerThanResetTimeResetsTheBuildUp()
	{
		BuildAndTrack(resetTime: 1);
		// After the hand-over, the marker is lost for 0.9 s and then 1.1 s against a resetTime of
		// 1. Only the longer loss resets.
		Host.Run(3f);
		target.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
		Host.Run(0.9f);
		Assert.True(b.regularMaster.activeSelf);
		Host.Run(0.2f);
		Assert.False(b.regularMaster.activeSelf);
		Assert.True(b.gameObject.activeSelf);
		Assert.False(b.voiceOver.isPlaying);
	}
}
