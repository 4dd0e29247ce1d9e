// Stand-in for the Unity engine's player loop and the phone it runs on. Engine runs the frames
// (Awake, OnEnable, Start, Update, coroutines, invokes, the engine's parts, LateUpdate,
// OnPostRender); Host is the engine's and the phone's side that the example and the tests drive:
// step frames, press keys, tap objects, register and load scenes, count the objects still alive,
// and say whether the engine plays or is the editor outside play (a fresh engine plays). Also Time,
// Input, Debug and Application.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	internal static class Engine
	{
		internal sealed class Pending
		{
			internal MonoBehaviour owner;
			internal string method;
			internal double due;
		}

		internal static readonly List<Object> objects = new List<Object>();
		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		internal static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();

		internal static double scaledTime, realTime;
		internal static int frame;
		static int depth;
		static bool building, reconciling, again;

		internal static void Clear()
		{
			objects.Clear(); gameObjects.Clear(); components.Clear(); behaviours.Clear(); coroutines.Clear();
			invokes.Clear(); destroys.Clear(); operations.Clear(); scenes.Clear();
			scaledTime = realTime = 0;
			frame = depth = 0;
			building = false;
			Time.timeScale = 1;
			Time.deltaTime = Time.timeSinceLevelLoad = 0;
			Input.Clear();
			RenderTexture.active = null;
			Application.isPlaying = true;
		}

		/// <summary>Components that the host adds are held until the scene is built and the scripts next run.</summary>
		internal static void Register(Component c)
		{
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			mb.held = depth == 0 || building;
			behaviours.Add(mb);
		}

		/// <summary>Public fields start as the engine's serializer leaves them: empty, not null.</summary>
		internal static void FillSerialized(Component c)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.GetValue(c) != null) continue;
				Type t = f.FieldType;
				if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t == typeof(string)) f.SetValue(c, "");
				else if (t == typeof(AnimationCurve) || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
					f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		/// <summary>Brings Awake, OnEnable and OnDisable in line with what is active and enabled now.</summary>
		internal static void Reconcile()
		{
			if (reconciling) { again = true; return; }
			reconciling = true;
			try
			{
				do
				{
					again = false;
					foreach (MonoBehaviour mb in behaviours.ToArray())
					{
						if (mb.held) continue;
						bool active = !mb.destroyed && mb.gameObject.activeInHierarchy;
						if (active && !mb.awoken)
						{
							mb.awoken = true;
							Call(mb, "Awake", null);
						}
						bool live = active && mb.enabled && mb.awoken;
						if (live != mb.onEnabled)
						{
							mb.onEnabled = live;
							Call(mb, live ? "OnEnable" : "OnDisable", null);
						}
					}
				} while (again);
			}
			finally { reconciling = false; }
		}

		internal static void Enter()
		{
			if (depth++ > 0) return;
			foreach (MonoBehaviour mb in behaviours) mb.held = false;
			Reconcile();
		}

		internal static void Exit() { depth--; }

		/// <summary>Calls the named method, public or private, with no argument or with the one given.</summary>
		internal static bool Call(object target, string method, object arg)
		{
			Type type = target.GetType();
			string key = type.FullName + "." + method;
			MethodInfo[] found;
			if (!methodCache.TryGetValue(key, out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == method && m.GetParameters().Length <= 1) list.Add(m);
				methodCache[key] = found = list.ToArray();
			}
			MethodInfo chosen = Array.Find(found, m => m.GetParameters().Length == (arg == null ? 0 : 1))
				?? (found.Length > 0 ? found[0] : null);
			if (chosen == null) return false;
			object[] args = chosen.GetParameters().Length == 0 ? null : new object[] { arg };
			try { chosen.Invoke(target, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			return true;
		}

		internal static void Advance(Coroutine co)
		{
			co.lastFrame = frame;
			if (!co.routine.MoveNext()) { co.done = true; return; }
			YieldInstruction wait = co.routine.Current as YieldInstruction;
			co.realtime = wait != null && wait.realtime;
			co.waitUntil = wait == null ? double.MinValue : (co.realtime ? realTime : scaledTime) + wait.seconds;
		}

		internal static void ScheduleDestroy(Object obj, float seconds)
		{
			destroys.Add(new KeyValuePair<Object, double>(obj, scaledTime + seconds));
		}

		/// <summary>A copy of source with its children and components; references inside it point at the copy.</summary>
		internal static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			bool wasBuilding = building;
			building = true;
			GameObject copy = CopyTree(source, parent, map);
			foreach (KeyValuePair<object, object> pair in map)
			{
				Component from = pair.Key as Component, to = pair.Value as Component;
				if (from == null || to is Transform) continue;
				for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
					if (t != typeof(MonoBehaviour)) foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = f.GetValue(from), mapped;
						f.SetValue(to, value != null && map.TryGetValue(value, out mapped) ? mapped : value);
					}
				to.AfterCopy();
			}
			building = wasBuilding;
			foreach (object o in map.Values)
				if (o is MonoBehaviour) ((MonoBehaviour)o).held = depth == 0 || building;
			Reconcile();
			return copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.SetActive(source.activeSelf);
			copy.transform.SetParent(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed) map[c] = copy.AddComponent(c.GetType());
			foreach (Transform child in source.transform) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static bool Live(Component c) { return !(c is MonoBehaviour && ((MonoBehaviour)c).held) && c.isLive; }

		internal static void Step(float seconds)
		{
			Enter();
			frame++;
			Input.BeginFrame();
			Time.deltaTime = seconds * Time.timeScale;
			Time.timeSinceLevelLoad += Time.deltaTime;
			scaledTime += Time.deltaTime;
			realTime += seconds;

			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.started && Live(mb)) { mb.started = true; Call(mb, "Start", null); }
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && Live(mb)) Call(mb, "Update", null);

			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
				else if (co.lastFrame < frame && (co.realtime ? realTime : scaledTime) >= co.waitUntil) Advance(co);
			}
			coroutines.RemoveAll(co => co.done);

			foreach (Pending p in invokes.ToArray())
				if (p.due <= scaledTime)
				{
					invokes.Remove(p);
					if (!p.owner.destroyed) Call(p.owner, p.method, null);
				}

			foreach (AsyncOperation op in operations.ToArray()) op.Tick();
			foreach (Component c in components.ToArray())
				if (Live(c)) c.EngineTick(Time.deltaTime, seconds);

			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && Live(mb)) Call(mb, "LateUpdate", null);

			foreach (Component cam in components.ToArray())
				if (cam is Camera && Live(cam))
					foreach (Component c in cam.gameObject.components.ToArray())
						if (c is MonoBehaviour && Live(c)) Call(c, "OnPostRender", null);

			foreach (KeyValuePair<Object, double> d in destroys.ToArray())
				if (d.Value <= scaledTime) { destroys.Remove(d); Object.Destroy(d.Key); }

			components.RemoveAll(c => c.destroyed);
			behaviours.RemoveAll(c => c.destroyed);
			Exit();
		}

		/// <summary>Destroys the scene's objects, builds the named scene and restarts its clock.</summary>
		internal static void LoadScene(string name)
		{
			foreach (GameObject go in gameObjects.ToArray())
				if (go.transform.parent == null) go.DestroyNow();
			Time.timeSinceLevelLoad = 0;
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			foreach (MonoBehaviour mb in behaviours) mb.held = false;
			Reconcile();
		}
	}

	/// <summary>The engine's and the phone's side, for the example and the tests.</summary>
	public static class Host
	{
		public const float FrameTime = 1f / 30f;

		/// <summary>Forgets every object, scene, timer and key: a fresh engine.</summary>
		public static void Reset() { Engine.Clear(); }

		/// <summary>False for the editor outside play, where the author runs the [ContextMenu] helpers.</summary>
		public static bool Playing { get { return Application.isPlaying; } set { Application.isPlaying = value; } }

		/// <summary>How many objects of the type are made and not destroyed: what they hold of the phone's memory.</summary>
		public static int Alive<T>() where T : Object { return Engine.objects.FindAll(o => o is T && !o.destroyed).Count; }

		/// <summary>Runs one frame of the given real seconds.</summary>
		public static void Step(float seconds) { Engine.Step(seconds); }

		/// <summary>Runs the given real seconds in frames of 1/30 s.</summary>
		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Engine.Step(FrameTime);
		}

		/// <summary>The key counts as pressed down during the next frame.</summary>
		public static void Press(KeyCode key) { Input.Press(key); }

		/// <summary>A touch on the object's collider: OnMouseDown on its behaviours.</summary>
		public static void Tap(GameObject target)
		{
			Engine.Enter();
			try
			{
				foreach (Component c in target.components.ToArray())
					if (c is MonoBehaviour && c.isLive) Engine.Call(c, "OnMouseDown", null);
			}
			finally { Engine.Exit(); }
		}

		/// <summary>The builder makes the scene's objects when the scene loads.</summary>
		public static void RegisterScene(string name, Action builder) { Engine.scenes[name] = builder; }

		/// <summary>Runs host code, such as a tracker's or a video background's event, as the engine would.</summary>
		public static void RunScripts(Action action)
		{
			Engine.Enter();
			try { action(); }
			finally { Engine.Exit(); }
		}
	}

	public sealed class AsyncOperation
	{
		readonly string scene;
		float currentProgress;

		internal AsyncOperation(string scene) { this.scene = scene; }

		public bool allowSceneActivation = true;
		public bool isDone { get; private set; }
		public float progress { get { return currentProgress; } }

		/// <summary>Loading climbs to 0.9 over three frames and waits there for activation.</summary>
		internal void Tick()
		{
			currentProgress = Math.Min(currentProgress + 0.3f, 0.9f);
			if (currentProgress < 0.9f || !allowSceneActivation) return;
			Engine.operations.Remove(this);
			Engine.LoadScene(scene);
			currentProgress = 1;
			isDone = true;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float timeSinceLevelLoad { get; internal set; }
	}

	public enum KeyCode { Space, R, T, F, G, H, J, K }

	public static class Input
	{
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

		internal static void Press(KeyCode key) { pressed.Add(key); }

		internal static void BeginFrame()
		{
			down = pressed;
			pressed = new HashSet<KeyCode>();
		}

		internal static void Clear() { pressed.Clear(); down.Clear(); }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application
	{
		public static bool isPlaying { get; internal set; } = true;

		/// <summary>The phone's browser is not here: the address is printed.</summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation(sceneName);
			Engine.operations.Add(op);
			return op;
		}

		/// <summary>Loads the scene at once.</summary>
		public static void LoadScene(string sceneName)
		{
			Host.RunScripts(() => Engine.LoadScene(sceneName));
		}
	}
}
