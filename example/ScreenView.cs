/*
 * Describes the current screen as lines of text for Player.Show. It covers the scene, page stack
 * and game skin; any dialog message and page title; visible promos; coins, lives and item
 * balances; star totals and the first twelve level buttons in the selector or menu; and the home
 * buttons in the menu. When a level session exists it adds the level line, the tutorial, the hint
 * and the board grid. Each section is guarded by checks on its singletons, so it prints only what
 * the loaded scene holds.
 */
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// What the screen would show, as text.
public static class ScreenView
{
	public static string Describe()
	{
		StringBuilder s = new StringBuilder();
		s.Append("scene: ").Append(EngineLoop.CurrentScene);
		if (UIServerNix.main)
		{
			// Prints the current page, then each page shown over it, joined by " + ".
			s.Append("   page: ").Append(UIServerNix.main._currentPage);
			foreach (string over in UIServerNix.main.pagesOver)
			{
				s.Append(" + ").Append(over);
			}
		}
		if (GameTypeManager.Instance)
		{
			s.Append("   game: ").Append(GameTypeManager.Instance.project).Append(" (").Append(GameTypeManager.Instance._skintype).Append(")");
		}
		s.Append('\n');
		// The message is printed only while the dialog page is the current page.
		if (UIServerNix.main && UIServerNix.main._currentPage == "DialogMessage" && GlobalManager.Instance)
		{
			s.Append("message: ").Append(GlobalManager.Instance.DialogMessagePopupText).Append('\n');
		}
		// Looks for "<page>/Title" under the object named Canvas. The booster pages built in Main2
		// have Title children that match this path.
		Transform page = UIServerNix.main && GameObject.Find("Canvas") ? GameObject.Find("Canvas").transform.Find(UIServerNix.main._currentPage + "/Title") : null;
		if (page && page.GetComponentInChildren<Text>())
		{
			s.Append("title: ").Append(page.GetComponentInChildren<Text>().text).Append('\n');
		}
		// Only promos whose name label is active in the hierarchy are listed.
		foreach (BottomAutoPromo promo in Object.FindObjectsOfType<BottomAutoPromo>().Where(b => b.gameNameText && b.gameNameText.gameObject.activeInHierarchy))
		{
			s.Append("promo: ").Append(promo.gameNameText.text).Append('\n');
		}
		if (BonusManager.Instance)
		{
			s.Append("coins: ").Append(BonusManager.coinsLeft).Append("   lives: ").Append(BonusManager.livesLeft).Append("   items:");
			// These lowercase keys are the names passed to GetItemBalance.
			foreach (string item in new[] { "cut", "switch", "finger", "shake", "freebombs", "boostermove", "boostercolor", "boosterbomb" })
			{
				s.Append(' ').Append(item).Append(' ').Append(BonusManager.GetItemBalance(item));
			}
			s.Append('\n');
		}
		// StartsWith covers both LevelSelector and LevelSelectorEaster2016.
		if (LevelsManagerPrefab.Instance && (EngineLoop.CurrentScene.StartsWith("LevelSelector") || EngineLoop.CurrentScene == "Menu"))
		{
			s.Append("stars: ").Append(LevelsManagerPrefab.Instance.starsTotal).Append('/').Append(LevelsManagerPrefab.Instance.starsMaxAvailable);
			BtnLevel2[] buttons = Object.FindObjectsOfType<BtnLevel2>().OrderBy(b => b.index).ToArray();
			if (buttons.Length > 0)
			{
				s.Append("   levels:");
				foreach (BtnLevel2 b in buttons.Take(12))
				{
					// Each level shows its 1-based number, then # if locked or one * per star, so
					// index 0 with two stars prints "1**".
					s.Append(' ').Append(b.index + 1).Append(b.isLocked ? "#" : new string('*', b.stars));
				}
				// When there are more than twelve buttons, the total count is printed after the
				// dots.
				s.Append(buttons.Length > 12 ? " ... (" + buttons.Length + ", # locked)" : " (# locked)");
			}
			s.Append('\n');
		}
		GameObject canvas = GameObject.Find("Canvas");
		Transform home = EngineLoop.CurrentScene == "Menu" && canvas ? canvas.transform.Find("Home") : null;
		if (home)
		{
			// Passing true includes inactive buttons, so buttons hidden by layout still appear.
			s.Append("home buttons:").Append(string.Concat(home.GetComponentsInChildren<Button>(true).Select(b => " " + b.name))).Append('\n');
		}
		if (SessionAssistant.main && FieldAssistant.main && LevelProfile.main != null)
		{
			Level(s);
		}
		return s.ToString();
	}

	static void Level(StringBuilder s)
	{
		SessionAssistant session = SessionAssistant.main;
		LevelProfile level = LevelProfile.main;
		// Uses GameManager's 0-based index plus one when a GameManager exists, otherwise the
		// profile's level number.
		s.Append("level: ").Append(GameManager.Instance ? GameManager.Instance.currentLevelIdx + 1 : level.level);
		if (level.limitation == Limitation.Moves)
		{
			s.Append("   moves: ").Append(session.movesCount);
		}
		else
		{
			// Time is rounded up, so 4.2 seconds left shows as 5.
			s.Append("   time: ").Append(Mathf.CeilToInt(session.timeLeft));
		}
		s.Append("   score: ").Append(session.score).Append("   target: ").Append(level.target);
		switch (level.target)
		{
			case FieldTarget.Color:
				// Only colours with a count above 0 are listed, named through ColorName.
				for (int i = 0; i < session.countOfEachTargetCount.Length; i++)
				{
					if (session.countOfEachTargetCount[i] > 0)
					{
						s.Append(' ').Append(ColorName(i)).Append(' ').Append(session.countOfEachTargetCount[i]);
					}
				}
				break;
			case FieldTarget.Block:
				s.Append(' ').Append(session.blocksLeft);
				break;
			case FieldTarget.Jelly:
				s.Append(' ').Append(session.jelliesLeft);
				break;
			case FieldTarget.Stone:
				s.Append(' ').Append(session.stonesLeft);
				break;
			case FieldTarget.Branch:
				s.Append(' ').Append(session.branchesLeft);
				break;
			case FieldTarget.SugarDrop:
				s.Append(' ').Append(session.targetSugarDropsCount);
				break;
		}
		s.Append('\n');
		Tutorial(s);
		Hint(s);
		Board(s, level);
	}

