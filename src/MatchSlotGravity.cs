/*
 * A SlotGravity subclass with no members; it requires SlotForChip and Slot components.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (SlotForChip))]
[RequireComponent (typeof (Slot))]
public class MatchSlotGravity : SlotGravity {

}
