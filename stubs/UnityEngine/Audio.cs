// Stand-in for the Unity engine (a host program, not rebuilt): AudioSource, which logs each clip it plays (nothing is heard).
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;

		public void Play()
		{
			if (clip != null)
			{
				Debug.Log("AudioSource Play " + clip.name + (loop ? " (loop)" : ""));
			}
		}

		public void PlayOneShot(AudioClip clip)
		{
			Debug.Log("AudioSource PlayOneShot " + clip.name);
		}
	}
}
