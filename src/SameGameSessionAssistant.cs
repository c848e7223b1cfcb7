/*
 * Runs the tap-to-clear session, where a move is a flood-filled group of two or more orthogonally
 * connected chips sharing one id. Applying a move scores and destroys each chip of the group,
 * crushes jelly under it, and may award random powerups for every five chips. FindMovesSame scans
 * the board lazily and yields each group once. ShowHint uses it in two ways: it lets the bot play
 * the move chosen by SameGameBot.Select, or it flashes one of the first three groups as a hint.
 * canMove relies on the same scan and gates Shuffle, which swaps chips at random until a group
 * exists. A tutorial move stored in tutorialSameMove suppresses hint flashing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SameGameSessionAssistant : SessionAssistant
{
	/// <summary>
	/// One candidate move: the whole group connected to a start cell, computed eagerly in the
	/// constructor.
	/// </summary>
	public class SameGameMove
	{
		/// <summary>
		/// The set makes the flood fill skip chips already reached, which is what ends recursion
		/// around loops of same-id chips.
		/// </summary>
		public HashSet<Chip> flashed;

		public float score;

		/// <summary>
		/// An empty slot or an empty cell leaves flashed empty, so the move reports itself as not
		/// valid.
		/// </summary>
		public SameGameMove(int x, int y)
		{
			flashed = new HashSet<Chip>();
			Slot slot = FieldAssistant.main.GetSlot(x, y);
			if (slot != null)
			{
				Chip chip = slot.GetChip();
				if (chip != null)
				{
					check(x, y, chip.id);
				}
			}
		}

		/// <summary>
		/// A lone chip is not a move. For example, a single red chip surrounded by other colours
		/// gives Count 1 and returns false.
		/// </summary>
		public bool valid
		{
			get
			{
				if (flashed == null)
				{
					return false;
				}
				if (flashed.Count < 2)
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Recursive four-neighbour fill bounded by LevelProfile's width and height. It stops at
		/// missing slots, missing chips, chips already added and chips of another id. The recursion
		/// depth can reach the group size.
		/// </summary>
		private void check(int x, int y, int color)
		{
			if (x < 0 || y < 0 || x >= LevelProfile.main.width || y >= LevelProfile.main.height)
			{
				return;
			}
			Slot slot = FieldAssistant.main.GetSlot(x, y);
			if (!(slot == null))
			{
				Chip chip = slot.GetChip();
				if (!(chip == null) && !flashed.Contains(chip) && chip.id == color)
				{
					flashed.Add(chip);
					int[] dx = new int[4] { -1, 1, 0, 0 };
					int[] dy = new int[4] { 0, 0, -1, 1 };
					for (int i = 0; i < 4; i++)
					{
						check(x + dx[i], y + dy[i], color);
					}
				}
			}
		}

		public void flash()
		{
			HashSet<Chip>.Enumerator enumerator = flashed.GetEnumerator();
			while (enumerator.MoveNext())
			{
				Chip current = enumerator.Current;
				current.Flashing(SessionAssistant.main.eventCount);
			}
		}

		/// <summary>
		/// Every chip of the group receives SetScore with the group size, has its slot's jelly
		/// crushed, and is destroyed.
		/// </summary>
		public void apply()
		{
			int count = flashed.Count;
			HashSet<Chip>.Enumerator enumerator = flashed.GetEnumerator();
			while (enumerator.MoveNext())
			{
				Chip current = enumerator.Current;
				Slot slot = current.parentSlot.slot;
				current.SetScore(flashed.Count);
				if (!slot.GetBlock())
				{
					FieldAssistant.main.BlockCrush(slot.x, slot.y, true);
				}
				if (slot.GetJelly())
				{
					FieldAssistant.main.JellyCrush(slot.x, slot.y);
				}
				current.DestroyChip();
			}
			// One powerup roll is made per full five chips. A group of 12 gives 12 / 5 = 2 rolls,
			// and a group of 4 gives none.
			int bonusCount = count / 5;
			for (int i = 0; i < bonusCount; i++)
			{
				// The integer Range excludes its upper bound, so pick falls in 0 to 8. That gives
				// SimpleBomb 4/9, CrossBomb 3/9 and ColorBomb 2/9.
				int pick = UnityEngine.Random.Range(0, 9);
				if (pick == 0 || pick == 1 || pick == 2 || pick == 3)
				{
					FieldAssistant.main.AddPowerup(Powerup.SimpleBomb);
				}
				else if (pick == 4 || pick == 5 || pick == 6)
				{
					FieldAssistant.main.AddPowerup(Powerup.CrossBomb);
				}
				else if (pick == 7 || pick == 8)
				{
					FieldAssistant.main.AddPowerup(Powerup.ColorBomb);
				}
			}
		}
	}

	private FieldTarget _sessionType;

	/// <summary>
	/// While this is non-null, ShowHint does not flash random hints.
	/// </summary>
	public SameGameSessionAssistant.SameGameMove tutorialSameMove;

	/// <summary>
	/// A cast of the shared singleton; it throws InvalidCastException if main holds a different
	/// SessionAssistant subtype.
	/// </summary>
	public static SameGameSessionAssistant mainSame => (SameGameSessionAssistant)main;

	/// <summary>
	/// Existing powerups are detonated first. On levels with index below 5, each remaining move, or
	/// each started second (via CeilToInt), becomes a random Simple or Cross bomb every 0.1 s. For
	/// example, 3 moves left gives three bombs. Other levels run the base routine instead.
	/// </summary>
	protected override IEnumerator BurnLastMovesToPowerups()
	{
		yield return StartCoroutine(CollapseAllPowerups());
		MoveLeftBeforeParty = movesCount;
		int newBombs = 0;
		switch (LevelProfile.main.limitation)
		{
		case Limitation.Moves:
			newBombs = movesCount;
			break;
		case Limitation.Time:
			newBombs = Mathf.CeilToInt(timeLeft);
			break;
		}
		if (GameManager.Instance.currentLevelIdx < 5)
		{
			// Both movesCount and timeLeft drop by one per bomb, whichever limitation is active.
			while (newBombs != 0)
			{
				newBombs--;
				movesCount--;
				timeLeft -= 1f;
				switch (UnityEngine.Random.Range(0, 2))
				{
				case 0:
					FieldAssistant.main.AddPowerup(Powerup.SimpleBomb, true);
					break;
				case 1:
					FieldAssistant.main.AddPowerup(Powerup.CrossBomb, true);
					break;
				}
				yield return new WaitForSeconds(0.1f);
			}
			yield return new WaitForSeconds(0.5f);
			yield return StartCoroutine(CollapseAllPowerups());
		}
		else
		{
			// Forwards every value the base coroutine yields, so the base routine runs inside this
			// one.
			IEnumerator enumerator = base.BurnLastMovesToPowerups();
			while (enumerator.MoveNext())
			{
				yield return enumerator.Current;
			}
		}
	}

	public FieldTarget sessionType => _sessionType;

	/// <summary>
	/// The session type is stored before base.StartSession runs. The bottom bar is then grayed or
	/// ungrayed depending on whether a tutorial exists.
	/// </summary>
	public override void StartSession(FieldTarget sessionType, Limitation limitationType)
	{
		_sessionType = sessionType;
		base.StartSession(sessionType, limitationType);
		if (TutorialManager.Instance.HasTuto())
		{
			GameManager.Instance.BottomBarButtonGrayNow();
		}
		else
		{
			GameManager.Instance.BottomBarButtonUNGrayNow();
		}
	}

	/// <summary>
	/// Replaces the base solution search with a single yield; moves are found on demand through
	/// FindMovesSame.
	/// </summary>
	protected override IEnumerator FindingSolutionsRoutine()
	{
		yield return 1;
	}

	protected override void Awake()
	{
		base.Awake();
	}

	/// <summary>
	/// Input is accepted only when the base allows it and no chip is currently held pressed.
	/// </summary>
	public override bool CanIMatch()
	{
		if (base.CanIMatch() && !(ControlAssistant.main.pressedChip != null))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns false for a null or destroyed chip (Unity's bool conversion) and for id -1, the same
	/// id every scan in this file excludes.
	/// </summary>
	public static bool isColor(Chip c)
	{
		if (!c)
		{
			return false;
		}
		if (c.id == -1)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Scans x outer and y inner. The grouped set holds the chips of groups already yielded, so
	/// later cells of the same group are skipped and each group is yielded once.
	/// </summary>
	private IEnumerable<SameGameMove> FindMovesSame(bool computeBomb)
	{
		int width = LevelProfile.main.width;
		int height = LevelProfile.main.height;
		HashSet<Chip> grouped = new HashSet<Chip>();
		for (int i = 0; i < width; i++)
		{
			for (int j = 0; j < height; j++)
			{
				Slot slot = FieldAssistant.main.GetSlot(i, j);
				if (!slot)
				{
					continue;
				}
				Chip chip = slot.GetChip();
				// Chips with id -1 never start a group.
				if (!chip || chip.id == -1 || grouped.Contains(chip))
				{
					continue;
				}
				SameGameMove smg = new SameGameMove(i, j);
				if (!smg.valid)
				{
					continue;
				}
				foreach (Chip item in smg.flashed)
				{
					grouped.Add(item);
				}
				yield return smg;
			}
		}
	}

	/// <summary>
	/// Adds to m.flashed every chip in a run of three consecutive non-null chips with equal ids,
	/// and returns how many chips were newly added. For example, [A,A,A,A] adds 3 at i=1 and 1 at
	/// i=2, returning 4.
	/// </summary>
	public int checkSlideAligns(SameGameMove m, Chip[] chips)
	{
		int added = 0;
		for (int i = 1; i < chips.Length - 1; i++)
		{
			if (chips[i] && chips[i - 1] && chips[i + 1] && chips[i].id == chips[i - 1].id && chips[i].id == chips[i + 1].id)
			{
				for (int j = -1; j <= 1; j++)
				{
					if (!m.flashed.Contains(chips[i + j]))
					{
						m.flashed.Add(chips[i + j]);
						added++;
					}
				}
			}
		}
		return added;
	}

	private void SelectBestBotPlay(List<SameGameMove> moves)
	{
		BotPlayThatMovePlease(SameGameBot.Select(moves));
	}

	/// <summary>
	/// A null move, or one with fewer than two chips, only advances the event counter. Otherwise
	/// the method counts a swap, spends one move, clears firstChipGeneration, marks the bot's move
	/// as used, and then applies the move.
	/// </summary>
	private void BotPlayThatMovePlease(SameGameMove move)
	{
		if (move == null || move.flashed.Count <= 1)
		{
			SessionAssistant.main.EventCounter();
			return;
		}
		Debug.Log("move.flashed=" + move.flashed.Count + " -- " + SessionAssistant.main.movesCount);
		SessionAssistant.main.EventCounter();
		SessionAssistant.main.swapEvent++;
		SessionAssistant.main.movesCount--;
		SessionAssistant.main.firstChipGeneration = false;
		BadAssBot.ins.SetMoveUsed();
		move.apply();
	}

	/// <summary>
	/// The bot plays only when moves remain, gravity and animation are idle, and the target is not
	/// reached. In Color sessions, reaching the target also requires the third-star score before
	/// play stops. The method returns true even when no group exists.
	/// </summary>
	protected override bool ShowHint()
	{
		if (!isPlaying)
		{
			return false;
		}
		if (BadAssBot.ins.isBotActive)
		{
			if (SessionAssistant.main.movesCount <= 0)
			{
				return false;
			}
			if (SessionAssistant.main.gravity > 0)
			{
				return false;
			}
			if (SessionAssistant.main.animate > 0)
			{
				return false;
			}
			if (_sessionType == FieldTarget.Color)
			{
				if (SessionAssistant.main.reachedTheTarget && score >= LevelProfile.main.thirdStarScore)
				{
					return false;
				}
			}
			else if (SessionAssistant.main.reachedTheTarget)
			{
				return false;
			}
			if (SessionAssistant.main.isBurningEndLevel)
			{
				return false;
			}
		}
		IEnumerable<SameGameMove> moves = FindMovesSame(BadAssBot.ins.isBotActive);
		if (BadAssBot.ins.isBotActive)
		{
			List<SameGameMove> botMoves = new List<SameGameMove>();
			botMoves.AddRange(moves);
			botMoves.Sort(((SameGameMove a, SameGameMove b) => b.score.CompareTo(a.score)));
			SelectBestBotPlay(botMoves);
		}
		else if (tutorialSameMove == null)
		{
			List<SameGameMove> hints = new List<SameGameMove>();
			using IEnumerator<SameGameMove> enumerator = moves.GetEnumerator();
			// Taking at most three groups lets the lazy scan stop early instead of walking the
			// whole board.
			for (int i = 0; i < 3 && enumerator.MoveNext(); i++)
			{
				hints.Add(enumerator.Current);
			}
			if (hints.Count != 0)
			{
				hints[UnityEngine.Random.Range(0, hints.Count)].flash();
			}
		}
		return true;
	}

	/// <summary>
	/// True as soon as the first group is found; the enumeration stops there.
	/// </summary>
	public bool canMove
	{
		get
		{
			IEnumerable<SameGameMove> moves = FindMovesSame(computeBomb: false);
			using IEnumerator<SameGameMove> enumerator = moves.GetEnumerator();
			if (enumerator.MoveNext())
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Exits at once when a move exists and the shuffle is not forced, or when the game is not
	/// playing. A forced call always runs at least one swap pass. When passes with itrn from 0 to
	/// 150 all fail, that is 151 passes, it shows the lose popup and returns from inside the loop.
	/// </summary>
	public override IEnumerator Shuffle(bool force)
	{
		if (canMove && !force)
		{
			yield break;
		}
		if (!isPlaying)
		{
			yield break;
		}
		Debug.Log("shuffle " + force + " " + canMove);
		GameManager.Instance.canMoveChip = false;
		if (!BadAssBot.ins.isBotActive)
		{
			if (force)
			{
				GlobalManager.Instance.DialogMessagePopupText = string.Empty;
			}
			else
			{
				GlobalManager.Instance.DialogMessagePopupText = "No more matches";
			}
			AudioAssistant.Shot("shuffleIntro");
			UIServerNix.main.ShowPageOver("Shuffle");
			yield return new WaitForSeconds(1.5f);
			UIServerNix.main.HidePageOver("Shuffle");
			yield return new WaitForSeconds(0.7f);
		}
		else
		{
			yield return new WaitForSeconds(2f);
		}
		AudioAssistant.Shot("shuffleExit");
		SessionAssistant.main.shuffleCount++;
		GameManager.Instance.ShuffleShow();
		// With isPlaying false, ShowHint returns false, and a repeated Shuffle call exits early.
		isPlaying = false;
		Slot[] slots = UnityEngine.Object.FindObjectsOfType<Slot>();
		Dictionary<Slot, Vector3> positions = new Dictionary<Slot, Vector3>();
		foreach (Slot slot in slots)
		{
			positions.Add(slot, slot.transform.position);
		}
		float progress = 0f;
		while (progress < 1f)
		{
			// progress rises by 3 per unscaled second, so each gather or spread takes about 0.33
			// s. Lerp clamps t, so an overshoot lands exactly on the target.
			progress += Time.unscaledDeltaTime * 3f;
			for (int i = 0; i < slots.Length; i++)
			{
				slots[i].transform.position = Vector3.Lerp(positions[slots[i]], Vector3.zero, progress);
			}
			yield return 0;
		}
		int itrn = 0;
		bool movable = canMove;
		while (force || !movable)
		{
			if (itrn > 150)
			{
				if (!movable)
				{
					ShowLosePopup();
					GameManager.Instance.ShuffleHide();
					GameManager.Instance.canMoveChip = true;
					yield break;
				}
				break;
			}
			force = false;
			EventCounter();
			SlotForChip[] cells = UnityEngine.Object.FindObjectsOfType<SlotForChip>();
			for (int j = 0; j < cells.Length; j++)
			{
				// Each cell pairs with a random index at or after itself. Pairs are skipped when a
				// cell is empty or holds a SugarChip, when the first chip carries StoneChip, or
				// when a SimpleChip stands on a stone slot.
				int other = UnityEngine.Random.Range(j, cells.Length);
				if (other == j)
				{
					continue;
				}
				if (!cells[j].chip || !cells[other].chip)
				{
					continue;
				}
				if (cells[j].chip.chipType == "SugarChip" || cells[other].chip.chipType == "SugarChip")
				{
					continue;
				}
				if (cells[j].chip.chipType == "SimpleChip" && cells[j].chip.GetComponent<StoneChip>())
				{
					continue;
				}
				if (cells[j].chip.chipType == "SimpleChip" && FieldAssistant.main.IsThisAStone(cells[j].slot.x, cells[j].slot.y) || cells[other].chip.chipType == "SimpleChip" && FieldAssistant.main.IsThisAStone(cells[other].slot.x, cells[other].slot.y))
				{
					continue;
				}
				AnimationAssistant.main.SwapTwoItemNow(cells[j].chip, cells[other].chip);
			}
			// canMove is checked again only after a frame has passed.
			yield return 0;
			movable = canMove;
			Debug.Log("canMove = " + movable);
			itrn++;
			yield return 0;
		}
		GameManager.Instance.ShuffleHide();
		progress = 0f;
		while (progress < 1f)
		{
			progress += Time.unscaledDeltaTime * 3f;
			for (int i = 0; i < slots.Length; i++)
			{
				slots[i].transform.position = Vector3.Lerp(Vector3.zero, positions[slots[i]], progress);
			}
			yield return 0;
		}
		isPlaying = true;
		GameManager.Instance.canMoveChip = true;
	}

	/// <summary>
	/// Shows the move's chips at full colour and greys every other chip to half brightness. The
	/// hand animation starts and ends on the last group chip met in the x-outer, y-inner scan. At
	/// least one chip of the move must be on the board, or chip stays null.
	/// </summary>
	public void BlockAllButMove(SameGameMove _move)
	{
		if (_move == null)
		{
			return;
		}
		tutorialSameMove = _move;
		List<Chip> moveChips = new List<Chip>();
		List<Chip> otherChips = new List<Chip>();
		Chip chip = null;
		for (int i = 0; i < FieldAssistant.main.field.width; i++)
		{
			for (int j = 0; j < FieldAssistant.main.field.height; j++)
			{
				Slot slot = FieldAssistant.main.GetSlot(i, j);
				if (!slot)
				{
					continue;
				}
				Chip current = slot.GetChip();
				if (!current)
				{
					continue;
				}
				if (_move.flashed.Contains(current))
				{
					chip = current;
					moveChips.Add(current);
				}
				else
				{
					otherChips.Add(current);
				}
			}
		}
		foreach (Chip item in moveChips)
		{
			item.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
		}
		foreach (Chip item2 in otherChips)
		{
			item2.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
		}
		eventCount++;
		TutorialManager.Instance.StartMatchHandAnim(chip.parentSlot.slot.x, chip.parentSlot.slot.y, chip.parentSlot.slot.x, chip.parentSlot.slot.y);
	}

	/// <summary>
	/// Uses the same ranking and selection as the bot, so the tutorial suggests the move the bot
	/// would play.
	/// </summary>
	public SameGameMove GetTutorialMoveSame()
	{
		List<SameGameMove> moves = new List<SameGameMove>(FindMovesSame(computeBomb: true));
		moves.Sort(((SameGameMove a, SameGameMove b) => b.score.CompareTo(a.score)));
		return SameGameBot.Select(moves);
	}
}
