using System.Collections.Generic;
using UnityEngine;

// Plays through the object's AudioSource: music as its looping clip, sounds once over it; clips found by name in clips.
public class AudioAssistant : MonoBehaviour
{
	public static AudioAssistant main;

	public AudioClip[] click;

	public AudioClip[] nextPage;

	public List<AudioClip> clips;

	public bool muteSound;

	AudioSource source;

	protected virtual void Awake()
	{
		if (main == null)
		{
			main = this;
		}
		source = GetComponent<AudioSource>();
	}

	public static void Shot(string clip)
	{
		if (main == null || main.muteSound)
		{
			return;
		}
		AudioClip found = main.clips.Find(c => c.name == clip);
		if (found)
		{
			main.source.PlayOneShot(found);
		}
	}

	public void PlayMusic(string trackName)
	{
		AudioClip found = clips.Find(c => c.name == trackName);
		if (found && source.clip != found)
		{
			source.clip = found;
			source.loop = true;
			source.Play();
		}
	}
}
