/*
 * The season clock starts at 1. The delayed clip starts its delay after being enabled, and the
 * timed clip starts at its clock time with an offset. A tap toggles the tap clip. The secret
 * service object is shown, plays its take once and hides when the clip ends.
 */
using UnityEngine;
using Xunit;

public class SoundTests : EngineTest
{
	[Fact]
	public void ClipsStartOnTheClockTapsToggleAndTheSecretServicePlaysOnce()
	{
		SeasonController season = Add<SeasonController>();
		(season.startTime, season.resetTime) = (1, 100);
		PlayAudioDelayed delayed = Add<PlayAudioDelayed>();
		(delayed.seasonController, delayed.audioSource, delayed.delay) = (season, Audio(4), 2);
		delayed.gameObject.SetActive(false);
		PlayAudioWithSetTime timed = Add<PlayAudioWithSetTime>();
		(timed.seasonController, timed.audioSources) = (season, new[] { Audio(10) });
		(timed.audioTimes, timed.audioOffsets) = (new[] { 3.5f }, new[] { 1.5f });
		PlayAudioOnTap tap = Add<PlayAudioOnTap>();
		tap.audioSource = Audio(10);
		SecretService secret = Add<SecretService>();
		secret.secretService = Obj("agents");
		secret.secretService.SetActive(false);
		Animator agents = secret.secretService.AddComponent<Animator>();
		agents.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { length = 2 } } };

		// The 2 second delay counts from enabling, not from the clock: nothing plays 1.9 seconds
		// later, but it plays by 2.1.
		Host.Run(2f);
		delayed.gameObject.SetActive(true);
		Host.Run(1.9f);
		Assert.False(delayed.audioSource.isPlaying);
		Host.Run(0.2f);
		Assert.True(delayed.audioSource.isPlaying);
		// The timed clip starts between these checks and seeks to offset 1.5, so its time reads
		// 1.5 to 1.7.
		Assert.False(timed.audioSources[0].isPlaying);
		Host.Run(0.5f);
		Assert.True(timed.audioSources[0].isPlaying);
		Assert.InRange(timed.audioSources[0].time, 1.5f, 1.7f);

		Host.Tap(tap.gameObject);
		Assert.True(tap.audioSource.isPlaying);
		Host.Tap(tap.gameObject);
		Assert.False(tap.audioSource.isPlaying);

		// A second tap one second in must not restart the take, and the object hides after the
		// take's 2 seconds.
		Host.Tap(secret.gameObject);
		Assert.True(secret.secretService.activeSelf);
		Assert.Equal("Take 001", agents.currentStateName);
		Host.Run(1f);
		Host.Tap(secret.gameObject);
		Assert.True(agents.stateTime > 0.9f);
		Host.Run(1.1f);
		Assert.False(secret.secretService.activeSelf);
	}
}