	// The chips flashing to show an idle player a move (Chip.Flashing; a chip bouncing after it lands is no hint).
	static void Hint(StringBuilder s)
	{
		// Reads Chip's private "flashing" field by reflection, so the name here must match the
		// field's name in Chip.
		FieldInfo flash = typeof(Chip).GetField("flashing", BindingFlags.NonPublic | BindingFlags.Instance);
		Chip[] flashing = Object.FindObjectsOfType<Chip>().Where(c => c.parentSlot && (bool)flash.GetValue(c)).ToArray();
		// Flashing chips count as a hint only while CanIWait is true.
		if (flashing.Length > 0 && SessionAssistant.main.CanIWait())
		{
			// Each hinted chip is printed as its slot's x and y, separated by two spaces.
			s.Append("hint:").Append(string.Concat(flashing.Select(c => "  " + c.parentSlot.slot.x + " " + c.parentSlot.slot.y))).Append('\n');
		}
	}

	// The tutorial: its popup text, the hand over a slot, the chips dimmed off the move.
	static void Tutorial(StringBuilder s)
	{
		TutorialManager tuto = TutorialManager.Instance;
		if (!tuto || !tuto.tutoHand || !tuto.tutoHand.activeInHierarchy)
		{
			return;
		}
		Vector3 hand = tuto.tutoHand.transform.localPosition;
		// Picks the slot whose local position is closest to the hand's, by squared distance.
		Slot at = FieldAssistant.main.GetComponentsInChildren<Slot>().OrderBy(x => (x.transform.localPosition - hand).sqrMagnitude).FirstOrDefault();
		// A chip counts as dimmed when its sprite's red channel is below 1.
		int dimmed = Object.FindObjectsOfType<Chip>().Count(c => c.GetComponent<SpriteRenderer>().color.r < 1f);
		s.Append("tutorial: ");
		// The popup's text is printed only while its parent, the TutorialPopup page, is active.
		if (tuto.tutoPopup && tuto.tutoPopup.transform.parent.gameObject.activeSelf)
		{
			s.Append('"').Append(tuto.tutoPopup.message.text).Append("\"   ");
		}
		s.Append("hand at ").Append(at ? at.x + " " + at.y : "?").Append("   dimmed chips: ").Append(dimmed).Append('\n');
	}

	static string ColorName(int id)
	{
		string[] names = FieldAssistant.main.chipTypes;
		// An id outside the names array, or a null array, prints as the number itself.
		return id >= 0 && names != null && id < names.Length ? names[id] : id.ToString();
	}

	// A cell per slot: chip (colour letter, K for pink; kinds: b bomb, + cross, * colour bomb, | vertical, S stone, d sugar),
	// then # and the block level, j and the jelly level. Row 0 on top.
	static void Board(StringBuilder s, LevelProfile level)
	{
		// The header lists the column indexes, each padded to five characters to line up with the
		// cells.
		s.Append("    ");
		for (int x = 0; x < level.width; x++)
		{
			s.Append(x.ToString().PadRight(5));
		}
		s.Append('\n');
		for (int y = 0; y < level.height; y++)
		{
			// Row numbers are padded to two characters.
			s.Append(y.ToString().PadLeft(2)).Append("  ");
			for (int x = 0; x < level.width; x++)
			{
				Slot slot = FieldAssistant.main.GetSlot(x, y);
				s.Append(Cell(slot).PadRight(5));
			}
			s.Append('\n');
		}
	}

	static string Letter(string colour)
	{
		// "pink" gives K; any other colour gives its first letter in upper case, so "blue" gives
		// "B".
		return colour == "pink" ? "K" : colour.Substring(0, 1).ToUpper();
	}

	static string Cell(Slot slot)
	{
		if (!slot)
		{
			// A missing slot prints a single space, which Board pads to the cell width.
			return " ";
		}
		string cell = ".";
		Chip chip = slot.GetChip();
		if (chip)
		{
			// A chip with a negative id gets no colour letter.
			string colour = chip.id >= 0 ? Letter(ColorName(chip.id)) : "";
			switch (chip.chipType)
			{
				case "SimpleBomb": cell = colour + "b"; break;
				case "CrossBomb": cell = colour + "+"; break;
				case "ColorBomb": cell = colour + "*"; break;
				case "VerticalBomb": cell = colour + "|"; break;
				case "SugarChip": cell = "d"; break;
				// A plain chip with a negative id shows "S". A green SimpleBomb on block level 2
				// with jelly level 1 prints as "Gb#2j1".
				default: cell = chip.id < 0 ? "S" : colour; break;
			}
		}
		Block block = slot.GetBlock();
		if (block)
		{
			cell += "#" + block.level;
		}
		Jelly jelly = slot.GetJelly();
		if (jelly)
		{
			cell += "j" + jelly.level;
		}
		return cell;
	}
}
