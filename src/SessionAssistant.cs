/*
 * Runs one level session. StartSession resets the counters and targets from LevelProfile.main and
 * starts SessionLoop, which, on each frame it is not paused, resolves lines, checks the target and
 * the limit, shuffles a stuck board and shows hints. Update feeds that loop through WatchBoard,
 * which tracks still frames, empty slots and crushed chips, and through an idle timer that
 * restarts whenever eventCount changes. gravity, matching and animate are not changed here, and
 * the board counts as settled only when all three are at most zero and chips have been still for
 * two frames. A reached target leads to WinRoutine, which turns the moves left into powerups; a
 * spent limit leads to ShowLosePopup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SessionAssistant : MonoBehaviour
{
	public static SessionAssistant main;

	public static string interstitielFrom = string.Empty;

	/// <summary>
	/// Static, so it counts level ends across sessions for checkShowInterstitiel.
	/// </summary>
	static int gameEndCount;

	public int eventCount;
	public int swapEvent;
	public int movesCount;
	public float timeLeft;
	public int score;
	public int scoreBeforeBurst;
	public int MoveLeftBeforeParty;
	public int shuffleCount;
	public bool isPlaying;
	public bool reachedTheTarget;
	public bool isBurningEndLevel;
	public bool inShuffleAnim;
	public bool firstChipGeneration;
	public bool canPlayBounce;
	public int animate;
	public int matching;
	public int gravity;
	/// <summary>
	/// Crushes still wanted per chip colour id. ChipGone counts them down, and a Color target is
	/// reached only when every entry is zero.
	/// </summary>
	public int[] countOfEachTargetCount = new int[0];
	public int targetSugarDropsCount;
	public int blocksLeft;
	public int branchesLeft;
	public int jelliesLeft;
	public int stonesLeft;
	public int checkedEvent;

	public float hintDelay = 5f;
	public float botDelay = 0.3f;
	public int interstitielEvery = 3;

	FieldTarget target;
	Limitation limitation;
	/// <summary>
	/// Consecutive frames in which WatchBoard saw nothing move; CanIMatch needs at least two.
	/// </summary>
	int stillFrames;
	/// <summary>
	/// Starts at -1 so the first WatchBoard of a session always counts as movement.
	/// </summary>
	int lastEmptySlots = -1;
	/// <summary>
	/// Set when the last search found lines. CanIWait stays false until a later search finds none.
	/// </summary>
	bool solutionsFound;
	float idleTime;
	/// <summary>
	/// The eventCount at which the idle timer was last reset; -1 forces a reset on the first frame.
	/// </summary>
	int idleEvent = -1;
	/// <summary>
	/// The eventCount of the last shuffle check, so the board is tested for swaps once per change.
	/// </summary>
	int shuffleCheckEvent = -1;
	Dictionary<Chip, Vector3> chipPositions = new Dictionary<Chip, Vector3>();
	Dictionary<Chip, SeenChip> seenChips = new Dictionary<Chip, SeenChip>();

	/// <summary>
	/// A chip's last known state. It lets a chip that is destroyed between frames still be counted
	/// by its colour and sugar flag; counted keeps it from being counted twice.
	/// </summary>
	class SeenChip
	{
		public int id;
		public bool sugar;
		public bool destroing;
		public bool counted;
	}

	protected virtual void Awake()
	{
		main = this;
	}

	public virtual void StartSession(FieldTarget sessionType, Limitation limitationType)
	{
		// Stops the loops of a previous session before the new one starts.
		StopAllCoroutines();
		if (AnimationAssistant.main != null)
		{
			AnimationAssistant.main.StopAllCoroutines();
		}
		target = sessionType;
		limitation = limitationType;
		LevelProfile level = LevelProfile.main;
		eventCount = 0;
		swapEvent = 0;
		score = 0;
		movesCount = level.moveCount;
		timeLeft = level.moveCount;
		isPlaying = true;
		reachedTheTarget = false;
		isBurningEndLevel = false;
		inShuffleAnim = false;
		canPlayBounce = true;
		animate = 0;
		matching = 0;
		gravity = 0;
		stillFrames = 0;
		lastEmptySlots = -1;
		solutionsFound = false;
		idleTime = 0f;
		idleEvent = -1;
		shuffleCheckEvent = -1;
		chipPositions.Clear();
		seenChips.Clear();

		// Keeps at least seven colour slots, so target indexes below seven exist even when there
		// are fewer chip types.
		int colors = Mathf.Max(7, FieldAssistant.main.chipTypes.Length);
		countOfEachTargetCount = new int[colors];
		if (sessionType == FieldTarget.Color)
		{
			// Only the first targetColorCount colours get a target; the rest stay 0 and never
			// block the target.
			for (int i = 0; i < level.targetColorCount && i < colors; i++)
			{
				countOfEachTargetCount[i] = level.GetTargetCount(i);
			}
		}
		CountBoard();
		// The sugar drops to bring down are the sugar chips in the scene at the start.
		targetSugarDropsCount = Object.FindObjectsOfType<SugarChip>().Length;

		if (PluginScript.Instance != null)
		{
			PluginScript.Instance.hidePub(1);
		}
		StartCoroutine(SessionLoop());
		if (ControlAssistant.main != null && TutorialManager.Instance != null && !GameTypeManager.Instance.isLinkGame() && TutorialManager.Instance.HasTuto())
		{
			ControlAssistant.main.nextTutoStep();
		}
	}

	protected virtual void Update()
	{
		// Runs even while paused, so positions and counts stay current.
		WatchBoard();
		if (!isPlaying || IsPaused())
		{
			return;
		}
		// The clock stops once the target is reached, while the end burn runs, and during a
		// shuffle.
		if (limitation == Limitation.Time && !reachedTheTarget && !isBurningEndLevel && !inShuffleAnim)
		{
			timeLeft = Mathf.Max(0f, timeLeft - Time.deltaTime);
		}
		// Any new event, or a board that is not settled, restarts the idle timer, so the timer
		// only grows while nothing happens.
		if (idleEvent != eventCount || !CanIWait())
		{
			idleEvent = eventCount;
			idleTime = 0f;
		}
		else
		{
			idleTime += Time.deltaTime;
		}
	}

	// The session stops while the game is paused or chips may not be moved.
	public bool IsPaused()
	{
		if (GlobalManager.Instance != null && GlobalManager.Instance.isPaused)
		{
			return true;
		}
		return GameManager.Instance != null && !GameManager.Instance.canMoveChip;
	}

	IEnumerator SessionLoop()
	{
		// Skips one frame, so WatchBoard has run at least once before anything is checked.
		yield return 0;
		while (true)
		{
			if (IsPaused())
			{
				yield return 0;
				continue;
			}
			// Lines are resolved whenever the board settles, both in play and during the end burn;
			// checkedEvent records the event count at which this happened.
			if ((isPlaying || isBurningEndLevel) && CanIMatch())
			{
				yield return StartCoroutine(FindingSolutionsRoutine());
				checkedEvent = eventCount;
			}
			if (isPlaying && !isBurningEndLevel)
			{
				if (!reachedTheTarget && IsTargetReached())
				{
					reachedTheTarget = true;
				}
				if (reachedTheTarget)
				{
					// WinRoutine starts only on a settled board with no lines. It sets
					// isBurningEndLevel before its first yield, so this branch is not entered
					// again.
					if (CanIWait())
					{
						StartCoroutine(WinRoutine());
					}
				}
				else if (IsLimitReached())
				{
					// The lose popup waits for 0.3 s of idle, settled board, so a cascade from the
					// last move can still reach the target first.
					if (CanIWait() && idleTime >= 0.3f)
					{
						ShowLosePopup();
						yield break;
					}
				}
				else if (CanIWait() && !inShuffleAnim)
				{
					// The shuffle check runs once per eventCount; the continue skips the hint on
					// that frame.
					if (shuffleCheckEvent != eventCount)
					{
						shuffleCheckEvent = eventCount;
						yield return StartCoroutine(Shuffle(false));
						continue;
					}
					bool bot = BadAssBot.ins != null && BadAssBot.ins.isBotActive;
					// The bot plays after botDelay of idling, and a player gets a hint after
					// hintDelay.
					if (idleTime >= (bot ? botDelay : hintDelay))
					{
						idleTime = 0f;
						ShowHint();
					}
				}
			}
			yield return 0;
		}
	}

	bool IsLimitReached()
	{
		if (limitation == Limitation.Time)
		{
			return timeLeft <= 0f;
		}
		return movesCount <= 0;
	}

	bool IsTargetReached()
	{
		switch (target)
		{
			case FieldTarget.Color:
				for (int i = 0; i < countOfEachTargetCount.Length; i++)
				{
					if (countOfEachTargetCount[i] > 0)
					{
						return false;
					}
				}
				return true;
			case FieldTarget.Block:
				return blocksLeft <= 0;
			case FieldTarget.Jelly:
				return jelliesLeft <= 0;
			case FieldTarget.Stone:
				return stonesLeft <= 0;
			case FieldTarget.Branch:
				return branchesLeft <= 0;
			case FieldTarget.SugarDrop:
				return targetSugarDropsCount <= 0;
		}
		// A target type not listed here is never reached.
		return false;
	}

	/// <summary>
	/// Recounts obstacles from the scene on every frame. Blocks count when their level is above 0
	/// and they are not unbreakable, a branch or a weed; stones count only while they are not being
	/// destroyed.
	/// </summary>
	void CountBoard()
	{
		int blocks = 0;
		foreach (Block block in Object.FindObjectsOfType<Block>())
		{
			if (block.level > 0 && !block.GetComponent<UnbreakableBlock>() && !block.GetComponent<Branch>() && !block.GetComponent<Weed>())
			{
				blocks++;
			}
		}
		blocksLeft = blocks;
		int jellies = 0;
		foreach (Jelly jelly in Object.FindObjectsOfType<Jelly>())
		{
			if (jelly.level > 0)
			{
				jellies++;
			}
		}
		jelliesLeft = jellies;
		int branches = 0;
		foreach (Branch branch in Object.FindObjectsOfType<Branch>())
		{
			if (branch.level > 0)
			{
				branches++;
			}
		}
		branchesLeft = branches;
		int stones = 0;
		foreach (StoneChip stone in Object.FindObjectsOfType<StoneChip>())
		{
			Chip chip = stone.GetComponent<Chip>();
			if (chip && !chip.destroing)
			{
				stones++;
			}
		}
		stonesLeft = stones;
	}

	// Follows the chips each frame: whether the board is still, and which chips were crushed.
	void WatchBoard()
	{
		if (FieldAssistant.main == null)
		{
			return;
		}
		// still starts true only when nothing is falling, matching or animating; any moved chip or
		// any change in empty slots clears it.
		bool still = gravity <= 0 && matching <= 0 && animate <= 0;
		Chip[] chips = Object.FindObjectsOfType<Chip>();
		foreach (Chip chip in chips)
		{
			SeenChip seen;
			if (!seenChips.TryGetValue(chip, out seen))
			{
				seen = new SeenChip();
				seenChips[chip] = seen;
			}
			seen.id = chip.id;
			// State is copied each frame because a destroyed chip can no longer be read.
			seen.sugar = chip.GetComponent<SugarChip>() != null;
			seen.destroing = chip.destroing;
			// A chip that is being destroyed and has left its slot is counted now; counted keeps
			// it from being counted again.
			if (!seen.counted && chip.destroing && chip.parentSlot == null)
			{
				ChipGone(seen);
			}
			if (chip.parentSlot == null)
			{
				continue;
			}
			Vector3 position = chip.transform.position;
			Vector3 last;
			// Movement is measured in x and y only; a shift above 0.001 units breaks stillness.
			if (chipPositions.TryGetValue(chip, out last) && ((Vector2)(position - last)).sqrMagnitude > 0.000001f)
			{
				still = false;
			}
			chipPositions[chip] = position;
		}
		List<Chip> gone = null;
		foreach (KeyValuePair<Chip, SeenChip> pair in seenChips)
		{
			// Destroyed chips compare equal to null. Their last state is counted if they were
			// being destroyed, and they are removed from both maps after the loop, because the
			// dictionary cannot change while it is being enumerated.
			if (pair.Key == null)
			{
				if (!pair.Value.counted && pair.Value.destroing)
				{
					ChipGone(pair.Value);
				}
				if (gone == null)
				{
					gone = new List<Chip>();
				}
				gone.Add(pair.Key);
			}
		}
		if (gone != null)
		{
			foreach (Chip chip in gone)
			{
				seenChips.Remove(chip);
				chipPositions.Remove(chip);
			}
		}
		int empty = 0;
		foreach (SlotForChip slot in Object.FindObjectsOfType<SlotForChip>())
		{
			if (!slot.GetChip())
			{
				empty++;
			}
		}
		// A change in the number of empty slots also counts as movement, which covers chips added
		// or removed without moving.
		if (empty != lastEmptySlots)
		{
			still = false;
			lastEmptySlots = empty;
		}
		stillFrames = still ? stillFrames + 1 : 0;
		CountBoard();
	}

	void ChipGone(SeenChip seen)
	{
		seen.counted = true;
		// Crushes made outside play and outside the end burn are marked but do not count toward
		// targets.
		if (!isPlaying && !isBurningEndLevel)
		{
			return;
		}
		if (seen.sugar)
		{
			if (targetSugarDropsCount > 0)
			{
				targetSugarDropsCount--;
			}
		}
		else if (seen.id >= 0 && seen.id < countOfEachTargetCount.Length && countOfEachTargetCount[seen.id] > 0)
		{
			countOfEachTargetCount[seen.id]--;
		}
	}

	public void EventCounter()
	{
		eventCount++;
	}

	public int GetMovesCount()
	{
		return movesCount;
	}

	public virtual bool CanIMatch()
	{
		return stillFrames >= 2 && gravity <= 0 && matching <= 0 && animate <= 0;
	}

	public bool CanIWait()
	{
		return CanIMatch() && !solutionsFound;
	}

	protected virtual IEnumerator FindingSolutionsRoutine()
	{
		List<Solution> solutions = FindSolutions();
		solutionsFound = solutions.Count > 0;
		if (solutionsFound)
		{
			stillFrames = 0;
			foreach (Solution solution in solutions)
			{
				MatchSolution(solution);
			}
		}
		yield return 0;
	}

	// Crushes the chips of a line; four make a bomb, five a colour bomb, a cross a cross bomb.
	protected virtual void MatchSolution(Solution solution)
	{
		// Each match is an event, so it also restarts the idle timer.
		EventCounter();
		Chip keep = null;
		foreach (Chip chip in solution.chips)
		{
			// The matchable chip with the highest movementID decides where a new bomb goes.
			if (chip && chip.IsMatcheble() && (!keep || chip.movementID > keep.movementID))
			{
				keep = chip;
			}
		}
		if (!keep)
		{
			return;
		}
		// The coordinates are saved before the crush loop, which destroys keep along with the
		// others.
		int kx = keep.parentSlot.slot.x;
		int ky = keep.parentSlot.slot.y;
		foreach (Chip chip in solution.chips)
		{
			if (!chip || !chip.IsMatcheble() || !chip.parentSlot)
			{
				continue;
			}
			Slot slot = chip.parentSlot.slot;
			// Each chip gets 2^(count-3)/count: 3 chips get 1/3 each, 4 get 2/4 and 5 get 4/5, so
			// the whole line is worth 1, 2 or 4.
			chip.SetScore(Mathf.Pow(2, solution.count - 3) / solution.count);
			if (!slot.GetBlock())
			{
				FieldAssistant.main.BlockCrush(slot.x, slot.y, true);
			}
			if (slot.GetJelly())
			{
				FieldAssistant.main.JellyCrush(slot.x, slot.y);
			}
			chip.DestroyChip();
		}
		Vector3 position = FieldAssistant.main.GetSlot(kx, ky).transform.position;
		// A cross takes precedence over length: an L or T shape gives a cross bomb, a straight
		// line of 5 or more a colour bomb, one of 4 a simple bomb, and one of 3 nothing.
		if (solution.h && solution.v)
		{
			FieldAssistant.main.GetNewCrossBomb(kx, ky, position, solution.id);
		}
		else if (solution.count >= 5)
		{
			FieldAssistant.main.GetNewColorBomb(kx, ky, position, solution.id);
		}
		else if (solution.count == 4)
		{
			FieldAssistant.main.GetNewBomb(kx, ky, position, solution.id);
		}
	}

	/// <summary>
	/// Builds a grid of colour ids in which -1 marks no slot, no chip, a sugar chip, a chip being
	/// destroyed or one that cannot match. chips gets the chip of every slot in either case.
	/// </summary>
	int[,] ColorGrid(out Chip[,] chips)
	{
		int w = FieldAssistant.main.field.width;
		int h = FieldAssistant.main.field.height;
		int[,] grid = new int[w, h];
		chips = new Chip[w, h];
		for (int x = 0; x < w; x++)
		{
			for (int y = 0; y < h; y++)
			{
				grid[x, y] = -1;
				Slot slot = FieldAssistant.main.GetSlot(x, y);
				if (!slot)
				{
					continue;
				}
				Chip chip = slot.GetChip();
				chips[x, y] = chip;
				if (chip && chip.id >= 0 && !chip.destroing && chip.chipType != "SugarChip" && chip.IsMatcheble())
				{
					grid[x, y] = chip.id;
				}
			}
		}
		return grid;
	}

	/// <summary>
	/// Counts equal ids stepping from (x, y) by (dx, dy), leaving out the start cell: for ids 2 2 2
	/// 1 with x at 0, a run to the right gives 2.
	/// </summary>
	static int Run(int[,] grid, int x, int y, int dx, int dy)
	{
		int w = grid.GetLength(0);
		int h = grid.GetLength(1);
		int id = grid[x, y];
		int n = 0;
		for (int cx = x + dx, cy = y + dy; cx >= 0 && cy >= 0 && cx < w && cy < h && grid[cx, cy] == id; cx += dx, cy += dy)
		{
			n++;
		}
		return n;
	}

	/// <summary>
	/// A cell is in a line when it has two equal neighbours along its row or along its column, on
	/// either side.
	/// </summary>
	static bool InLine(int[,] grid, int x, int y)
	{
		if (grid[x, y] < 0)
		{
			return false;
		}
		return Run(grid, x, y, 1, 0) + Run(grid, x, y, -1, 0) >= 2 || Run(grid, x, y, 0, 1) + Run(grid, x, y, 0, -1) >= 2;
	}

	// Lines of three or more; a horizontal and a vertical line through one chip make one cross solution.
	public List<Solution> FindSolutions()
	{
		Chip[,] chips;
		int[,] grid = ColorGrid(out chips);
		int w = grid.GetLength(0);
		int h = grid.GetLength(1);
		List<Solution> lines = new List<Solution>();
		// Pass 0 scans rows and pass 1 scans columns; every run of three or more equal ids becomes
		// a line.
		for (int pass = 0; pass < 2; pass++)
		{
			bool horizontal = pass == 0;
			int outer = horizontal ? h : w;
			int inner = horizontal ? w : h;
			for (int o = 0; o < outer; o++)
			{
				int i = 0;
				while (i < inner)
				{
					int id = horizontal ? grid[i, o] : grid[o, i];
					int j = i + 1;
					// A -1 cell never extends a run, so holes split runs.
					while (j < inner && id >= 0 && (horizontal ? grid[j, o] : grid[o, j]) == id)
					{
						j++;
					}
					if (id >= 0 && j - i >= 3)
					{
						Solution line = new Solution();
						line.h = horizontal;
						line.v = !horizontal;
						line.id = id;
						line.count = j - i;
						line.x = horizontal ? i : o;
						line.y = horizontal ? o : i;
						for (int k = i; k < j; k++)
						{
							line.chips.Add(horizontal ? chips[k, o] : chips[o, k]);
						}
						lines.Add(line);
					}
					i = j;
				}
			}
		}
		List<Solution> result = new List<Solution>();
		HashSet<Solution> used = new HashSet<Solution>();
		// Each horizontal line pairs with the first unused vertical line that shares a chip. The
		// pair becomes one cross that counts the shared chip once, so 3 across and 3 down meeting
		// at a corner give 5.
		foreach (Solution a in lines)
		{
			if (!a.h || used.Contains(a))
			{
				continue;
			}
			foreach (Solution b in lines)
			{
				if (!b.v || used.Contains(b))
				{
					continue;
				}
				Chip common = null;
				foreach (Chip chip in a.chips)
				{
					if (b.chips.Contains(chip))
					{
						common = chip;
					}
				}
				if (!common)
				{
					continue;
				}
				Solution cross = new Solution();
				cross.h = true;
				cross.v = true;
				cross.id = a.id;
				cross.x = common.parentSlot.slot.x;
				cross.y = common.parentSlot.slot.y;
				cross.chips.AddRange(a.chips);
				foreach (Chip chip in b.chips)
				{
					if (chip != common)
					{
						cross.chips.Add(chip);
					}
				}
				cross.count = cross.chips.Count;
				used.Add(a);
				used.Add(b);
				result.Add(cross);
				break;
			}
		}
		// An unpaired line is placed at its chip with the highest movementID, matching where
		// MatchSolution puts a bomb.
		foreach (Solution line in lines)
		{
			if (used.Contains(line))
			{
				continue;
			}
			Chip moved = line.chips[0];
			foreach (Chip chip in line.chips)
			{
				if (chip.movementID > moved.movementID)
				{
					moved = chip;
				}
			}
			line.x = moved.parentSlot.slot.x;
			line.y = moved.parentSlot.slot.y;
			result.Add(line);
		}
		return result;
	}

	/// <summary>
	/// Tells whether the chip already stands in a line of three on the current board.
	/// </summary>
	public bool MakesLine(Chip chip)
	{
		if (!chip || !chip.parentSlot || !chip.parentSlot.slot)
		{
			return false;
		}
		Chip[,] chips;
		int[,] grid = ColorGrid(out chips);
		return InLine(grid, chip.parentSlot.slot.x, chip.parentSlot.slot.y);
	}

	/// <summary>
	/// Stones, chips in slots with a block and chips being destroyed cannot be swapped.
	/// </summary>
	public static bool CanSwap(Chip chip)
	{
		if (!chip || chip.destroing || !chip.parentSlot || !chip.parentSlot.slot)
		{
			return false;
		}
		if (chip.GetComponent<StoneChip>() || chip.parentSlot.slot.GetBlock())
		{
			return false;
		}
		return true;
	}

	// Swaps of two neighbours that make a line, the longest first.
	public virtual List<Chip[]> FindSwaps()
	{
		Chip[,] chips;
		int[,] grid = ColorGrid(out chips);
		int w = grid.GetLength(0);
		int h = grid.GetLength(1);
		List<Chip[]> swaps = new List<Chip[]>();
		List<int> lengths = new List<int>();
		for (int x = 0; x < w; x++)
		{
			for (int y = 0; y < h; y++)
			{
				Chip a = chips[x, y];
				if (!CanSwap(a))
				{
					continue;
				}
				Slot slot = a.parentSlot.slot;
				foreach (Side side in System.Enum.GetValues(typeof(Side)))
				{
					// Only neighbours after this cell in x-then-y order are tried, so each pair is
					// tested once.
					Slot next = slot.IsWall(side) ? null : slot[side];
					if (!next || next.x < x || (next.x == x && next.y < y))
					{
						continue;
					}
					Chip b = next.GetChip();
					// Chips of equal colour are skipped, since swapping them changes nothing.
					if (!CanSwap(b) || a.id == b.id)
					{
						continue;
					}
					// The swap is tried on the colour grid only and undone after scoring, so no
					// chip moves.
					int ga = grid[x, y];
					int gb = grid[next.x, next.y];
					grid[x, y] = gb;
					grid[next.x, next.y] = ga;
					int length = 0;
					if (InLine(grid, x, y))
					{
						// Adds the longer of the row or column run through each moved cell, plus
						// the cell itself, for both cells: a swap that makes a line of 4 on one
						// side scores 4.
						length += 1 + Mathf.Max(Run(grid, x, y, 1, 0) + Run(grid, x, y, -1, 0), Run(grid, x, y, 0, 1) + Run(grid, x, y, 0, -1));
					}
					if (InLine(grid, next.x, next.y))
					{
						length += 1 + Mathf.Max(Run(grid, next.x, next.y, 1, 0) + Run(grid, next.x, next.y, -1, 0), Run(grid, next.x, next.y, 0, 1) + Run(grid, next.x, next.y, 0, -1));
					}
					grid[x, y] = ga;
					grid[next.x, next.y] = gb;
					if (length > 0)
					{
						// Inserting after every equal or longer entry keeps the list sorted
						// longest first, with ties in the order found.
						int at = 0;
						while (at < lengths.Count && lengths[at] >= length)
						{
							at++;
						}
						lengths.Insert(at, length);
						swaps.Insert(at, new Chip[] { a, b });
					}
				}
			}
		}
		return swaps;
	}

	// In match games an idle player is shown a swap; the bot plays the best one.
	protected virtual bool ShowHint()
	{
		if (!isPlaying)
		{
			return false;
		}
		List<Chip[]> swaps = FindSwaps();
		if (swaps.Count == 0)
		{
			return false;
		}
		if (BadAssBot.ins != null && BadAssBot.ins.isBotActive)
		{
			BadAssBot.ins.SetMoveUsed();
			AnimationAssistant.main.SwapTwoItem(swaps[0][0], swaps[0][1]);
			return true;
		}
		// A player is shown one of the three best swaps at random, or one of fewer when fewer
		// exist.
		Chip[] swap = swaps[Random.Range(0, Mathf.Min(3, swaps.Count))];
		swap[0].Flashing(eventCount);
		swap[1].Flashing(eventCount);
		return true;
	}

	public virtual IEnumerator Shuffle(bool force)
	{
		// Without force, the board is shuffled only when no swap is left.
		if (!force && FindSwaps().Count > 0)
		{
			yield break;
		}
		if (!isPlaying)
		{
			yield break;
		}
		GameManager.Instance.canMoveChip = false;
		if (BadAssBot.ins == null || !BadAssBot.ins.isBotActive)
		{
			GlobalManager.Instance.DialogMessagePopupText = force ? string.Empty : "No more matches";
			AudioAssistant.Shot("shuffleIntro");
			UIServerNix.main.ShowPageOver("Shuffle");
			yield return new WaitForSeconds(1.5f);
			UIServerNix.main.HidePageOver("Shuffle");
			yield return new WaitForSeconds(0.7f);
		}
		AudioAssistant.Shot("shuffleExit");
		shuffleCount++;
		GameManager.Instance.ShuffleShow();
		isPlaying = false;
		bool done = false;
		// Up to 150 tries. A try is kept when it leaves a swap and no ready line; from try 100 on,
		// any board with a swap is kept.
		for (int attempt = 0; attempt < 150 && !done; attempt++)
		{
			EventCounter();
			List<Chip> chips = new List<Chip>();
			foreach (SlotForChip slot in Object.FindObjectsOfType<SlotForChip>())
			{
				Chip chip = slot.GetChip();
				if (CanSwap(chip) && chip.chipType != "SugarChip" && !FieldAssistant.main.IsThisAStone(slot.slot.x, slot.slot.y))
				{
					chips.Add(chip);
				}
			}
			for (int i = 0; i < chips.Count; i++)
			{
				// A Fisher–Yates shuffle played out on the board through SwapTwoItemNow, with the
				// list swapped alongside so it keeps matching the board.
				int j = Random.Range(i, chips.Count);
				if (j != i)
				{
					AnimationAssistant.main.SwapTwoItemNow(chips[i], chips[j]);
					Chip c = chips[i];
					chips[i] = chips[j];
					chips[j] = c;
				}
			}
			done = FindSwaps().Count > 0 && (attempt >= 100 || FindSolutions().Count == 0);
			yield return 0;
		}
		GameManager.Instance.ShuffleHide();
		GameManager.Instance.canMoveChip = true;
		// If no try left a swap, the level is lost.
		if (!done && FindSwaps().Count == 0)
		{
			ShowLosePopup();
			yield break;
		}
		isPlaying = true;
	}

	public IEnumerator CollapseAllPowerups()
	{
		// At most 20 rounds. Each round waits for a settled board without lines, then sets off
		// every powerup on it, and the rounds end when none is left.
		for (int round = 0; round < 20; round++)
		{
			yield return StartCoroutine(Utils.WaitFor(CanIWait, 0.2f));
			List<Chip> bombs = new List<Chip>();
			foreach (Chip chip in Object.FindObjectsOfType<Chip>())
			{
				if (chip.parentSlot && !chip.destroing && IsPowerup(chip))
				{
					bombs.Add(chip);
				}
			}
			if (bombs.Count == 0)
			{
				yield break;
			}
			EventCounter();
			foreach (Chip bomb in bombs)
			{
				if (bomb && !bomb.destroing)
				{
					bomb.DestroyChip();
				}
			}
			yield return new WaitForSeconds(0.3f);
		}
	}

	static bool IsPowerup(Chip chip)
	{
		switch (chip.chipType)
		{
			case "SimpleBomb":
			case "CrossBomb":
			case "ColorBomb":
			case "VerticalBomb":
				return true;
		}
		return false;
	}

	// Each move or second left becomes a powerup, and they all go off.
	protected virtual IEnumerator BurnLastMovesToPowerups()
	{
		yield return StartCoroutine(CollapseAllPowerups());
		// In time levels every started second counts: 4.2 s left gives 5 powerups.
		int newBombs = limitation == Limitation.Time ? Mathf.CeilToInt(timeLeft) : movesCount;
		while (newBombs > 0)
		{
			// Powerups are added in batches of up to 15, and each batch is set off before the next
			// is added.
			int batch = Mathf.Min(newBombs, 15);
			for (int i = 0; i < batch; i++)
			{
				newBombs--;
				// Each powerup takes one move and one second; neither counter goes below zero.
				movesCount = Mathf.Max(0, movesCount - 1);
				timeLeft = Mathf.Max(0f, timeLeft - 1f);
				// A kind is drawn from nine values: 0 to 3 give a simple bomb (4 in 9), 4 to 6 a
				// cross bomb (3 in 9), and 7 or 8 a colour bomb (2 in 9).
				int kind = Random.Range(0, 9);
				FieldAssistant.main.AddPowerup(kind < 4 ? Powerup.SimpleBomb : kind < 7 ? Powerup.CrossBomb : Powerup.ColorBomb, true);
				yield return new WaitForSeconds(0.05f);
			}
			yield return new WaitForSeconds(0.3f);
			yield return StartCoroutine(CollapseAllPowerups());
		}
		yield return StartCoroutine(CollapseAllPowerups());
	}

	IEnumerator WinRoutine()
	{
		isBurningEndLevel = true;
		if (ControlAssistant.main != null && TutorialManager.Instance != null && TutorialManager.Instance.tutoHand != null)
		{
			ControlAssistant.main.StopMatchTutorial();
		}
		UnblockAll();
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(BurnLastMovesToPowerups());
		yield return StartCoroutine(Utils.WaitFor(CanIWait, 0.5f));
		isPlaying = false;
		isBurningEndLevel = false;
		// Stars are read after the burn, so the burn's points count toward them.
		int stars = GetStars();
		if (BadAssBot.ins != null && BadAssBot.ins.isBotActive)
		{
			BadAssBot.ins.YouWon();
			yield break;
		}
		int idx = GameManager.Instance.currentLevelIdx;
		// The level number is one-based and five digits wide, so index 6 gives 00007.
		PluginScript.Instance.track(GameManager.Instance.PrefixAnalytics + "LevelWon/" + (idx + 1).ToString("D5"));
		AudioAssistant.Shot("YouWin");
		FieldCamera fieldCamera = Object.FindObjectOfType<FieldCamera>();
		if (fieldCamera)
		{
			fieldCamera.HideField();
		}
		GameManager.Instance.LevelWon(idx, score, stars);
		UIServerNix.main.ShowPage("YouWin");
		interstitielFrom = "YouWin";
		checkShowInterstitiel();
	}

	public int GetStars()
	{
		LevelProfile level = LevelProfile.main;
		// At least one star is always given, even below secondStarScore.
		if (score >= level.thirdStarScore)
		{
			return 3;
		}
		if (score >= level.secondStarScore)
		{
			return 2;
		}
		return 1;
	}

	public void ShowLosePopup()
	{
		isPlaying = false;
		if (ControlAssistant.main != null && TutorialManager.Instance != null && TutorialManager.Instance.tutoHand != null)
		{
			ControlAssistant.main.StopMatchTutorial();
		}
		UnblockAll();
		GameManager.Instance.showLosePopup();
	}

	public void TrackGameOver()
	{
		PluginScript.Instance.track(GameManager.Instance.PrefixAnalytics + "GameOver/" + (GameManager.Instance.currentLevelIdx + 1).ToString("D5"));
	}

	// Every few level ends an interstitial is shown, unless ads were removed or the bot plays.
	public void checkShowInterstitiel()
	{
		if (GlobalManager.Instance.RemoveAds || (BadAssBot.ins != null && BadAssBot.ins.isBotActive))
		{
			return;
		}
		gameEndCount++;
		// With interstitielEvery at 3, the 3rd, 6th and 9th counted ends show one, and 0 or less
		// shows none. Ends skipped because of removed ads or bot play are not counted.
		if (interstitielEvery > 0 && gameEndCount % interstitielEvery == 0)
		{
			PluginScript.Instance.track(GameManager.Instance.PrefixAnalytics + "Interstitiel/" + interstitielFrom);
			PluginScript.Instance.showPub(1, 0, 0);
		}
	}

	/// <summary>
	/// Resets the sprite tint of every chip in the scene to white.
	/// </summary>
	public void UnblockAll()
	{
		foreach (Chip chip in Object.FindObjectsOfType<Chip>())
		{
			SpriteRenderer sprite = chip.GetComponent<SpriteRenderer>();
			if (sprite)
			{
				sprite.color = Color.white;
			}
		}
	}
}
