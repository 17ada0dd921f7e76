// Stand-in for the Unity engine: audio sources, clips, listener and mixers (state only, no sound).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AudioVelocityUpdateMode
	{
		Auto,
		Fixed,
		Dynamic
	}

	public sealed class AudioClip : Object
	{
		// Set by whoever builds the clip; a blank clip lasts no time.
		public float length { get; set; }
	}

	public sealed class AudioSource : Behaviour
	{
		bool playing;
		float started;
		float oneShotEnd = float.MinValue;

		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool ignoreListenerPause;
		public AudioVelocityUpdateMode velocityUpdateMode;

		// Playing lasts until Stop, or until the clip's length has passed (at this pitch) when not looping.
		public bool isPlaying
		{
			get
			{
				if (Time.time < oneShotEnd)
				{
					return true;
				}
				if (!playing || clip == null)
				{
					return false;
				}
				if (!loop && (Time.time - started) * Mathf.Abs(pitch) >= clip.length)
				{
					playing = false;
				}
				return playing;
			}
		}

		public void Play()
		{
			if (clip == null)
			{
				return;
			}
			playing = true;
			started = Time.time;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null && pitch != 0f)
			{
				oneShotEnd = Mathf.Max(oneShotEnd, Time.time + clip.length / Mathf.Abs(pitch));
			}
		}

		public void Stop()
		{
			playing = false;
			oneShotEnd = float.MinValue;
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();

		public bool SetFloat(string name, float value)
		{
			values[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value)
		{
			return values.TryGetValue(name, out value);
		}
	}

	public class AudioMixerGroup : Object
	{
		AudioMixer mixer;

		// The mixer this group belongs to; a group built without one gets a blank mixer.
		public AudioMixer audioMixer
		{
			get
			{
				if (mixer == null)
				{
					mixer = new AudioMixer();
				}
				return mixer;
			}
			set { mixer = value; }
		}
	}
}
