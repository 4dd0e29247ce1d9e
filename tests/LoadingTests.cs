/*
 * The loader's slider follows elapsed time against minTime while Start stays disabled. About and
 * Default switch between two panels, and LoadAway loads the registered WhiteHouse scene and
 * removes the loader.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoadingTests : EngineTest
{
	[Fact]
	public void SliderFollowsTheLoadAndLoadAwaySwitchesToWhiteHouse()
	{
		GameObject house = null;
		// The callback builds house only when the scene loads, so a null house shows that nothing
		// loaded early.
		Host.RegisterScene("WhiteHouse", () => house = Obj("house"));
		LoadSceneAdditivelyAfterSomeSeconds loading = Add<LoadSceneAdditivelyAfterSomeSeconds>("loading");
		loading.slider = Add<Slider>("slider");
		loading.startButton = Add<Button>("start");
		loading.about = Obj("about");
		loading.defaultObj = Obj("default");
		loading.minTime = 2;

		Host.Run(0.1f);
		Assert.False(loading.startButton.interactable);
		Assert.Equal(1 / 3f, loading.slider.value, 4);
		Host.Run(1f);
		Assert.Equal(1f, loading.slider.value);
		Assert.True(loading.startButton.interactable);
		Assert.Null(house);

		loading.About();
		Assert.True(loading.about.activeSelf);
		Assert.False(loading.defaultObj.activeSelf);
		loading.Default();
		Assert.False(loading.about.activeSelf);
		Assert.True(loading.defaultObj.activeSelf);

		// LoadAway disables Start at once, and the load completes one frame later.
		loading.LoadAway();
		Assert.False(loading.startButton.interactable);
		Host.Step(Host.FrameTime);
		// Unity's == returns true for a destroyed object, so this shows the loader is gone.
		Assert.True(loading == null);
		Assert.True(house.activeInHierarchy);
		// The new scene load resets the level clock to zero.
		Assert.Equal(0f, Time.timeSinceLevelLoad);
	}
}
