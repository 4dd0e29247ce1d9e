/*
 * Setting TRACKED activates localGlobal, marks the UI marker as visible and raises OnMarkerFound.
 * NOT_FOUND reverses this, disables the child renderers and colliders, and raises OnMarkerLost.
 * The next TRACKED turns those parts back on.
 */
using UnityEngine;
using Vuforia;
using Xunit;

public class MarkerTests : EngineTest
{
	[Fact]
	public void FoundAndLostDriveLocalGlobalUiAndEvents()
	{
		BelsaTec.UIPage page = Add<BelsaTec.UIPage>("page");
		page.gameObject.AddComponent<CanvasGroup>();
		BelsaTec.UIManager ui = Add<BelsaTec.UIManager>("ui");
		ui.pages = new[] { page };
		ui.startingPage = page;
		GameObject marker = Obj("marker");
		CylinderTargetBehaviour target = marker.AddComponent<CylinderTargetBehaviour>();
		WhiteHouseMarkerBehaviour wh = marker.AddComponent<WhiteHouseMarkerBehaviour>();
		wh.localGlobal = Obj("localGlobal", marker.transform);
		// localGlobal starts inactive so that its activation can be seen.
		wh.localGlobal.SetActive(false);
		MeshRenderer part = Add<MeshRenderer>("part", marker.transform);
		Collider box = part.gameObject.AddComponent<Collider>();
		// Both handlers append to one string, which checks that each event fires once and that
		// found comes before lost.
		string heard = "";
		wh.OnMarkerFound += () => heard += "found ";
		wh.OnMarkerLost += () => heard += "lost";
		// One frame lets the components start up before the first status change.
		Host.Step(Host.FrameTime);

		target.SetStatus(TrackableBehaviour.Status.TRACKED);
		Assert.True(wh.localGlobal.activeSelf);
		Assert.True(ui.isMarkerVisible);
		Assert.True(wh.trackingActive);

		target.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
		Assert.False(wh.localGlobal.activeSelf);
		Assert.False(part.enabled);
		Assert.False(box.enabled);
		Assert.False(ui.isMarkerVisible);
		Assert.Equal("found lost", heard);

		// found again, what the loss turned off comes back
		target.SetStatus(TrackableBehaviour.Status.TRACKED);
		Assert.True(part.enabled);
		Assert.True(box.enabled);
	}
}
