using System;
using System.IO;
using System.Linq;
using Xunit;

public class LevelTests
{
	static SessionAssistant S => SessionAssistant.main;
	static string Page => UIServerNix.main._currentPage;

	public static Player Do(Player p, params string[] lines)
	{
		foreach (string line in lines)
		{
			p.Do(line);
		}
		return p;
	}

	const string Back = "click GameManager.goBackToPreviousPageIfAvailable", Play = "click HomeManager.HomePlayButtonClick";

	internal static string NewPrefs() => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

	internal static Player New(string game, string prefs = null) => new Player(game, prefs ?? NewPrefs());

	static Chip ChipAt(int x, int y) => FieldAssistant.main.GetSlot(x, y).GetChip();

	// Level n made a plain board (colour (x + 2y) % 5: no line, no group) with red chips at the x,y pairs; target 50 red.
	internal static LevelProfile Plain(int n, params int[] reds)
	{
		LevelProfile l = LevelsManagerPrefab.Instance.levels[n - 1];
		LevelProfile d = new LevelProfile();
		(l.slot, l.block, l.jelly, l.wallH, l.wallV, l.width, l.height, l.chipCount) = (d.slot, d.block, d.jelly, d.wallH, d.wallV, 9, 9, 5);
		(l.moveCount, l.limitation, l.target, l.targetColorCount, l.targetCount) = (30, Limitation.Moves, FieldTarget.Color, 6, new int[8]);
		l.targetCount[5] = 50;
		for (int i = 0; i < 81; i++)
		{
			l.SetChip(i % 9, i / 9, (i % 9 + 2 * (i / 9)) % 5 + 1);
		}
		for (int i = 0; i < reds.Length; i += 2)
		{
			l.SetChip(reds[i], reds[i + 1], 6);
		}
		return l;
	}

	// Level n opened as a player does: Play, then (levels 2..n unlocked) its button on the map; the pages before the game
	// (tutorial, goal) closed unless close is false.
	internal static Player PlayLevel(Player p, int n, bool close = true)
	{
		for (int i = 1; i < n; i++)
		{
			LevelsManagerPrefab.Instance.levels[i].Unlocked = true;
		}
		Do(p, Play, "wait 1");
		if (n > 1)
		{
			p.Do("click Level_" + n);
		}
		p.Do("wait 2");
		return close ? Do(p, "click GameManager.BackToGame") : p;
	}

	// The field of the profile, moves, a life taken, the banner, then Tutorial -> Goal -> game; link games: GoalPopupBooster.
	[Fact]
	public void LevelStarts()
	{
		StringWriter log = FrontTests.Log();
		Player p = Do(New("BlobParty"), Play, "wait 2");
		Assert.Contains("scene: Main2   page: Tutorial", p.Do("show"));
		Assert.Equal(4, BonusManager.livesLeft);
		LevelProfile l = LevelsManagerPrefab.Instance.levels[0];
		Assert.Equal(l.moveCount, S.movesCount);
		int[] cells = Enumerable.Range(0, 81).Where(i => l.GetSlot(i % 9, i / 9)).ToArray();
		Assert.Equal(cells.Length, UnityEngine.Object.FindObjectsOfType<Slot>().Length);
		Assert.Equal(cells.Count(i => l.GetBlock(i % 9, i / 9) > 0), UnityEngine.Object.FindObjectsOfType<Block>().Length);
		Assert.EndsWith("[Plugin] showPub 0", log.ToString().Split(Environment.NewLine).Last(l => l.Contains("Pub 0")));
		Assert.True(S.IsPaused());
		p.Do(Back);
		Assert.Equal("Goal", Page);
		p.Do(Back);
		Assert.Equal("GameUI", Page);
		Assert.False(S.IsPaused());
		Do(New("FruityConnect"), Play, "wait 2");
		Assert.Equal("GoalPopupBooster", Page);
	}

