/*
 * Wires season, rain, snow, rainbow, fireworks and particle-shape controllers to hand-built
 * particle systems, meshes and materials. Each test moves the season clock either by stepping the
 * host or by setting currentTime, then checks the values each controller writes into its targets.
 * The timings are chosen so that the asserts fall on either side of a controller's start, switch
 * or end time.
 */
using UnityEngine;
using Xunit;

public class WeatherTests : EngineTest
{
	[Fact]
	public void RainAndSnowFollowTheSeasons()
	{
		SeasonController sc = Add<SeasonController>();
		sc.startTime = 1; sc.resetTime = 100; sc.storyCurve = Curve(0, 0, 4, 4);
		RainController rain = Add<RainController>();
		rain.seasonController = sc; rain.pSystem = Add<ParticleSystem>("rain");
		rain.emissionRate = 100; rain.startSecond = 0.5f; rain.rainRate = Curve(0, 1);
		SnowController snow = Add<SnowController>();
		snow.seasonController = sc; snow.snowParticles = Add<ParticleSystem>("snow");
		snow.emmissionCount = 200; snow.snowCurve = Curve(0, 0.5f);
		snow.luxSetup = Add<SetupLux_2_0>();
		snow.snowModel = Obj("snowModel").transform;
		snow.snowModel.localPosition = -Vector3.up;
		snow.snowMaterial = Mat(); snow.startColor = Color.black; snow.endColor = Color.white;
		snow.grassMaterial1 = new ProceduralMaterial(Shader.Find("Grass"));
		snow.grassMaterial2 = Mat();

		// clock 1.75: autumn 0.75
		Host.Step(2.75f);
		Assert.Equal(50, rain.pSystem.emission.rate.constantMax, 3);
		Assert.False(snow.snowModel.gameObject.activeSelf);

		// 2.9: winter 0.9, autumn 0.1
		Host.Step(1.15f);
		// Once winter dominates, rain stops, snow emits half of its emmissionCount of 200, and the
		// snow model is shown.
		Assert.Equal(0, rain.pSystem.emission.rate.constantMax);
		Assert.Equal(100, snow.snowParticles.emission.rate.constantMax);
		Assert.Equal(0.6f, snow.luxSetup.Lux_SnowAmount);
		Assert.True(snow.snowModel.gameObject.activeSelf);
		Assert.Equal(-0.2f, snow.snowModel.localPosition.y, 4);
		// A red value of 0.8 lies between startColor black and endColor white.
		Color c = snow.snowMaterial.GetColor("_Color");
		Assert.Equal(0.8f, c.r, 4);
		Assert.Equal(0.5f, c.a, 4);
	}

	[Fact]
	public void RainbowGrowsUntilAllBandsAreCompleteThenShrinksToNothing()
	{
		CreateRainbow rb = Add<MeshFilter>("rainbow").gameObject.AddComponent<CreateRainbow>();
		SeasonController sc = rb.seasonController = Add<SeasonController>();
		rb.startSecond = 1; rb.endSecond = 5; rb.divisions = 10; rb.endAngle = 180;
		rb.innerRadius = 1; rb.outerRadius = 3; rb.ringSpeed = new[] { 3, 3, 3, 0.75f };
		rb.motionCurve = Curve(0, 0, 1, 1, 2, 0);
		// A currentTime of 2 lies between startSecond 1 and endSecond 5, so the rainbow grows; the
		// mesh has 136 vertices after 0.5 s and all 160 after another second.
		sc.currentTime = 2;
		Host.Run(0.5f);
		Mesh arc = rb.GetComponent<MeshFilter>().mesh;
		Assert.Equal(3 * 40 + 16, arc.vertices.Length);
		Host.Run(1);
		Assert.Equal(160, arc.vertices.Length);

		// Moving the clock past endSecond starts the shrink: within 0.1 s some vertices are gone,
		// and 1.5 s later the mesh is empty.
		sc.currentTime = 6;
		Host.Run(0.1f);
		Assert.InRange(arc.vertices.Length, 100, 140);
		Assert.Equal(-1, arc.vertices[0].x, 4);
		Host.Run(1.5f);
		Assert.Empty(arc.vertices);
	}

