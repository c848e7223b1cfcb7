using System;
using System.Globalization;
using UnityEngine;

// A life is taken when a level starts and given back when its target is reached; lives come back
// one every lifeInterval seconds (also while the game is closed) up to BonusManager.maxLives.
public static class LivesManager
{
	public static float lifeInterval = 1800f;

	public static bool lifeAtStake;

	const string NextKey = "lives_nextIn";
	const string SavedAtKey = "lives_savedAt";

	static BonusManager loadedFor;
	static float remaining;
	static float lastTime;

	// Once a run (each run has its own BonusManager).
	static void Load()
	{
		lifeAtStake = false;
		lastTime = Time.unscaledTime;
		remaining = PlayerPrefs.GetFloat(NextKey, lifeInterval);
		long savedAt;
		if (long.TryParse(PlayerPrefs.GetString(SavedAtKey, string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out savedAt))
		{
			double away = (DateTime.UtcNow.Ticks - savedAt) / (double)TimeSpan.TicksPerSecond;
			if (away > 0)
			{
				remaining -= (float)away;
			}
		}
	}

	public static void checkLife()
	{
		BonusManager bonus = BonusManager.Instance;
		if (bonus == null)
		{
			return;
		}
		if (loadedFor != bonus)
		{
			loadedFor = bonus;
			Load();
		}
		if (lifeAtStake && SessionAssistant.main != null && SessionAssistant.main.reachedTheTarget)
		{
			lifeAtStake = false;
			if (BonusManager.livesLeft < bonus.maxLives)
			{
				BonusManager.GiveItem("lives", 1);
			}
		}
		float now = Time.unscaledTime;
		float dt = Mathf.Max(0f, now - lastTime);
		lastTime = now;
		int lives = BonusManager.livesLeft;
		if (lives >= bonus.maxLives)
		{
			remaining = lifeInterval;
		}
		else
		{
			remaining -= dt;
			int gained = 0;
			while (remaining <= 0f && lives + gained < bonus.maxLives)
			{
				gained++;
				remaining += lifeInterval;
			}
			if (gained > 0)
			{
				BonusManager.GiveItem("lives", gained);
			}
			if (lives + gained >= bonus.maxLives)
			{
				remaining = lifeInterval;
			}
		}
		PlayerPrefs.SetFloat(NextKey, remaining);
		PlayerPrefs.SetString(SavedAtKey, DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
	}

	public static void TakeLifeAtLevelStart()
	{
		if (BadAssBot.ins != null && BadAssBot.ins.isBotActive)
		{
			return;
		}
		checkLife();
		lifeAtStake = false;
		if (BonusManager.livesLeft > 0)
		{
			BonusManager.TakeItem("lives", 1);
			lifeAtStake = true;
		}
	}

	// The level is lost: the life taken at its start is not given back.
	public static void SetTakeLiveNowForYouLosePopup()
	{
		lifeAtStake = false;
		ItemCounter.RefreshAll();
	}
}
