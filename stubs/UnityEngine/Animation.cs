// Stand-in for the Unity engine's legacy Animation: clips the host adds with a length, a loop flag
// and events; playing advances a clip's time with the frame loop and sends each event it passes as
// a message to the animation's object. Nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default, Once, Loop }

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;

		public AnimationEvent(float time, string functionName) { this.time = time; this.functionName = functionName; }
	}

	public sealed class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode = WrapMode.Once;
		public List<AnimationEvent> events = new List<AnimationEvent>();

		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public sealed class AnimationState
	{
		public AnimationClip clip;
		public float time;
		public float speed = 1;
		public bool enabled;
		internal bool fresh;

		internal AnimationState() { }
		internal AnimationState(AnimationClip clip) { this.clip = clip; }

		public float length { get { return clip.length; } }
	}

	public sealed class Animation : Behaviour
	{
		static readonly List<Animation> all = new List<Animation>();

		public AnimationClip clip;
		public bool playAutomatically;
		public List<AnimationState> states = new List<AnimationState>();
		List<string> queue = new List<string>();

		static Animation()
		{
			Engine.AfterUpdate += Tick;
			Engine.Reset += all.Clear;
		}

		internal static void Init() { }

		public Animation() { all.Add(this); }


		/// <summary>Host side: adds a clip under its name.</summary>
		public void AddClip(AnimationClip clip)
		{
			states.Add(new AnimationState(clip));
			if (this.clip == null) this.clip = clip;
		}

		public AnimationState this[string name] { get { return states.Find(s => s.clip.name == name); } }

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s == null ? null : s.clip;
		}

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }

		public bool Play() { return clip != null && Play(clip.name); }

		/// <summary>Stops the others and plays the clip from its start (or end, when running backwards).</summary>
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState s in states) s.enabled = false;
			queue.Clear();
			if (!state.enabled) state.fresh = true;
			state.enabled = true;
			if (state.speed >= 0 && state.time >= state.length) state.time = 0;
			return true;
		}

		public void PlayQueued(string animation)
		{
			if (isPlaying) queue.Add(animation);
			else Play(animation);
		}

		public void Stop()
		{
			queue.Clear();
			foreach (AnimationState s in states) { s.enabled = false; s.time = 0; }
		}

		static void Tick()
		{
			all.RemoveAll(a => a.destroyed);
			foreach (Animation a in all.ToArray())
				if (a.enabled && a.gameObject.activeInHierarchy) a.Advance(Time.deltaTime);
		}

		void Advance(float dt)
		{
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled) continue;
				// Only time, events and the end of a clip are handled here; Unity would also
				// sample the clip's curves onto the object each frame.
				float from = s.time, to = s.time + dt * s.speed;
				bool loop = s.clip.wrapMode == WrapMode.Loop && s.length > 0;
				foreach (AnimationEvent e in s.clip.events.ToArray())
				{
					bool passed = s.speed >= 0
						? (e.time > from || s.fresh && e.time == from) && e.time <= to || loop && e.time + s.length > from && e.time + s.length <= to
						: (e.time < from || s.fresh && e.time == from) && e.time >= to;
					// The event's function is called with no argument here, where Unity can pass
					// the event's float, int, string or object parameter.
					if (passed && !destroyed) gameObject.SendMessage(e.functionName);
				}
				s.fresh = false;
				if (loop) s.time = Mathf.Repeat(to, s.length);
				else if (to >= s.length && s.speed >= 0 || to <= 0 && s.speed < 0)
				{
					s.enabled = false;
					s.time = s.speed >= 0 ? s.length : 0;
					if (queue.Count > 0) { string next = queue[0]; queue.RemoveAt(0); AnimationState n = this[next]; if (n != null) { n.enabled = true; n.fresh = true; n.time = 0; } }
				}
				else s.time = to;
			}
		}
	}
}
