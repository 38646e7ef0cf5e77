// Stands in for the Unity engine: UnityEngine.AudioSource; nothing is heard, the playing state is kept.
namespace UnityEngine
{
	public partial class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		bool playing;
		bool paused;

		public bool isPlaying { get { return playing && !paused; } }

		public void Play()
		{
			playing = true;
			paused = false;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
		}

		public void Pause()
		{
			paused = true;
		}

		public void UnPause()
		{
			paused = false;
		}
	}
}
