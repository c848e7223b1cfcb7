// Stand-in for the hi-res screenshot tool: checks files with System.IO, logs captures, writes nothing.
using System.IO;
using UnityEngine;

public class HiResScreenShots : MonoBehaviour
{
	static HiResScreenShots instance;

	// Lazily made (persistent) when no scene holds one: callers use it without checking.
	public static HiResScreenShots Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<HiResScreenShots>();
				if (instance == null)
				{
					GameObject go = new GameObject("HiResScreenShots");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<HiResScreenShots>();
				}
			}
			return instance;
		}
	}

	void Awake()
	{
		if (instance == null)
			instance = this;
	}

	// One blank screen-sized texture per active camera (nothing is rendered).
	public Texture2D[] getCameraTextures()
	{
		Camera[] cams = FindObjectsOfType<Camera>();
		Texture2D[] result = new Texture2D[cams.Length];
		for (int i = 0; i < cams.Length; i++)
			result[i] = new Texture2D(Screen.width, Screen.height);
		return result;
	}

	public bool ScreenshotExists(string path, string file)
	{
		return File.Exists(Join(path, file));
	}

	public void CaptureNow(bool highRes, string path, string file)
	{
		Debug.Log("[HiResScreenShots] capture " + Join(path, file));
	}

	static string Join(string path, string file)
	{
		return path.EndsWith("/") || path.EndsWith("\\") ? path + file : Path.Combine(path, file);
	}
}
