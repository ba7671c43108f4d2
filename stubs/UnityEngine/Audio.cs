// Stand-in for the Unity engine's audio: nothing is heard; what plays is state that can be read.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public bool ignoreListenerVolume;
		/// <summary>The last clip started by Play or PlayOneShot, and when.</summary>
		public AudioClip lastPlayed;
		float playStart = -1, pausedAt = -1;

		public bool isPlaying
		{
			get
			{
				if (playStart < 0 || pausedAt >= 0 || clip == null || !enabled) return false;
				return loop || Time.time - playStart < clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f);
			}
		}

		public void Play()
		{
			playStart = pausedAt >= 0 ? Time.time - (pausedAt - playStart) : Time.time;
			pausedAt = -1;
			lastPlayed = clip;
		}

		public void Pause() { if (isPlaying) pausedAt = Time.time; }
		public void Stop() { playStart = -1; pausedAt = -1; }

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { lastPlayed = clip; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1); }
		/// <summary>
		/// This does nothing here, where Unity creates a temporary object with an AudioSource that
		/// plays the clip and is destroyed after it.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}
}
