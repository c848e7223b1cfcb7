using UnityEngine;

// Holds the chip of a slot. A chip set here becomes the slot's child and moves to it.
public abstract class SlotForChip : MonoBehaviour
{
	public Chip chip;
	public Slot slot;

	protected virtual void Awake()
	{
		if (!slot)
		{
			slot = GetComponent<Slot>();
		}
	}

	public Chip GetChip()
	{
		return chip;
	}

	public virtual void SetChip(Chip c)
	{
		if (chip && chip != c && chip.parentSlot == this)
		{
			chip.parentSlot = null;
		}
		chip = c;
		if (!c)
		{
			return;
		}
		if (c.parentSlot && c.parentSlot != this && c.parentSlot.chip == c)
		{
			c.parentSlot.chip = null;
		}
		c.parentSlot = this;
		c.transform.SetParent(transform, true);
		c.movementID = ++Chip.lastMovementID;
	}
}
