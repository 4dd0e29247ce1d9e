/*
 * The story value decides the four season weights once the clock passes startTime. debugMode
 * switches to seasonCurve, and keys set timeScale. The second test checks that every band blends
 * alike and that the clock loops at resetTime, restarting the build-up and its atmosphere audio.
 */
using UnityEngine;
using Xunit;

public class SeasonTests : EngineTest
{
	static (float, float, float, float) Weights(SeasonController s)
	{
		return (s.springAmount, s.summerAmount, s.autumnAmount, s.winterAmount);
	}

	[Fact]
	public void StoryCurveGivesTheSeasonWeightsAndKeysSetTheSpeed()
	{
		SeasonController season = Add<SeasonController>();
		season.resetTime = 100;
		season.storyCurve = Curve(0, 1.25f);
		season.seasonCurve = Curve(0, 2.5f);
		Host.Run(1f);
		// Until the clock starts, every weight sits on spring.
		Assert.Equal((1f, 0f, 0f, 0f), Weights(season));
		season.startTime = 2;
		Host.Run(0.9f);
		Assert.Equal((1f, 0f, 0f, 0f), Weights(season));
		Host.Run(0.2f);
		// After startTime 2 has passed, 1.25 gives summer 0.75 and autumn 0.25.
		Assert.Equal((0f, 0.75f, 0.25f, 0f), Weights(season));
		// In debug mode seasonCurve 2.5 is used, so autumn and winter get 0.5 each.
		season.debugMode = true;
		Host.Step(Host.FrameTime);
		Assert.Equal((0f, 0f, 0.5f, 0.5f), Weights(season));

		// Each key press is read on the next frame, and K sets a negative scale.
		var keys = new[] { (KeyCode.F, 6f), (KeyCode.T, 15f), (KeyCode.G, 1f), (KeyCode.H, 0.1f), (KeyCode.J, 0f), (KeyCode.K, -0.1f) };
		foreach (var (key, scale) in keys)
		{
			Host.Press(key);
			Host.Step(Host.FrameTime);
			Assert.Equal(scale, Time.timeScale);
		}
	}

	[Fact]
	public void EachBandBlendsAlikeAndTheClockLoopsAtResetTime()
	{
		SeasonController season = Add<SeasonController>();
		season.startTime = 1;
		season.resetTime = 12;
		season.buildUp = Add<WhiteHouseBuildup>();
		season.buildUp.gameObject.SetActive(false);
		season.buildUp.atmosphereOffset = 3;
		AudioSource atmosphere = Audio(60);
		season.buildUp.atmosphereSounds = new[] { atmosphere };
		Host.Run(1.1f);
		// The integer part picks the band and the fraction goes to the next season; at 3.25,
		// winter 0.75 wraps to spring 0.25.
		var bands = new[] { (0.25f, (0.75f, 0.25f, 0f, 0f)), (1.5f, (0f, 0.5f, 0.5f, 0f)),
			(2.25f, (0f, 0f, 0.75f, 0.25f)), (3.25f, (0.25f, 0f, 0f, 0.75f)) };
		foreach (var (value, weights) in bands)
		{
			season.storyCurve = Curve(0, value);
			Host.Step(Host.FrameTime);
			Assert.Equal(weights, Weights(season));
		}

		// After the loop, endBuildupTime is expected at 10, and the atmosphere plays at the clock
		// plus atmosphereOffset 3: 10 to 10.3 gives 13 to 13.3.
		Host.Run(12f);
		Assert.True(season.hasLooped);
		Assert.InRange(season.currentTime, 10f, 10.3f);
		Assert.Equal(10f, season.buildUp.endBuildupTime);
		Assert.True(atmosphere.isPlaying);
		Assert.InRange(atmosphere.time, 13f, 13.3f);
	}
}