	// A swap making no line goes back; a line of 3 is crushed, scored, hits its jelly and the block and weed beside
	// (before the weed can spread onto the line), a move counted.
	[Fact]
	public void SwapCrushesLine()
	{
		Player p = New("BlobParty");
		LevelProfile l = Plain(2, 0, 4, 1, 4, 2, 5);
		l.SetJelly(0, 4, 1);
		l.SetBlock(1, 5, 2);
		l.SetBlock(1, 3, 4);
		l.SetBlock(0, 3, 6);
		l.SetBlock(2, 3, 6);
		l.SetBlock(1, 2, 6);
		PlayLevel(p, 2);
		Chip a = ChipAt(7, 8);
		Do(p, "swap 7 8 8 8", "wait 1");
		Assert.Same(a, ChipAt(7, 8));
		Assert.Equal(30, S.movesCount);
		Do(p, "swap 2 4 2 5", "wait 2");
		Assert.Equal(29, S.movesCount);
		Assert.Equal(30, S.score);
		Assert.Equal(47, S.countOfEachTargetCount[5]);
		Assert.Null(FieldAssistant.main.GetSlot(0, 4).GetJelly());
		Assert.Equal(1, FieldAssistant.main.GetSlot(1, 5).GetBlock().level);
		Assert.Null(FieldAssistant.main.GetSlot(1, 3).GetBlock());
		Assert.True(Enumerable.Range(0, 3).All(x => ChipAt(x, 4) && ChipAt(x, 4).id < 5));
	}

	// Four in a line make a bomb, five a colour bomb, a line each way a cross bomb.
	[Fact]
	public void LongLinesMakeBombs()
	{
		Player p = New("BlobParty");
		Plain(2, 0, 1, 1, 1, 3, 1, 2, 2, 0, 4, 1, 4, 3, 4, 4, 4, 2, 5, 6, 5, 6, 6, 5, 7, 7, 7, 6, 8);
		PlayLevel(p, 2);
		Do(p, "swap 2 1 2 2", "wait 2");
		Assert.Equal("SimpleBomb", ChipAt(2, 1).chipType);
		Do(p, "swap 2 4 2 5", "wait 2");
		Assert.Equal("ColorBomb", ChipAt(2, 4).chipType);
		Do(p, "swap 6 7 6 8", "wait 2");
		Assert.Equal("CrossBomb", ChipAt(6, 7).chipType);
	}

	// An idle player is shown a move: the two flashing chips are a swap that plays.
	[Fact]
	public void IdlePlayerIsShownAMove()
	{
		Player p = PlayLevel(New("BlobParty"), 2);
		string hint = Do(p, "wait 6").Do("show").Split('\n').Single(line => line.StartsWith("hint:"));
		int[] xy = hint.Substring(5).Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
		Assert.Equal(4, xy.Length);
		Assert.Equal(1, Math.Abs(xy[0] - xy[2]) + Math.Abs(xy[1] - xy[3]));
		Do(p, "swap " + string.Join(" ", xy), "wait 1");
		Assert.Equal(LevelsManagerPrefab.Instance.levels[1].moveCount - 1, S.movesCount);
	}

