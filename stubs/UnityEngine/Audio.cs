// Stand-in for the Unity engine's audio: sources, clips and the listener keep their values; nothing is heard.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float pitch = 1f;
		public float volume = 1f;
		bool playing;
		float end;

		// A clip plays for its length (scaled time) unless it loops.
		public bool isPlaying
		{
			get { return playing && (loop || Time.time < end); }
		}

		public void Play()
		{
			playing = true;
			end = Time.time + (clip != null ? clip.length : 0f);
		}

		public void Stop()
		{
			playing = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
