using System.Collections.Generic;
using UnityEngine;

// Nothing is played: the names of the last sound and of the music are kept for whoever looks.
public class AudioAssistant : MonoBehaviour
{
	public static AudioAssistant main;

	public static string lastShot = string.Empty;

	public static List<string> shots = new List<string>();

	public AudioClip[] click;

	public AudioClip[] nextPage;

	public bool muteSound;

	public string music = string.Empty;

	protected virtual void Awake()
	{
		if (main == null)
		{
			main = this;
		}
	}

	public static void Shot(string clip)
	{
		if (main != null && main.muteSound)
		{
			return;
		}
		lastShot = clip;
		shots.Add(clip);
		if (shots.Count > 20)
		{
			shots.RemoveAt(0);
		}
	}

	public void PlayMusic(string trackName)
	{
		music = trackName;
	}
}
