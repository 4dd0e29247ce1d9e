using UnityEngine;
using Xunit;

// The stand-in engine keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a fresh engine and builds its objects as a scene holds them.</summary>
public abstract class EngineTest
{
	protected EngineTest() { Host.Reset(); }

	protected static GameObject Obj(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent);
		return go;
	}

	protected static T Add<T>(string name = null, Transform parent = null) where T : Component
	{
		return Obj(name ?? typeof(T).Name, parent).AddComponent<T>();
	}

	/// <summary>A linear curve through time, value, time, value, ...</summary>
	protected static AnimationCurve Curve(params float[] timeValue)
	{
		Keyframe[] keys = new Keyframe[timeValue.Length / 2];
		for (int i = 0; i < keys.Length; i++) keys[i] = new Keyframe(timeValue[2 * i], timeValue[2 * i + 1]);
		return new AnimationCurve(keys);
	}

	/// <summary>What the action prints, such as Debug.Log lines and OpenURL.</summary>
	protected static string Output(System.Action action)
	{
		System.IO.TextWriter was = System.Console.Out;
		System.IO.StringWriter log = new System.IO.StringWriter();
		System.Console.SetOut(log);
		try { action(); }
		finally { System.Console.SetOut(was); }
		return log.ToString();
	}

	/// <summary>The marker on its trackable, with a UI manager; Step once before SetStatus.</summary>
	protected static Vuforia.WhiteHouseMarkerBehaviour Marker(out Vuforia.TrackableBehaviour target)
	{
		GameObject ui = Obj("ui");
		ui.SetActive(false);
		BelsaTec.UIManager.instance = ui.AddComponent<BelsaTec.UIManager>();
		target = Add<Vuforia.CylinderTargetBehaviour>("marker");
		Vuforia.WhiteHouseMarkerBehaviour wh = target.gameObject.AddComponent<Vuforia.WhiteHouseMarkerBehaviour>();
		wh.localGlobal = Obj("localGlobal", target.transform);
		return wh;
	}

	protected static Material Mat() { return new Material(Shader.Find("Standard")); }

	protected static AudioSource Audio(float length, Transform parent = null)
	{
		AudioSource source = Add<AudioSource>("audio", parent);
		source.clip = new AudioClip { length = length };
		return source;
	}
}