	[Fact]
	public void FireworksEmitBasicsInTurnOrLeavesAsTheProngsPass()
	{
		SeasonController sc = Add<SeasonController>();
		FireworksController[] fw = new FireworksController[2];
		// Two controllers are set up the same way, except that index 0 fires basic bursts and
		// index 1 uses the animated fireworks with prongs and leaves.
		for (int k = 0; k < 2; k++)
		{
			FireworksController f = fw[k] = Add<FireworksController>();
			f.seasonController = sc; f.startTime = 1; f.useAnimated = k == 1;
			f.fireWorksBasic1 = Add<ParticleSystem>(); f.fireWorksBasic2 = Add<ParticleSystem>();
			f.fireWorksBasic3 = Add<ParticleSystem>(); f.fireWorksFinal = Add<ParticleSystem>();
			f.animatedFireworks = Obj("animated");
			f.animatedFireworks.AddComponent<Animation>().clip = new AnimationClip { length = 2 };
			Transform a = f.animatedFireworks.transform;
			f.fireworkProngs1 = new[] { Obj("p", a).transform };
			f.fireworkProngs2 = new[] { Obj("p", a).transform };
			f.leaves = Add<ParticleSystem>("leaves");
		}
		FireworksController basic = fw[0], anim = fw[1];

		// One frame at 1.5 s, past startTime 1, fires the first basic burst; the clock then jumps
		// to 3, and the second burst follows within 0.3 s.
		sc.currentTime = 1.5f;
		Host.Step(Host.FrameTime);
		sc.currentTime = 3;
		Assert.Equal(1, basic.fireWorksBasic1.particleCount);
		Assert.Equal(0, basic.fireWorksBasic2.particleCount);
		Host.Run(0.3f);
		Assert.Equal(1, basic.fireWorksBasic2.particleCount);

		// Moving a prong forward by 0.2 emits ten leaves in the next frame, so the two prongs give
		// 20 in total.
		anim.fireworkProngs1[0].localPosition = new Vector3(0, 0, 0.2f);
		Host.Step(Host.FrameTime);
		Assert.Equal(10, anim.leaves.particleCount);
		anim.fireworkProngs2[0].localPosition = new Vector3(0, 0, 0.2f);
		Host.Step(Host.FrameTime);
		Assert.Equal(20, anim.leaves.particleCount);

		Host.Run(1.5f);
		Assert.Equal(0, basic.fireWorksBasic3.particleCount);
		Assert.True(anim.animatedFireworks.activeSelf);
		// The third basic burst and the final burst only appear in this last 0.4 s, which is also
		// when the animated object is switched off.
		Host.Run(0.4f);
		Assert.Equal(1, basic.fireWorksBasic3.particleCount);
		Assert.Equal(1, basic.fireWorksFinal.particleCount);
		Assert.False(anim.animatedFireworks.activeSelf);
	}

	[Fact]
	public void EachBurstParticleEmitsTheMeshShapeFromTheChildTwice()
	{
		ParticleSystem ps = Add<ParticleSystem>("burst");
		ParticleEmitShapeFromChild shape = ps.gameObject.AddComponent<ParticleEmitShapeFromChild>();
		ParticleSystem child = shape.childParticleSystem = Add<ParticleSystem>("child", ps.transform);
		shape.blobParticleSystem = Add<ParticleSystem>("blob", ps.transform);
		shape.emissionMesh = new Mesh { vertices = new[] { Vector3.right, Vector3.up, Vector3.forward } };
		shape.numSubEmitterParticles = 2;
		// With particle times of 0.5 and 1.5 and a second burst after 0.5, the child count grows
		// to 3, then 6, then 9 over the runs below.
		shape.particleTimes = new[] { 0.5f, 1.5f };
		shape.secondBurstTime = 0.5f;
		shape.startPositionScale = 2;
		shape.particleColors = new[] { Color.black, Color.white };
		shape.camTransform = Obj("camera").transform;
		Host.Step(Host.FrameTime);
		// Nothing is emitted until the parent system has particles.
		Assert.Equal(0, child.particleCount);

		ps.Emit(2);
		Host.Run(0.7f);
		ParticleSystem.Particle[] p = new ParticleSystem.Particle[child.maxParticles];
		Assert.Equal(3, child.GetParticles(p));
		Assert.Equal(Color.black, p[0].startColor);
		// burst particle 0 sits startSpeed (5) above the centre
		Assert.Equal(new Vector3(2, 5, 0), p[0].position);
		Host.Run(0.5f);
		Assert.Equal(6, child.particleCount);
		Host.Run(0.5f);
		Assert.Equal(9, child.GetParticles(p));
		Assert.Equal(Color.white, p[6].startColor);
		// Particle 6 takes white from particleColors[1] and sits 5 below the centre.
		Assert.Equal(-5, p[6].position.y, 4);
	}
}
