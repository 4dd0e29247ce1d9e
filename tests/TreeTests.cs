/*
 * Trees cycle on their own timer, growing, turning brown, dropping leaves and going green again.
 * The leaf effects are counted as live particle systems. The second test sends season messages to
 * SeasonsManager, which moves the ground snow, the trees and the rainbow.
 */
using UnityEngine;
using Xunit;

public class TreeTests : EngineTest
{
	Tree tree;
	/// <summary>
	/// These are rebuilt for each test, with every body part starting green.
	/// </summary>
	Color green = new Color(0, 1, 0), brown = new Color(0.5f, 0.3f, 0);

	public TreeTests()
	{
		// The two template systems are already in the scene, so 3 live systems means one spawned
		// leaf effect and 4 means two.
		ParticleFactory f = Add<ParticleFactory>();
		f.greenLeavesPS = Add<ParticleSystem>("green").gameObject;
		f.autumnLeavesPS = Add<ParticleSystem>("autumn").gameObject;
		tree = Add<Tree>();
		tree.autumnColor = brown;
		tree.treeBodyParts = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			MeshRenderer r = Add<MeshRenderer>("part", tree.transform);
			r.sharedMaterial = Mat();
			r.sharedMaterial.color = green;
			tree.treeBodyParts[i] = r.gameObject;
		}
	}

	void Check(float scale, Color color, int leaves)
	{
		foreach (GameObject part in tree.treeBodyParts)
		{
			Assert.Equal(Vector3.one * scale, part.transform.localScale);
			Assert.Equal(color, part.GetComponent<MeshRenderer>().material.color);
		}
		// FindObjectsOfType counts every ParticleSystem, templates included.
		Assert.Equal(leaves, Object.FindObjectsOfType(typeof(ParticleSystem)).Length);
	}

	[Fact]
	public void TreesCycleSpringAutumnAndWinterEveryFiveSeconds()
	{
		// The expected states are: growing at 1.2 by 10.2 s; scale 1, brown, with one leaf effect
		// at 12; scale 0 with two at 17.5; scale 1 and green with one at 22.
		Host.Run(10.2f);
		Assert.Equal(1.2f, tree.treeBodyParts[1].transform.localScale.x);
		Host.Run(1.8f);
		Check(1, brown, 3);
		Host.Run(5.5f);
		Check(0, brown, 4);
		Host.Run(4.5f);
		Check(1, green, 3);
	}

	[Fact]
	public void SeasonMessagesMoveTheGroundSnowTheTreesAndTheRainbow()
	{
		SeasonsManager sm = Add<SeasonsManager>();
		sm.trees = new[] { tree };
		sm.groundSnow = Obj("snow");
		sm.rainbow = Add<TempRainbowRotate>();
		Transform snow = sm.groundSnow.transform, rainbow = sm.rainbow.transform;
		Host.Step(Host.FrameTime);

		// Both messages arrive in one frame. At 2.5 s snow is at 1 and the rainbow points up; two
		// seconds on, snow is at 0.009 and the rainbow points down.
		sm.gameObject.SendMessage("ChangeSeasonToWinter");
		sm.gameObject.SendMessage("ChangeSeasonToSummer");
		Host.Run(2.5f);
		Assert.Equal(1, snow.localScale.y);
		Assert.Equal(1, rainbow.up.y, 4);
		Host.Run(2);
		Assert.Equal(0.009f, snow.localScale.y);
		Assert.Equal(-1, rainbow.up.y, 4);
		Check(0, green, 3);

		// Four seconds after spring and then autumn, snow reaches -0.007, the rainbow is upright
		// and the parts are brown.
		sm.gameObject.SendMessage("ChangeSeasonToSpring");
		sm.gameObject.SendMessage("ChangeSeasonToAutumn");
		Host.Run(4);
		Assert.Equal(-0.007f, snow.localScale.y);
		Assert.Equal(1, rainbow.up.y, 4);
		Assert.Equal(brown, tree.treeBodyParts[0].GetComponent<MeshRenderer>().material.color);
	}
}
