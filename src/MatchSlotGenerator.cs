/*
 * A SlotGenerator subclass with no members; it requires Slot and SlotForChip components.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Slot))]
[RequireComponent (typeof (SlotForChip))]
public class MatchSlotGenerator : SlotGenerator {
	
}
