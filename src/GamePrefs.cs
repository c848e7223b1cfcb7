/*
 * Stores each level's unlocked flag, stars and best score as one PlayerPrefs string per level
 * index, in the form unlocked;stars;best. The key prefix differs for the Easter 2016 skin.
 * loadLevelsPrefs fills the LevelProfile list of LevelsManagerPrefab, and saveLevelsPrefs writes
 * that list back.
 */
using UnityEngine;

// The levels' progress (unlocked, stars, best score) kept in PlayerPrefs, one key a level.
public class GamePrefs
{
	static GamePrefs instance;

	public static GamePrefs Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GamePrefs();
			}
			return instance;
		}
	}

	string Prefix
	{
		get
		{
			return GameTypeManager.Instance != null && GameTypeManager.Instance.IsBlobPartyEaster2016 ? "Easter2016_level_" : "level_";
		}
	}

	public void Init(bool reloadLevelStates)
	{
		if (reloadLevelStates)
		{
			loadLevelsPrefs();
		}
	}

	public void loadLevelsPrefs()
	{
		LevelsManagerPrefab manager = LevelsManagerPrefab.Instance;
		string prefix = Prefix;
		for (int i = 0; i < manager.levels.Count; i++)
		{
			LevelProfile level = manager.levels[i];
			string[] state = PlayerPrefs.GetString(prefix + i, string.Empty).Split(';');
			int stars = 0;
			int best = 0;
			// Level 0 is always unlocked. A value without exactly three fields, such as a missing
			// key, reads as locked with 0 stars and a score of 0.
			level.Unlocked = i == 0 || (state.Length == 3 && state[0] == "1");
			level.Stars = state.Length == 3 && int.TryParse(state[1], out stars) ? stars : 0;
			level.BestScore = state.Length == 3 && int.TryParse(state[2], out best) ? best : 0;
		}
	}

	public void saveLevelsPrefs()
	{
		LevelsManagerPrefab manager = LevelsManagerPrefab.Instance;
		string prefix = Prefix;
		for (int i = 0; i < manager.levels.Count; i++)
		{
			LevelProfile level = manager.levels[i];
			string state = (level.Unlocked ? "1" : "0") + ";" + level.Stars + ";" + level.BestScore;
			string stored = PlayerPrefs.GetString(prefix + i, string.Empty);
			// A key is written only when its value changes, and a level still at 0;0;0 that has no
			// stored key gets none.
			if (stored != state && !(stored == string.Empty && state == "0;0;0"))
			{
				PlayerPrefs.SetString(prefix + i, state);
			}
		}
		PlayerPrefs.Save();
	}
}
