/*
 * Drives the BlobParty front end (home, quit, the Easter 2016 selector and the level selector)
 * through Player commands. Each test checks the result by counting lines in the captured
 * error-stream log and by reading the text that "show" returns. Log must run before Start so that
 * the lines written at start-up are captured. Start gives each test a new prefs file, seeded with
 * saved keys before the Player is built.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class FrontTests
{
	// The start's log (what the stand-ins and the engine write) from now on.
	public static StringWriter Log()
	{
		StringWriter log = new StringWriter();
		// Console.SetError swaps the error stream for the whole process, so every later Debug line
		// lands in this writer until another call replaces it.
		Console.SetError(log);
		return log;
	}

	static int Count(StringWriter log, string line)
	{
		// Regex.Escape makes the text literal, so the brackets and dots in log lines match only
		// themselves. Counts cover everything since Log was called, so tests take them right after
		// Start or compare a before and after pair.
		return Regex.Matches(log.ToString(), Regex.Escape(line)).Count;
	}

	// A new player on a fresh prefs file holding these saved keys (pairs key, value).
	static Player Start(params string[] saved)
	{
		// FilePath points at the new file before any key is set and before the Player is given
		// that path.
		PlayerPrefs.FilePath = LevelTests.NewPrefs();
		// Arguments come as key, value pairs. With an odd count, the last key's saved[i + 1] is
		// past the end and throws.
		for (int i = 0; i < saved.Length; i += 2)
		{
			PlayerPrefs.SetString(saved[i], saved[i + 1]);
		}
		return new Player("BlobParty", PlayerPrefs.FilePath);
	}

	static string Scene(Player p, string command)
	{
		p.Do(command);
		return p.Do("show");
	}

	// Home opens; Play goes through Loading to level 1, or to the selector once level 2 is unlocked.
	[Fact]
	public void HomeOpensAndPlayGoesToLevelOneOrSelector()
	{
		StringWriter log = Log();
		Player p = Start();
		Assert.Contains("AudioSource Play Menu (loop)", log.ToString());
		Assert.Equal(1, Prefs.Instance.launchCount.val);
		Assert.Equal(1, Count(log, "[GameServices] sign-in popup asked"));
		Assert.Equal(1, Count(log, "[Plugin] showPromo"));
		Assert.Contains("scene: Main2 ", Scene(p, "click HomeManager.HomePlayButtonClick"));
		Assert.Equal(LoadingManager.enumSceneToLoad.Game, GlobalManager.Instance.sceneToLoad);
		Assert.Equal(0, GameManager.Instance.currentLevelIdx);

		// With level_1 saved, level 2 counts as unlocked, so Play now leads to the selector
		// instead of straight into level 1.
		p = Start("level_1", "1;0;0");
		Assert.Contains("scene: LevelSelector ", Scene(p, "click HomeManager.HomePlayButtonClick"));
	}

	// Each home button sounds, then is tracked and does its part.
	[Fact]
	public void HomeButtonsSoundAndAreTracked()
	{
		StringWriter log = Log();
		Player p = Start();
		// Pairs of a HomeManager method and the name it is tracked under.
		string[] buttons = { "GoSettings", "Home/Settings", "GoToQuitScreen", "Home/Quit", "Share", "Home/Share",
			"FacebookClicked", "Home/Facebook", "NewsLetterClicked", "Home/NewsLetter", "PrivacyPolicy", "Settings/PrivacyPolicy",
			"MoreGamesClick", "Home/MoreGames", "OtherGameClicked", "Quit/OtherGames" };
		for (int i = 0; i < buttons.Length; i += 2)
		{
			// Each click starts from the Empty page, so no page opened by the previous button is
			// still showing.
			p.Do("click UIServerNix.ShowPage Empty");
			// NewLine ends the pattern, so a tracked name that only starts the same way is not
			// counted.
			int tracked = Count(log, "[Plugin] track " + buttons[i + 1] + Environment.NewLine);
			int sounds = Count(log, "AudioSource PlayOneShot nextPage");
			p.Do("click HomeManager." + buttons[i]);
			Assert.Equal(sounds + 1, Count(log, "AudioSource PlayOneShot nextPage"));
			Assert.Equal(tracked + 1, Count(log, "[Plugin] track " + buttons[i + 1] + Environment.NewLine));
		}
		// Across the eight buttons, three end in a plugin open and five in an OpenURL log line.
		Assert.Equal(3, Count(log, "[Plugin] open "));
		Assert.Equal(5, Count(log, "OpenURL "));
		Assert.Contains("page: Settings", Scene(p, "click HomeManager.GoSettings"));
		Assert.Contains("page: GameServicesPopup", Scene(p, "click HomeManager.GameCenterClicked"));
		// Two sign-in prompts: one at start and one from GameCenterClicked.
		Assert.Equal(2, Count(log, "[GameServices] sign-in popup asked"));

		p.Do("click UIServerNix.ShowPage Empty");
		// Escape on the empty home page opens Quit, and a second Escape closes it again.
		Assert.Contains("page: Quit", Scene(p, "key Escape"));
		// The wait lets frames pass between the two key presses.
		p.Do("wait 0.1");
		Assert.Contains("page: Empty", Scene(p, "key Escape"));
		Assert.Contains("page: Quit", Scene(p, "click HomeManager.GoToQuitScreen"));
		Assert.Contains("page: Empty", Scene(p, "click HomeManager.QuitnoClicked"));
		Assert.Equal(0, Count(log, "Application.Quit"));
		p.Do("click HomeManager.YesQuit");
		Assert.Equal(1, Count(log, "Application.Quit"));

		// More games tapped, then Play before its sound ends: on the next home, More games still works.
		AudioAssistant.main.nextPage[0] = AudioClip.Create("nextPage", 44100, 1, 44100, false);
		LevelTests.Do(p, "click HomeManager.MoreGamesClick", "click HomeManager.HomePlayButtonClick", "wait 2", "click GameManager.backToHome", "wait 1");
		int more = Count(log, "[Plugin] track Home/MoreGames");
		LevelTests.Do(p, "click HomeManager.MoreGamesClick", "wait 2");
		Assert.Equal(more + 1, Count(log, "[Plugin] track Home/MoreGames"));
	}

	// The Easter 2016 selector has its skin and its own saved levels; home restores the normal ones.
	[Fact]
	public void EasterPlayButtonsOpenItsSelectorAndHomeRestores()
	{
		// Normal and Easter saves use separate keys, so the star totals below (2 with the Easter
		// set and 3 with the normal one) show which set is loaded.
		Player p = Start("level_0", "1;3;0", "level_1", "1;0;0", "Easter2016_level_0", "1;2;0");
		Assert.Contains("scene: LevelSelectorEaster2016 ", Scene(p, "click HomeManager.HomePlayButtonBlobEaster2016Click"));
		Assert.Equal(GameTypeManager.GameSkinType.BlobPartyEaster2016, GameTypeManager.Instance._skintype);
		Assert.Equal("BlobPartyEASTER2016LevelsManagerPrefab", LevelsManagerPrefab.Instance.name);
		Assert.Equal(2, LevelsManagerPrefab.Instance.starsTotal);
		Assert.False(LevelsManagerPrefab.Instance.levels[1].Unlocked);

		Assert.Contains("scene: Menu ", Scene(p, "click NixLevelSelectorManagerV2.backToHome"));
		Assert.Equal(GameTypeManager.GameSkinType.Normal, GameTypeManager.Instance._skintype);
		Assert.Equal("BlobPartyLevelsManagerPrefab", LevelsManagerPrefab.Instance.name);
		Assert.Equal(3, LevelsManagerPrefab.Instance.starsTotal);

		p.Do("click HomeManager.HomePlayButtonClick");
		// The Easter button on the selector switches sets just as the one on home does.
		Assert.Contains("scene: LevelSelectorEaster2016 ", Scene(p, "click NixLevelSelectorManagerV2.HomePlayButtonBlobEaster2016Click"));
		Assert.Equal(2, LevelsManagerPrefab.Instance.starsTotal);
	}

	// The selector shows stars and the map; a locked level does nothing, an unlocked one starts; its buttons.
	[Fact]
	public void LevelSelectorShowsMapAndStartsUnlockedLevels()
	{
		Player p = Start("level_0", "1;3;0", "level_1", "1;1;0");
		// 4 is 3 + 1 from the two saved levels, and 450 is 150 map levels at 3 stars each; # marks
		// a locked level.
		Assert.Contains("stars: 4/450   levels: 1*** 2* 3# 4#", Scene(p, "click HomeManager.HomePlayButtonClick"));
		Assert.Equal("4/450", NixLevelSelectorManagerV2.Instance.txtStars.text);
		Assert.Equal(150, NixLevelSelectorManagerV2.Instance.map.levels.Count);
		// Level 3 is locked, so the click leaves the selector showing.
		Assert.Contains("scene: LevelSelector ", Scene(p, "click Level_3"));
		Assert.Contains("page: Shop", Scene(p, "click NixLevelSelectorManagerV2.showShopPopup"));
		p.Do("click UIServerNix.ShowPage Empty");
		Assert.Contains("page: BuyLives", Scene(p, "click NixLevelSelectorManagerV2.showBuyHeartsPopup"));
		p.Do("click UIServerNix.ShowPage Empty");
		Assert.Contains("page: BuyCoins", Scene(p, "click NixLevelSelectorManagerV2.showBuyCoinsPopup"));
		p.Do("click UIServerNix.ShowPage Empty");
		Assert.Contains("scene: Menu ", Scene(p, "click NixLevelSelectorManagerV2.backToHome"));
		p.Do("click HomeManager.HomePlayButtonClick");
		// Back on home, Play reaches the selector again, and the unlocked level 2 starts.
		Assert.Contains("level: 2 ", Scene(p, "click Level_2"));
	}
}