	// A single chip does nothing; a group of 5 is crushed, scores 5 x 5 and gives a powerup (a colour bomb drops in too); a board with no group is shuffled.
	[Fact]
	public void SameGameTap()
	{
		Player p = New("SameGame");
		Plain(5, 0, 8, 1, 8, 2, 8, 3, 8, 4, 8, 8, 0);
		Do(PlayLevel(p, 5), "tap 8 0");
		Assert.Equal(30, S.movesCount);
		Do(p, "tap 2 8", "wait 2");
		Assert.Equal(29, S.movesCount);
		Assert.Equal(5 * 5 * 30, S.score);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<Chip>(), c => c.chipType != "SimpleChip");
		FieldAssistant.main.AddPowerup(Powerup.ColorBomb);
		Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Chip>().Count(c => c.chipType != "SimpleChip"));
		p = New("SameGame");
		Plain(5);
		Do(PlayLevel(p, 5), "wait 1");
		Assert.Equal(1, S.shuffleCount);
		Assert.True(SameGameSessionAssistant.mainSame.canMove && S.isPlaying);
	}

	// A chain of 2, one dragged onto another colour or drawn back to 2 does nothing; a chain of 3 (diagonals too) is
	// crushed, scored, hits its jelly, a move counted; a chain through a branch's chip breaks the branch. Nothing matches by
	// itself. A board with no chain is shuffled.
	[Fact]
	public void LinkChain()
	{
		Player p = New("FruityConnect");
		LevelProfile l = Plain(8, 0, 8, 1, 7, 2, 7, 3, 7, 4, 7, 5, 7);
		l.SetJelly(1, 7, 1);
		l.SetBlock(4, 7, 5);
		Do(PlayLevel(p, 8), "link 0 8 1 7", "link 0 8 1 8", "link 0 8 1 7 2 7 1 7", "wait 1");
		Assert.Equal((30, 0), (S.movesCount, S.score));
		Do(p, "link 0 8 1 7 2 7", "wait 2");
		Assert.Equal((29, 3 * 30, 47), (S.movesCount, S.score, S.countOfEachTargetCount[5]));
		Assert.Null(FieldAssistant.main.GetSlot(1, 7).GetJelly());
		Do(p, "link 3 7 4 7 5 7", "wait 2");
		Assert.Equal(28, S.movesCount);
		Assert.Null(FieldAssistant.main.GetSlot(4, 7).GetBlock());
		p = New("FruityConnect");
		Plain(8);
		Do(PlayLevel(p, 8), "wait 1");
		Assert.Equal(1, S.shuffleCount);
		Assert.True(S.FindSwaps().Count > 0 && S.isPlaying);
	}

	// In link games: a chain of 6 leaves a vertical bomb at its end; a chain through it passes it on to its own end;
	// a chain ending on it sets it off: its column is crushed.
	[Fact]
	public void LinkChainMakesAndSetsOffVerticalBomb()
	{
		Player p = New("FruityConnect");
		LevelProfile l = Plain(8, 0, 0, 1, 0, 2, 0, 3, 0, 4, 0, 5, 0, 4, 1, 3, 2, 2, 3, 1, 4);
		l.SetJelly(3, 8, 1);
		l.SetJelly(5, 8, 1);
		Do(PlayLevel(p, 8), "link 0 0 1 0 2 0 3 0 4 0 5 0", "wait 2");
		Assert.Equal("VerticalBomb", ChipAt(5, 0).chipType);
		Do(p, "link 5 0 4 1 3 2", "wait 3");
		Assert.Equal("VerticalBomb", ChipAt(3, 2).chipType);
		Assert.NotNull(FieldAssistant.main.GetSlot(5, 8).GetJelly());
		Do(p, "link 1 4 2 3 3 2", "wait 3");
		Assert.Null(FieldAssistant.main.GetSlot(3, 8).GetJelly());
		Assert.NotNull(FieldAssistant.main.GetSlot(5, 8).GetJelly());
	}

	// A bomb in a red line goes off: simple 3x3, cross row and column, colour all red (jellies left).
	[Theory]
	[InlineData("SimpleBomb", "3,3 5,3 4,5", "4,6 6,4")]
	[InlineData("CrossBomb", "0,4 8,4 4,0 4,8", "3,3 5,5")]
	[InlineData("ColorBomb", "0,0 8,8", "1,1 8,7")]
	public void PowerupCrushesItsArea(string kind, string hit, string missed)
	{
		Player p = New("BlobParty");
		LevelProfile l = Plain(2, 3, 4, 4, 4, 5, 5, 0, 0, 8, 8);
		int[][] hits = Cells(hit), misses = Cells(missed);
		Array.ForEach(hits.Concat(misses).ToArray(), c => l.SetJelly(c[0], c[1], 1));
		PlayLevel(p, 2);
		FieldAssistant.main.AddPowerup(4, 4, Enum.Parse<Powerup>(kind));
		Assert.Equal(kind, ChipAt(4, 4).chipType);
		Do(p, "swap 5 4 5 5", "wait 3");
		Assert.All(hits, c => Assert.Null(FieldAssistant.main.GetSlot(c[0], c[1]).GetJelly()));
		Assert.All(misses, c => Assert.NotNull(FieldAssistant.main.GetSlot(c[0], c[1]).GetJelly()));
	}

	static int[][] Cells(string list) => list.Split(' ').Select(c => c.Split(',').Select(int.Parse).ToArray()).ToArray();

	// Target reached, moves left go off, YouWin; stars, best score and level 3 kept for the next run. Moves out: YouLose.
	[Fact]
	public void LevelWonAndLost()
	{
		string prefs = NewPrefs();
		Player p = New("BlobParty", prefs);
		Plain(2, 0, 4, 1, 4, 2, 5).targetCount[5] = 3;
		Do(PlayLevel(p, 2), "swap 2 4 2 5", "wait 40");
		Assert.Equal("YouWin", Page);
		Assert.Equal(0, S.movesCount);
		LevelProfile won = LevelsManagerPrefab.Instance.levels[1];
		Assert.True(won.Stars >= 1 && won.BestScore == S.score && LevelsManagerPrefab.Instance.levels[2].Unlocked);
		p = New("BlobParty", prefs);
		var levels = LevelsManagerPrefab.Instance.levels;
		Assert.True(levels[2].Unlocked && !levels[3].Unlocked);
		Assert.Equal((won.Stars, won.BestScore), (levels[1].Stars, levels[1].BestScore));
		Plain(2, 0, 4, 1, 4, 2, 5);
		Do(PlayLevel(p, 2), "set SessionAssistant.movesCount 1", "swap 2 4 2 5", "wait 3");
		Assert.Equal("YouLose", Page);
	}

	// Pause, goal and tutorial from pause, shop, resume; retry; next level; level selector; home.
	[Fact]
	public void PauseAndLevelButtons()
	{
		Player p = Do(New("BlobParty"), Play, "wait 2", Back, Back, "click GameManager.PauseGame");
		Assert.True(Page == "Pause" && S.IsPaused());
		p.Do("click GameManager.displayGoalFromPause");
		Assert.Equal("Goal", Page);
		Do(p, Back, "click GameManager.displayTutorialFromPause");
		Assert.Equal("Tutorial", Page);
		p.Do(Back);
		Assert.Equal("Pause", Page);
		p.Do("click GameManager.showShop");
		Assert.Equal("Shop", Page);
		Do(p, Back, "click GameManager.PauseGame", "click GameManager.UnPauseGame");
		Assert.True(Page == "GameUI" && !S.IsPaused());
		Do(p, "set SessionAssistant.movesCount 5", "wait 3", "click GameManager.reloadLevel");
		Assert.True(S.movesCount == 30 && BonusManager.livesLeft == 3 && Page == "Tutorial");
		p.Do("click GameManager.loadNextLevel");
		Assert.True(GameManager.Instance.currentLevelIdx == 1 && Page == "Goal");
		Do(p, "click GameManager.backToLevelSelector", "wait 1");
		Assert.StartsWith("scene: LevelSelector", p.Do("show"));
		Do(New("BlobParty"), Play, "wait 2", "click GameManager.backToHome", "wait 1");
		Assert.Equal("Menu", UnityEngine.EngineLoop.CurrentScene);
	}

	// With the bot on, a SameGame level (level 6: more than 16 groups to rank) plays itself to its end.
	[Fact]
	public void BotPlaysSameGameLevel()
	{
		Do(PlayLevel(New("SameGame"), 6), "set BadAssBot.isBotActive true", "wait 90");
		Assert.True(S.reachedTheTarget && !S.isPlaying && S.movesCount == 0 && S.score > 0);
	}
}
