/*
 * A tracked marker, an ObjectSwapper and a GameObjectSwapper are set up on one object, each with a
 * Y threshold of 0.5. Shown moves the object one frame and reads State. The tests check crossing
 * in both directions, restoring when the marker is found, no change while it is lost, and
 * TempSwitchModels cycling.
 */
using UnityEngine;
using Vuforia;
using Xunit;

public class SwapperTests : EngineTest
{
	TrackableBehaviour target;
	ObjectSwapper os;
	GameObjectSwapper gs;

	public SwapperTests()
	{
		WhiteHouseMarkerBehaviour wh = Marker(out target);
		os = Add<ObjectSwapper>("switch");
		os.whMarker = wh; os.axis = ObjectSwapper.Axis.Y; os.axisValue = 0.5f;
		os.renderersToEnable = new Renderer[] { Add<MeshRenderer>() };
		os.renderersToDisable = new Renderer[] { Add<MeshRenderer>() };
		gs = os.gameObject.AddComponent<GameObjectSwapper>();
		gs.whMarker = wh; gs.axis = GameObjectSwapper.Axis.Y; gs.axisValue = 0.5f;
		gs.objectsToEnable = new[] { Obj("on") };
		gs.objectsToDisable = new[] { Obj("off") };
		Host.Step(Host.FrameTime);
	}

	string Shown(float y)
	{
		os.transform.localPosition = new Vector3(0, y, 0);
		Host.Step(Host.FrameTime);
		return State();
	}

	string State()
	{
		// Digits in order: renderer to enable, renderer to disable, object to enable, object to
		// disable; 1 means on.
		return "" + (os.renderersToEnable[0].enabled ? 1 : 0) + (os.renderersToDisable[0].enabled ? 1 : 0)
			+ (gs.objectsToEnable[0].activeSelf ? 1 : 0) + (gs.objectsToDisable[0].activeSelf ? 1 : 0);
	}

	[Fact]
	public void CrossingTheAxisSwapsTheSetsFoundRestoresAndModelsCycle()
	{
		target.SetStatus(TrackableBehaviour.Status.TRACKED);
		Assert.Equal("0101", Shown(0));
		Assert.Equal("1010", Shown(1));
		// 0.5 itself doesn't count as crossed, so the starting sets return.
		Assert.Equal("0101", Shown(0.5f));
		Assert.Equal("1010", Shown(1));
		// Losing and finding the marker restores the starting sets even at y 1.
		target.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
		target.SetStatus(TrackableBehaviour.Status.TRACKED);
		Assert.Equal("0101", State());

		TempSwitchModels models = Add<TempSwitchModels>();
		models.rootTransforms = new[] { Obj("m0").transform, Obj("m1").transform, Obj("m2").transform };
		string active = "";
		for (int i = 0; i < 4; i++)
		{
			Host.Step(Host.FrameTime);
			foreach (Transform m in models.rootTransforms) active += m.gameObject.activeSelf ? 1 : 0;
			models.SwitchModel();
		}
		// Exactly one model is on at a time, cycling 0, 1, 2 and wrapping back to 0.
		Assert.Equal("100010001100", active);
	}

	[Fact]
	public void NegativeAxisSwapsBelowAndNothingChangesWhileLost()
	{
		// With positive off, the swap happens at or below the threshold, but only while tracked.
		os.positive = gs.positive = false;
		Assert.Equal("0101", Shown(0));
		target.SetStatus(TrackableBehaviour.Status.TRACKED);
		Assert.Equal("1010", Shown(0));
		Assert.Equal("0101", Shown(1));
		target.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
		Assert.Equal("0101", Shown(0));
	}
}
