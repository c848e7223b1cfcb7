/*
 * A SlotForChip subclass with no members; it requires a Slot component on its object.
 */
using UnityEngine;

[RequireComponent (typeof (Slot))]
public class MatchSlotForChip : SlotForChip {

}
