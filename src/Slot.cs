using UnityEngine;

// A cell of the board, at x,y (row 0 on top). It knows its block, jelly and walls; the chip is in its SlotForChip.
public abstract class Slot : MonoBehaviour
{
	public int x;
	public int y;

	Block block;
	Jelly jelly;
	SlotForChip slotForChip;
	bool[] walls = new bool[4];

	public SlotForChip GetSlotForChip()
	{
		if (!slotForChip)
		{
			slotForChip = GetComponent<SlotForChip>();
		}
		return slotForChip;
	}

	public Chip GetChip()
	{
		SlotForChip s = GetSlotForChip();
		return s ? s.GetChip() : null;
	}

	public Block GetBlock()
	{
		return block;
	}

	public void SetBlock(Block b)
	{
		block = b;
	}

	public Jelly GetJelly()
	{
		return jelly;
	}

	public void SetJelly(Jelly j)
	{
		jelly = j;
	}

	public bool IsWall(Side side)
	{
		return walls[(int)side];
	}

	public void SetWall(Side side, bool value)
	{
		walls[(int)side] = value;
	}

	// Can a chip come in: the cell has no chip and no block.
	public bool IsFree()
	{
		return !block && !GetChip();
	}

	public Slot this[Side side]
	{
		get
		{
			if (!FieldAssistant.main)
			{
				return null;
			}
			switch (side)
			{
				case Side.Top:
					return FieldAssistant.main.GetSlot(x, y - 1);
				case Side.Bottom:
					return FieldAssistant.main.GetSlot(x, y + 1);
				case Side.Left:
					return FieldAssistant.main.GetSlot(x - 1, y);
				case Side.Right:
					return FieldAssistant.main.GetSlot(x + 1, y);
			}
			return null;
		}
	}
}
