/*
 * A constant story value of 1.25 gives summer a weight of 0.75 and autumn 0.25. The ground, tree
 * and sky colours mix their summer and autumn pairs by these weights. A lightning time whitens the
 * sky for one frame, and the material switcher picks its textures by band.
 */
using UnityEngine;
using Xunit;

public class SeasonColourTests : EngineTest
{
	/// <summary>
	/// RedBlue is 0.75 × Red plus 0.25 × Blue, the summer and autumn pair; BlueRed is the same
	/// weighting on the reversed pair.
	/// </summary>
	static readonly Color Red = new Color(1, 0, 0), Blue = new Color(0, 0, 1);
	static readonly Color RedBlue = new Color(0.75f, 0, 0.25f), BlueRed = new Color(0.25f, 0, 0.75f);

	[Fact]
	public void MaterialsTakeTheWeightedSeasonColoursTexturesAndLightning()
	{
		SeasonController season = Add<SeasonController>();
		season.resetTime = 100;
		season.startTime = 1;
		// 1.25 is band 1 and a quarter of the way toward autumn.
		season.storyCurve = Curve(0, 1.25f);

		GroundColorController ground = Add<GroundColorController>();
		ground.seasonController = season;
		ground.meshRenderer = ground.gameObject.AddComponent<MeshRenderer>();
		ground.meshRenderer.sharedMaterials = new[] { Mat(), Mat() };
		(ground.summerColor, ground.autumnColor, ground.summerColor2, ground.autumnColor2) = (Red, Blue, Blue, Red);
		TreeColorController trees = Add<TreeColorController>();
		(trees.seasonController, trees.Tree1, trees.Tree2) = (season, Mat(), Mat());
		(trees.summerColor, trees.autumnColor, trees.summerColor2, trees.autumnColor2) = (Red, Blue, Blue, Red);
		SkyboxController sky = Add<SkyboxController>();
		(sky.seasonController, sky.materials, sky.lightning) = (season, new[] { Mat() }, 100);
		(sky.upColorSummer, sky.upColorAutumn, sky.frontColorSummer, sky.frontColorAutumn) = (Red, Blue, Red, Blue);
		(sky.backColorSummer, sky.backColorAutumn) = (Blue, Red);
		MaterialSwitcher switcher = Add<MaterialSwitcher>();
		(switcher.seasonController, switcher.materials) = (season, new[] { Mat() });
		Texture2D[] textures = new Texture2D[4];
		for (int i = 0; i < 4; i++) textures[i] = new Texture2D(1, 1, TextureFormat.RGB24, false);
		(switcher.springTexture, switcher.summerTexture, switcher.autumnTexture, switcher.winterTexture) = (textures[0], textures[1], textures[2], textures[3]);

		// Running past startTime 1 lets the clock start so that the weights apply.
		Host.Run(1.1f);
		Assert.Equal(RedBlue, ground.meshRenderer.sharedMaterials[0].GetColor("_MainColor"));
		Assert.Equal(BlueRed, ground.meshRenderer.sharedMaterials[1].GetColor("_MainColor"));
		Assert.Equal((RedBlue, BlueRed), (trees.Tree1.GetColor("_MainColor"), trees.Tree2.GetColor("_MainColor")));
		Material skyBox = sky.materials[0];
		Assert.Equal((RedBlue, RedBlue, BlueRed), (skyBox.GetColor("_UpColor"), skyBox.GetColor("_FrontColor"), skyBox.GetColor("_BackColor")));

		// Lightning set just ahead of the clock turns up and front white on the next frame while
		// back stays BlueRed, and the frame after brings the mix back.
		sky.lightning = season.currentTime + 0.01f;
		Host.Step(Host.FrameTime);
		Assert.Equal((Color.white, Color.white, BlueRed), (skyBox.GetColor("_UpColor"), skyBox.GetColor("_FrontColor"), skyBox.GetColor("_BackColor")));
		Host.Step(Host.FrameTime);
		Assert.Equal(RedBlue, skyBox.GetColor("_UpColor"));

		for (int band = 0; band < 4; band++)
		{
			// band + 0.25 is expected to use textures[band] as diffuse and the next one, wrapping
			// 3 to 0, as the blend at 0.25.
			season.storyCurve = Curve(0, band + 0.25f);
			Host.Step(Host.FrameTime);
			Material m = switcher.materials[0];
			Assert.Same(textures[band], m.GetTexture("_Diffuse"));
			Assert.Same(textures[(band + 1) % 4], m.GetTexture("_Blend"));
			Assert.Equal(0.25f, m.GetFloat("_BlendAmount"));
		}
	}
}
