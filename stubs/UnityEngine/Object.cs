// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour and
// MonoBehaviour with their lifecycle, messages, Invoke and coroutines. Plain C#, no engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public Object() { Engine.objects.Add(this); }

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return ReferenceEquals(this, other); }

		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Gives the bare name here, while Unity's ToString appends the type in parentheses.
		/// </summary>
		public override string ToString() { return name; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		/// <summary>Destroys at once, or after t scaled seconds.</summary>
		public static void Destroy(Object obj, float t)
		{
			// A zero delay destroys at once here, so the object is dead on the next line. Unity
			// defers the destruction until after the current frame's update.
			if (IsNull(obj)) return;
			if (t > 0) Engine.ScheduleDestroy(obj, t);
			else obj.DestroyNow();
		}

		internal virtual void DestroyNow() { destroyed = true; }

		/// <summary>Copies a GameObject with its children and components, fields included.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Anything that is neither a GameObject nor a Component fails this cast here, whereas
			// Unity can also copy other kinds of Object.
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = Engine.Copy(source, null, new Dictionary<object, object>());
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (original is Component) return copy.GetComponent(original.GetType());
			return copy;
		}

		/// <summary>The live components of that type on objects active in the hierarchy.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Component> found = Engine.components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed && c.gameObject.activeInHierarchy);
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}
	}

	public sealed class GameObject : Object
	{
		readonly Transform ownTransform;
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			Attach(ownTransform);
			Engine.gameObjects.Add(this);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.Reconcile();
		}

		void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
			Engine.Register(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponentAttribute required in type.GetCustomAttributes(typeof(RequireComponentAttribute), true))
				if (GetComponent(required.requiredType) == null) AddComponent(required.requiredType);
			Component c = (Component)Activator.CreateInstance(type, true);
			Engine.FillSerialized(c);
			Attach(c);
			Engine.Reconcile();
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			return components.Find(c => type.IsInstanceOfType(c) && !c.destroyed);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}

		void Collect<T>(List<T> found, bool includeInactive)
		{
			if (destroyed || (!includeInactive && !activeInHierarchy)) return;
			foreach (Component c in components)
				if (c is T && !c.destroyed) found.Add((T)(object)c);
			foreach (Transform child in ownTransform) child.gameObject.Collect(found, includeInactive);
		}

		/// <summary>Calls the named method, public or private, on each behaviour of this object.</summary>
		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Engine.Call(c, methodName, value);
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			foreach (Transform child in ownTransform) child.gameObject.DestroyNow();
			destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			if (ownTransform.parent != null) ownTransform.parent.children.Remove(ownTransform);
			Engine.gameObjects.Remove(this);
			Engine.Reconcile();
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }

		internal override void DestroyNow()
		{
			destroyed = true;
			Engine.Reconcile();
		}

		/// <summary>The engine's own per-frame work for this part (animation, audio, particles, tweens).</summary>
		internal virtual void EngineTick(float deltaTime, float unscaledDeltaTime) { }

		/// <summary>After Instantiate copied the fields: the part takes its own copy of the state it changes.</summary>
		internal virtual void AfterCopy() { }

		internal virtual bool isLive { get { return !destroyed && owner.activeInHierarchy; } }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				Engine.Reconcile();
			}
		}

		internal override bool isLive { get { return isEnabled && base.isLive; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool held, awoken, onEnabled, started;

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, due = Engine.scaledTime + time });
		}

		/// <summary>Runs the routine to its first yield now, then on in the frames to come.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = this, routine = routine };
			Engine.Advance(co);
			if (!co.done) Engine.coroutines.Add(co);
			return co;
		}

		/// <summary>Ends every routine this behaviour started.</summary>
		public void StopAllCoroutines()
		{
			foreach (Coroutine co in Engine.coroutines) if (co.owner == this) co.done = true;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done, realtime;
		internal int lastFrame;
		internal double waitUntil;
	}

	public class YieldInstruction
	{
		internal float seconds;
		internal bool realtime;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForSecondsRealtime : YieldInstruction
	{
		public WaitForSecondsRealtime(float time) { seconds = time; realtime = true; }
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenuAttribute : Attribute
	{
		public ContextMenuAttribute(string itemName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponentAttribute : Attribute
	{
		public readonly Type requiredType;

		public RequireComponentAttribute(Type requiredComponent) { requiredType = requiredComponent; }
	}
}
