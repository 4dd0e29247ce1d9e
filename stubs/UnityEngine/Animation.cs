// Stand-in for the Unity engine's animation and audio parts: AnimationCurve, Keyframe,
// AnimationClip, Animation with its AnimationStates, Animator, RuntimeAnimatorController,
// AudioClip and AudioSource. They keep clip times, states and triggers; nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time, value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	/// <summary>A curve through its keys: linear between them, the end values held outside them.</summary>
	public class AnimationCurve
	{
		Keyframe[] sorted = new Keyframe[0];

		public AnimationCurve() { }

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		/// <summary>The keys in time order (a copy each way).</summary>
		public Keyframe[] keys
		{
			get { return (Keyframe[])sorted.Clone(); }
			set
			{
				sorted = (Keyframe[])value.Clone();
				Array.Sort(sorted, (a, b) => a.time.CompareTo(b.time));
			}
		}

		/// <summary>0 with no keys.</summary>
		public float Evaluate(float time)
		{
			if (sorted.Length == 0) return 0;
			if (time <= sorted[0].time) return sorted[0].value;
			Keyframe last = sorted[sorted.Length - 1];
			if (time >= last.time) return last.value;
			int i = 1;
			while (sorted[i].time < time) i++;
			Keyframe a = sorted[i - 1], b = sorted[i];
			if (b.time == a.time) return b.value;
			return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
		}
	}

	/// <summary>The host sets the length in seconds.</summary>
	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	/// <summary>One clip in an Animation, with its name and the time it has played to.</summary>
	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float time;

		public float length { get { return clip == null ? 0 : clip.length; } }
	}

	/// <summary>Plays its clips on scaled time; a clip that reaches its length stops and rewinds.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		AnimationState playing;

		/// <summary>The default clip, the one Play() plays.</summary>
		public AnimationClip clip { get; set; }

		public void AddClip(AnimationClip clip, string newName)
		{
			states.Add(new AnimationState { clip = clip, name = newName });
		}

		/// <summary>Plays the default clip from time 0; false with no clip.</summary>
		public bool Play()
		{
			if (clip == null) return false;
			AnimationState state = states.Find(s => s.clip == clip);
			if (state == null)
			{
				AddClip(clip, clip.name);
				state = states[states.Count - 1];
			}
			Stop();
			state.time = 0;
			playing = state;
			return true;
		}

		/// <summary>Stops playing and rewinds every state to time 0.</summary>
		public void Stop()
		{
			playing = null;
			foreach (AnimationState s in states) s.time = 0;
		}

		public bool isPlaying { get { return playing != null && playing.time < playing.length; } }

		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

		internal override void EngineTick(float deltaTime, float unscaledDeltaTime)
		{
			if (playing == null) return;
			playing.time += deltaTime;
			if (playing.time >= playing.length) Stop();
		}

		internal override void AfterCopy()
		{
			int index = states.IndexOf(playing);
			states = states.ConvertAll(s => new AnimationState { clip = s.clip, name = s.name, time = s.time });
			playing = index < 0 ? null : states[index];
		}
	}

	/// <summary>The host sets the clips.</summary>
	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}

	/// <summary>
	/// Keeps one layer: the state last played, the seconds it has run on scaled time, and the
	/// triggers set. There are no transitions, so a trigger stays set.
	/// </summary>
	public class Animator : Behaviour
	{
		HashSet<string> triggers = new HashSet<string>();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		/// <summary>Host's side: the state last played, null before any.</summary>
		public string currentStateName { get; private set; }

		/// <summary>Host's side: seconds into the current state.</summary>
		public float stateTime { get; private set; }

		/// <summary>Host's side: whether SetTrigger was called with that name.</summary>
		public bool IsTriggerSet(string name) { return triggers.Contains(name); }

		/// <summary>
		/// Starts the state at normalizedTime of its clip's length: the controller's clip of that
		/// name, else its first clip. The layer is not kept.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime)
		{
			AnimationClip stateClip = null;
			if (runtimeAnimatorController != null)
			{
				AnimationClip[] clips = runtimeAnimatorController.animationClips;
				stateClip = Array.Find(clips, c => c != null && c.name == stateName);
				if (stateClip == null && clips.Length > 0) stateClip = clips[0];
			}
			currentStateName = stateName;
			stateTime = normalizedTime * (stateClip == null ? 0 : stateClip.length);
		}

		public void SetTrigger(string name) { triggers.Add(name); }

		public void SetTime(double time) { stateTime = (float)time; }

		internal override void EngineTick(float deltaTime, float unscaledDeltaTime)
		{
			if (currentStateName != null) stateTime += deltaTime;
		}

		internal override void AfterCopy() { triggers = new HashSet<string>(triggers); }
	}

	/// <summary>The host sets the length in seconds.</summary>
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	/// <summary>
	/// Plays its clip silently: the time moves by real seconds times pitch, and at the clip's end
	/// the source stops and rewinds.
	/// </summary>
	public class AudioSource : Behaviour
	{
		bool playing;

		public AudioClip clip { get; set; }
		public float time { get; set; }
		public float pitch { get; set; } = 1;

		/// <summary>From time 0; a time set after this stands.</summary>
		public void Play()
		{
			time = 0;
			playing = true;
		}

		public void Stop()
		{
			playing = false;
			time = 0;
		}

		public bool isPlaying { get { return playing && clip != null && time < clip.length; } }

		internal override void EngineTick(float deltaTime, float unscaledDeltaTime)
		{
			if (!playing) return;
			time += unscaledDeltaTime * pitch;
			if (clip == null || time >= clip.length) Stop();
		}
	}
}
