// The start: builds the two scenes from the app's own components, runs the frames, presses Start,
// plays the phone's tracker, and prints one line per simulated second of what a person sees.
using System;
using BelsaTec;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;

public static class Program {
	/// <summary>
	/// Each scene builder sets this as it runs, so it names the last scene built; Main watches it
	/// to learn when the WhiteHouse builder has run.
	/// </summary>
	static string scene = "";
	/// <summary>
	/// Seconds the program has stepped: Frame adds FrameTime (1/30 s) and Seconds adds exactly 1
	/// for its 30 frames, so the printed seconds stay whole after the loading part.
	/// </summary>
	static double clock;

	/// <summary>
	/// These references are null until their scene's builder runs; Print reads the WhiteHouse ones,
	/// so it may only be called after that scene is built.
	/// </summary>
	static LoadSceneAdditivelyAfterSomeSeconds loader;
	static CylinderTargetBehaviour trackable;
	static WhiteHouseBuildup buildUp;
	static SeasonController seasons;
	static SkyboxController sky;
	static TreeSwapper trees;

	public static void Main () {
		// Engine.LoadScene indexes the scene table directly, so a name must be registered before
		// anything loads it.
		Host.RegisterScene("Loading", BuildLoading);
		Host.RegisterScene("WhiteHouse", BuildWhiteHouse);
		// The builder runs with the engine building, so its behaviours are held; Awake and
		// OnEnable run in the Reconcile after it, while Start waits for the first Step.
		SceneManager.LoadScene("Loading");

		// The loading scene: wait until Start can be pressed, then press it as the button would.
		do {
			// A do-while, because Start and Update only run inside Step, so at least one frame
			// must pass before the button's state means anything.
			Frame();
			Console.WriteLine(string.Format("t={0,6:0.00}s {1,-10} slider {2:0.00}  start {3}", clock, scene,
				loader.slider.value, loader.startButton.interactable ? "interactable" : "off"));
		} while (!loader.startButton.interactable);
		// The loop after this call steps single frames and ends only once a frame has run the
		// WhiteHouse builder, which sets scene.
		loader.LoadAway();
		while (scene != "WhiteHouse") Frame();

		// The camera looks around, the phone's tracker finds the banknote, the build-up and one
		// season cycle run, and then the banknote leaves the camera's view.
		Seconds(2);
		// Status changes fall between Seconds calls, so each lands on a whole second: 2 lines
		// print before tracking, 46 while tracked and 6 after NOT_FOUND, 54 in all.
		trackable.SetStatus(TrackableBehaviour.Status.TRACKED);
		Seconds(46);
		trackable.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
		Seconds(6);
	}

	/// <summary>
	/// A frame with no printing, used while loading so the slider can be shown each frame.
	/// </summary>
	static void Frame () {
		Host.Step(Host.FrameTime);
		clock += Host.FrameTime;
	}

	static void Seconds (int count) {
		for (int i = 0; i < count; i++) {
			// Host.Run rounds 1 / (1/30) to 30 frames of FrameTime.
			Host.Run(1f);
			clock += 1;
			Print();
		}
	}

	static void Print () {
		UIPage page = UIManager.instance.activePage;
		// Finished is tested first, so once regularMaster is active the column reads finished
		// whatever the box does; with the root at scale 0.2 a build shows as "building x0.20".
		string state = buildUp.regularMaster.activeSelf ? "finished"
			: buildUp.gameObject.activeSelf && buildUp.boxVersion.activeSelf ? "building x" + buildUp.transform.localScale.x.ToString("0.00")
			: "waiting";
		// materials[0] is the same material as skyBox, as BuildWhiteHouse sets it.
		Color up = sky.materials[0].GetColor("_UpColor");
		string tree = "none";
		// Later trees in the array win: if spring and winter were both active, the column shows
		// WinterTree, and "none" if no tree is active.
		foreach (GameObject t in new GameObject[] { trees.springTree, trees.summerTree, trees.autumnTree, trees.winterTree }) {
			if (t.activeSelf) tree = t.name;
		}
		Console.WriteLine(string.Format(
			"t={0,6:0.00}s {1,-10} page {2,-4} {3:0.00} | {4,-13} clock {5,5:0.0} | spring {6:0.00} summer {7:0.00} autumn {8:0.00} winter {9:0.00} | sky ({10:0.00}, {11:0.00}, {12:0.00}) | {13}",
			clock, scene, page.name, page.canvasGroup.alpha, state, seasons.currentTime,
			seasons.springAmount, seasons.summerAmount, seasons.autumnAmount, seasons.winterAmount,
			up.r, up.g, up.b, tree));
	}

