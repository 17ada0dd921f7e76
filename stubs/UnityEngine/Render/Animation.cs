// Stand-in for the Unity engine: legacy Animation, its states and clips (times run with game time; no pose is applied).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimationBlendMode
	{
		Blend = 0,
		Additive = 1
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public sealed class AnimationClip : Object
	{
		// Set by whoever builds the clip; a blank clip lasts no time.
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public sealed class AnimationState
	{
		float baseTime;
		float stamp;
		float speedValue = 1f;
		bool on;

		internal AnimationState(AnimationClip clip, string name)
		{
			this.clip = clip;
			this.name = name;
		}

		internal AnimationState Copy()
		{
			return (AnimationState)MemberwiseClone();
		}

		public AnimationClip clip { get; private set; }
		public string name { get; set; }
		public float weight { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public WrapMode wrapMode { get; set; }

		public float length
		{
			get { return clip.length; }
		}

		// Time runs on from the last change at speed, while the state is enabled.
		public float time
		{
			get { return on ? baseTime + speedValue * (Time.time - stamp) : baseTime; }
			set
			{
				baseTime = value;
				stamp = Time.time;
			}
		}

		public float speed
		{
			get { return speedValue; }
			set
			{
				time = time;
				speedValue = value;
			}
		}

		public bool enabled
		{
			get { return on; }
			set
			{
				time = time;
				on = value;
			}
		}

		// A state that does not wrap has finished once its time leaves the clip.
		internal bool Running
		{
			get
			{
				if (!on)
				{
					return false;
				}
				WrapMode mode = wrapMode == WrapMode.Default ? clip.wrapMode : wrapMode;
				if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever)
				{
					return true;
				}
				float t = time;
				return speedValue >= 0f ? t < length : t > 0f;
			}
		}
	}

	public sealed class Animation : Behaviour
	{
		Owned<List<AnimationState>> slots;

		List<AnimationState> states
		{
			get { return Owned<List<AnimationState>>.Get(ref slots, this, () => new List<AnimationState>(), CopyStates); }
		}

		static List<AnimationState> CopyStates(List<AnimationState> from)
		{
			List<AnimationState> list = new List<AnimationState>();
			foreach (AnimationState s in from)
			{
				list.Add(s.Copy());
			}
			return list;
		}

		public AnimationClip clip;
		public WrapMode wrapMode;

		// A name with no clip gets a blank clip of that name (missing art is blank).
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = Find(name);
				if (s == null)
				{
					AnimationClip blank = new AnimationClip();
					blank.name = name;
					s = Add(blank, name);
				}
				return s;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states)
				{
					if (s.Running)
					{
						return true;
					}
				}
				return false;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = Find(newName);
			if (s != null)
			{
				states.Remove(s);
			}
			Add(clip, newName);
		}

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		// Stops the other states; a state already playing does not rewind.
		public bool Play(string name)
		{
			AnimationState s = StateOf(name);
			if (s == null)
			{
				return false;
			}
			foreach (AnimationState other in states)
			{
				if (other != s)
				{
					Halt(other);
				}
			}
			if (!s.Running)
			{
				s.time = s.speed < 0f ? s.length : 0f;
			}
			s.enabled = true;
			s.weight = 1f;
			return true;
		}

		public void Blend(string name)
		{
			Blend(name, 1f, 0.3f);
		}

		public void Blend(string name, float targetWeight)
		{
			Blend(name, targetWeight, 0.3f);
		}

		public void Blend(string name, float targetWeight, float fadeLength)
		{
			AnimationState s = StateOf(name);
			if (s != null)
			{
				s.enabled = true;
				s.weight = targetWeight;
			}
		}

		public void Stop()
		{
			foreach (AnimationState s in states)
			{
				Halt(s);
			}
		}

		public void Stop(string name)
		{
			AnimationState s = Find(name);
			if (s != null)
			{
				Halt(s);
			}
		}

		static void Halt(AnimationState s)
		{
			s.enabled = false;
			s.time = 0f;
		}

		AnimationState Find(string name)
		{
			foreach (AnimationState s in states)
			{
				if (s.name == name)
				{
					return s;
				}
			}
			return null;
		}

		// The state for a name; the default clip gets one when first played.
		AnimationState StateOf(string name)
		{
			AnimationState s = Find(name);
			if (s == null && clip != null && clip.name == name)
			{
				s = Add(clip, name);
			}
			return s;
		}

		AnimationState Add(AnimationClip c, string name)
		{
			AnimationState s = new AnimationState(c, name);
			s.wrapMode = wrapMode;
			states.Add(s);
			return s;
		}
	}
}
