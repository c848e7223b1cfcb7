/*
 * Plays levels by sending text commands ("click", "tap", "swap", "link", "wait", "show") to a
 * Player that LevelTests starts in a given level. Results are checked either in the text that
 * "show" returns or by reading scene objects and static managers such as BonusManager,
 * FieldAssistant.main and SessionAssistant.main. Level, Press, Bombs and Retry wrap command
 * sequences that repeat across tests. Command order matters: boosters are pressed only once the
 * board is still, and later assertions depend on balances left by earlier steps in the same test.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// close passes unchanged to LevelTests.PlayLevel; the tests that pass false next act on the
	/// pre-level popup or leave the level.
	/// </summary>
	static Player Level(string game, int number, bool close = true) => LevelTests.PlayLevel(LevelTests.New(game), number, close);

	// Presses a booster once the board is still (a shuffle may be on).
	static void Press(Player p, string booster)
	{
		// Waits at most 20 times half a second (10 s) for chips to be movable and the session to
		// allow waiting; if the board is still busy after that, the booster is pressed anyway and
		// nothing fails here.
		for (int i = 0; i < 20 && !(GameManager.Instance.canMoveChip && SessionAssistant.main.CanIWait()); i++)
		{
			p.Do("wait 0.5");
		}
		p.Do("click BoosterButton.OnClick Booster" + booster);
	}

	static int Bombs()
	{
		// Counts every chip in the scene whose type is neither SimpleChip nor StoneChip, so any
		// special chip counts as a bomb.
		return Object.FindObjectsOfType<Chip>().Count(c => c.chipType != "SimpleChip" && c.chipType != "StoneChip");
	}

	// Each booster does its work and takes its item; with none left the Shop opens; the list follows the limitation.
	[Fact]
	public void BoostersTakeTheirItem()
	{
		Player p = Level("BlobParty", 2);
		Assert.Equal(5, Object.FindObjectsOfType<MatchBoosterButton>().Length);
		// The chip is captured before the cut; a destroyed Unity object tests as false, which is
		// what the later assertion relies on.
		Chip chip = FieldAssistant.main.GetSlot(0, 0).GetChip();
		Press(p, "Cut");
		p.Do("tap 0 0");
		p.Do("wait 1.5");
		Assert.False(chip);
		Press(p, "Switch");
		p.Do("swap 0 0 1 0");
		Press(p, "Finger");
		p.Do("tap 4 0");
		Press(p, "Freebombs");
		p.Do("wait 1");
		Assert.Equal(4, Bombs());
		Press(p, "Shake");
		p.Do("wait 3");
		// Each booster was used once, so each balance drops by one, from 3 to 2 going by the
		// starting counts seen in ItemsAndLivesAreKept.
		Assert.Contains("items: cut 2 switch 2 finger 2 shake 2 freebombs 2", p.Do("show"));
		BonusManager.setItemValueByForce("cut", 0);
		// Clicked directly rather than through Press, with the balance forced to 0, so the click
		// has to open the Shop instead of the booster page.
		p.Do("click BoosterButton.OnClick BoosterCut");
		Assert.Contains("page: Shop", p.Do("show"));
		// Changing the limitation and going back to the game rebuilds the button list, which then
		// has one button fewer than the five seen at the start.
		LevelProfile.main.limitation = Limitation.Time;
		p.Do("click GameManager.BackToGame");
		Assert.Equal(4, Object.FindObjectsOfType<MatchBoosterButton>().Length);
	}

	/// <summary>
	/// Reloads the level and picks pre-level booster number booster on its popup before going back
	/// in, so each retry starts the level over with that booster active.
	/// </summary>
	static void Retry(Player p, int booster)
	{
		p.Do("wait 3");
		p.Do("click GameManager.reloadLevel");
		p.Do("click LinkGoalPopup.ActiveBooster " + booster);
		p.Do("click GameManager.BackToGame");
	}

	// None left opens the Shop; bought, +5 moves; one colour fewer; two bombs.
	[Fact]
	public void PreLevelBoostersInLinkGames()
	{
		Player p = Level("FruityConnect", 7, false);
		// With no move booster owned, this first press goes to the Shop; after buying and going
		// back, the same press takes effect.
		p.Do("click LinkGoalPopup.ActiveBooster 1");
		p.Do("click ButtonBuyItemShop.OnClickMe boosterMove_Coins");
		p.Do("click GameManager.goBackToPreviousPageIfAvailable");
		p.Do("click LinkGoalPopup.ActiveBooster 1");
		p.Do("click GameManager.BackToGame");
		Assert.Contains("freebombs 3 boostermove 0 boostercolor 0 boosterbomb 0\nlevel: 7   moves: 35", p.Do("show"));
		BonusManager.GiveItem("boostercolor", 1);
		BonusManager.GiveItem("boosterbomb", 1);
		// Read before the retries, so the count after the colour booster is compared with the
		// level's usual colour count.
		int colours = FieldAssistant.main.field.chipCount;
		Retry(p, 2);
		// Only chips with an id of 0 or more are counted, so chips without a colour id do not add
		// a colour.
		Assert.Equal(colours - 1, Object.FindObjectsOfType<Chip>().Where(c => c.id >= 0).Select(c => c.id).Distinct().Count());
		Retry(p, 3);
		Assert.Equal(2, Bombs());
		// Both items given above must have been used exactly once by the two retries.
		Assert.Equal(0, BonusManager.GetItemBalance("boostercolor") + BonusManager.GetItemBalance("boosterbomb"));
	}

	// Coins buy until too few (refused, a sound); videos give coins or a life up to the day's limit; none ready: "later".
	[Fact]
	public void ShopSellsForCoinsAndVideos()
	{
		Player p = Level("BlobParty", 2, false);
		p.Do("click GameManager.backToLevelSelector");
		p.Do("click NixLevelSelectorManagerV2.showShopPopup");
		p.Do("click ButtonBuyItemShop.OnClickMe Shake_Coins");
		p.Do("click ButtonBuyItemShop.OnClickMe Shake_Coins");
		// Log capture starts here, so only the output of the third purchase, which the coins can
		// no longer pay for, is checked for the blocked sound.
		StringWriter log = FrontTests.Log();
		p.Do("click ButtonBuyItemShop.OnClickMe Cut_Coins");
		Assert.Contains("AudioSource PlayOneShot blocked", log.ToString());
		Assert.Contains("coins: 0   lives: 4   items: cut 3 switch 3 finger 3 shake 5", p.Do("show"));
		// Lives are set to zero first so that lives won from videos show in the final balance.
		BonusManager.setItemValueByForce("lives", 0);
		for (int i = 0; i < 6; i++)
		{
			p.Do("click NixLevelSelectorManagerV2.showBuyCoinsPopup");
			p.Do("click ButtonBuyItemShop.OnClickMe Coins_Video");
			p.Do("click NixLevelSelectorManagerV2.showBuyHeartsPopup");
			p.Do("click ButtonBuyItemShop.OnClickMe Lives_Video");
		}
		Assert.Contains("coins: 25   lives: 3", p.Do("show"));
		// The day's counter is set and the video made not ready, so the next click must leave
		// coins at 25 and show the "later" message.
		Prefs.Instance.current_freeCoinsPerDayUnityAds.val = 1;
		p.Do("click NixLevelSelectorManagerV2.showBuyCoinsPopup");
		p.Do("set VideoReward.ready false");
		p.Do("click ButtonBuyItemShop.OnClickMe Coins_Video");
		Assert.Contains("message: No video available right now. Please try again later.\ncoins: 25", p.Do("show"));
	}

	// Balances come back on the next run; a lost life comes back over time.
	[Fact]
	public void ItemsAndLivesAreKept()
	{
		// Every Player below uses the same prefs path, so creating a new Player on it acts like
		// restarting the game with the saved balances.
		string path = LevelTests.NewPrefs();
		Player p = LevelTests.PlayLevel(LevelTests.New("BlobParty", path), 1);
		p.Do("click GameManager.showShop");
		p.Do("click ButtonBuyItemShop.OnClickMe Finger_Coins");
		p = new Player("BlobParty", path);
		Assert.Contains("coins: 90   lives: 4   items: cut 3 switch 3 finger 4", p.Do("show"));
		// The next life is due in 3 seconds, so after a restart and a 3 s wait lives go from 4 to
		// 5.
		PlayerPrefs.SetFloat("lives_nextIn", 3f);
		p = new Player("BlobParty", path);
		p.Do("wait 3");
		Assert.Contains("lives: 5", p.Do("show"));
	}

	// The popup text and the hand, chips off the move dimmed; link games take only the step's chain, step by step;
	// SameGame takes only the suggested group, past its tutorial levels none; slide games the suggested slide.
	[Fact]
	public void TutorialShowsTheMoveAndBlocksTheRest()
	{
		Player p = Level("FruityConnect", 1);
		// This chain is not the tutorial step's chain, so moves stay at 30 and the first tutorial
		// popup is still shown.
		p.Do("link 2 1 3 1 4 1");
		Assert.Matches("moves: 30(.|\n)*tutorial: \"JOIN PIECES OF THE SAME COLOUR TO CLEAR THEM!\"   hand at [0-9] [0-9]   dimmed chips: [1-9]", p.Do("show"));
		Array.ForEach(new[] { "link 0 0 0 1 1 2", "wait 1" }, c => p.Do(c));
		Assert.Matches("moves: 29(.|\n)*tutorial: \"BIGGER COMBOS MAKE BOMBS!\"", p.Do("show"));
		Array.ForEach(new[] { "link 2 1 3 1 4 1 5 1 6 1 7 1", "wait 2" }, c => p.Do(c));
		Assert.Matches("page: GameUI(.|\n)*moves: 28", p.Do("show"));
		Assert.DoesNotContain("tutorial:", p.Do("show"));
		p = Level("SameGame", 1);
		Assert.Matches("tutorial: hand at [0-9] [0-9]   dimmed chips: [1-9]", p.Do("show"));
		SameGameSessionAssistant.SameGameMove move = SameGameSessionAssistant.mainSame.tutorialSameMove;
		// Finds a chip outside the flashed group that still forms a valid group, so tapping it
		// would be a real move that the tutorial has to block (moves stay 90).
		Slot off = FieldAssistant.main.GetComponentsInChildren<Slot>().First(s => s.GetChip() && !move.flashed.Contains(s.GetChip()) && new SameGameSessionAssistant.SameGameMove(s.x, s.y).valid);
		p.Do("tap " + off.x + " " + off.y);
		Assert.Contains("moves: 90", p.Do("show"));
		// Any flashed chip's slot gives a tap on the suggested group.
		Slot on = move.flashed.First().parentSlot.slot;
		p.Do("tap " + on.x + " " + on.y);
		Assert.Contains("moves: 89", p.Do("show"));
		Assert.DoesNotContain("tutorial:", Level("SameGame", 6).Do("show"));
		p = Level("SlideSaintPatrick", 1);
		Assert.Matches("tutorial: hand at [0-9] [0-9]   dimmed chips: [1-9]", p.Do("show"));
		Chip[] slide = SessionAssistant.main.FindSwaps()[0];
		// Takes the first slide found as the suggested one and another slide starting from a
		// different chip as the move that must be refused.
		Chip[] other = SessionAssistant.main.FindSwaps().First(s => s[0] != slide[0]);
		p.Do("swap " + other[0].parentSlot.slot.x + " " + other[0].parentSlot.slot.y + " " + other[1].parentSlot.slot.x + " " + other[1].parentSlot.slot.y);
		Assert.Contains("moves: 30", p.Do("show"));
		p.Do("swap " + slide[0].parentSlot.slot.x + " " + slide[0].parentSlot.slot.y + " " + slide[1].parentSlot.slot.x + " " + slide[1].parentSlot.slot.y);
		Assert.Contains("moves: 29", p.Do("show"));
	}

	// The booster pages' titles in the game's language.
	[Fact]
	public void BoosterTitlesAreTranslated()
	{
		Player p = Level("BlobParty", 2);
		Press(p, "Cut");
		// The show output also gives the game and its mode on the page line.
		Assert.Contains("page: BoosterCut   game: BlobParty (Normal)\ntitle: Tap a piece to remove it\n", p.Do("show"));
		p.Do("click GameManager.BackToGame");
		Press(p, "Switch");
		Assert.Contains("title: Swap two pieces\n", p.Do("show"));
		p.Do("click GameManager.BackToGame");
		Press(p, "Finger");
		Assert.Contains("title: Tap a piece to turn it into a bomb\n", p.Do("show"));
	}
}