	/// <summary>
	/// Fields are assigned while the engine is building, so the loader's Awake runs only after all
	/// of them are set.
	/// </summary>
	static void BuildLoading () {
		scene = "Loading";
		GameObject canvas = new GameObject("LoadingCanvas");
		Slider slider = Child(canvas, "Slider").AddComponent<Slider>();
		Button start = Child(canvas, "StartButton").AddComponent<Button>();
		GameObject about = Child(canvas, "AboutPanel");
		about.SetActive(false);
		GameObject defaultPanel = Child(canvas, "DefaultPanel");

		loader = canvas.AddComponent<LoadSceneAdditivelyAfterSomeSeconds>();
		loader.slider = slider;
		loader.startButton = start;
		loader.about = about;
		loader.defaultObj = defaultPanel;
		loader.minTime = 1;
	}

	/// <summary>
	/// References are wired both ways (marker and build-up, season clock and build-up) before any
	/// Awake runs, because the builder's behaviours are held.
	/// </summary>
	static void BuildWhiteHouse () {
		scene = "WhiteHouse";

		// The AR camera with the Vuforia rig.
		GameObject arCamera = new GameObject("ARCamera");
		// Camera.main returns the first enabled camera on an active object with this tag.
		arCamera.tag = "MainCamera";
		arCamera.AddComponent<Camera>();
		arCamera.AddComponent<VuforiaBehaviour>();
		arCamera.AddComponent<SmoothCamera>();
		arCamera.AddComponent<WebCamBehaviour>();
		arCamera.AddComponent<DigitalEyewearBehaviour>();
		arCamera.AddComponent<FixProjectionMatrix>();
		Child(arCamera, "BackgroundPlane").AddComponent<BackgroundPlaneBehaviour>();

		// The season clock first: the build-up reads its currentTime in the same frame.
		seasons = new GameObject("SeasonController").AddComponent<SeasonController>();
		// Evaluated linearly between keys and held at the ends: at 13 it gives 0 + 1 × (13 − 10) /
		// (16 − 10) = 0.5, and past 34 it stays 3.99.
		seasons.storyCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(10, 0), new Keyframe(16, 1),
			new Keyframe(22, 2), new Keyframe(28, 3), new Keyframe(34, 3.99f));
		seasons.resetTime = 36;

		sky = new GameObject("Sky").AddComponent<SkyboxController>();
		sky.skyBox = new Material(Shader.Find("Skybox/Gradient"));
		// The array holds the skybox material itself, not a copy, so colours set through either
		// are seen by both.
		sky.materials = new Material[] { sky.skyBox };
		sky.seasonController = seasons;
		sky.lightning = -1;
		sky.upColorSpring = new Color(0.55f, 0.80f, 0.95f);
		sky.upColorSummer = new Color(0.20f, 0.50f, 1.00f);
		sky.upColorAutumn = new Color(0.80f, 0.55f, 0.30f);
		sky.upColorWinter = new Color(0.85f, 0.88f, 0.92f);
		// Chained assignment gives front and back the same colour for each season.
		sky.frontColorSpring = sky.backColorSpring = new Color(0.80f, 0.90f, 0.80f);
		sky.frontColorSummer = sky.backColorSummer = new Color(0.90f, 0.90f, 0.70f);
		sky.frontColorAutumn = sky.backColorAutumn = new Color(0.90f, 0.60f, 0.40f);
		sky.frontColorWinter = sky.backColorWinter = new Color(0.95f, 0.95f, 1.00f);

		// The UI: a page asking to scan the note, and the page shown while it is tracked.
		GameObject canvas = new GameObject("Canvas");
		UIPage scan = Page(canvas, "Scan");
		scan.isOnlyVisibleWhenMarkerIsNotVisible = true;
		// The page names here must match the names later passed to Page, which become the objects'
		// names.
		scan.changePageWhenMarkerIsVisible = "Main";
		UIPage main = Page(canvas, "Main");
		main.isOnlyVisibleWhenMarkerIsVisible = true;
		main.changePageWhenMarkerIsInvisible = "Scan";
		UIManager ui = canvas.AddComponent<UIManager>();
		ui.pages = new UIPage[] { scan, main };
		ui.startingPage = scan;

		// The banknote marker with the build-up under it.
		GameObject marker = new GameObject("BankNoteTarget");
		trackable = marker.AddComponent<CylinderTargetBehaviour>();
		trackable.TrackableName = "DollarBill";
		WhiteHouseMarkerBehaviour markerBehaviour = marker.AddComponent<WhiteHouseMarkerBehaviour>();
		markerBehaviour.localGlobal = Child(marker, "LocalGlobal");
		markerBehaviour.localGlobal.SetActive(false);
		markerBehaviour.resetTime = 3;

