using UnityEngine;

// Moves the slot's chip into the free slot below it, else aside and down into a free slot nothing can fill from above.
public abstract class SlotGravity : MonoBehaviour
{
	Slot slot;

	protected virtual void Update()
	{
		if (!slot)
		{
			slot = GetComponent<Slot>();
		}
		Chip chip = slot.GetChip();
		if (!chip || chip.destroing || slot.GetBlock())
		{
			return;
		}
		Slot target = FallTarget();
		if (target)
		{
			target.GetSlotForChip().SetChip(chip);
		}
	}

	Slot FallTarget()
	{
		Slot below = slot.IsWall(Side.Bottom) ? null : slot[Side.Bottom];
		if (below && below.IsFree())
		{
			return below;
		}
		for (int dx = -1; dx <= 1; dx += 2)
		{
			Slot target = FieldAssistant.main.GetSlot(slot.x + dx, slot.y + 1);
			if (target && target.IsFree() && !Fed(target))
			{
				return target;
			}
		}
		return null;
	}

	// A slot is fed when a chip can still come straight down into it.
	static bool Fed(Slot s)
	{
		Slot above = s.IsWall(Side.Top) ? null : s[Side.Top];
		return above && !above.GetBlock();
	}
}
