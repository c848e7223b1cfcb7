/*
 * Builds the board for LevelProfile.main under a new "Field" root, then serves the rest of the
 * game as the board's lookup and change point. CreateField runs in three passes: slots first, then
 * walls, blocks and jellies, then chips. That order lets the chip pass skip blocked slots and lets
 * StartColor see chips already placed. Every chip is created through NewChip, which replaces any
 * chip already in the slot. Cells are hit through BlockCrush, JellyCrush and CrushCell, and
 * powerups go in through AddPowerup, whose effects are skipped while the bot plays.
 */
using System.Collections.Generic;
using UnityEngine;

// Builds the board of LevelProfile.main from the prefabs ContentAssistant holds, and is the board's entry point:
// slots by position, crushes of blocks, jellies and cells, new chips and powerups.
public abstract class FieldAssistant : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the last FieldAssistant to wake is the one the other classes reach.
	/// </summary>
	public static FieldAssistant main;

	public Field field;
	public string[] chipTypes = new string[] { "blue", "green", "orange", "pink", "purple", "red", "yellow" };
	/// <summary>
	/// World distance between neighbouring slot centres. Wall offsets and FieldCamera's framing
	/// also use it.
	/// </summary>
	public float slotOffset = 0.7f;

	Transform fieldRoot;
	/// <summary>
	/// Indexed [x, y]. It is null before CreateField and after RemoveField, and cells that are
	/// holes in the level stay null.
	/// </summary>
	Slot[,] slots;

	protected virtual void Awake()
	{
		main = this;
	}

	public Transform GetFieldRoot()
	{
		return fieldRoot;
	}

	public Slot GetSlot(int x, int y)
	{
		// Off-board or board-less lookups return null instead of throwing, so callers can probe
		// neighbours such as x-1 or y+1 without range checks.
		if (slots == null || x < 0 || y < 0 || x >= slots.GetLength(0) || y >= slots.GetLength(1))
		{
			return null;
		}
		Slot s = slots[x, y];
		// Unity's overloaded truth test turns a destroyed Slot into a real null.
		return s ? s : null;
	}

	public Vector3 SlotPosition(int x, int y)
	{
		// Centres the board on its root. With width 9 and offset 0.7, x=0 sits at -2.8 and x=8 at
		// 2.8. y grows downward, so row 0 is the top row.
		return new Vector3((x - (field.width - 1) * 0.5f) * slotOffset, ((field.height - 1) * 0.5f - y) * slotOffset, 0f);
	}

	public virtual void CreateField(Field f)
	{
		// The previous board is torn down first so old and new slots never exist side by side.
		RemoveField();
		if (GameManager.Instance && GameManager.Instance.currentLevel != null)
		{
			LevelProfile.main = GameManager.Instance.currentLevel;
		}
		LevelProfile level = LevelProfile.main;
		if (level.level == 0 && GameManager.Instance)
		{
			// A profile without a number takes it from the 0-based currentLevelIdx, so index 0
			// becomes level 1.
			level.level = GameManager.Instance.currentLevelIdx + 1;
		}
		field = f;
		if (SessionAssistant.main)
		{
			// Restarts event numbering, which CrossBomb and Jelly compare against to tell events
			// apart.
			SessionAssistant.main.eventCount = 0;
		}
		Weed.Restart();

		fieldRoot = new GameObject("Field").transform;
		fieldRoot.SetParent(transform, false);
		slots = new Slot[f.width, f.height];
		for (int x = 0; x < f.width; x++)
		{
			for (int y = 0; y < f.height; y++)
			{
				if (level.GetSlot(x, y))
				{
					// A slot generates new chips when nothing feeds it from above: either there is
					// no level slot at y-1 (always true for row 0), or a horizontal wall lies
					// under y-1.
					bool generator = !level.GetSlot(x, y - 1) || level.GetWallH(x, y - 1);
					slots[x, y] = NewSlot(x, y, generator);
				}
			}
		}
		// Second pass: every slot now exists, so a wall can mark its neighbour below or to the
		// right.
		for (int x = 0; x < f.width; x++)
		{
			for (int y = 0; y < f.height; y++)
			{
				Slot s = GetSlot(x, y);
				if (!s)
				{
					continue;
				}
				if (level.GetWallH(x, y))
				{
					AddWall(s, GetSlot(x, y + 1), false);
				}
				if (level.GetWallV(x, y))
				{
					AddWall(s, GetSlot(x + 1, y), true);
				}
				int block = level.GetBlock(x, y);
				if (block > 0)
				{
					CreateBlock(s, block);
				}
				int jelly = level.GetJelly(x, y);
				if (jelly > 0)
				{
					// Jelly levels above 3 are capped, so a code of 5 becomes a level-3 jelly.
					CreateJelly(s, Mathf.Min(jelly, 3));
				}
			}
		}
		// Chip pass runs row by row, left to right, so StartColor always finds the two cells to
		// the left and the two above already filled.
		for (int y = 0; y < f.height; y++)
		{
			for (int x = 0; x < f.width; x++)
			{
				Slot s = GetSlot(x, y);
				// A slot under a block gets no chip, except a slot under a branch.
				if (!s || (s.GetBlock() && !(s.GetBlock() is Branch)))
				{
					continue;
				}
				int code = level.GetChip(x, y);
				if (code == 9)
				{
					NewChip("StoneChip", s, s.transform.position, -1);
				}
				else if (code == 10)
				{
					NewChip("SugarChip", s, s.transform.position, -1);
				}
				else
				{
					// Code n gives colour n-1, so code 3 makes colour 2. Code 0 asks StartColor
					// for a colour.
					NewChip("SimpleChip", s, s.transform.position, code > 0 ? code - 1 : StartColor(x, y));
				}
			}
		}
	}

	void RemoveField()
	{
		if (fieldRoot)
		{
			// DestroyImmediate, so the old hierarchy is gone before the new root is built in the
			// same frame.
			DestroyImmediate(fieldRoot.gameObject);
		}
		fieldRoot = null;
		slots = null;
	}

	GameObject Spawn(string prefabName, string objectName, Transform parent, Vector3 localPosition)
	{
		GameObject go = Instantiate(ContentAssistant.main.GetPrefab(prefabName));
		go.name = objectName;
		go.transform.SetParent(parent, false);
		go.transform.localPosition = localPosition;
		return go;
	}

	Slot NewSlot(int x, int y, bool generator)
	{
		GameObject go = Spawn("Slot", "Slot_" + x + "x" + y, fieldRoot, SlotPosition(x, y));
		Slot slot = go.GetComponent<Slot>();
		slot.x = x;
		slot.y = y;
		go.GetComponent<SlotForChip>().slot = slot;
		SlotGenerator slotGenerator = go.GetComponent<SlotGenerator>();
		// Every slot prefab may carry a generator. It is removed where CreateField found a feeding
		// slot above.
		if (slotGenerator && !generator)
		{
			DestroyImmediate(slotGenerator);
		}
		go.SetActive(true);
		return slot;
	}

	void AddWall(Slot a, Slot b, bool vertical)
	{
		// Both sides are flagged. b is null at the board edge or next to a hole, and then only a
		// is marked.
		a.SetWall(vertical ? Side.Right : Side.Bottom, true);
		if (b)
		{
			b.SetWall(vertical ? Side.Left : Side.Top, true);
		}
		// The wall sprite sits half a slot to the right of a, or half a slot below it, since
		// negative y is down.
		Vector3 offset = vertical ? new Vector3(slotOffset * 0.5f, 0f, 0f) : new Vector3(0f, -slotOffset * 0.5f, 0f);
		GameObject go = Spawn("Wall", "Wall_" + a.x + "x" + a.y + (vertical ? "V" : "H"), fieldRoot, a.transform.localPosition + offset);
		if (!go)
		{
			return;
		}
		if (vertical)
		{
			// Vertical walls are the same prefab turned 90 degrees.
			go.transform.Rotate(0f, 0f, 90f);
		}
		go.SetActive(true);
	}

	// Block codes: 1-3 block of that level, 4 weed, 5 branch, 6 and more an unbreakable block.
	public Block CreateBlock(Slot slot, int code)
	{
		// For example, code 2 gives a Block of level 2, code 4 a Weed and code 7 an
		// UnbreakableBlock.
		string prefabName = code <= 3 ? "Block" : code == 4 ? "Weed" : code == 5 ? "Branch" : "UnbreakableBlock";
		GameObject go = Spawn(prefabName, prefabName, slot.transform, Vector3.zero);
		go.SetActive(true);
		Block block = go.GetComponent<Block>();
		// Only plain blocks carry their code as a level. Every other kind starts at 1.
		block.Initialize(slot, code <= 3 ? code : 1);
		return block;
	}

	public Jelly CreateJelly(Slot slot, int level)
	{
		GameObject go = Spawn("Jelly", "Jelly_" + slot.x + "x" + slot.y, slot.transform, Vector3.zero);
		go.SetActive(true);
		Jelly jelly = go.GetComponent<Jelly>();
		jelly.Initialize(slot, level);
		return jelly;
	}

	// A colour for a new board: in match games it makes no line of three with the chips on its left and above.
	int StartColor(int x, int y)
	{
		// At least one colour, so a chipCount of 0 still yields colour 0.
		int count = Mathf.Max(1, field.chipCount);
		List<int> colors = new List<int>();
		for (int i = 0; i < count; i++)
		{
			colors.Add(i);
		}
		if (GameTypeManager.Instance && GameTypeManager.Instance.isMatchGame())
		{
			// Each call removes the colour that would complete a line of three. When the two cells
			// are no pair, LineColor returns -2, which is not in the list, so Remove does nothing.
			colors.Remove(LineColor(x - 1, y, x - 2, y));
			colors.Remove(LineColor(x, y - 1, x, y - 2));
		}
		// With chipCount 1, or 2 with both lines pending, the list can empty, and then any colour
		// is allowed again.
		return colors.Count > 0 ? colors[Random.Range(0, colors.Count)] : Random.Range(0, count);
	}

	int LineColor(int x1, int y1, int x2, int y2)
	{
		Slot a = GetSlot(x1, y1);
		Slot b = GetSlot(x2, y2);
		// -2 marks "no matching pair". It cannot equal a colour index, which starts at 0, or the
		// -1 that stones are created with.
		if (!a || !b || !a.GetChip() || !b.GetChip() || a.GetChip().id != b.GetChip().id)
		{
			return -2;
		}
		return a.GetChip().id;
	}

	Chip NewChip(string prefabName, Slot slot, Vector3 position, int id)
	{
		GameObject go = Spawn(prefabName, prefabName, slot.transform, Vector3.zero);
		// World position is set after parenting, so the chip starts where the caller asks rather
		// than at the slot centre.
		go.transform.position = position;
		go.SetActive(true);
		Chip chip = go.GetComponent<Chip>();
		chip.SetColor(id);
		// A chip already in the slot is detached and destroyed. This is how a powerup replaces the
		// chip it lands on.
		Chip old = slot.GetChip();
		if (old && old != chip)
		{
			old.ParentRemove();
			Destroy(old.gameObject);
		}
		slot.GetSlotForChip().SetChip(chip);
		return chip;
	}

	public Chip GetNewSimpleChip(int x, int y, Vector3 position, int id)
	{
		return NewChip("SimpleChip", GetSlot(x, y), position, id);
	}

	public Chip GetNewBomb(int x, int y, Vector3 position, int id)
	{
		return NewChip("SimpleBomb", GetSlot(x, y), position, id);
	}

	public Chip GetNewCrossBomb(int x, int y, Vector3 position, int id)
	{
		return NewChip("CrossBomb", GetSlot(x, y), position, id);
	}

	public Chip GetNewColorBomb(int x, int y, Vector3 position, int id)
	{
		return NewChip("ColorBomb", GetSlot(x, y), position, id);
	}

	public Chip GetNewVerticalBomb(int x, int y, Vector3 position, int id)
	{
		return NewChip("VerticalBomb", GetSlot(x, y), position, id);
	}

	// Hits the block of x,y, or with radius the blocks and stones around x,y (a crush next to them).
	public void BlockCrush(int x, int y, bool radius = false)
	{
		if (!radius)
		{
			Slot s = GetSlot(x, y);
			if (s && s.GetBlock())
			{
				s.GetBlock().BlockCrush();
			}
			return;
		}
		// Radius mode hits only the four side neighbours. A neighbour with a block is never
		// checked for a stone, and branches are left unhit.
		foreach (Slot n in new Slot[] { GetSlot(x, y - 1), GetSlot(x, y + 1), GetSlot(x - 1, y), GetSlot(x + 1, y) })
		{
			if (!n)
			{
				continue;
			}
			Block block = n.GetBlock();
			if (block)
			{
				if (!(block is Branch))
				{
					block.BlockCrush();
				}
				continue;
			}
			Chip chip = n.GetChip();
			if (chip && chip.GetComponent<StoneChip>())
			{
				chip.DestroyChip();
			}
		}
	}

	public void JellyCrush(int x, int y)
	{
		Slot s = GetSlot(x, y);
		if (s && s.GetJelly())
		{
			s.GetJelly().JellyCrush();
		}
	}

	// A bomb's hit on a cell: its block, its jelly and its chip.
	public void CrushCell(int x, int y, float score)
	{
		Slot s = GetSlot(x, y);
		if (!s)
		{
			return;
		}
		// Block and jelly are hit even if the cell's chip is already being destroyed.
		BlockCrush(x, y, false);
		JellyCrush(x, y);
		Chip chip = s.GetChip();
		// destroing stops a chip from being crushed twice, for example when two sweeps cross the
		// same cell.
		if (chip && !chip.destroing)
		{
			// Sugar drops are destroyed without taking the bomb's score.
			if (chip.chipType != "SugarChip")
			{
				chip.SetScore(score);
			}
			chip.DestroyChip();
		}
	}

	// Tells the game a piece was crushed (target trails).
	public static void KilledBlob(SpriteRenderer sprite, Vector3 position, int id, string kind)
	{
		GameManager.Instance.KilledBlob(sprite.sprite, position, id, kind);
	}

	public void BombEffect(Vector3 position)
	{
		if (!GameManager.Instance || (BadAssBot.ins && BadAssBot.ins.isBotActive))
		{
			return;
		}
		// The effect plays only when ContentAssistant holds that prefab. The prefab itself is not
		// spawned here.
		if (ContentAssistant.main && ContentAssistant.main.GetPrefab("M_2D_DarkHit_01 (S=1.00)"))
		{
			GameManager.Instance.PlopFromBomb(position);
		}
	}

	public bool IsThisAStone(int x, int y)
	{
		Slot s = GetSlot(x, y);
		Chip chip = s ? s.GetChip() : null;
		return chip && chip.GetComponent<StoneChip>();
	}

	public void RemoveChipsAboveChipCount()
	{
		// Any chip whose colour index is chipCount or more gets a random colour in range. With
		// chipCount 4, a colour-5 chip becomes 0..3. Stones, with id -1, are left alone.
		int count = Mathf.Max(1, field.chipCount);
		foreach (Slot s in slots)
		{
			Chip chip = s ? s.GetChip() : null;
			if (chip && chip.id >= count)
			{
				chip.SetColor(Random.Range(0, count));
			}
		}
	}

	// A powerup on a random plain chip (of the same colour); burning the last moves, it comes with a lightning
	// from the move counter, else it drops in.
	public void AddPowerup(Powerup powerup, bool burn = false)
	{
		List<Chip> chips = new List<Chip>();
		foreach (Slot s in slots)
		{
			Chip chip = s ? s.GetChip() : null;
			// Candidates are live, coloured plain chips that are not under a block and are not
			// stones.
			if (chip && !chip.destroing && chip.chipType == "SimpleChip" && chip.id >= 0 && !s.GetBlock() && !chip.GetComponent<StoneChip>())
			{
				chips.Add(chip);
			}
		}
		if (chips.Count == 0)
		{
			return;
		}
		Slot slot = chips[Random.Range(0, chips.Count)].parentSlot.slot;
		// The chosen chip is replaced by the bomb through NewChip. If that fails, no effect is
		// shown.
		if (!AddPowerup(slot.x, slot.y, powerup))
		{
			return;
		}
		// The powerup is already placed; only its visual effect depends on a GameManager and the
		// bot being off.
		bool bot = BadAssBot.ins && BadAssBot.ins.isBotActive;
		if (!GameManager.Instance || bot)
		{
			return;
		}
		if (burn)
		{
			// The burst needs the UI camera, the game UI root and the top bar's move counter.
			if (GameObject.Find("UICamera") && GameManager.Instance.uiRootGame && GameManager.Instance.topBarMoveCounterText)
			{
				GameManager.Instance.PartyBurstBomb(slot.transform);
			}
		}
		else
		{
			// Any powerup other than SimpleBomb or CrossBomb drops as a colour bomb.
			DropBomb(slot, powerup == Powerup.SimpleBomb ? BombDrop.bombDropType.simple : powerup == Powerup.CrossBomb ? BombDrop.bombDropType.cross : BombDrop.bombDropType.color);
		}
	}

	// A bomb grows over the board and drops onto the slot's new powerup.
	public void DropBomb(Slot slot, BombDrop.bombDropType type)
	{
		if (!GameManager.Instance || !GameManager.Instance.BombDropPrefab || (BadAssBot.ins && BadAssBot.ins.isBotActive))
		{
			return;
		}
		GameObject go = Instantiate(GameManager.Instance.BombDropPrefab);
		go.transform.SetParent(fieldRoot, false);
		go.transform.localPosition = Vector3.zero;
		go.SetActive(true);
		BombDrop drop = go.GetComponent<BombDrop>();
		if (drop && drop.Srenderer)
		{
			drop.SetBombDrop(slot, type);
			drop.StartBombDrop();
		}
	}

	// Turns the chip of x,y into a powerup of its colour.
	public bool AddPowerup(int x, int y, Powerup powerup)
	{
		Slot s = GetSlot(x, y);
		Chip chip = s ? s.GetChip() : null;
		if (!chip || chip.destroing)
		{
			return false;
		}
		// A chip without a colour, such as a stone with id -1, gets a random colour for its bomb.
		int id = chip.id >= 0 ? chip.id : Random.Range(0, Mathf.Max(1, field.chipCount));
		string prefabName = powerup == Powerup.SimpleBomb ? "SimpleBomb" : powerup == Powerup.CrossBomb ? "CrossBomb" : "ColorBomb";
		// The new Chip converts to true through Unity's object test.
		return NewChip(prefabName, s, s.transform.position, id);
	}
}
