/*
 * Holds cross-scene state in one instance that survives scene loads: the scene to load, the
 * current level index, the ad flag, the daily ad and Facebook reward limits, and the pause flag.
 */
using UnityEngine;

public class GlobalManager : MonoBehaviour
{
	static GlobalManager instance;

	public static GlobalManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<GlobalManager>();
			}
			return instance;
		}
	}

	public LoadingManager.enumSceneToLoad sceneToLoad = LoadingManager.enumSceneToLoad.None;

	public int currentLevelIdx = -1;

	public bool RemoveAds;

	public string DialogMessagePopupText = string.Empty;

	public int numFreeCoinsPerDayUnityAds = 5;

	public int numExtraLivesPerDayUnityAds = 3;

	public int numFreeCoinsPerDayFacebook = 5;

	public int numExtraLivesPerDayFacebook = 3;

	public bool isPaused;

	void Awake()
	{
		// A duplicate found on waking destroys itself and its object, so the first instance
		// survives.
		if (instance != null && instance != this)
		{
			Destroy(this);
			Destroy(gameObject);
			return;
		}
		instance = this;
		if (Application.isPlaying)
		{
			DontDestroyOnLoad(gameObject);
		}
	}

	// The session stops while paused (SessionAssistant.IsPaused); time runs on: the pause page's buttons wait on Time.time.
	public void SetPause(bool pause)
	{
		// Only the flag changes. Time.timeScale is not touched.
		isPaused = pause;
	}
}
