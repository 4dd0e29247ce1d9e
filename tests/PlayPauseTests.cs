/*
 * Toggling pause freezes timeScale, audio pitch and clip time, and toggling again restores them.
 * Holding the button slows both to 0.1 every frame. Releasing flips the paused state and swaps the
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayPauseTests : EngineTest
{
	[Fact]
	public void ToggleFreezesHoldSlowsAndReleaseTogglesWithItsSprite()
	{
		PlayPause button = Add<PlayPause>("button");
		button.imageComponent = button.gameObject.AddComponent<Image>();
		button.playSprite = new Sprite();
		button.pauseSprite = new Sprite();
		AudioSource music = Audio(60);
		button.audioSources = new[] { music };
		music.Play();
		Host.Step(Host.FrameTime);

		button.PlayPauseToggle();
		// The clip time is read at the pause and must not move over the next half second.
		float frozen = music.time;
		Host.Run(0.5f);
		Assert.Equal((0f, 0f, frozen), (Time.timeScale, music.pitch, music.time));
		button.PlayPauseToggle();
		Assert.Equal((1f, 1f), (Time.timeScale, music.pitch));

		button.PlayPauseDown();
		Host.Step(Host.FrameTime);
		Assert.Equal((0.1f, 0.1f), (Time.timeScale, music.pitch));
		// An outside change to timeScale is overwritten on the next frame, which shows the hold
		// applies 0.1 every frame.
		Time.timeScale = 1;
		Host.Step(Host.FrameTime);
		Assert.Equal(0.1f, Time.timeScale);

		// The first release pauses and shows the play sprite. A second hold and release resumes
		// with the pause sprite.
		button.PlayPauseUp();
		Assert.Equal((0f, 0f), (Time.timeScale, music.pitch));
		Assert.Same(button.playSprite, button.imageComponent.sprite);
		button.PlayPauseDown();
		Host.Step(Host.FrameTime);
		button.PlayPauseUp();
		Assert.Equal((1f, 1f), (Time.timeScale, music.pitch));
		Assert.Same(button.pauseSprite, button.imageComponent.sprite);
	}
}
