using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BotStoreTests
{
	static string Temp()
	{
		return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
	}

	// Level 1 of the game, its tutorial and goal pages closed.
	static Player Level(string game)
	{
		Player p = new Player(game, Temp());
		p.Do("click HomeManager.HomePlayButtonClick");
		p.Do("wait 2");
		p.Do("click GameManager.goBackToPreviousPageIfAvailable");
		p.Do("click GameManager.goBackToPreviousPageIfAvailable");
		return p;
	}

	// Job 17: a bot run file gives win percent, moves and score figures and the ideal move count.
	[Fact]
	public void BotRunStatistics()
	{
		string dir = Path.GetTempPath();
		string name = Guid.NewGuid().ToString();
		File.WriteAllText(dir + name + ".csv", "EndStatus,Moves,Shuffles,ScoreBeforPartyTime,FinalScore,PartyScore\n"
			+ "Won,10,0,1234,2500,1266\nWon,12,1,1500,3100,1600\nWon,20,0,1800,3600,1800\nLost,30,2,900,900,0\n");
		BotAnalyzer a = new BotAnalyzer(0.35f);
		a.loadCSV(dir, name);
		File.Delete(dir + name + ".csv");
		Assert.Equal(4, a.totalCount());
		Assert.Equal(new[] { 3, 1 }, new[] { a.WonCount, a.LostCount });
		Assert.Equal(75f, a.WonPercent);
		Assert.Equal(new[] { 14f, 10, 20 }, new[] { a.avgMovesCount, a.minMovesCount, a.maxMovesCount });
		Assert.Equal(new[] { 1234, 1800, 2500, 3600 }, new[] { a.minScoreBeforeParty, a.maxScoreBeforeParty, a.minFinalScore, a.maxFinalScore });
		Assert.Equal(new[] { 610, 1500, 3000 }, new[] { a.firstScorePredict, a.secondScorePredict, a.thirdScorePredict });
		Assert.Equal(new List<int> { 3600, 3100, 2500 }, a.WonFinalScore);
		Assert.Equal(12, a.idealMoveCount);
		BotAnalyzer none = new BotAnalyzer(0.35f);
		none.loadCSV(dir, name);
		Assert.Equal(0, none.totalCount());
		Assert.Equal(0, none.WonCount);
	}

	// Job 16: a slide plays only when it lines something up; SlideBot.Select ranks the moves found on the board.
	[Fact]
	public void SlideLevelPlaysAndBotRanksMoves()
	{
		Player p = Level("Slide3");
		Assert.Equal(LevelProfile.main.target, SlideSessionAssistant.mainSlide.sessionType);
		p.Do("swap 3 0 3 1");
		Assert.Contains("moves: 30", p.Do("show"));
		List<SlideSessionAssistant.SlideMove> moves = SlideSessionAssistant.mainSlide.FindSlideMoves();
		SlideSessionAssistant.SlideMove best = SlideBot.Select(moves);
		Assert.Same(moves[0], best);
		Assert.True(best.score > 0 && moves.TrueForAll(m => m.score <= best.score));
		Chip top = FieldAssistant.main.GetSlot(3, 0).GetChip();
		p.Do("swap 3 1 3 0");
		Assert.Contains("moves: 29", p.Do("show"));
		Assert.Same(top, FieldAssistant.main.GetSlot(3, 8).GetChip());
		p.Do("wait 2");
		Assert.True(SessionAssistant.main.score > 0);
	}

	// SameGameBot.Select ranks a whole board's groups (more than a short list: the sort must hold with ties).
	[Fact]
	public void SameGameBotRanksBoardGroups()
	{
		Level("SameGame");
		Assert.Equal(LevelProfile.main.target, SameGameSessionAssistant.mainSame.sessionType);
		List<SameGameSessionAssistant.SameGameMove> moves = new List<SameGameSessionAssistant.SameGameMove>();
		for (int x = 0; x < LevelProfile.main.width; x++)
		{
			for (int y = 0; y < LevelProfile.main.height; y++)
			{
				SameGameSessionAssistant.SameGameMove m = new SameGameSessionAssistant.SameGameMove(x, y);
				if (m.valid)
				{
					moves.Add(m);
				}
			}
		}
		Assert.True(moves.Count > 16);
		SameGameSessionAssistant.SameGameMove best = SameGameBot.Select(moves);
		Assert.Same(moves[0], best);
		Assert.True(best.score > 0 && moves.TrueForAll(m => m.score <= best.score));
	}

	// Job 20: a store build trims and lays out home; in a level the banner area fits the ad and the pause promo opens a store page.
	[Fact]
	public void StoreBuildTrimsHomeAndPromoOpensStore()
	{
		AndroidPlugin.Core.AmazonBuild = true;
		try
		{
			new Player("BlobParty", Temp());
			Transform canvas = GameObject.Find("Canvas").transform;
			Transform bottom = canvas.Find("Home/Panel (Bottom Center)");
			Assert.True(bottom.Find("AOD") == null && bottom.Find("ButtonGameServices") == null && canvas.Find("GameServicesPopup") == null);
			Assert.True(canvas.Find("Home/Panel (Middle Center)/ButtonMoreGame") == null && canvas.Find("Popups/QuitPopup/ButtonOtherGames") == null);
			Assert.Equal(new Vector2(-300, 60), ((RectTransform)bottom.Find("ButtonnewsLetter")).anchoredPosition);
			Assert.Equal(new Vector2(300, 60), ((RectTransform)bottom.Find("ButtonSettings")).anchoredPosition);
			Assert.Equal(-100f, ((RectTransform)canvas.Find("Home/Panel (Middle Center)/ButtonHomePlay")).anchoredPosition.y);
			Assert.Equal(-20f, ((RectTransform)canvas.Find("Popups/QuitPopup/ButtonYes")).anchoredPosition.y);
		}
		finally
		{
			AndroidPlugin.Core.AmazonBuild = false;
		}
		Player p = Level("BlobParty");
		RectTransform banner = UnityEngine.Object.FindObjectOfType<AdsSprite_Match>().GetComponent<RectTransform>();
		Assert.Equal(new Vector2(100, 165), banner.sizeDelta);
		Assert.Equal(0f, banner.anchorMin.y);
		p.Do("click GameManager.PauseGame");
		string game = p.Do("show").Split('\n').Single(line => line.StartsWith("promo: ")).Substring(7);
		Assert.NotEqual("BlobParty", game);
		p.Do("click BottomAutoPromo");
		Assert.StartsWith("https://play.google.com/store/apps/details?id=com.example.game." + game.ToLower() + "&", Application.OpenedURLs[Application.OpenedURLs.Count - 1]);
	}
}
