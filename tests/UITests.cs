/*
 * Builds small scenes of pages, page controllers and a UI manager, then runs the engine host for
 * fixed spans of time. It checks page switching driven by marker visibility, the animator states
 * that switching triggers, the canvas fades and the camera blur. Pages and controllers are made
 * through two helpers, so each page has a CanvasGroup and each controller has an Animator before
 * the manager first runs.
 */
using BelsaTec;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class UITests : EngineTest
{
	/// <summary>
	/// Adds the CanvasGroup whose alpha the assertions read through canvasGroup.
	/// </summary>
	static UIPage Page(string name)
	{
		UIPage page = Add<UIPage>(name);
		page.gameObject.AddComponent<CanvasGroup>();
		return page;
	}

	/// <summary>
	/// Creates the controller as a child of the page, named after its type, with an Animator that
	/// the test then assigns to the controller's animator field.
	/// </summary>
	static T OnPage<T>(UIPage page) where T : MonoBehaviour
	{
		T controller = Add<T>(typeof(T).Name, page.transform);
		controller.gameObject.AddComponent<Animator>();
		return controller;
	}

	[Fact]
	public void PagesFollowTheMarkerWithTheirAnimationsAndBlur()
	{
		GameObject cam = Obj("camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		// Starts disabled, so the later asserts show blur being switched on while AR is active and
		// off again once Intro returns.
		BlurOptimized blur = cam.AddComponent<BlurOptimized>();
		blur.enabled = false;
		UIPage intro = Page("Intro"), ar = Page("AR");
		intro.changePageWhenMarkerIsVisible = "AR";
		ar.isOnlyVisibleWhenMarkerIsVisible = true;
		InstructionAnimationController instruction = OnPage<InstructionAnimationController>(intro);
		instruction.parentPage = intro;
		instruction.animator = instruction.GetComponent<Animator>();
		ShowButtonController show = OnPage<ShowButtonController>(ar);
		show.parentPage = ar;
		show.animator = show.GetComponent<Animator>();
		OnPage<CameraFocusController>(ar).blurAmount = 2;
		UIManager ui = Add<UIManager>("ui");
		ui.pages = new[] { intro, ar };
		ui.startingPage = intro;

		Host.Run(0.3f);
		Assert.Equal("Buildup", instruction.animator.currentStateName);
		Assert.Equal((1f, 0f), (intro.canvasGroup.alpha, ar.canvasGroup.alpha));
		Assert.Null(show.animator.currentStateName);

		ui.isMarkerVisible = true;
		// Partway through the switch the blur size is already between 0.5 and 1, below the
		// blurAmount of 2 it reaches afterwards.
		Host.Run(0.2f);
		Assert.InRange(blur.blurSize, 0.5f, 1f);
		Host.Run(0.3f);
		Assert.Same(ar, ui.activePage);
		Assert.True(instruction.animator.IsTriggerSet("EndAnimation"));
		Assert.Equal("Normal", show.animator.currentStateName);
		Assert.Equal((0f, 1f), (intro.canvasGroup.alpha, ar.canvasGroup.alpha));
		Assert.Same(blur, Camera.main.GetComponent<BlurOptimized>());
		Assert.True(blur.enabled);
		Assert.Equal(2f, blur.blurSize, 3);

		// Hiding the marker fades AR out but leaves it the active page until
		// changePageWhenMarkerIsInvisible names a target.
		ui.isMarkerVisible = false;
		Host.Run(0.3f);
		Assert.Equal(0f, ar.canvasGroup.alpha);
		Assert.Same(ar, ui.activePage);

		ar.changePageWhenMarkerIsInvisible = "Intro";
		Host.Run(0.6f);
		Assert.Same(intro, ui.activePage);
		Assert.Equal(1f, intro.canvasGroup.alpha);
		Assert.False(blur.enabled);
		Assert.True(blur.blurSize <= 0);
	}

	[Fact]
	public void UnknownPageNameIsLoggedAndKeepsTheActivePage()
	{
		UIPage intro = Page("Intro");
		UIManager ui = Add<UIManager>("ui");
		ui.pages = new[] { intro };
		ui.startingPage = intro;
		Host.Step(Host.FrameTime);

		// Output captures what ChangePage logs for a name that matches no page.
		Assert.Contains("UIPage Nowhere not found", Output(() => ui.ChangePage("Nowhere")));
		Assert.Same(intro, ui.activePage);
	}
}
