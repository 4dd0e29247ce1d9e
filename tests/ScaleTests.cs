/*
 * The constructor builds a root, fireworks, snow, rain and ScaleParticles children.
 * ScaleScript.SwapScale toggles this scene between its own scale and double that scale. The tests
 * check the doubled values and the way back, check that repeated toggles don't drift, and check
 * that UpdateScale factors apply to the starting values.
 */
using UnityEngine;
using Xunit;

public class ScaleTests : EngineTest
{
	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets these objects from a fresh
	/// scene.
	/// </summary>
	ScaleScript ss;
	ScaleParticles sp;
	ParticleSystem fw, box, ball;

	public ScaleTests()
	{
		ss = Add<ScaleScript>();
		sp = Add<ScaleParticles>();
		fw = Add<ParticleSystem>("firework");
		ss.rootTransforms = new[] { Obj("root").transform };
		ss.rootTransforms[0].localScale = Vector3.one * 0.3f;
		fw.startSpeed = 3; fw.startSize = 0.7f;
		ParticleSystem.EmissionModule e = fw.emission;
		// This distance-based emitter halves its rate from 10 to 5 when doubled, while the timed
		// one below keeps 10.
		e.type = ParticleSystemEmissionType.Distance;
		e.rate = new ParticleSystem.MinMaxCurve { constantMax = 10 };
		ParticleSystem timed = Add<ParticleSystem>();
		e = timed.emission;
		e.rate = new ParticleSystem.MinMaxCurve { constantMax = 10 };
		ss.fireWorks = new[] { fw, timed };
		ss.snow = Add<ParticleSystem>("snow");
		ss.snow.startSize = 0.1f;
		ParticleSystem.ShapeModule s = ss.snow.shape;
		// The snow box (1, 2, 3) doubles to (2, 4, 6).
		s.box = new Vector3(1, 2, 3);
		ss.rain = Add<ParticleSystem>("rain");
		ss.rain.startSize = 0.2f;

		box = Add<ParticleSystem>("box", sp.transform);
		// lengthScale 0.3 becomes 0.6 at a factor of 2.
		box.gameObject.AddComponent<ParticleSystemRenderer>().lengthScale = 0.3f;
		ball = Add<ParticleSystem>("ball", sp.transform);
		s = ball.shape;
		s.shapeType = ParticleSystemShapeType.Sphere;
		// The radius 0.5 becomes 1 at a factor of 2.
		s.radius = 0.5f;
		ParticleEmitShapeFromChild shape = ball.gameObject.AddComponent<ParticleEmitShapeFromChild>();
		shape.enabled = false;
		// SwapScale doubles speed 0.4 to 0.8, and UpdateScale(2) takes startPositionScale from 1.5
		// to 3.
		shape.speed = 0.4f; shape.startPositionScale = 1.5f;
		ss.fireWorksParticleScripts = new[] { shape };
		// One frame lets the components start before any scaling.
		Host.Step(Host.FrameTime);
	}

	[Fact]
	public void SceneFireworksSnowAndRainDoubleAndComeBack()
	{
		ParticleEmitShapeFromChild shape = ss.fireWorksParticleScripts[0];
		ss.SwapScale();
		Assert.Equal(Vector3.one * 0.6f, ss.rootTransforms[0].localScale);
		Assert.Equal(6, fw.startSpeed);
		Assert.Equal(1.4f, fw.startSize);
		Assert.Equal(5, fw.emission.rate.constantMax);
		Assert.Equal(10, ss.fireWorks[1].emission.rate.constantMax);
		Assert.Equal(0.8f, shape.speed);
		Assert.Equal(0.2f, ss.snow.startSize);
		Assert.Equal(new Vector3(2, 4, 6), ss.snow.shape.box);
		Assert.Equal(0.4f, ss.rain.startSize);
		ss.SwapScale();
		Assert.Equal(Vector3.one * 0.3f, ss.rootTransforms[0].localScale);

		sp.UpdateScale(2);
		Assert.Equal(1, ball.shape.radius);
		Assert.Equal(new Vector3(2, 2, 2), box.shape.box);
		Assert.Equal(0.6f, box.GetComponent<ParticleSystemRenderer>().lengthScale);
		Assert.Equal(3, shape.startPositionScale);
		// The second swap brought speed back to 0.4, and UpdateScale(2) doubles it again to 0.8.
		Assert.Equal(0.8f, shape.speed);
	}

	[Fact]
	public void RepeatedTogglesComeBackWithoutDrift()
	{
		// After an odd count of toggles the scene is doubled, and the sixth toggle restores the
		// exact starting values.
		for (int i = 0; i < 5; i++) ss.SwapScale();
		Assert.Equal(Vector3.one * 0.6f, ss.rootTransforms[0].localScale);
		ss.SwapScale();
		Assert.Equal(Vector3.one * 0.3f, ss.rootTransforms[0].localScale);
		Assert.Equal(0.7f, fw.startSize);
		Assert.Equal(10, fw.emission.rate.constantMax);
		Assert.Equal(0.4f, ss.fireWorksParticleScripts[0].speed);
		Assert.Equal(new Vector3(1, 2, 3), ss.snow.shape.box);

		// The factors don't compound: 3 then 1 gives the starting values back, not 0.9 or three
		// times the rest.
		sp.UpdateScale(3);
		sp.UpdateScale(1);
		Assert.Equal(0.3f, box.GetComponent<ParticleSystemRenderer>().lengthScale);
		Assert.Equal(0.5f, ball.shape.radius);
		Assert.Equal(1.5f, ss.fireWorksParticleScripts[0].startPositionScale);
	}
}
