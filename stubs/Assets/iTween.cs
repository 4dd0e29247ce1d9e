// Stand-in for the iTween tween library: ValueTo, ScaleTo, ScaleFrom, ColorTo and RotateTo with
// their eases. Each call adds a tween to the target object; the engine ticks it in scaled time,
// it waits its delay, runs its time, ends exactly on its target value and removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : Component
{
	public enum EaseType { linear, easeOutCubic, easeInCirc, easeOutBounce, easeOutExpo }

	enum Kind { Value, Scale, Color, Rotate }

	Kind kind;
	Hashtable args;
	EaseType ease;
	float time, delay;
	double elapsed;
	int createdFrame;
	bool started, fromGiven, local;
	float fromValue, toValue;
	Vector3 fromVector, toVector;
	Color fromColor, toColor;
	Renderer colorRenderer;
	GameObject updateTarget;
	string updateMethod;

	/// <summary>Key, value, key, value, ... as a table.</summary>
	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0) throw new ArgumentException("iTween.Hash needs key and value pairs");
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Tweens from "from" to "to", sending each value to "onupdate" on "onupdatetarget".</summary>
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args); }

	/// <summary>Tweens localScale to "scale", or to "x" / "y" / "z" with the other axes kept.</summary>
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }

	/// <summary>Jumps to "scale" (or "x" / "y" / "z") now and tweens back to the scale it had.</summary>
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Transform t = target.transform;
		Vector3 had = t.localScale;
		Vector3 from = ScaleGoal(args, had);
		t.localScale = from;
		Launch(target, Kind.Scale, args, tween =>
		{
			tween.fromGiven = true;
			tween.fromVector = from;
			tween.toVector = had;
		});
	}

	/// <summary>Tweens the renderer's material colour to "color"; time 0 sets it at once.</summary>
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, Kind.Color, args); }

	/// <summary>Tweens the euler angles to "x" / "y" / "z" degrees, world unless "islocal".</summary>
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }

	static void Launch(GameObject target, Kind kind, Hashtable args) { Launch(target, kind, args, null); }

	static void Launch(GameObject target, Kind kind, Hashtable args, Action<iTween> setup)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.time = Number(args, "time", 1f);
		tween.delay = Number(args, "delay", 0f);
		tween.local = args.ContainsKey("islocal") && Convert.ToBoolean(args["islocal"]);
		tween.ease = args.ContainsKey("easetype") ? Ease(args["easetype"]) : EaseType.easeOutExpo;
		tween.createdFrame = Engine.frame;
		if (setup != null) setup(tween);
		if (tween.delay <= 0 && tween.time <= 0) tween.Finish();
	}

	static float Number(Hashtable args, string key, float fallback)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	static EaseType Ease(object value)
	{
		if (value is string) return (EaseType)Enum.Parse(typeof(EaseType), (string)value, true);
		return (EaseType)value;
	}

	static Vector3 ScaleGoal(Hashtable args, Vector3 current)
	{
		if (args.ContainsKey("scale")) return (Vector3)args["scale"];
		return Axes(args, current);
	}

	static Vector3 Axes(Hashtable args, Vector3 current)
	{
		return new Vector3(Number(args, "x", current.x), Number(args, "y", current.y), Number(args, "z", current.z));
	}

	/// <summary>Once its delay is over the tween takes its start values from the object as it is then.</summary>
	void Begin()
	{
		started = true;
		switch (kind)
		{
			case Kind.Value:
				fromValue = Number(args, "from", 0f);
				toValue = Number(args, "to", 0f);
				updateTarget = args["onupdatetarget"] as GameObject ?? gameObject;
				updateMethod = args["onupdate"] as string;
				break;
			case Kind.Scale:
				if (fromGiven) break;
				fromVector = transform.localScale;
				toVector = ScaleGoal(args, fromVector);
				break;
			case Kind.Rotate:
				fromVector = (local ? transform.localRotation : transform.rotation).eulerAngles;
				toVector = Axes(args, fromVector);
				break;
			case Kind.Color:
				colorRenderer = GetComponent<Renderer>();
				if (colorRenderer == null || colorRenderer.material == null) { colorRenderer = null; break; }
				fromColor = colorRenderer.material.color;
				toColor = args.ContainsKey("color") ? (Color)args["color"] : fromColor;
				break;
		}
	}

	/// <summary>Puts the object at the eased fraction e of the way; at the end exactly on the target.</summary>
	void Apply(float e, bool end)
	{
		switch (kind)
		{
			case Kind.Value:
				if (updateMethod == null || updateTarget == null) break;
				updateTarget.SendMessage(updateMethod, end ? toValue : fromValue + (toValue - fromValue) * e);
				break;
			case Kind.Scale:
				transform.localScale = end ? toVector : fromVector + (toVector - fromVector) * e;
				break;
			case Kind.Rotate:
				Quaternion q = Quaternion.Euler(end ? toVector : fromVector + (toVector - fromVector) * e);
				if (local) transform.localRotation = q;
				else transform.rotation = q;
				break;
			case Kind.Color:
				if (colorRenderer == null || colorRenderer.material == null) break;
				colorRenderer.material.color = end ? toColor : Color.Lerp(fromColor, toColor, e);
				break;
		}
	}

	void Finish()
	{
		if (!started) Begin();
		Apply(1f, true);
		Destroy(this);
	}

	/// <summary>
	/// Starts on the frame after the call; the delay and the time run in scaled seconds. Frame
	/// times do not add up exactly (30 frames of 1/30 s are a hair over a second), so a boundary
	/// missed by less than Slack counts as met.
	/// </summary>
	internal override void EngineTick(float deltaTime, float unscaledDeltaTime)
	{
		if (Engine.frame == createdFrame) return;
		elapsed += deltaTime;
		double run = elapsed - delay;
		if (run < -Slack) return;
		if (!started) Begin();
		if (run >= time - Slack) Finish();
		else Apply(Curve(ease, run <= Slack ? 0f : (float)(run / time)), false);
	}

	const double Slack = 1e-5;

	static float Curve(EaseType ease, float t)
	{
		switch (ease)
		{
			case EaseType.easeOutCubic:
				float u = 1 - t;
				return 1 - u * u * u;
			case EaseType.easeInCirc:
				return 1 - (float)Math.Sqrt(1 - t * t);
			case EaseType.easeOutBounce:
				if (t < 1 / 2.75f) return 7.5625f * t * t;
				if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			case EaseType.easeOutExpo:
				return 1 - (float)Math.Pow(2, -10 * t);
			default:
				return t;
		}
	}
}
