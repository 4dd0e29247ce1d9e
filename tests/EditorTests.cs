/*
 * Each editor context-menu helper is run by sending its method name to the component's object, and
 * the test then checks the scene data that helper fills in. The checks run in order: character end
 * times, letter lists, rainbow mesh, firework prongs, renderer swapper lists, skybox materials and
 * camera depth. Every check runs with Playing off, so the helpers act as they would outside play
 * mode.
 */
using UnityEngine;
using Xunit;

public class EditorTests : EngineTest
{
	/// <summary>
	/// SendMessage reaches every component on the object that has a method with this name, not only
	/// the component c.
	/// </summary>
	static void Menu(Component c, string item) { c.gameObject.SendMessage(item); }

	[Fact]
	public void ContextMenuHelpersFillInTheSceneAsTheAuthorAsks()
	{
		Host.Playing = false;
		CharacterController cc = Add<CharacterController>();
		GameObject a = Obj("anim"), b = Obj("animator");
		a.AddComponent<Animation>().clip = new AnimationClip { length = 2 };
		b.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { length = 3 } } };
		cc.seasonalObjects = new[] { a, b };
		cc.seasonalObjectTimes = new[] { new Vector2(1, 0), new Vector2(5, 0) };
		// Each y becomes x plus the clip length: 1 + 2 = 3 from the Animation clip, and 5 + 3 = 8
		// from the Animator's first clip.
		Menu(cc, "InitializeEndTime");
		Assert.Equal(new[] { new Vector2(1, 3), new Vector2(5, 8) }, cc.seasonalObjectTimes);

		Transform letters = Obj("letters").transform;
		CharacterPop pop = Add<CharacterPop>("Hi_1", letters);
		Transform other = Obj("Hi_2", letters).transform;
		Obj("Ho_1", letters);
		// All children of pop's parent are taken, pop itself included: Hi_1, Hi_2 and Ho_1, so 3.
		Menu(pop, "PickupParentsChildren");
		Assert.Equal(3, pop.transforms.Length);
		pop.numberOfLettersToCompare = 2;
		// When only the first 2 letters are compared, Ho_1 drops out and the Hi objects stay in
		// sibling order.
		Menu(pop, "PickupParentsChildrenWithSameNameStart");
		Assert.Equal(new[] { pop.transform, other }, pop.transforms);

		CreateRainbow rb = Add<MeshFilter>("rainbow").gameObject.AddComponent<CreateRainbow>();
		rb.divisions = 10;
		Menu(rb, "TestRainbow");
		// half of ring 1: five sections of four vertices
		Assert.Equal(20, rb.GetComponent<MeshFilter>().mesh.vertices.Length);

		FireworksController fw = Add<FireworksController>();
		fw.bigFireWorkMasters = new[] { Obj("m1").transform, Obj("m2").transform };
		foreach (Transform m in fw.bigFireWorkMasters)
		{
			// Direction is added before Trail, so GetChild(0).GetChild(0) is the prong.
			Obj("prong", Obj("Direction", m).transform);
			Obj("Trail", m);
		}
		Menu(fw, "PickupFireWorks");
		// The first master fills fireworkProngs1 and the second fills fireworkProngs2.
		Assert.Equal(new[] { fw.bigFireWorkMasters[0].GetChild(0).GetChild(0) }, fw.fireworkProngs1);
		Assert.Equal(new[] { fw.bigFireWorkMasters[1].GetChild(0).GetChild(0) }, fw.fireworkProngs2);

		ObjectSwapper os = Add<ObjectSwapper>(), otherSwapper = Add<ObjectSwapper>();
		MeshRenderer p = Add<MeshRenderer>("parent"), c = Add<MeshRenderer>("child", p.transform), d = Add<MeshRenderer>("d"), e = Add<MeshRenderer>("e");
		// This inactive child must be left out, so the enable list holds only p and c.
		Add<MeshRenderer>("hidden", p.transform).gameObject.SetActive(false);
		p.sharedMaterial = c.sharedMaterial = Mat();
		os.objectsToEnableParent = p.gameObject;
		Menu(os, "PickupRenderersToEnable");
		Assert.Equal(new Renderer[] { p, c }, os.renderersToEnable);
		os.otherSwapper = otherSwapper;
		os.renderersToDisable = new Renderer[] { d, e };
		otherSwapper.renderersToEnable = new Renderer[] { d };
		otherSwapper.renderersToDisable = new Renderer[] { c };
		// c is in the other swapper's disable list and d is in its enable list, so both are
		// dropped: {p, c} becomes {p} and {d, e} becomes {e}.
		Menu(os, "RemoveOwnReferenceIfInOtherSwapper");
		Assert.Equal(new Renderer[] { p }, os.renderersToEnable);
		Assert.Equal(new Renderer[] { e }, os.renderersToDisable);
		// Destroying e leaves a missing entry, and pruning removes it, so the list ends up empty.
		Object.Destroy(e);
		Menu(os, "PruneMissingRenderers");
		Assert.Empty(os.renderersToDisable);

		SkyboxController sky = Add<SkyboxController>();
		Menu(sky, "InitializeMaterials");
		// outside play: the one material p and c share, given once and not copied
		Assert.Equal(new[] { c.sharedMaterial }, sky.materials);
		Assert.Same(p.sharedMaterial, c.sharedMaterial);
		string[] seasons = { "Summer", "Autumn", "Winter", "Spring" };
		for (int i = 0; i < 4; i++)
		{
			// The public fields frontColorSummer, frontColorAutumn and so on are set by reflection
			// to (i, 1, 0), so each season writes a value the others don't.
			typeof(SkyboxController).GetField("frontColor" + seasons[i]).SetValue(sky, new Color(i, 1, 0));
			Menu(sky, "Set" + seasons[i]);
			Assert.Equal(new Color(i, 1, 0), c.sharedMaterial.GetColor("_FrontColor"));
		}

		Camera cam = Add<Camera>();
		cam.depthTextureMode = DepthTextureMode.Depth;
		// The message goes to the camera's object, and it should clear the depth mode set above.
		Menu(cam.gameObject.AddComponent<CameraColorSampler>(), "RemoveDepthTexture");
		Assert.Equal(DepthTextureMode.None, cam.depthTextureMode);
	}
}