		GameObject treeGroup = Child(marker, "Trees");
		trees = treeGroup.AddComponent<TreeSwapper>();
		trees.seasonController = seasons;
		trees.springTree = Child(treeGroup, "SpringTree");
		trees.springLeaves = Child(treeGroup, "SpringLeaves");
		trees.summerTree = Child(treeGroup, "SummerTree");
		trees.autumnTree = Child(treeGroup, "AutumnTree");
		trees.autumnLeaves = Child(treeGroup, "AutumnLeaves");
		trees.winterTree = Child(treeGroup, "WinterTree");
		// Every child of the group starts hidden, leaves included, so Print's tree column starts
		// at "none".
		foreach (Transform t in treeGroup.transform) {
			t.gameObject.SetActive(false);
		}
		trees.summerTime = 13;
		trees.autumnTime = 19;
		trees.winterTime = 25;
		trees.springTime = 31;

		GameObject root = Child(marker, "WhiteHouseBuildup");
		root.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		buildUp = root.AddComponent<WhiteHouseBuildup>();
		markerBehaviour.buildUp = buildUp;
		buildUp.whiteHouseMarkerBehaviour = markerBehaviour;
		buildUp.seasonController = seasons;
		seasons.buildUp = buildUp;
		buildUp.startTime = 2;
		buildUp.endBuildupTime = 10;
		buildUp.scaleUp = true;
		// Holds 1 after its last key at 8, which equals endBuildupTime minus startTime (10 − 2);
		// at 4 it gives 0.5.
		buildUp.scaleUpCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(8, 1));
		buildUp.endScale = Vector3.one;
		buildUp.boxVersion = Part(root, "BoxVersion", 3);
		buildUp.centralBuilding = Part(root, "CentralBuilding", 6);
		buildUp.wingsDetail = Part(root, "WingsDetail", 7);
		buildUp.grass = Part(root, "Grass", 4);
		buildUp.grassCubes = Part(root, "GrassCubes", 4);
		buildUp.outerFrame = Part(root, "OuterFrame", 2);
		buildUp.cogs = Part(root, "Cogs", 5);
		buildUp.boxSwitch = Part(root, "BoxSwitch", 3);
		buildUp.newOnes = Part(root, "NewOnes", 6);
		buildUp.roof = Part(root, "Roof", 8);
		buildUp.treesAndFlowers = Part(root, "TreesAndFlowers", 8);
		buildUp.switches = Part(root, "Switches", 5);
		buildUp.flag = Part(root, "Flag", 9);
		buildUp.wingsWindows = Part(root, "WingsWindows", 9);
		buildUp.centralBuildingWindows = Part(root, "CentralBuildingWindows", 9);
		buildUp.bankNote = Child(marker, "BankNote");
		buildUp.bankNoteRuffled = Child(marker, "BankNoteRuffled");
		buildUp.regularMaster = Child(marker, "RegularMaster");
		// Hidden so Print reports waiting or building until it is shown.
		buildUp.regularMaster.SetActive(false);
		buildUp.summerCharacters = Child(marker, "SummerCharacters");
		buildUp.summerCharacters.SetActive(false);
		// An AudioSource moves by unscaled seconds times pitch and stops and rewinds at the clip's
		// length, here 40 and 90 s.
		buildUp.voiceOver = Sound(marker, "VoiceOver", 40);
		buildUp.atmosphereSounds = new AudioSource[] { Sound(marker, "Atmosphere", 90) };
	}

	static GameObject Child (GameObject parent, string name) {
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		return child;
	}

	/// <summary>
	/// The CanvasGroup sits on the page's own object; Print reads its alpha.
	/// </summary>
	static UIPage Page (GameObject canvas, string name) {
		GameObject go = Child(canvas, name);
		UIPage page = go.AddComponent<UIPage>();
		page.canvasGroup = go.AddComponent<CanvasGroup>();
		return page;
	}

	// A hidden build-up part with its animation clip; the flag and windows run an Animator instead.
	static GameObject Part (GameObject root, string name, float seconds) {
		GameObject part = Child(root, name);
		// Animator.Play falls back to the controller's first clip when no clip has the state's
		// name, so with one clip any state name runs this clip's length.
		AnimationClip clip = new AnimationClip { name = "Take 001", length = seconds };
		// EndsWith catches WingsWindows and CentralBuildingWindows, so three parts, all 9 s, get
		// an Animator and the other twelve an Animation.
		if (name == "Flag" || name.EndsWith("Windows")) {
			part.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new AnimationClip[] { clip } };
		} else {
			part.AddComponent<Animation>().clip = clip;
		}
		// Deactivated after its components are added, so they are attached even while the part is
		// hidden.
		part.SetActive(false);
		return part;
	}

	static AudioSource Sound (GameObject root, string name, float seconds) {
		AudioSource source = Child(root, name).AddComponent<AudioSource>();
		source.clip = new AudioClip { name = name, length = seconds };
		return source;
	}
}
