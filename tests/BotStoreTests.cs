using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BotStoreTests
{
	// A bot run file gives win percent, moves and score figures and the ideal move count.
	[Fact]
	public void BotRunStatistics()
	{
		string dir = Path.GetTempPath();
		string name = Guid.NewGuid().ToString();
		File.WriteAllText(dir + name + ".csv", "EndStatus,Moves,Shuffles,ScoreBeforPartyTime,FinalScore,PartyScore\n"
			+ "Won,10,0,1234,2500,1266\nWon,12,1,1500,3100,1600\nWon,20,0,1800,3600,1800\nLost,30,2,900,900,0\n");
		BotAnalyzer a = new BotAnalyzer(0.35f);
		a.loadCSV(dir, name);
		BotAnalyzer most = new BotAnalyzer(0.7f);
		most.loadCSV(dir, name);
		File.Delete(dir + name + ".csv");
		Assert.Equal(4, a.totalCount());
		Assert.Equal(new[] { 3, 1 }, new[] { a.WonCount, a.LostCount });
		Assert.Equal(75f, a.WonPercent);
		Assert.Equal(new[] { 14f, 10, 20 }, new[] { a.avgMovesCount, a.minMovesCount, a.maxMovesCount });
		Assert.Equal(new[] { 1234, 1800, 2500, 3600 }, new[] { a.minScoreBeforeParty, a.maxScoreBeforeParty, a.minFinalScore, a.maxFinalScore });
		Assert.Equal(new[] { 610, 1500, 3000 }, new[] { a.firstScorePredict, a.secondScorePredict, a.thirdScorePredict });
		Assert.Equal(new List<int> { 3600, 3100, 2500 }, a.WonFinalScore);
		Assert.Equal(12, a.idealMoveCount);
		Assert.Equal(20, most.idealMoveCount);
		BotAnalyzer none = new BotAnalyzer(0.35f);
		none.loadCSV(dir, name);
		Assert.Equal(0, none.totalCount());
		Assert.Equal(0, none.WonCount);
	}

	// Level 5 a plain board (LevelTests.Plain) with red chips at the x,y pairs, the target jellies on cells 0-2 of that row:
	// the bot, on for one move, plays the one that clears them, so the level is won (the other reds make a move too).
	static void BotWinsInOneMove(string game, int jellyRow, params int[] reds)
	{
		Player p = LevelTests.New(game);
		LevelProfile l = LevelTests.Plain(5, reds);
		l.target = FieldTarget.Jelly;
		for (int x = 0; x < 3; x++)
		{
			l.SetJelly(x, jellyRow, 1);
		}
		LevelTests.PlayLevel(p, 5);
		p.Do("set BadAssBot.isBotActive true");
		for (int i = 0; i < 30 && SessionAssistant.main.movesCount == l.moveCount; i++)
		{
			p.Do("wait 0.1");
		}
		p.Do("set BadAssBot.isBotActive false");
		p.Do("wait 3");
		Assert.True(SessionAssistant.main.reachedTheTarget);
	}

	// With the bot on, SlideBot.Select picks the best slide.
	[Fact]
	public void SlideBotRanksMoves()
	{
		// Column 2 slid up by one lines up the reds on the jellies; column 8 slid up lines up the others.
		BotWinsInOneMove("Slide3", 0, 0, 0, 1, 0, 2, 1, 6, 6, 7, 6, 8, 7);
	}

	// With the bot on, SameGameBot.Select picks the group on the jellies over a bigger one.
	[Fact]
	public void SameGameBotRanksBoardGroups()
	{
		BotWinsInOneMove("SameGame", 8, 0, 8, 1, 8, 2, 8, 4, 0, 5, 0, 6, 0, 7, 0, 8, 0);
	}

	// A store build trims and lays out home; in a level the banner area fits the ad and the pause promo opens a store page.
	[Fact]
	public void StoreBuildTrimsHomeAndPromoOpensStore()
	{
		AndroidPlugin.Core.AmazonBuild = true;
		try
		{
			LevelTests.New("BlobParty");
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
		StringWriter log = FrontTests.Log();
		Player p = LevelTests.PlayLevel(LevelTests.New("BlobParty"), 1);
		RectTransform banner = UnityEngine.Object.FindObjectOfType<AdsSprite_Match>().GetComponent<RectTransform>();
		Assert.Equal(new Vector2(100, 165), banner.sizeDelta);
		Assert.Equal(0f, banner.anchorMin.y);
		p.Do("click GameManager.PauseGame");
		string game = p.Do("show").Split('\n').Single(line => line.StartsWith("promo: ")).Substring(7);
		Assert.NotEqual("BlobParty", game);
		p.Do("click BottomAutoPromo");
		Assert.Contains("[Log] OpenURL https://play.google.com/store/apps/details?id=com.example.game." + game.ToLower() + "&", log.ToString());
	}
}
