/*
 * Runs a session in which a move shifts a whole row or column round over its movable cells.
 * SlideMove simulates one slide on a copy of the board, finds the chips it lines up and those
 * their bombs reach, and apply() rearranges the real slots. FindSlideMoves tries every row and
 * column at every useful shift and keeps the matching ones, best first. TrySlide, ShowHint and
 * FindSwaps build on these.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlideSessionAssistant : SessionAssistant
{
	// A line or column slid by some cells, wrapping round: its movable chips move over the cells that can hold them,
	// holes and blockers stay; newLine/newCol hold the line after the slide (null where nothing moves); flashed are the chips it lines up.
	public class SlideMove
	{
		public Chip[] newCol;
		public Chip[] newLine;
		public HashSet<Chip> flashed = new HashSet<Chip>();
		/// <summary>
		/// Chips outside flashed that a flashed bomb's area covers; score counts both sets.
		/// </summary>
		public HashSet<Chip> bombed = new HashSet<Chip>();
		public float score;
		public bool horizontal;
		public int index;

		public SlideMove(bool horizontal, int index, int shift)
		{
			this.horizontal = horizontal;
			this.index = index;
			int w = FieldAssistant.main.field.width;
			int h = FieldAssistant.main.field.height;
			int length = horizontal ? w : h;
			List<Chip> line = new List<Chip>();
			List<int> cells = new List<int>();
			for (int i = 0; i < length; i++)
			{
				Slot slot = horizontal ? FieldAssistant.main.GetSlot(i, index) : FieldAssistant.main.GetSlot(index, i);
				// Only cells whose chip passes CanSwap take part; their indexes go in cells, so
				// the other cells keep their place.
				if (slot && CanSwap(slot.GetChip()))
				{
					line.Add(slot.GetChip());
					cells.Add(i);
				}
			}
			// With fewer than two movable chips, or a shift that brings every chip back, nothing
			// moves and both arrays stay null.
			if (cells.Count < 2 || shift % cells.Count == 0)
			{
				return;
			}
			Chip[] moved = new Chip[length];
			for (int j = 0; j < cells.Count; j++)
			{
				// The chip at movable position j goes to position j+shift, wrapping. E.g. cells
				// 0,2,3 (1 a hole), shift 1: line[0] to 2, line[1] to 3, line[2] to 0; with shift
				// -1, line[0] goes to 3.
				moved[cells[((j + shift) % cells.Count + cells.Count) % cells.Count]] = line[j];
			}
			if (horizontal)
			{
				newLine = moved;
			}
			else
			{
				newCol = moved;
			}
			// A copy of the whole board with the slide applied, so matches are tested without
			// touching the real slots.
			Chip[,] grid = new Chip[w, h];
			for (int x = 0; x < w; x++)
			{
				for (int y = 0; y < h; y++)
				{
					Slot slot = FieldAssistant.main.GetSlot(x, y);
					grid[x, y] = slot ? slot.GetChip() : null;
				}
			}
			foreach (int i in cells)
			{
				if (horizontal)
				{
					grid[i, index] = moved[i];
				}
				else
				{
					grid[index, i] = moved[i];
				}
			}
			// Each cell of the slid line is checked both ways, so runs crossing the line are found
			// as well as runs along it.
			for (int i = 0; i < length; i++)
			{
				int x = horizontal ? i : index;
				int y = horizontal ? index : i;
				AddLine(grid, x, y, 1, 0);
				AddLine(grid, x, y, 0, 1);
			}
			// Areas are found only for bombs in flashed; chips they hit are not expanded further.
			foreach (Chip chip in flashed)
			{
				AddBombed(grid, chip);
			}
		}

		static bool Same(Chip a, Chip b)
		{
			// Negative ids and SugarChip never match, so stones and sugar break a run.
			return a && b && a.id >= 0 && a.id == b.id && a.chipType != "SugarChip" && b.chipType != "SugarChip";
		}

		void AddLine(Chip[,] grid, int x, int y, int dx, int dy)
		{
			int w = grid.GetLength(0);
			int h = grid.GetLength(1);
			Chip chip = grid[x, y];
			if (!chip || chip.id < 0)
			{
				return;
			}
			// a and b count equal chips before and after x,y; e.g. a=2, b=1 gives a run of 4, all
			// added to flashed.
			int a = 0;
			while (x - (a + 1) * dx >= 0 && y - (a + 1) * dy >= 0 && Same(chip, grid[x - (a + 1) * dx, y - (a + 1) * dy]))
			{
				a++;
			}
			int b = 0;
			while (x + (b + 1) * dx < w && y + (b + 1) * dy < h && Same(chip, grid[x + (b + 1) * dx, y + (b + 1) * dy]))
			{
				b++;
			}
			if (a + b + 1 < 3)
			{
				return;
			}
			for (int k = -a; k <= b; k++)
			{
				flashed.Add(grid[x + k * dx, y + k * dy]);
			}
		}

		void AddBombed(Chip[,] grid, Chip bomb)
		{
			int w = grid.GetLength(0);
			int h = grid.GetLength(1);
			int bx = -1;
			int by = -1;
			// Finds the bomb in the simulated grid, that is after the slide; a chip not on the
			// grid is skipped.
			for (int x = 0; x < w; x++)
			{
				for (int y = 0; y < h; y++)
				{
					if (grid[x, y] == bomb)
					{
						bx = x;
						by = y;
					}
				}
			}
			if (bx < 0)
			{
				return;
			}
			for (int x = 0; x < w; x++)
			{
				for (int y = 0; y < h; y++)
				{
					Chip chip = grid[x, y];
					if (!chip || flashed.Contains(chip))
					{
						continue;
					}
					bool hit = false;
					// A chipType not listed here hits nothing.
					switch (bomb.chipType)
					{
						case "SimpleBomb":
							hit = Mathf.Abs(x - bx) <= 1 && Mathf.Abs(y - by) <= 1;
							break;
						case "CrossBomb":
							hit = x == bx || y == by;
							break;
						case "VerticalBomb":
							hit = x == bx;
							break;
						// ColorBomb hits each chip of its own id anywhere on the board.
						case "ColorBomb":
							hit = chip.id == bomb.id;
							break;
					}
					if (hit)
					{
						bombed.Add(chip);
					}
				}
			}
		}

		public bool valid
		{
			get { return (newLine != null || newCol != null) && flashed.Count >= 3; }
		}

		public void flash()
		{
			foreach (Chip chip in flashed)
			{
				chip.Flashing(SessionAssistant.main.eventCount);
			}
		}

		public void apply()
		{
			Chip[] chips = horizontal ? newLine : newCol;
			if (chips == null)
			{
				return;
			}
			SessionAssistant session = SessionAssistant.main;
			// The slide counts as a move: the event and swap counters go up and one move is used.
			session.EventCounter();
			session.swapEvent++;
			session.movesCount--;
			// Two passes: every moving chip and its slot are unlinked first, then the chips are
			// set. In one pass SetChip could clear a slot that had already taken its new chip.
			SlotForChip[] slots = new SlotForChip[chips.Length];
			for (int i = 0; i < chips.Length; i++)
			{
				if (!chips[i])
				{
					continue;
				}
				Slot slot = horizontal ? FieldAssistant.main.GetSlot(i, index) : FieldAssistant.main.GetSlot(index, i);
				slots[i] = slot.GetComponent<SlotForChip>();
				chips[i].parentSlot = null;
				slots[i].chip = null;
			}
			for (int i = 0; i < chips.Length; i++)
			{
				if (chips[i])
				{
					slots[i].SetChip(chips[i]);
				}
			}
		}
	}

	FieldTarget _sessionType;

	public static SlideSessionAssistant mainSlide
	{
		// The cast throws unless the session object is a SlideSessionAssistant.
		get { return (SlideSessionAssistant)main; }
	}

	public FieldTarget sessionType
	{
		get { return _sessionType; }
	}

	protected override void Awake()
	{
		base.Awake();
	}

	public override void StartSession(FieldTarget sessionType, Limitation limitationType)
	{
		_sessionType = sessionType;
		base.StartSession(sessionType, limitationType);
	}

	public List<SlideMove> FindSlideMoves()
	{
		List<SlideMove> moves = new List<SlideMove>();
		int w = FieldAssistant.main.field.width;
		int h = FieldAssistant.main.field.height;
		for (int pass = 0; pass < 2; pass++)
		{
			// Pass 0 slides rows (one per y, of length width); pass 1 slides columns.
			bool horizontal = pass == 0;
			int count = horizontal ? h : w;
			int length = horizontal ? w : h;
			for (int index = 0; index < count; index++)
			{
				for (int shift = 1; shift < length; shift++)
				{
					SlideMove move = new SlideMove(horizontal, index, shift);
					// A null result stays null for larger shifts of the same line: beyond the
					// movable count shifts repeat earlier ones, so the loop stops.
					if (move.newLine == null && move.newCol == null)
					{
						break;
					}
					if (move.valid)
					{
						move.score = move.flashed.Count + move.bombed.Count;
						moves.Add(move);
					}
				}
			}
		}
		moves.Sort((SlideMove a, SlideMove b) => b.score.CompareTo(a.score));
		return moves;
	}

	// Slides the line or column of a chip dragged by some cells (those that can hold it: holes and blockers are passed over);
	// a slide that lines nothing up is refused, unless forced.
	public bool TrySlide(Chip chip, bool horizontal, int shift)
	{
		if (!chip || !chip.parentSlot || shift == 0)
		{
			return false;
		}
		Slot slot = chip.parentSlot.slot;
		int length = horizontal ? FieldAssistant.main.field.width : FieldAssistant.main.field.height;
		int cells = 0;
		// Turns the drag distance in board cells into the number of movable cells stepped over,
		// wrapping. E.g. chip at x=1, shift 3, width 6: cells 2, 3, 4 are looked at; if 3 is a
		// hole the slide is by 2.
		for (int k = 1; k <= Mathf.Abs(shift); k++)
		{
			int i = (((horizontal ? slot.x : slot.y) + (shift > 0 ? k : -k)) % length + length) % length;
			Slot other = horizontal ? FieldAssistant.main.GetSlot(i, slot.y) : FieldAssistant.main.GetSlot(slot.x, i);
			if (other && CanSwap(other.GetChip()))
			{
				cells++;
			}
		}
		SlideMove move = new SlideMove(horizontal, horizontal ? slot.y : slot.x, shift > 0 ? cells : -cells);
		// forceSwap lets a slide that matches nothing go ahead, as long as some chip moves.
		if (!move.valid && !(AnimationAssistant.main.forceSwap && (move.newLine != null || move.newCol != null)))
		{
			return false;
		}
		move.apply();
		return true;
	}

	protected override bool ShowHint()
	{
		if (!isPlaying)
		{
			return false;
		}
		List<SlideMove> moves = FindSlideMoves();
		if (moves.Count == 0)
		{
			return false;
		}
		// With the bot active the chosen move is played, not hinted; true is returned even if none
		// is chosen.
		if (BadAssBot.ins != null && BadAssBot.ins.isBotActive)
		{
			SlideMove best = SlideBot.Select(moves);
			if (best != null)
			{
				BadAssBot.ins.SetMoveUsed();
				best.apply();
			}
			return true;
		}
		// Random.Range excludes its top, so one of the best three moves, or fewer if fewer exist,
		// flashes.
		moves[Random.Range(0, Mathf.Min(3, moves.Count))].flash();
		return true;
	}

	// Each slide that lines up 3+, the best first, as the chip dragged and the chip where it lands (the shuffle and the tutorial read these).
	public override List<Chip[]> FindSwaps()
	{
		List<Chip[]> swaps = new List<Chip[]>();
		foreach (SlideMove move in FindSlideMoves())
		{
			Chip[] line = move.horizontal ? move.newLine : move.newCol;
			Chip dragged = null;
			// dragged is the chip now in the first movable cell; it is paired with the chip now in
			// the cell where it lands. The shifts used are positive and below the movable count,
			// so that cell comes later in the line.
			for (int i = 0; i < line.Length; i++)
			{
				Slot slot = move.horizontal ? FieldAssistant.main.GetSlot(i, move.index) : FieldAssistant.main.GetSlot(move.index, i);
				if (dragged && line[i] == dragged)
				{
					swaps.Add(new Chip[] { dragged, slot.GetChip() });
				}
				if (!dragged && line[i])
				{
					dragged = slot.GetChip();
				}
			}
		}
		return swaps;
	}
}
