/*
 * Keeps one Prefs object across scene loads and hands out PlayerPreference counters by key. Each
 * counter is made on first use with 0 and cached, so every later read of a property returns the
 * same object. The four daily allowance properties run CheckDay first. On the first call of a new
 * local calendar day, CheckDay resets them from GlobalManager's numbers, or from fixed fallbacks
 * when there is no GlobalManager.
 */
using System;
using System.Collections.Generic;
using Cloud;
using UnityEngine;

// Player counters kept in PlayerPrefs; the daily video and invite allowances start again each day.
public class Prefs : MonoBehaviour
{
	static Prefs instance;

	/// <summary>
	/// Searches the scene when Awake has not set the instance yet.
	/// </summary>
	public static Prefs Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<Prefs>();
			}
			return instance;
		}
	}

	public float lastClick = -10f;

	Dictionary<string, PlayerPreference> prefs = new Dictionary<string, PlayerPreference>();

	const string DayKey = "prefs_day";

	/// <summary>
	/// Creates the counter for a key on first request and caches it in prefs.
	/// </summary>
	PlayerPreference Pref(string key)
	{
		PlayerPreference p;
		if (!prefs.TryGetValue(key, out p))
		{
			p = new PlayerPreference(key, 0);
			prefs.Add(key, p);
		}
		return p;
	}

	public PlayerPreference launchCount { get { return Pref("launchCount"); } }
	public PlayerPreference fruitCollected { get { return Pref("fruitCollected"); } }
	public PlayerPreference LevelSelectorShowCount { get { return Pref("LevelSelectorShowCount"); } }
	public PlayerPreference moreGames { get { return Pref("moreGames"); } }
	public PlayerPreference checkFB { get { return Pref("checkFB"); } }
	public PlayerPreference newsletter { get { return Pref("newsletter"); } }
	public PlayerPreference share { get { return Pref("share"); } }
	public PlayerPreference levelFinished { get { return Pref("levelFinished"); } }
	public PlayerPreference starCollected { get { return Pref("starCollected"); } }

	public PlayerPreference current_freeCoinsPerDayUnityAds { get { CheckDay(); return Pref("current_freeCoinsPerDayUnityAds"); } }
	public PlayerPreference current_extraLivesPerDayUnityAds { get { CheckDay(); return Pref("current_extraLivesPerDayUnityAds"); } }
	public PlayerPreference current_freeCoinsPerDayFacebook { get { CheckDay(); return Pref("current_freeCoinsPerDayFacebook"); } }
	public PlayerPreference current_extraLivesPerDayFacebook { get { CheckDay(); return Pref("current_extraLivesPerDayFacebook"); } }

	void Awake()
	{
		// A second Prefs gives way to the first: its component and its object are destroyed, so
		// only one instance survives scene loads.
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
		CheckDay();
	}

	public void AddLaunchCount()
	{
		launchCount.val++;
	}

	// On a new day the allowances are given again from GlobalManager's numbers.
	void CheckDay()
	{
		// The day is the local date as text. Comparing it with the stored date makes the reset
		// happen once per day, at the first Awake or allowance read after midnight.
		string today = DateTime.Now.ToString("yyyy-MM-dd");
		if (PlayerPrefs.GetString(DayKey, string.Empty) == today)
		{
			return;
		}
		PlayerPrefs.SetString(DayKey, today);
		GlobalManager g = GlobalManager.Instance;
		// Without a GlobalManager the fallbacks are 5 coins and 3 lives for each of the two
		// sources.
		Pref("current_freeCoinsPerDayUnityAds").val = g != null ? g.numFreeCoinsPerDayUnityAds : 5;
		Pref("current_extraLivesPerDayUnityAds").val = g != null ? g.numExtraLivesPerDayUnityAds : 3;
		Pref("current_freeCoinsPerDayFacebook").val = g != null ? g.numFreeCoinsPerDayFacebook : 5;
		Pref("current_extraLivesPerDayFacebook").val = g != null ? g.numExtraLivesPerDayFacebook : 3;
		// Writes PlayerPrefs to disk at once, so the stored day is not lost if the app is killed.
		PlayerPrefs.Save();
	}
}
