/*
 * Empty SlotForChip subclass; Unity adds a Slot component automatically alongside it.
 */
using UnityEngine;

[RequireComponent(typeof(Slot))]
public class SameGameSlotForChip : SlotForChip
{
}
