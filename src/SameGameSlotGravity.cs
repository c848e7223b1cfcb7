/*
 * Empty SlotGravity subclass that needs Slot and SlotForChip on its object.
 */
using UnityEngine;

[RequireComponent(typeof(Slot))]
[RequireComponent(typeof(SlotForChip))]
public class SameGameSlotGravity : SlotGravity
{
}
